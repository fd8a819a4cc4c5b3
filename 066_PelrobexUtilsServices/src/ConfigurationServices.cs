/*
 * Groups a file system and a configuration provider into one object that exposes both, as passed
 * in, through read-only properties.
 */
using Pelrobex.Utils.FileSystem.Model;
using IConfigurationProvider = Pelrobex.Utils.Model.IConfigurationProvider;

namespace Pelrobex.Utils.Services
{
    public class ConfigurationServices
    {
        #region Properties

        public IFileSystem FileSystem { get; }
        public IConfigurationProvider ConfigurationProvider { get; }

        #endregion

        /// <summary>
        /// Get-only properties can be assigned only here, so the pair stays fixed for the object's
        /// lifetime.
        /// </summary>
        public ConfigurationServices(IFileSystem fileSystem, IConfigurationProvider configurationProvider)
        {
            FileSystem = fileSystem;
            ConfigurationProvider = configurationProvider;
        }
    }
}
