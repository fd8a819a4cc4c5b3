using Microsoft.AspNetCore.Mvc;
using Pelrobex.JobDefinition;
using Pelrobex.JobDefinition.Model;
using Pelrobex.Utils.Lic;
using Pelrobex.Utils.Services;
using SKM.V3;
using System;
using System.Threading.Tasks;

namespace Pelrobex.InternalServices.Integration.Controllers
{
    /// <summary>
    /// Provides licensing information.
    /// </summary>
    [Route("integration-api/licenseInfo")]
    public class LicenseInfoController : ControllerBase
    {
        #region Fields
        private readonly JobDefinitionLoader _jobDefinitionLoader; // Used to query how many jobs are currently loaded
        private readonly ConfigurationServices _configurationServices; // Used to get the license key and serial number
        #endregion

        #region Constructor
        public LicenseInfoController(JobDefinitionLoader jobDefinitionLoader, ConfigurationServices configurationServices)
        {
            _jobDefinitionLoader = jobDefinitionLoader;
            _configurationServices = configurationServices;
        }
        #endregion

        #region Http Get
        [HttpGet]
        [Route("licensingInfo")]
        public async Task<LicenseInfoDto> GetLicenseInfo()
        {
            // Initialise the Licensing
            LicenseProvider licenseProvider = new LicenseProvider(_configurationServices);
            // The provider must be initialised before IsActivated, Restrictor or License are read.
            licenseProvider.Initialise();

            string serialNumString = string.Empty;
            // If the licence info cannot be read, the key is reported as an empty string, not as
            // an error.
            if (LicensingInfoProvider.TryLicenseInfo(_configurationServices, out var info))
                serialNumString = info.SerialNumber.ToString();

            LicenseInfoDto licenseInfo = new LicenseInfoDto
            {
                // Get the relevant information
                MaxIntegrations = licenseProvider.Restrictor.MaxJobs,
                CurrentIntegrations = await _jobDefinitionLoader.JobCount(),
                IsActivated = licenseProvider.IsActivated,
                LicenseType = licenseProvider.IsActivated ? "Activated" : "Requiring Activation / Trial",

                ExpiryDateText = GetExpiryText(licenseProvider),
                LicenseKey = serialNumString,
            };

            return licenseInfo;
        }
        #endregion

        #region Methods
        // Resolves the 'Expires' display string. For an unactivated licence it is the expiry
        // of feature 1, else 'Unknown'; otherwise 'Never Expires'.
        private static string GetExpiryText(Utils.Lic.LicenseProvider licenseProvider)
        {
            // Only an unactivated licence that has loaded shows a dated expiry, taken from feature
            // 1.
            if (!licenseProvider.IsActivated && licenseProvider.License != null)
            {
                var premium = licenseProvider.License.HasFeature(1);
                // The date is formatted as yyyy-MM-dd, for example 2030-01-31.
                return premium != null
                    ? premium.Expires.ToString("yyyy-MM-dd")
                    : "Unknown";
            }

            // No licence at all (nothing valid loaded) is distinguished from 'Never Expires'.
            return licenseProvider.License == null
                ? "License Expired"
                : "Never Expires";
        }
        #endregion
    }
}
