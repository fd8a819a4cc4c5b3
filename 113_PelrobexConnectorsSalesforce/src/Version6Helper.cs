/*
 * Exposes a static property that builds a new ConfigurationServices, backed by a file system and a
 * Windows configuration provider, each time it is read.
 */
using Pelrobex.Utils.FileSystem.Model;
using Pelrobex.Utils.FileSystem.Windows;
using Pelrobex.Utils.Model;
using Pelrobex.Utils.Services;
using Pelrobex.Utils.Windows.Implementation;

namespace Pelrobex.Connectors.Salesforce
{
    public class Version6Helper
    {
        public static ConfigurationServices ConfigurationServices => new ConfigurationServices(new FileSystem(), new WindowsConfigurationProvider());
    }
}
