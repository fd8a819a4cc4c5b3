/*
 * Applies the restriction items derived from a licence key. The key constructor adds exactly one
 * item, chosen by the first feature matching Basic1Job, Basic2Jobs, then Basic3Jobs, falling back
 * to LicenseRestrictionUnlimited bound to the provider. The parameterless constructor holds no
 * items, so the validation members do nothing. MaxJobs takes the smallest item limit, ValidateJob
 * adds up the flag ids the items return, and the extension members forward only to items that
 * allow extension.
 */
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Resources.SerialNumber;
using SKM.V3;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelrobex.Utils.Lic
{
    /// <summary>
    /// This class is to standardize the way restrictions are checked against.
    /// </summary>
    public class LicenseRestrictor
    {
        List<string> _features;

        /// <summary>
        /// Empty for the unrestricted instance; holds one item when built from a key.
        /// </summary>
        readonly List<ILicenseRestrictionItem> _restrictions = new List<ILicenseRestrictionItem>();

        internal LicenseRestrictor()
        {
               //no restrictions
        }

        internal LicenseRestrictor(LicenseKey licenseKey, LicenseProvider provider)
        {
            // Tiers are tested in this order, so a key carrying both Basic1Job and Basic3Jobs is
            // limited to one job.
            if (licenseKey.HasFeature                              ((int)Pelrobex.Resources.SerialNumber.SerialNumberFeatures.Basic1Job).IsValid())           
            { _restrictions.Add(new LicenseRestrictionItem1Job  ((int)Pelrobex.Resources.SerialNumber.SerialNumberFeatures.Basic1Job)); }
            else if (licenseKey.HasFeature                              ((int)Pelrobex.Resources.SerialNumber.SerialNumberFeatures.Basic2Jobs).IsValid())      
            { _restrictions.Add(new LicenseRestrictionItem2Jobs ((int)Pelrobex.Resources.SerialNumber.SerialNumberFeatures.Basic2Jobs)); }
            else if (licenseKey.HasFeature                              ((int)Pelrobex.Resources.SerialNumber.SerialNumberFeatures.Basic3Jobs).IsValid())      
            { _restrictions.Add(new LicenseRestrictionItem3Jobs ((int)Pelrobex.Resources.SerialNumber.SerialNumberFeatures.Basic3Jobs)); }
            else
            { _restrictions.Add(new LicenseRestrictionUnlimited (provider)); }
        }

        public int MaxJobs
        {
            get
            {
                // Returned unchanged when there are no items, as in the unrestricted instance.
                int maxJobs = 9999;

                foreach (ILicenseRestrictionItem restriction in _restrictions)
                {
                    int itemMaxJobs = restriction.MaxJobs();

                    if (itemMaxJobs < maxJobs)
                    {
                        maxJobs = itemMaxJobs;
                    }
                }

                return maxJobs;
            }
        }

        public int ValidateJob(JobDefinition.JobDefinition jobDefinition)
        {
            // Each item throws on a breach, so reaching the return means every item passed. With a
            // single Basic2Jobs item, the result is that feature's numeric value.
            int restrictorFlags = 0;

            foreach (ILicenseRestrictionItem restriction in _restrictions)
            {
                restrictorFlags += restriction.CheckJob(jobDefinition);
            }

            return restrictorFlags;
        }

        public async Task ValidateJobs(JobDefinitionLoader jobDefinitionLoader)
        {
            foreach (ILicenseRestrictionItem restriction in _restrictions)
            {
                await restriction.CheckJobs(jobDefinitionLoader);
            }
        }

        /// <summary>
        /// True if any item allows extension; the job-count items shown all return false.
        /// </summary>
        public bool AllowExtend { get { return _restrictions.Any(item => item.AllowExtend); } }
        public async Task CheckAndExtend (JobDefinitionLoader jobDefinitionLoader)
        {
            foreach (ILicenseRestrictionItem restriction in _restrictions)
            {
                if (restriction.AllowExtend)
                {
                    await restriction.CheckAndExtend(jobDefinitionLoader);
                }
            }
        }

        public async Task<string> ExtendCode(JobDefinitionLoader jobDefinitionLoader)
        {
            // Asks only the first item. On the unrestricted instance, which has no items, First
            // throws InvalidOperationException.
            return await _restrictions.First().ExtendCode(jobDefinitionLoader);
        }
    }
}
