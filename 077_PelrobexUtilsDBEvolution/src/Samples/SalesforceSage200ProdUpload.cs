/*
 * SampleJobCreator step that loads the job definition named SFS200PROD.xml through the base
 * class's GetJobDefinitionResource. It then awaits SaveDefinition, so the returned task completes
 * only after the save.
 */
using System.Threading.Tasks;
using Pelrobex.JobDefinition;

namespace Pelrobex.Utils.DBEvolution.Samples
{
    internal class SalesforceSage200ProdUpload : SampleJobCreator
    {
        private const string JOB_RESOURCE = "SFS200PROD.xml";
        public SalesforceSage200ProdUpload(JobDefinitionLoader jobDefinitionLoader) : base(jobDefinitionLoader) {}
        
        public override async Task CreateSampleDefinition()
        {
            JobDefinition.JobDefinition productUploadJob = GetJobDefinitionResource(JOB_RESOURCE);
            await SaveDefinition(productUploadJob);
        }
    }
}
