/*
 * SampleJobCreator step that loads the job definition named SFS200OPPO.xml through the base
 * class's GetJobDefinitionResource. It then awaits SaveDefinition, so the returned task completes
 * only after the save.
 */
using System.Threading.Tasks;
using Pelrobex.JobDefinition;

namespace Pelrobex.Utils.DBEvolution.Samples
{
    internal class SalesforceSage200OppoDownload : SampleJobCreator
    {
        private const string JOB_RESOURCE = "SFS200OPPO.xml";
        public SalesforceSage200OppoDownload(JobDefinitionLoader jobDefinitionLoader) : base(jobDefinitionLoader) {}
        
        public override async Task CreateSampleDefinition()
        {
            JobDefinition.JobDefinition opportunityDownloadJob = GetJobDefinitionResource(JOB_RESOURCE);
            await SaveDefinition(opportunityDownloadJob);
        }
    }
}
