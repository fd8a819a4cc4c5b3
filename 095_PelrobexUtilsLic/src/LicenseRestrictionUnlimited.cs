/*
 * Licence restriction whose one real check compares the loader's job count with an integration
 * count read from the provider's licence data; per-job checks, extension and extend codes do
 * nothing but return fixed results.
 */
using System.Linq;
using System.Threading.Tasks;
using Pelrobex.JobDefinition;

namespace Pelrobex.Utils.Lic
{
    class LicenseRestrictionUnlimited : ILicenseRestrictionItem
    {
        const string INTEGRATION_COUNT_OBJECT_NAME = "integrationCount";
        private LicenseProvider _provider;

        public LicenseRestrictionUnlimited(LicenseProvider provider)
        {
            _provider = provider;
        }


        public int MaxJobs()
        {
            // A missing licence, data object list or integrationCount entry yields 0, so any
            // nonzero job count then fails CheckJobs.
            return _provider.License?.DataObjects?.FirstOrDefault(i => i.Name == INTEGRATION_COUNT_OBJECT_NAME)?.IntValue ?? 0;
        }

        public int CheckJob(JobDefinition.JobDefinition jobDefinition)
        {

            return 0;
        }

        public async Task CheckJobs(JobDefinitionLoader jobDefinitionLoader)
        {
            var jobCnt = await jobDefinitionLoader.JobCount();
            // Equal counts pass: with a maximum of 5, six jobs throw and five jobs pass.
            if (MaxJobs() < jobCnt)
            {
                throw new LicenseRestrictionException(string.Format(LicRsrc.LICENSE_RESTRICTION_MAX_JOB_CNT_EXCEEDED, jobCnt, MaxJobs()));
            }
        }

        public bool AllowExtend => true;

        public async Task CheckAndExtend(JobDefinitionLoader jobDefinitionLoader)
        {
            await Task.CompletedTask;
        }

        public async Task<string> ExtendCode(JobDefinitionLoader jobDefinitionLoader)
        {
            return "";
        }
    }
}
