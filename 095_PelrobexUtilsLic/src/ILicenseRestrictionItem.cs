/*
 * Declares the internal contract for one license restriction: a job limit, checks over all loaded
 * jobs or one job definition, and optional extension through a code.
 */
using System.Threading.Tasks;

using Pelrobex.JobDefinition;

namespace Pelrobex.Utils.Lic
{
    internal interface ILicenseRestrictionItem
    {
        int MaxJobs();
        Task CheckJobs(JobDefinitionLoader jobDefinitionLoader);
        int CheckJob(Pelrobex.JobDefinition.JobDefinition jobDefinition);

        bool AllowExtend { get; }
        Task CheckAndExtend(JobDefinitionLoader jobDefinitionLoader);

        Task<string> ExtendCode(JobDefinitionLoader jobDefinitionLoader);
    }
}
