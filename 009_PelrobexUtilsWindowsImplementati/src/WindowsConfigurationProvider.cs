/*
 * Reads and writes settings kept as option elements, each with name and value attributes, under
 * the options node of the CONFIG root in an XML file whose path comes from the path provider. The
 * directory settings come from the registry instead. Every read and every write loads the file
 * again, and writes save the whole document back. Trace switches and file explorer flags read a
 * missing option as false. The two service URI getters create a default URI on port 8996 and store
 * it when the option is absent.
 */
using System;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Xml;
using Pelrobex.Resources;
using Pelrobex.Utils.Model;
using Pelrobex.Utils.Services;

namespace Pelrobex.Utils.Windows.Implementation
{
    public class WindowsConfigurationProvider :
        IConfigurationProvider
    {
        private const String DATASERVICE_URI_FMT = "net.tcp://localhost:{0}/{1}/";
        private const String DATASERVICE_API_URI_FMT = "http://localhost:{0}/";
        private const String CONFIG_FILE_XML_OUTER_NODE = "CONFIG";
        private const String CONFIG_ASSEMBLY = "ASSEMBLYLOAD";
        private const String PATH_ADDINS = "Addins";
        private const String CONFIG_FILEEXPLORER_UPLOAD = "FILEEXPLORER_UPLOAD";
        private const String CONFIG_FILEEXPLORER_DOWNLOAD = "FILEEXPLORER_DOWNLOAD";
        private const String CONFIG_FILEEXPLORER_DELETE = "FILEEXPLORER_DELETE";
        private const String CONFIG_FILEEXPLORER_PARENTNAV = "FILEEXPLORER_PARENTNAV";
        /// <summary>
        /// Port used by both URI getters when their option is missing or empty.
        /// </summary>
        private const Int32 SVC_DATASERVICE_DEFAULT_PORT = 8996;

        /// <summary>
        /// Gives the XML file path; it is asked again on every load and save.
        /// </summary>
        private IApplicationPathProvider _applicationPathProvider;

        public WindowsConfigurationProvider() : this(new ApplicationPathProvider()) { }

        public IDatabaseDriverProvider DatabaseDriverProvider { get; } = new WindowsDatabaseDriverProvider();

        internal WindowsConfigurationProvider(IApplicationPathProvider applicationPathProvider)
        {
            _applicationPathProvider = applicationPathProvider;
        }

        /// <summary>
        /// A missing or unreadable option gives null rather than an exception; the setter creates
        /// the option if it is absent.
        /// </summary>
        public String HttpsCertificateName
        {
            get
            {
                try
                {
                    return this.ConfigurationSetting(GlobalResources.SESSION_APP_CONFIG_HTTPSCERTIFICATENAME_OPT);
                }
                catch (MissingConfigSettingException)
                {
                    return null;
                }
            }
            set
            {
                this.SetConfigSetting(GlobalResources.SESSION_APP_CONFIG_HTTPSCERTIFICATENAME_OPT, value);
            }
        }
        /// <summary>
        /// True only when the option exists and its value is non-empty; any read failure gives
        /// false.
        /// </summary>
        public bool IsHttpsCertificateNameExist
        {
            get
            {
                try
                {
                    return !String.IsNullOrEmpty(this.ConfigurationSetting(GlobalResources.SESSION_APP_CONFIG_HTTPSCERTIFICATENAME_OPT));
                }
                catch (MissingConfigSettingException)
                {
                    return false;
                }
            }
        }

        public String BaseConfigurationDirectory
        {
            get
            {
                var configDir = this.ConfigDirectory;
                // The trailing backslash is trimmed because Directory.GetParent on
                // "C:\App\Config\" returns "C:\App\Config" itself; after trimming it returns
                // "C:\App".
                if (configDir.EndsWith(@"\"))
                {
                    configDir = configDir.Substring(0, configDir.Length - 1);
                }
                return Directory.GetParent(configDir).FullName;
            }
        }
        /// <summary>
        /// For a config directory "C:\App\Config" this gives "C:\App\Addins".
        /// </summary>
        public String AddinDirectory
        {
            get { return Path.Combine(this.BaseConfigurationDirectory, PATH_ADDINS); }
        }
        public String AssemblyLoadDirectory
        {
            get
            {
                // HasConfigSetting lets XML load errors through unwrapped, so all exceptions are
                // caught here; any failure or missing option gives an empty string.
                try
                {
                    if (this.HasConfigSetting(CONFIG_ASSEMBLY))
                    {
                        return this.ConfigurationSetting(CONFIG_ASSEMBLY);
                    }
                }
                catch (Exception ex)
                {
                    String tmpMsg = ex.Message;
                }
                return string.Empty;
            }
        }

        public String ConfigDirectory
        {
            get { return RegistryKeyProvider.GetRegistryKey(GlobalResources.RegKey_Config_Path); }
        }
        public String EnginePath
        {
            get { return RegistryKeyProvider.GetRegistryKey(GlobalResources.RegKey_Engine_Directory); }
        }
        /// <summary>
        /// These getters have no fallback: a missing file, option or value attribute throws
        /// MissingConfigSettingException.
        /// </summary>
        public String DataServiceCachePath
        {
            get { return this.ConfigurationSetting(GlobalResources.SESSION_APP_CONFIG_DATA_SVC_CACHE_PATH_OPT); }
            set { this.SetConfigSetting(GlobalResources.SESSION_APP_CONFIG_DATA_SVC_CACHE_PATH_OPT, value); }
        }
        public String JobConfigPath
        {
            get { return RegistryKeyProvider.GetRegistryKey(GlobalResources.RegKey_Config_Path); }
            set { this.SetConfigSetting(GlobalResources.SESSION_APP_CONFIG_JOB_PATH_OPT, value); }
        }
        public String WorkPath
        {
            get { return this.ConfigurationSetting(GlobalResources.SESSION_APP_CONFIG_WRK_PATH_OPT); }
            set { this.SetConfigSetting(GlobalResources.SESSION_APP_CONFIG_WRK_PATH_OPT, value); }
        }
        public String DebugPath
        {
            get { return this.ConfigurationSetting(GlobalResources.SESSION_APP_CONFIG_DBG_PATH_OPT); }
            set { this.SetConfigSetting(GlobalResources.SESSION_APP_CONFIG_DBG_PATH_OPT, value); }
        }
        public String DBConnectionStringDotNet
        {
            get { return this.ConfigurationSetting(GlobalResources.SESSION_APP_CONFIG_DB_NET_OPT); }
            set { this.SetConfigSetting(GlobalResources.SESSION_APP_CONFIG_DB_NET_OPT, value); }
        }

        public Uri IManDataServiceURI
        {
            get
            {
                String uri = String.Empty;
                try
                {
                    uri = this.ConfigurationSetting(GlobalResources.SESSION_APP_CONFIG_DATA_SVC_URI_OPT);
                    // An empty value is thrown as missing so that it takes the same default path
                    // as an absent option.
                    if (String.IsNullOrEmpty(uri) == true)
                    {
                        throw new MissingConfigSettingException(String.Empty);
                    }
                }
                catch (MissingConfigSettingException)
                {
                    // Builds and stores the net.tcp URI on port 8996; if the store fails,
                    // SetConfigSetting throws MissingConfigSettingException out of this getter.
                    uri = this.CreateDataServiceURI(SVC_DATASERVICE_DEFAULT_PORT);
                    this.SetIManDataServicePort(SVC_DATASERVICE_DEFAULT_PORT);
                }

                return new Uri(uri);
            }
            set
            {
                this.SetConfigSetting(GlobalResources.SESSION_APP_CONFIG_DATA_SVC_URI_OPT, this.CreateDataServiceURI(value.Port));
            }
        }
        public Uri DataServiceURI
        {
            get
            {
                String uri = String.Empty;
                try
                {
                    uri = this.ConfigurationSetting(GlobalResources.SESSION_APP_CONFIG_DATA_API_URI);
                    // An empty value is treated as missing, the same as in IManDataServiceURI.
                    if (String.IsNullOrEmpty(uri) == true)
                    {
                        throw new MissingConfigSettingException(String.Empty);
                    }
                }
                catch (MissingConfigSettingException)
                {
                    uri = this.CreateDataServiceAPIURI(SVC_DATASERVICE_DEFAULT_PORT);
                    // Stores the default API URI, so the setting exists on later reads.
                    this.SetConfigSetting(GlobalResources.SESSION_APP_CONFIG_DATA_API_URI, uri);
                }

                return new Uri(uri);
            }
            set
            {
                this.SetConfigSetting(GlobalResources.SESSION_APP_CONFIG_DATA_API_URI, this.CreateDataServiceAPIURI(value.Port));
            }
        }

        public String CreateDataServiceURI(int port)
        {
            return String.Format(DATASERVICE_URI_FMT, port.ToString(), GlobalResources.SVC_DATASERVICE_URI_REL_PATH);
        }
        public String CreateDataServiceAPIURI(int port)
        {
            return String.Format(DATASERVICE_API_URI_FMT, port.ToString());
        }
        /// <summary>
        /// Every failure, such as a missing file, bad XML, no matching option (the null node then
        /// throws) or no value attribute, comes out as MissingConfigSettingException. The name is
        /// placed inside single quotes in the XPath, so a name containing an apostrophe also fails
        /// this way.
        /// </summary>
        public String ConfigurationSetting(String config)
        {
            var xmlDoc = new XmlDocument();
            try
            {
                XmlNode node;
                xmlDoc.Load(_applicationPathProvider.ApplicationConfigPath);

                // Fetch desired setting from XML
                node = xmlDoc.SelectSingleNode($"/{CONFIG_FILE_XML_OUTER_NODE}/{GlobalResources.XML_OPTIONS_NODE}/{GlobalResources.XML_OPTION_NODE}[@{GlobalResources.XML_OPTION_NAME_ATTR}='{config}']");

                return node.Attributes.GetNamedItem(GlobalResources.XML_OPTION_VALUE_ATTR).Value;
            }
            catch (XmlException xex)
            {
                throw new MissingConfigSettingException(config, xex);
            }
            catch (Exception ex)
            {
                throw new MissingConfigSettingException(config, ex);
            }
        }
        /// <summary>
        /// Only checks that the option element exists, not that it has a value attribute; load and
        /// XPath errors are not wrapped.
        /// </summary>
        public bool HasConfigSetting(string config)
        {
            var xmlDoc = new XmlDocument();
            xmlDoc.Load(_applicationPathProvider.ApplicationConfigPath);

            return (xmlDoc.SelectSingleNode($"/{CONFIG_FILE_XML_OUTER_NODE}/{GlobalResources.XML_OPTIONS_NODE}/{GlobalResources.XML_OPTION_NODE}[@{GlobalResources.XML_OPTION_NAME_ATTR}='{config}']") != null);
        }
        public bool IsDataServiceTrace
        {
            get
            {
                try
                {
                    // Convert.ToBoolean accepts "true" or "false" in any case; other text such as
                    // "1" throws FormatException, which is not caught here.
                    return Convert.ToBoolean(this.ConfigurationSetting(GlobalResources.SESSION_APP_CONFIG_DSTRACE_OPT));
                }
                catch (MissingConfigSettingException)
                {
                    return false;
                }
            }
        }
        public bool IsLogServiceTrace
        {
            get
            {
                try
                {
                    return Convert.ToBoolean(this.ConfigurationSetting(GlobalResources.SESSION_APP_CONFIG_LOGTRACE_OPT));
                }
                catch (MissingConfigSettingException)
                {
                    return false;
                }
            }
        }
        public bool IsIntegrationServiceTrace
        {
            get
            {
                try
                {
                    return Convert.ToBoolean(this.ConfigurationSetting(GlobalResources.SESSION_APP_CONFIG_INTTRACE_OPT));
                }
                catch (MissingConfigSettingException)
                {
                    return false;
                }
            }
        }
        public bool IsYarpServiceTrace
        {
            get
            {
                try
                {
                    return Convert.ToBoolean(this.ConfigurationSetting(GlobalResources.SESSION_APP_CONFIG_PXYTRACE_OPT));
                }
                catch (MissingConfigSettingException)
                {
                    return false;
                }
            }
        }
        public bool IsAuthServiceTrace
        {
            get
            {
                try
                {
                    return Convert.ToBoolean(this.ConfigurationSetting(GlobalResources.SESSION_APP_CONFIG_AUTHTRACE_OPT));
                }
                catch (MissingConfigSettingException)
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// These flags share IsOptionOn, so a value that is not "true" or "false" throws
        /// FormatException rather than reading as off.
        /// </summary>
        public bool IsFileExplorerUploadEnabled => IsOptionOn(CONFIG_FILEEXPLORER_UPLOAD);
        public bool IsFileExplorerDownloadEnabled => IsOptionOn(CONFIG_FILEEXPLORER_DOWNLOAD);
        public bool IsFileExplorerDeleteEnabled => IsOptionOn(CONFIG_FILEEXPLORER_DELETE);
        public bool IsFileExplorerParentNavigationEnabled => IsOptionOn(CONFIG_FILEEXPLORER_PARENTNAV);

        /// <summary>
        /// A boolean option read as the trace switches are: a missing option is off.
        /// </summary>
        private bool IsOptionOn(String option)
        {
            try
            {
                return Convert.ToBoolean(this.ConfigurationSetting(option));
            }
            catch (MissingConfigSettingException)
            {
                return false;
            }
        }

        /// <summary>
        /// Loads the file, finds the options node, adds the option element if needed, then sets or
        /// updates its value attribute and saves. Any exception, including a missing options node,
        /// is rethrown as MissingConfigSettingException, so write failures share the type of read
        /// failures.
        /// </summary>
        private void SetConfigSetting(String config, String value)
        {
            var xmlDoc = new XmlDocument();

            try
            {
                XmlNode node;
                var xmlFile = _applicationPathProvider.ApplicationConfigPath;

                xmlDoc.Load(xmlFile);
                node = xmlDoc.SelectSingleNode($"/{CONFIG_FILE_XML_OUTER_NODE}/{GlobalResources.XML_OPTIONS_NODE}");
                if (node == null)
                {
                    throw new Exception("The options node within the configuration file was not found. The configuration file is corrupted.");
                }
                var node2 = node.SelectSingleNode($"{GlobalResources.XML_OPTION_NODE}[@{GlobalResources.XML_OPTION_NAME_ATTR}='{config}']");
                if (node2 == null)
                {
                    // A new option is created with no namespace and appended after the existing
                    // options; it starts with only its name attribute.
                    node2 = xmlDoc.CreateNode("element", GlobalResources.XML_OPTION_NODE, "");
                    var optionAttr = xmlDoc.CreateAttribute(GlobalResources.XML_OPTION_NAME_ATTR);
                    optionAttr.Value = config;
                    node2.Attributes.SetNamedItem(optionAttr);
                    node.AppendChild(node2);
                }

                // An option that exists without a value attribute gets one added; otherwise the
                // existing attribute is overwritten.
                if (node2.SelectSingleNode($"@{GlobalResources.XML_OPTION_VALUE_ATTR}") == null)
                {
                    var node3 = xmlDoc.CreateAttribute(GlobalResources.XML_OPTION_VALUE_ATTR);
                    node3.Value = value;
                    node2.Attributes.SetNamedItem(node3);
                }
                else
                {
                    node2.Attributes.GetNamedItem(GlobalResources.XML_OPTION_VALUE_ATTR).Value = value;
                }

                // Saves to the same path it was loaded from; nothing is written if any earlier
                // step throws.
                xmlDoc.Save(xmlFile);
            }
            catch (Exception ex)
            {
                throw new MissingConfigSettingException(config, ex);
            }
        }
        private void SetIManDataServicePort(Int32 port)
        {
            // Stores the net.tcp URI for the port, the same form the IManDataServiceURI setter
            // writes.
            this.SetConfigSetting(GlobalResources.SESSION_APP_CONFIG_DATA_SVC_URI_OPT, this.CreateDataServiceURI(port));
        }
    }
}
