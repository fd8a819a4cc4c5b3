/*
 * Answers licence questions through a LicenseProxy built from the job definition loader. The proxy
 * is created lazily, on the first member that reads it.
 */
namespace Pelrobex.Data.Transform.IOC
{
    using Pelrobex.JobDefinition;
    using Pelrobex.Resources;
    using Pelrobex.Utils.Lic;
    using System;

    public class LicenseService : ILicenseService
    {
        private readonly JobDefinitionLoader _jobDefinitionLoader;
        private readonly Lazy<LicenseProxy> _licenseProxy;

        public LicenseService(JobDefinitionLoader jobDefinitionLoader)
        {
            _jobDefinitionLoader = jobDefinitionLoader;
            _licenseProxy = new Lazy<LicenseProxy>(() => new LicenseProxy(_jobDefinitionLoader));
        }

        /// <summary>
        /// Reading this does not create the proxy; it turns true only after another member has done
        /// so.
        /// </summary>
        public bool HasInitialised => _licenseProxy.IsValueCreated;

        public bool IsActivated => _licenseProxy.Value.IsActivated;

        public bool HasWebAPI
        {
            get { return _licenseProxy.Value.HasWebAPI; }
        }

        /// <summary>
        /// Returns the proxy's own array, so changes to its elements are seen by the proxy.
        /// </summary>
        public bool[] Flags => _licenseProxy.Value.Flags;

        public bool HasFeature(string featureName)
        {
            return _licenseProxy.Value.HasFeature(featureName);
        }
    }
}
