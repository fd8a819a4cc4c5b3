/*
 * Wraps an IManLic instance, initialising it synchronously from a job definition loader and
 * caching its flag array plus two derived booleans; feature queries are forwarded to it.
 */
using System;

namespace Pelrobex.Utils.Lic
{
    public class LicenseProxy
    {
        private IManLic _imanLicense;

        public LicenseProxy(JobDefinition.JobDefinitionLoader jobDefinitionLoader)
        {
            _imanLicense = new IManLic();
            try
            {
                AsyncUtils.AsyncHelpers.RunSync(() => _imanLicense.Initialise(jobDefinitionLoader));
            }
            catch (Exception)
            {
            }
            finally
            {
                // This runs even when initialisation throws, since the catch discards the
                // exception. IsActivated needs both the AgentVersion and Protection flags, and
                // HasWebAPI needs both canAddScript and WebAPI.
                Flags = _imanLicense.Flags();
                IsActivated = Flags[(int) LicFlags.AgentVersion] &&Flags[(int) LicFlags.Protection];
                HasWebAPI = Flags[(int) LicFlags.canAddScript] && Flags[(int) LicFlags.WebAPI];
            }
        }

        public bool IsActivated { get; private set; }
        public bool HasWebAPI { get; private set; }
        public bool[] Flags { get; private set; }

        public bool HasFeature(string feature)
        {
            return _imanLicense.HasFeature(feature);
        }
       
    }
}
