using System;
using System.Linq;
using System.Threading.Tasks;
using Pelrobex.JobDefinition;
using Pelrobex.Utils.Services;
using Pelrobex.Utils.Windows.Implementation;

namespace Pelrobex.Utils.Lic
{
    /// <summary>
    /// The licence of this installation (LicenseProvider, on the configuration of this machine) as
    /// LicenseProxy reads it. Flags: an activated licence sets AgentVersion and Protection, its WebAPI
    /// feature sets canAddScript and WebAPI; bits 123 to 127 hold the count of flags set below bit 122.
    /// An unactivated licence has every feature, as on a trial install.
    /// </summary>
    public class IManLic : IIManLic
    {
        const int FLAG_COUNT = 128;
        const int CHECKSUM_FIRST_BIT = 123;
        const int CHECKSUM_BITS = 5;

        readonly ConfigurationServices _configurationServices = new ConfigurationServices(new FileSystem.Windows.FileSystem(), new WindowsConfigurationProvider());
        LicenseProvider _provider;
        string _error = string.Empty;

        /// <summary>
        /// Loads the licence; an activated one must also hold the jobs that are defined. A failure is
        /// kept for Error() and rethrown.
        /// </summary>
        public async Task Initialise(JobDefinitionLoader jobDefinitionLoader)
        {
            _provider = new LicenseProvider(_configurationServices);
            try
            {
                _provider.Initialise();
                if (_provider.IsActivated)
                {
                    await _provider.Restrictor.ValidateJobs(jobDefinitionLoader);
                }
            }
            catch (Exception ex)
            {
                _error = ex.Message;
                throw;
            }
        }

        public bool[] Flags()
        {
            bool[] flags = new bool[FLAG_COUNT];
            if (IsActivated)
            {
                flags[(int)LicFlags.AgentVersion] = flags[(int)LicFlags.Protection] = true;
                flags[(int)LicFlags.canAddScript] = flags[(int)LicFlags.WebAPI] = _provider.FeatureEnabled(SerialNumberFeatures.WebAPI);
            }

            int setFlags = flags.Take(CHECKSUM_FIRST_BIT - 1).Count(flag => flag);
            for (int bit = 0; bit < CHECKSUM_BITS; bit++)
            {
                flags[CHECKSUM_FIRST_BIT + bit] = (setFlags & (1 << bit)) != 0;
            }
            return flags;
        }

        public string Number()
        {
            return LicensingInfoProvider.TryLicenseInfo(_configurationServices, out RegistrationInfo info) ? info.SerialNumber : string.Empty;
        }

        public string Error()
        {
            return _error;
        }

        /// <summary>
        /// No job hash is issued with this licence, so a job hash check cannot pass.
        /// </summary>
        public string VRes(string jd)
        {
            throw new NotSupportedException("Job hash validation is not part of this licence.");
        }

        public bool HasFeature(string feature)
        {
            return !IsActivated || _provider.FeatureEnabled(feature);
        }

        private bool IsActivated
        {
            get { return _provider != null && _provider.IsActivated; }
        }
    }
}
