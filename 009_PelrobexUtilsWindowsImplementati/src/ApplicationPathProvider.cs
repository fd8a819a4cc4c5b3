/*
 * Builds the path of the application's XML config file by joining the config directory, read from
 * the registry through RegistryKeyProvider, with the config file name.
 */
using System;
using System.IO;
using Pelrobex.Resources;

namespace Pelrobex.Utils.Windows.Implementation
{
    internal class ApplicationPathProvider :
        IApplicationPathProvider
    {
        /// <summary>
        /// Path for application config file
        /// </summary>
        public String ApplicationConfigPath
        {
            get
            {
                return Path.Combine(RegistryKeyProvider.GetRegistryKey(GlobalResources.RegKey_Config_Path), GlobalResources.Application_Config_Xml);
            }
        }
    }
}
