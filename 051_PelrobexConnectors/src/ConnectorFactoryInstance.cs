using Pelrobex.Connectors.Function;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.Reflection;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;
using System.Globalization;

namespace Pelrobex.Connectors
{
    /// <summary>
    /// The factory instance for setting up the connectors
    /// </summary>
    [JsonConverter(typeof(ConnectorFactoryInstanceConverter))]
    public class ConnectorFactoryInstance : IDisposable
    {
        private object _licProv;
        private ObjectLoaderProvider _objectLoaderProvider;
        private List<Connector> _connectors;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="objectLoaderProvider">The object loader provider</param>
        public ConnectorFactoryInstance(ObjectLoaderProvider objectLoaderProvider)
        {
            // Only this constructor sets the object loader provider. The other constructors leave
            // it null.
            _objectLoaderProvider = objectLoaderProvider;
            _connectors = new List<Connector>();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="connectors">The configured list of connectors</param>
        [JsonConstructor]
        public ConnectorFactoryInstance(List<Connector> connectors = null)
        {
            // Null becomes an empty list, so Find and Add never meet a null list.
            _connectors = connectors ?? new List<Connector>();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public ConnectorFactoryInstance()
        {
            _connectors = new List<Connector>();
        }

        /// <summary>
        /// Load the lanuguage - this will only be required in serverside scenarios because client side will display in the user's default culture
        /// </summary>
        /// <param name="language"></param>
        public void LoadLanguage(string language)
        {
        }

        /// <summary>
        /// Gets the list of connectors configured
        /// </summary>
        public List<Connector> Connectors
        {
            get { return _connectors; }
            set { _connectors = value ?? new List<Connector>(); }
        }

        /// <summary>
        /// Gets the connector as defined by the assembly name
        /// </summary>
        /// <param name="assembly">The assembly name</param>
        /// <returns>The connector - this includes meta information</returns>
        public Connector GetConnector(string assembly)
        {
            // Accepts both the shortened "Manufacturer.ConnectorName" form and full names. Returns
            // null rather than throwing when nothing is registered, though a badly formed name
            // still throws ConnectorAssemblyNameFormatException.
            return Find(new ConnectorAssemblyName(assembly, true), false);
        }

        /// <summary>
        /// Gets the extender as defined by the assembly name
        /// </summary>
        /// <param name="assembly">The assembly name</param>
        /// <param name="readerExtender">Whether it is a reader extender</param>
        /// <returns>The extender presenter</returns>
        public ICustomMetaExtender GetExtender(string assembly, bool readerExtender)
        {
            // Strict lookup: a version named in the assembly must be registered, otherwise
            // CustomConnectorLoadException is thrown.
            return GetExtender(assembly, readerExtender, true);
        }

        /// <summary>
        /// Gets the extender as defined by the assembly name
        /// </summary>
        /// <param name="assembly">The assembly name</param>
        /// <param name="readerExtender">Whether it is a reader extender</param>
        /// <returns>The extender presenter</returns>
        public ICustomMetaExtender GetExtenderFirstMatch(string assembly, bool readerExtender)
        {
            // Lenient lookup: any version in the name is ignored and the default, first-added
            // version is used.
            return GetExtender(assembly, readerExtender, false);
        }

        /// <summary>
        /// Gets the extender as defined by the assembly name
        /// </summary>
        /// <param name="assembly">The assembly name</param>
        /// <param name="readerExtender">Whether it is a reader extender</param>
        /// <param name="forceVersionCheck">Whether to check the error if the version is not found</param>
        /// <returns>The extender presenter</returns>
        private ICustomMetaExtender GetExtender(string assembly, bool readerExtender, bool forceVersionCheck)
        {
            // Only full names are accepted here. The two-segment shortened form throws a format
            // exception.
            ConnectorAssemblyName ca = new ConnectorAssemblyName(assembly, false);
            // Throws CustomConnectorLoadException when no connector has this manufacturer and
            // name.
            Connector connector = Find(ca, true);
            ConnectorVersion version = null;
            // A name without a version segment uses the default version, even in strict mode.
            if (forceVersionCheck && !String.IsNullOrEmpty(ca.Version))
            {
                version = connector.FindVersion(ca.Version);
                ExceptionExtensions.Check<CustomConnectorLoadException>(version != null, String.Format(ConnectorsRsrc.CUSTOM_CONNECTOR_VERSION_NOT_INSTALLED, assembly, ca.Version));
            }
            else
            {
                version = connector.DefaultVersion;
            }

            // A version can hold a reader extender, a connector extender, or both. The check names
            // the missing style.
            ICustomMetaExtender extender = readerExtender ? version.ReaderExtender : version.ConnectorExtender;
            ExceptionExtensions.Check<CustomConnectorLoadException>(extender != null, String.Format(ConnectorsRsrc.CONNECTOR_META_PRESENTER_NOT_SUPPORTED,
                readerExtender ? ConnectorsRsrc.CONNECTOR_META_PRESENTER_PULL_STYLE_NAME : ConnectorsRsrc.CONNECTOR_META_PRESENTER_PUSH_STYLE_NAME, assembly));
            return extender;
        }

        /// <summary>
        /// Adds a reader
        /// </summary>
        /// <param name="connectorAssembly">The <see cref="ConnectorAssemblyName" /> as a string</param>
        /// <param name="versionDescription">The description of the version</param>
        /// <param name="versionComment">The version comment</param>
        /// <param name="extender">The meta extender</param>
        /// <param name="licenseGroup">The license group</param>
        /// <param name="options">The reader options for retrieving the entire or partial data set</param>
        /// <param name="authorise">The connector authorise object</param>
        internal void AddReader(string connectorAssembly, string versionDescription, string versionComment, ICustomMetaExtender extender, string licenseGroup,
            List<ReaderOption> options, ConnectorAuthorise authorise)
        {
            AddConnector(true, connectorAssembly, versionDescription, versionComment, extender, licenseGroup, options, authorise);
        }

        /// <summary>
        /// Adds a connector
        /// </summary>
        /// <param name="connectorAssembly">The <see cref="ConnectorAssemblyName" /> as a string</param>
        /// <param name="versionDescription">The description of the version</param>
        /// <param name="versionComment">The version comment</param>
        /// <param name="extender">The meta extender</param>
        /// <param name="licenseGroup">The license group</param>
        /// <param name="authorise">The connector authorise object</param>
        internal void AddConnector(string connectorAssembly, string versionDescription, string versionComment, ICustomMetaExtender extender, string licenseGroup, ConnectorAuthorise authorise)
        {
            AddConnector(false, connectorAssembly, versionDescription, versionComment, extender, licenseGroup, null, authorise);
        }

        /// <summary>
        /// Adds a function connector to the connectors list
        /// </summary>
        /// <param name="connectorAssembly">The connector assembly</param>
        /// <param name="versionDescription">The version description</param>
        /// <param name="versionComment">The version comment</param>
        /// <param name="licenseGroup">The connector license group</param>
        /// <param name="functions">The function connector defintion with function, parameters and output types</param>
        internal void AddFunctions(string connectorAssembly, string versionDescription, string versionComment, string licenseGroup, List<ConnectorFunctionModel> functions)
        {
            // Connectors first created here get no PrettifiedName or bitmaps.
            ConnectorAssemblyName ca = new ConnectorAssemblyName(connectorAssembly, false);
            Connector connector = Find(ca, false);
            if (connector == null)
            {
                connector = new Connector()
                {
                    Manufacturer = ca.Manufacturer,
                    ConnectorName = ca.ConnectorName,
                    SystemConnectorType = eSystemTypeEnum.eCustomConnector,
                    LicenseGroup = licenseGroup
                };
                CheckSetLicense(connector);
                Connectors.Add(connector);
            }
            // An existing version is reused, so its comment, description and runtime stay as first
            // registered.
            ConnectorVersion version = connector.FindVersion(ca.Version);
            if (version == null)
            {
                version = new ConnectorVersion()
                {
                    Manufacturer = connector.Manufacturer,
                    ConnectorName = connector.ConnectorName,
                    Version = ca.Version,
                    Comment = versionComment,
                    Description = versionDescription,
                    RuntimeVersion = ca.DotNetAssemblyVersion
                };
                connector.AddVersion(version);
            }
            // Replaces any function list previously stored on this version.
            version.Functions = functions;
        }

        /// <summary>
        /// The extender's icon. GDI+ (System.Drawing) runs on Windows only under .NET: elsewhere no icon is read, and
        /// the connector is registered without one (073 serves its unknown icon).
        /// </summary>
        /// <param name="extender">The meta extender</param>
        private static System.Drawing.Bitmap ExtenderBitmap(ICustomMetaExtender extender)
        {
#if NET
            if (!OperatingSystem.IsWindows()) return null;
#endif
            return extender.ConnectorBitmap;
        }

        /// <summary>
        /// Adds the reader or connector
        /// </summary>
        /// <param name="isReader">Whether it is a reader</param>
        /// <param name="connectorAssembly">The <see cref="ConnectorAssemblyName" /> as a string</param>
        /// <param name="versionDescription">The description of the version</param>
        /// <param name="versionComment">The version comment</param>
        /// <param name="extender">The meta extender</param>
        /// <param name="licenseGroup">The license group</param>
        /// <param name="options">The reader options</param>
        /// <param name="authorise">The connector authorise object</param>
        private void AddConnector(bool isReader, string connectorAssembly, string versionDescription, string versionComment, ICustomMetaExtender extender, string licenseGroup, List<ReaderOption> options, ConnectorAuthorise authorise)
        {
            // Identity is manufacturer plus connector name, and versions match on the version
            // string only. For example, "Mfr.Net48.Crm.2" and "Mfr.Net60.Crm.2" resolve to the
            // same connector and version.
            ConnectorAssemblyName ca = new ConnectorAssemblyName(connectorAssembly, false);
            Connector connector = Find(ca, false);
            if (connector == null)
            {
                // The display name comes from the first registration's extender, in the current
                // culture, and later registrations do not change it. Without an extender it is
                // empty.
                connector = new Connector()
                {
                    Manufacturer = ca.Manufacturer,
                    ConnectorName = ca.ConnectorName,
                    SystemConnectorType = eSystemTypeEnum.eCustomConnector,
                    PrettifiedName = extender != null ? extender.PrettifiedConnectorName(CultureInfo.CurrentCulture.Name) : String.Empty,
                    LicenseGroup = licenseGroup
                };
                CheckSetLicense(connector);
                Connectors.Add(connector);
            }
            // The first extender of each kind supplies the icon, and later versions keep it.
            // Assigning through the property applies the greyscale rule for unlicensed connectors.
            // The Supports flags are set only when an extender is given.
            if (!isReader && extender != null && connector.ConnectorBitMap == null)
            {
                connector.ConnectorBitMap = ExtenderBitmap(extender);
                connector.SupportsConnector = true;
            }
            if (isReader && extender != null && connector.ReaderBitMap == null)
            {
                // The reader icon also comes from ConnectorBitmap, because an extender exposes a
                // single bitmap.
                connector.ReaderBitMap = ExtenderBitmap(extender);
                connector.SupportsReader = true;
            }
            ConnectorVersion version = connector.FindVersion(ca.Version);
            if (version == null)
            {
                // Authorisation is copied only when the version is first created. Registering the
                // same version again leaves it unchanged.
                version = new ConnectorVersion()
                {
                    Manufacturer = connector.Manufacturer,
                    ConnectorName = connector.ConnectorName,
                    Version = ca.Version,
                    Comment = versionComment,
                    Description = versionDescription,
                    RuntimeVersion = ca.DotNetAssemblyVersion,
                    ConnectorAuthorise = authorise == null ? null : new ConnectorAuthorise(authorise)
                };
                connector.AddVersion(version);
            }
            // Reader options belong to the connector, not the version. The latest reader
            // registration replaces them for all versions, even when it passes null.
            if (isReader)
            {
                // The extender is overwritten when the same version is registered again.
                version.ReaderExtender = extender;
                connector.ReaderOptions = options;
            }
            else
            {
                version.ConnectorExtender = extender;
            }
        }

        /// <summary>
        /// Check the license status of the connector
        /// </summary>
        /// <param name="connector">The connector</param>
        private void CheckSetLicense(Connector connector)
        {
        }

        /// <summary>
        /// Removes all versions of the connector with the specified manufacturer and connector name
        /// This is targetted at the UDI processing - if the udi is replaced, then the existing connector structure is removed and new added
        /// </summary>
        /// <param name="manufacturer">The manufacturer</param>
        /// <param name="connectorName">The connector name</param>
        /// <returns>True if removed otherwise false</returns>
        internal bool RemoveConnector(string manufacturer, string connectorName)
        {
            // Matching is exact and case-sensitive on both values, as in Find. The removed entries
            // are not disposed here.
            return _connectors.RemoveAll(c => c.Manufacturer == manufacturer && c.ConnectorName == connectorName) > 0;
        }

        /// <summary>
        /// Find the adapter
        /// </summary>
        /// <param name="assemblySegment">The assembly segment to find the connector for</param>
        /// <param name="forceCheck">Whether to check if it exists an error </param>
        /// <returns>The regsitered connector or null</returns>
        private Connector Find(ConnectorAssemblyName assemblySegment, bool forceCheck)
        {
            // Matching is case-sensitive and ignores runtime and version. If duplicates were
            // assigned through Connectors, the first one wins.
            Connector connector = this.Connectors.FirstOrDefault(i => i.ConnectorName == assemblySegment.ConnectorName && i.Manufacturer == assemblySegment.Manufacturer);
            if (forceCheck)
            {
                ExceptionExtensions.Check<CustomConnectorLoadException>(connector != null, String.Format(ConnectorsRsrc.CUSTOM_CONNECTOR_CONNECTOR_DOES_NOT_EXIST, assemblySegment.ToString()));
            }
            return connector;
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
            // Connectors reads null afterwards. A second call does nothing because of the null
            // check.
            if (disposing && _connectors != null)
            {
                // Each connector disposes the extenders held by its versions.
                _connectors.ForEach(i => i.Dispose());
                _connectors = null;
            }
        }

        // Use C# destructor syntax for finalization code.
        ~ConnectorFactoryInstance()
        {
            // Nothing is released on the finalizer path. Each connector has its own finalizer.
            Dispose(disposing: false);
        }
    }

    /// <summary>
    /// A connector model
    /// </summary>
    public class ConnectorModel
    {
        /// <summary>
        /// Gets or sets the name of the presenter type
        /// </summary>
        public string PresenterTypeName { get; set; }

        /// <summary>
        /// Whether the connector implements a presenter
        /// </summary>
        public bool ImplementsPresenter
        {
            get
            {
                // An empty type name counts as no presenter.
                return !String.IsNullOrEmpty(PresenterTypeName);
            }
        }

        /// <summary>
        /// Whether the connector implements a connector
        /// </summary>
        public bool ImplementsConnector { get; set; }

        /// <summary>
        /// The meta extender associated with the connector
        /// </summary>
        public ICustomMetaExtender MetaExtender { get; set; }
    }
}
