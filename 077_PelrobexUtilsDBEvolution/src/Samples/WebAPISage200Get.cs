/*
 * Creates one sample job definition by loading a named resource through the inherited helper and
 * then saving it with the base class's asynchronous save.
 */
using Pelrobex.JobDefinition;
using System;
using System.Threading.Tasks;

namespace Pelrobex.Utils.DBEvolution.Samples
{
    class WebAPISage200Get : SampleJobCreator
    {
        /// <summary>
        /// The definition is looked up by this exact name, so renaming the resource means changing
        /// it here.
        /// </summary>
        private const string JOB_RESOURCE = "WEBAPIS200GET.xml";

        public WebAPISage200Get(JobDefinitionLoader jobDefinitionLoader) : base(jobDefinitionLoader)
        {
        }

        public async override Task CreateSampleDefinition()
        {
            JobDefinition.JobDefinition jobDefinition = GetJobDefinitionResource(JOB_RESOURCE);
            await SaveDefinition(jobDefinition);
        }
    }
}
