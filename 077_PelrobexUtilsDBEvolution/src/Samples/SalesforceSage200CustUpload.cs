/*
 * SampleJobCreator step that loads the job definition named SFS200CUSTUPLD.xml through the base
 * class's GetJobDefinitionResource. It then awaits SaveDefinition, so the returned task completes
 * only after the save.
 */
using System.Threading.Tasks;
using Pelrobex.JobDefinition;

namespace Pelrobex.Utils.DBEvolution.Samples
{
    internal class SalesforceSage200CustUpload : SampleJobCreator
    {
        private const string JOB_RESOURCE = "SFS200CUSTUPLD.xml";
        public SalesforceSage200CustUpload(JobDefinitionLoader jobDefinitionLoader) : base(jobDefinitionLoader) {}
        
        public override async Task CreateSampleDefinition()
        {
            JobDefinition.JobDefinition customerUploadJob = GetJobDefinitionResource(JOB_RESOURCE);
            await SaveDefinition(customerUploadJob);
        }
    }
}
