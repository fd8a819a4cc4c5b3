using Pelrobex.Resources;
using Pelrobex.Utils;
using System;

namespace Pelrobex.Connectors
{
    /// <summary>
    /// Creates a connector assembly name class
    /// </summary>
    public class ConnectorAssemblyName
    {
        private const string ASSEMBLY_NAME_DELIMITER = ".";
        private const string ASSEMBLY_DLL_EXTENSION = "dll";
        private const int MIN_SEGMENTS = 3;
        private const int MAX_SEGMENTS = 4;
        private const int MIN_SEGMENTS_FOR_SHORTENED_NAME = 2;

        private const string SHORTENED_ASSEMBLY_FMT = "{0}.{1}";
        private const string ASSEMBLY_WITHOUT_VERSION_FMT = "{0}.{1}.{2}";
        private const string ASSEMBLY_WITH_VERSION_FMT = "{0}.{1}.{2}.{3}";

        private bool _isShortened;

        /// <summary>
        /// Creates a connector assembly name
        /// </summary>
        /// <param name="assemblyFile">The connector assembly name to parse</param>
        /// <param name="allowShortened">Whether the assembly name can be shortened e.g. for the base connectors there is no version or dotnet runtime, so manufacturer.connectorname is allowed</param>
		/// <exception cref="ConnectorAssemblyNameFormatException">Thrown if it is the wrong format</exception>
        public ConnectorAssemblyName(string assemblyFile, bool allowShortened)
        {
            string fileExtension = "." + ASSEMBLY_DLL_EXTENSION;
            // A trailing ".dll" is removed so it does not count as a segment. The comparison is
            // case-sensitive, so ".DLL" stays and becomes a segment.
            if (StringUtils.Right(assemblyFile, fileExtension.Length) == fileExtension)
            {
                assemblyFile = assemblyFile.Substring(0, assemblyFile.Length - fileExtension.Length);
            }
            string[] assemblySegments = TextUtil.SplitDelimitedLine(assemblyFile, ASSEMBLY_NAME_DELIMITER); 
            // More than four segments is rejected in every mode. For example, "Mfr.Net48.Crm.2.1"
            // has five segments, because a dotted version adds segments.
            ExceptionExtensions.Check<ConnectorAssemblyNameFormatException>((assemblySegments.Length <= MAX_SEGMENTS), ConnectorsRsrc.CONNECTOR_ASSEMBLY_NAME_FORMAT_EXCEPTION);
            // The shortened form is used only when allowed and with at most two segments. Three or
            // four segments always take the full layout.
            if (allowShortened && (assemblySegments.Length <= MIN_SEGMENTS_FOR_SHORTENED_NAME))
            {
                // Inside this branch, the check rejects zero or one segment, e.g. "Crm".
                ExceptionExtensions.Check<ConnectorAssemblyNameFormatException>((assemblySegments.Length >= MIN_SEGMENTS_FOR_SHORTENED_NAME), ConnectorsRsrc.CONNECTOR_ASSEMBLY_NAME_SHORT_NAME_FMT_EXCEPTION);
                Manufacturer = assemblySegments[0];
                DotNetAssemblyVersion = String.Empty;
                ConnectorName = assemblySegments[1];
                Version = String.Empty;
                _isShortened = true;
            }
            else
            {
                // The full layout is Manufacturer.Runtime.ConnectorName[.Version]. For example,
                // "Mfr.Net48.Crm.2" gives Manufacturer Mfr, runtime Net48, name Crm and version 2.
                ExceptionExtensions.Check<ConnectorAssemblyNameFormatException>((assemblySegments.Length >= MIN_SEGMENTS), ConnectorsRsrc.CONNECTOR_ASSEMBLY_NAME_FORMAT_EXCEPTION);
                Manufacturer = assemblySegments[0];
                DotNetAssemblyVersion = assemblySegments[1];
                ConnectorName = assemblySegments[2];
                // A missing version segment gives an empty Version, which matches versions
                // registered the same way.
                Version = assemblySegments.Length > 3 ? assemblySegments[3] : String.Empty;
                _isShortened = false;
            }
        }

        /// <summary>
        /// Can the supplied assembly be parsed to create a connector assembly name
        /// </summary>
        /// <param name="assemblyFile">The file string</param>
        /// <param name="allowShortened">Whether the assembly name can be shortened e.g. for the base connectors there is no version or dotnet runtime, so manufacturer.connectorname is allowed</param>
        /// <returns>True if it can be parsed</returns>
        public static bool CanParse(string assemblyFile, bool allowShortened)
        {
            // Only format errors turn into false. Any other exception raised while parsing
            // propagates.
            try
            {
                ConnectorAssemblyName ca = new ConnectorAssemblyName(assemblyFile, allowShortened);
                return true;
            }
            catch (ConnectorAssemblyNameFormatException )
            {
                return false;
            }

        }

        /// <summary>
        /// The connector manufacturer
        /// </summary>
        public string Manufacturer { get; set; }

        /// <summary>
        /// The assembly dotnet runtime version
        /// </summary>
        public string DotNetAssemblyVersion { get; set; }

        /// <summary>
        /// The connector version
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        /// The adapter (connector) name
        /// </summary>
        public string ConnectorName { get; set; }

        /// <summary>
        /// Shortened assembly name
        /// </summary>
        public string ShortenedAssemblyName
        {
            get
            {
                return String.Format(SHORTENED_ASSEMBLY_FMT, Manufacturer, ConnectorName);
            }
        }

        /// <summary>
        /// To string based on the full or shortened assembly name
        /// </summary>
        /// <returns>The connector assembly name</returns>
        public override string ToString()
        {
            // This rebuilds the parsed form. A shortened name never prints a runtime or version,
            // and a full name without a version prints three segments.
            if (_isShortened)
            {
                return String.Format(SHORTENED_ASSEMBLY_FMT, Manufacturer, ConnectorName);
            }
            if (String.IsNullOrEmpty(Version))
            {
                return String.Format(ASSEMBLY_WITHOUT_VERSION_FMT, Manufacturer, DotNetAssemblyVersion, ConnectorName);
            }
            else
            {
                return String.Format(ASSEMBLY_WITH_VERSION_FMT, Manufacturer, DotNetAssemblyVersion, ConnectorName, Version);
            }
        }
    }
}
