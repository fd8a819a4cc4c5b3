/*
 * Creates one sample job definition: the resource named below is loaded through an inherited
 * helper, and the result is passed to the inherited asynchronous save.
 */
using Pelrobex.JobDefinition;
using System;
using System.Threading.Tasks;

namespace Pelrobex.Utils.DBEvolution.Samples
{
    class WebAPISageX3Post : SampleJobCreator
    {
        /// <summary>
        /// Renaming the resource needs the same change here, because the definition is looked up by
        /// this name.
        /// </summary>
        private const string JOB_RESOURCE = "WEBAPIX3POST.xml";

        public WebAPISageX3Post(JobDefinitionLoader jobDefinitionLoader) : base(jobDefinitionLoader)
        {
        }

        public async override Task CreateSampleDefinition()
        {
            JobDefinition.JobDefinition jobDefinition = GetJobDefinitionResource(JOB_RESOURCE);
            await SaveDefinition(jobDefinition);
        }
    }
}
