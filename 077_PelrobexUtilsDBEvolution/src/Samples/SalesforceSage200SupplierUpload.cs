/*
 * SampleJobCreator step that loads the job definition named SFS200SUPPUPLD.xml through the base
 * class's GetJobDefinitionResource. It then awaits SaveDefinition, so the returned task completes
 * only after the save.
 */
using System.Threading.Tasks;
using Pelrobex.JobDefinition;

namespace Pelrobex.Utils.DBEvolution.Samples
{
    internal class SalesforceSage200SupplierUpload : SampleJobCreator
    {
        private const string JOB_RESOURCE = "SFS200SUPPUPLD.xml";
        public SalesforceSage200SupplierUpload(JobDefinitionLoader jobDefinitionLoader) : base(jobDefinitionLoader) {}
        
        public override async Task CreateSampleDefinition()
        {
            JobDefinition.JobDefinition supplierUploadJob = GetJobDefinitionResource(JOB_RESOURCE);
            await SaveDefinition(supplierUploadJob);
        }
    }
}
