/*
 * Loads the embedded SAMS200EXTRT.xml job and points the IO controller of its Write transform at
 * the OutputData folder. That folder sits under the parent of the config directory and is created
 * when missing. The definition is then saved through the job loader.
 */
using System;
using System.Threading.Tasks;
using Pelrobex.Resources;
using Pelrobex.JobDefinition;

namespace Pelrobex.Utils.DBEvolution.Samples
{
    using JobDefinition = Pelrobex.JobDefinition.JobDefinition;

    class SampleSage200ExtractJob : SampleJobCreator
    {
        private const string JOB_RESOURCE = "SAMS200EXTRT.xml";
        private const string WRITE_TRANSFORM = "Write";



        public SampleSage200ExtractJob(JobDefinitionLoader jobDefinitionLoader) : base(jobDefinitionLoader)
        {
        }

        public override async Task CreateSampleDefinition()
        {
            JobDefinition jobDef = GetJobDefinitionResource(JOB_RESOURCE);
            jobDef.TransformDefinition(WRITE_TRANSFORM).IOController.SetProperty(GlobalResources.XML_ATTR_DIRECTORY_LOC, CreateOutputDataDirectory());
            await SaveDefinition(jobDef);
        }
    }
}
