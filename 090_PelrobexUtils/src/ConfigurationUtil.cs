using System;
using System.IO;
using System.Xml;
using Microsoft.Win32;
using Pelrobex.Resources;

namespace Pelrobex.Utils
{
    /// <summary>
    /// Utility class to access common configuration settings
    /// </summary>
    public class ConfigurationUtil
    {
        private const string DATASERVICE_URI_FMT = "net.tcp://localhost:{0}/{1}/";
        private const string CONFIG_FILE_XML_OUTER_NODE = "CONFIG";
        private const string CONFIG_WELCOME_TEXT_OPT = "LOGINTEXT";
        private const string CONFIG_WELCOME_LOGO_OPT = "LOGINLOGO";
        private const string CONFIG_CUSTOMISATION_DIR_OPT = "CUSTOMDIR";
        private const string CONFIG_VERBOSE_LOGGING = "VERBOSEUILOG";
        private const string CONFIG_ASSEMBLY = "ASSEMBLYLOAD";

        private const string PATH_ADDINS = "Addins";
        private const int SVC_DATASERVICE_DEFAULT_PORT = 8996;

        /// <summary>
        /// Returns the default path to use for debugging purposes
        /// </summary>
        /// <returns>System path</returns>
        public static string DebugPath()
        {
            return ConfigurationSetting(GlobalResources.SESSION_APP_CONFIG_DBG_PATH_OPT);
        }

        /// <summary>
        /// Utility property exposing a configuration setting that can be found in app.config.xml. When set to true UI components will log
        /// additional information. This may be usefull for debugging but also performance tracking. A null return will default to false.
        /// </summary>
        public static bool VerboseUILogging
        {
            get
            {
                try
                {
                    // Loads the file twice (existence check, then read); any error, including an
                    // unparsable value, yields false.
                    if (HasConfigSetting(CONFIG_VERBOSE_LOGGING))
                    {
                        return Converter.ConvertTo<bool>(ConfigurationSetting(CONFIG_VERBOSE_LOGGING));
                    }
                    else
                    {
                        return false;
                    }
                }
                catch
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Gets a setting from the configuration document
        /// </summary>
        /// <param name="config">Configurartion setting</param>
        /// <returns>Configuration document value</returns>
        public static string ConfigurationSetting(string config)
        {
            // The file is reloaded from disk on every call, so edits are seen immediately but each
            // lookup costs a full load.
            XmlDocument doc = new XmlDocument();
            try
            {
                doc.Load(ApplicationConfigPath());
                return doc.SelectSingleNode("/CONFIG/" + GlobalResources.XML_OPTIONS_NODE + "/" + GlobalResources.XML_OPTION_NODE + "[@" + GlobalResources.XML_OPTION_NAME_ATTR + "='" + config + "']").Attributes.GetNamedItem(GlobalResources.XML_OPTION_VALUE_ATTR).Value;
            }
            catch (XmlException ex)
            {
                throw new MissingConfigSettingException(config, ex);
            }
            catch (Exception ex)
            {
                throw new MissingConfigSettingException(config, ex);
            }
        }

        /// <summary>
        /// Gets the default directory for application configuration files
        /// </summary>
        /// <returns>Directory Path</returns>
        public static string ConfigDirectory()
        {
            return GetRegistryKey(GlobalResources.RegKey_Config_Path);
        }

        /// <summary>
        /// Gets the path of the main Application configuration file.
        /// </summary>
        /// <returns>Application configuration file path.</returns>
        private static string ApplicationConfigPath()
        {
            return Path.Combine(GetRegistryKey(GlobalResources.RegKey_Config_Path), GlobalResources.Application_Config_Xml);
        }

        /// <summary>
        /// Checks to see if a value exists for a config setting
        /// </summary>
        /// <param name="config">Config setting</param>
        /// <returns>True if setting exists; otherwise false</returns>
        public static bool HasConfigSetting(string config)
        {
            XmlDocument doc = new XmlDocument();
            // Unlike ConfigurationSetting, load and registry errors propagate here unwrapped.
            doc.Load(ApplicationConfigPath());
            return doc.SelectSingleNode("/CONFIG/" + GlobalResources.XML_OPTIONS_NODE + "/" + GlobalResources.XML_OPTION_NODE + "[@" + GlobalResources.XML_OPTION_NAME_ATTR + "='" + config + "']") != null;
        }

        /// <summary>
        /// The directory add-in assemblies are loaded from: Addins beside the configuration directory.
        /// </summary>
        public static string AddinDirectory
        {
            get
            {
                // The trailing separator is trimmed first, or GetParent would return the config
                // directory itself.
                string configDir = ConfigDirectory().TrimEnd('\\', '/');
                return Path.Combine(Directory.GetParent(configDir).FullName, PATH_ADDINS);
            }
        }

        /// <summary>
        /// The directory of customised forms; empty when the option is not set.
        /// </summary>
        public static string CustomisationDirectory
        {
            get { return OptionalSetting(CONFIG_CUSTOMISATION_DIR_OPT); }
        }

        /// <summary>
        /// The welcome text of the login page; empty when the option is not set.
        /// </summary>
        public static string LoginText
        {
            get { return OptionalSetting(CONFIG_WELCOME_TEXT_OPT); }
        }

        /// <summary>
        /// The logo of the login page; empty when the option is not set.
        /// </summary>
        public static string LoginLogo
        {
            get { return OptionalSetting(CONFIG_WELCOME_LOGO_OPT); }
        }

        /// <summary>
        /// The product database connection string, as stored (encrypted).
        /// </summary>
        public static string DBConnectionStringDotNet()
        {
            return ConfigurationSetting(GlobalResources.SESSION_APP_CONFIG_DB_NET_OPT);
        }

        /// <summary>
        /// The directory the data service caches into.
        /// </summary>
        public static string DataServiceCachePath()
        {
            return ConfigurationSetting(GlobalResources.SESSION_APP_CONFIG_DATA_SVC_CACHE_PATH_OPT);
        }

        public static void SetDataServiceCachePath(string path)
        {
            SetConfigSetting(GlobalResources.SESSION_APP_CONFIG_DATA_SVC_CACHE_PATH_OPT, path);
        }

        public static void SetDebugPath(string path)
        {
            SetConfigSetting(GlobalResources.SESSION_APP_CONFIG_DBG_PATH_OPT, path);
        }

        /// <summary>
        /// The directory the engine is installed in.
        /// </summary>
        public static string EnginePath()
        {
            return GetRegistryKey(GlobalResources.RegKey_Engine_Directory);
        }

        /// <summary>
        /// The directory job definitions are kept in: the configuration directory.
        /// </summary>
        public static string JobConfigPath()
        {
            return GetRegistryKey(GlobalResources.RegKey_Config_Path);
        }

        public static void SetJobConfigPath(string path)
        {
            SetConfigSetting(GlobalResources.SESSION_APP_CONFIG_JOB_PATH_OPT, path);
        }

        /// <summary>
        /// The working directory of the engine.
        /// </summary>
        public static string WorkPath()
        {
            return ConfigurationSetting(GlobalResources.SESSION_APP_CONFIG_WRK_PATH_OPT);
        }

        public static void SetWorkPath(string path)
        {
            SetConfigSetting(GlobalResources.SESSION_APP_CONFIG_WRK_PATH_OPT, path);
        }

        /// <summary>
        /// The net.tcp address of the data service. When the option is missing or empty the
        /// default port is used and written back to the file.
        /// </summary>
        public static Uri IManDataServiceURI()
        {
            string uri;
            try
            {
                uri = ConfigurationSetting(GlobalResources.SESSION_APP_CONFIG_DATA_SVC_URI_OPT);
            }
            catch (MissingConfigSettingException)
            {
                uri = string.Empty;
            }

            if (string.IsNullOrEmpty(uri))
            {
                uri = CreateDataServiceURI(SVC_DATASERVICE_DEFAULT_PORT);
                SetIManDataServicePort(SVC_DATASERVICE_DEFAULT_PORT);
            }
            return new Uri(uri);
        }

        /// <summary>
        /// Stores the data service address for the port: always localhost and the service's own path.
        /// </summary>
        public static void SetIManDataServicePort(int port)
        {
            SetConfigSetting(GlobalResources.SESSION_APP_CONFIG_DATA_SVC_URI_OPT, CreateDataServiceURI(port));
        }

        #region Private Methods

        /// <summary>
        /// Utility method to get registry value
		/// </summary>
		/// <param name="regKey">Key to find</param>
        /// <returns>Value assigned to key or null if key does not exist</returns>
        private static string GetRegistryKey(string regKey)
        {
            // Open 32 bit hive from a 64 bit process
            var localMachine = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
            try
            {
                string uninstallRegKey = @"Software\Wow6432Node\" + GlobalResources.RegKey_Pelrobex_Outer;
                localMachine = localMachine.OpenSubKey(uninstallRegKey);
                // A missing subkey leaves localMachine null and is reported as a missing setting;
                // a missing value becomes an empty string via Convert.ToString.
                return Convert.ToString(localMachine.GetValue(regKey));
            }
            catch (Exception ex)
            {
                throw new MissingConfigSettingException(regKey, ex);
            }
        }

        /// <summary>
        /// A setting that may be absent: empty when it is not in the file.
        /// </summary>
        private static string OptionalSetting(string config)
        {
            try
            {
                return HasConfigSetting(config) ? ConfigurationSetting(config) : string.Empty;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Writes an option, creating its element when absent, and saves the file. Every failure
        /// is reported as MissingConfigSettingException.
        /// </summary>
        private static void SetConfigSetting(string config, string value)
        {
            XmlDocument doc = new XmlDocument();
            try
            {
                string xmlFile = ApplicationConfigPath();
                doc.Load(xmlFile);
                XmlNode options = doc.SelectSingleNode("/" + CONFIG_FILE_XML_OUTER_NODE + "/" + GlobalResources.XML_OPTIONS_NODE);
                XmlElement option = (XmlElement)options.SelectSingleNode(GlobalResources.XML_OPTION_NODE + "[@" + GlobalResources.XML_OPTION_NAME_ATTR + "='" + config + "']");
                if (option == null)
                {
                    option = doc.CreateElement(GlobalResources.XML_OPTION_NODE);
                    option.SetAttribute(GlobalResources.XML_OPTION_NAME_ATTR, config);
                    options.AppendChild(option);
                }
                option.SetAttribute(GlobalResources.XML_OPTION_VALUE_ATTR, value);
                doc.Save(xmlFile);
            }
            catch (Exception ex)
            {
                throw new MissingConfigSettingException(config, ex);
            }
        }

        private static string CreateDataServiceURI(int port)
        {
            return string.Format(DATASERVICE_URI_FMT, port, GlobalResources.SVC_DATASERVICE_URI_REL_PATH);
        }
        #endregion
    }
}
