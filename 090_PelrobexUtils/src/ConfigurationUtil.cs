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
        #endregion
    }
}
