using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;
using Pelrobex.Resources;
using Pelrobex.Utils;
using System.Runtime.Serialization;
using System.Drawing;
using System.Drawing.Imaging;

namespace Pelrobex.Connectors
{
    /// <summary>
    /// Encapsulates the base connector from which all these derive
    /// </summary>
    [DataContract]
    public class Connector : IDisposable
    {
        private const string SHORTENED_ASSEMBLY = "{0}.{1}";

        private List<ConnectorVersion> _versions;
        private Bitmap _readerBitMap;
        private Bitmap _connectorBitMap;

        /// <summary>
        /// Null until a licence state is set. While null, bitmaps are stored unchanged and
        /// IsLicensed reads false.
        /// </summary>
        private bool? _isLicensed;

        public Connector()
        {
            _versions = new List<ConnectorVersion>();
            Initialise();
        }

        /// <summary>
        /// Used by System.Text.Json when the registry is restored. Null lists become empty so
        /// lookups and Dispose can enumerate them. Bitmaps are ignored in JSON, so they start null
        /// here.
        /// </summary>
        [JsonConstructor]
        internal Connector(eSystemTypeEnum systemConnectorType, string connectorName, string prettifiedName, bool supportsReader, bool supportsConnector,
            bool isLicensed, string licenseGroup, List<ReaderOption> readerOptions, List<ConnectorVersion> versions)
        {
            SystemConnectorType = systemConnectorType;
            ConnectorName = connectorName;
            PrettifiedName = prettifiedName;
            SupportsReader = supportsReader;
            SupportsConnector = supportsConnector;
            // This sets the field directly rather than the property, so no bitmap conversion runs.
            // A restored connector always has a known licence state.
            _isLicensed = isLicensed;
            LicenseGroup = licenseGroup;
            ReaderOptions = readerOptions ?? new List<ReaderOption>();
            _versions = versions ?? new List<ConnectorVersion>();
        }

        /// <summary>
        /// The type of system connector
        /// </summary>  
        [JsonInclude]
        public eSystemTypeEnum SystemConnectorType { get; internal set; }

        /// <summary>
        /// The systems connector name
        /// </summary>  
        [JsonInclude]
        public string ConnectorName { get; set; } //NOTE: Would not allow internal 'cos of serialisation

        /// <summary>
        /// The name that is displayed in user interfaces
        /// </summary>  
        [JsonInclude]
        public string PrettifiedName { get; internal set; }

        /// <summary>
        /// Whether this connector implements a reader
        /// </summary>  
        [JsonInclude]
        public bool SupportsReader { get; internal set; }

        /// <summary>
        /// Whether this connector implements a connector
        /// </summary>  
        [JsonInclude]
        public bool SupportsConnector { get; internal set; }

        /// <summary>
        /// The connector bitmap if any
        /// </summary>  
        [JsonIgnore]
        internal Bitmap ConnectorBitMap
        {
            get { return _connectorBitMap; }
            set
            {
                // An unlicensed connector stores a greyscale copy instead of the supplied image.
                _connectorBitMap = SetBitmap(value);
            }
        }

        /// <summary>
        /// The reader bitmap if any, otherwise null
        /// </summary>  
        [JsonIgnore]
        internal Bitmap ReaderBitMap
        {
            get { return _readerBitMap; }
            set
            {
                _readerBitMap = SetBitmap(value);
            }
        }

        /// <summary>
        /// The connector manufacturer
        /// </summary>  
        [JsonInclude]
        public string Manufacturer { get; internal set; }

        /// <summary>
        /// Whether is licensed - this can be dependant upon customer, etc
        /// </summary>  
        [JsonInclude]
        public bool IsLicensed
        {
            // An unset licence state reads as unlicensed.
            get { return _isLicensed ?? false; }
            internal set
            {
                _isLicensed = value;
                // Bitmaps assigned before the state was known are converted now. Only the
                // converted copy is kept, so setting true afterwards does not bring colour back.
                _readerBitMap = SetBitmap(_readerBitMap);
                _connectorBitMap = SetBitmap(_connectorBitMap);

            }
        }

        /// <summary>
        /// The license group - related to the workflow license group
        /// </summary>  
        [JsonInclude]
        public string LicenseGroup { get; internal set; }

        /// <summary>
        /// Indicates whether this connector supports versioning
        /// </summary>  
        public bool SupportsVersioning
        {
            get
            {
                // True with two or more versions, or with one version whose Version text is
                // non-empty. A single version with an empty name does not count, e.g. one
                // registered from "Mfr.Net48.Crm" with no version segment.
                return _versions != null && (_versions.Count > 1 || (_versions.Count > 0 && !String.IsNullOrEmpty(_versions[0].Version)));
            }
        }

        /// <summary>
        /// Shortened assembly name
        /// </summary>  
        public string ShortenedAssemblyName
        {
            get
            {
                // For example, Manufacturer "Mfr" and ConnectorName "Crm" give "Mfr.Crm".
                return String.Format(SHORTENED_ASSEMBLY, Manufacturer, ConnectorName);
            }
        }

        /// <summary>
        /// The default version (i.e. first in the available versions) - the implementation needs to check IfVersionImplemented and call this if false
        /// </summary>  
        public ConnectorVersion DefaultVersion
        {
            get
            {
                if (_versions != null && _versions.Count > 0)
                {
                    // The default is the first version added, because versions are only ever
                    // appended.
                    return _versions[0];
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// The list of available versions that this connector supports
        /// </summary>  
        public List<ConnectorVersion> Versions
        {
            get { return _versions; }
            // Null is replaced with an empty list so FindVersion and Dispose never enumerate null.
            set { _versions = value ?? new List<ConnectorVersion>(); }
        }

        /// <summary>
        /// The list of reader options
        /// </summary>  
        [JsonInclude]
        public List<ReaderOption> ReaderOptions { get; internal set; }

        /// <summary>
        /// Finds the specified version
        /// </summary>
        /// <param name="version">The version</param>
        /// <returns>The version or null if it does not exist</returns>
        public ConnectorVersion FindVersion(string version)
        {
            // This is an exact, case-sensitive match. An empty string matches a version registered
            // without a version segment.
            return _versions.FirstOrDefault(i => i.Version == version);
        }

        /// <summary>
        /// Adds the version
        /// </summary>
        /// <param name="version">The version</param>
        internal void AddVersion(ConnectorVersion version)
        {
            // Version strings are unique within a connector. A duplicate throws ArgumentException
            // and leaves the list unchanged.
            ExceptionExtensions.Check<ArgumentException>(FindVersion(version.Version) == null, String.Format(ConnectorsRsrc.CONNECTOR_VERSION_CANNOT_RE_ADD, version.Version));
            _versions.Add(version);
        }

        /// <summary>
        /// Sets the bitmap correctly for the picture
        /// </summary>
        /// <param name="value">The picture</param>
        /// <returns>The picture</returns>
        private Bitmap SetBitmap(Bitmap value)
        {
            // With no image, or no licence state yet, the value passes through untouched.
            if (value == null || !_isLicensed.HasValue)
            {
                return value;
            }
            if (!IsLicensed)
            {
                return SetToGreyscale(value);
            }
            return value;
        }

        /// <summary>
        /// Turn image into greyscale
        /// </summary>
        /// <param name="image">The image to convert</param>
        /// <returns>The new image</returns>
        private Bitmap SetToGreyscale(Bitmap image)
        {
            // This always returns a new bitmap of the same size. The source image is neither
            // modified nor disposed.
            Bitmap b = new Bitmap(image.Width, image.Height);
            using (Graphics g = Graphics.FromImage(b))
            {
                // Each colour channel becomes 0.3 R + 0.59 G + 0.11 B of the source, and alpha is
                // copied unchanged. The weights sum to 1, so white stays white, and pure red
                // (255,0,0) becomes about (77,77,77).
                float[][] ptsArray =
                {
                    new float[] { .3f, .3f, .3f, 0, 0 },
                    new float[] { .59f, .59f, .59f, 0, 0 },
                    new float[] { .11f, .11f, .11f, 0, 0 },
                    new float[] { 0, 0, 0, 1, 0 },
                    new float[] { 0, 0, 0, 0, 1 }
                };

                var clrMatrix = new ColorMatrix(ptsArray);
                var imgAttributes = new ImageAttributes();
                imgAttributes.SetColorMatrix(clrMatrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
                g.DrawImage(image, new Rectangle(0, 0, b.Width, b.Height), 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, imgAttributes);
            }
            return b;
        }

        /// <summary>
        /// Disposes the object if it is not null and IDisposable
        /// </summary>
        /// <param name="obj">The object</param>
        private void DisposeObj(object obj)
        {
            // Objects that do not implement IDisposable are left alone.
            if (obj != null && obj is IDisposable)
            {
                (obj as IDisposable).Dispose();
                obj = null;
            }
        }

        /// <summary>
        /// Only serializers that honour DataContract callbacks invoke this. System.Text.Json does
        /// not call it.
        /// </summary>
        [OnDeserializing]
        void SetValuesOnDeserializing(StreamingContext context)
        {
            // optional: initialize default values before deserializing
            Initialise();
        }

        private void Initialise()
        {
            _versions = new List<ConnectorVersion>();
        }

        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // On the finalizer path nothing is released, because the extenders may already have
            // been finalized.
            if (disposing)
            {
                foreach (ConnectorVersion version in _versions)
                {
                    DisposeObj(version.ConnectorExtender);
                    DisposeObj(version.ReaderExtender);
                }
            }
        }

        // Use C# destructor syntax for finalization code.
        ~Connector()
        {
            Dispose(disposing: false);
        }
    }
}
