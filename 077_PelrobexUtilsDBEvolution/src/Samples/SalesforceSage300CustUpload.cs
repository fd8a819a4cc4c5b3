using Pelrobex.JobDefinition;
using System;
using System.Threading.Tasks;

namespace Pelrobex.Utils.DBEvolution.Samples
{
    using JobDefinition = Pelrobex.JobDefinition.JobDefinition;

    /// <summary>
    /// Class supporting the creation of a sample Salesforce to Sage 300 customer upload
    /// </summary>
    internal class SalesforceSage300CustUpload : SampleJobCreator
    {
        /// <summary>
        /// Name of the bundled job template; the definition is loaded from it unchanged, with no
        /// input or output folders set.
        /// </summary>
        private const String JOB_RESOURCE = "SFS300CUSTUPLD.xml";
        /// <summary>
        /// Construct instance
        /// </summary>
        public SalesforceSage300CustUpload(JobDefinitionLoader jobDefinitionLoader) : base(jobDefinitionLoader)
        {
        }
        /// <summary>
        /// create the sample definition
        /// </summary>
        public override async Task CreateSampleDefinition()
        {
            // No sample folders or files are created here, so the saved job keeps whatever
            // locations the template holds.
            JobDefinition aJD = GetJobDefinitionResource(JOB_RESOURCE);
            await SaveDefinition(aJD);
        }
    }
}
