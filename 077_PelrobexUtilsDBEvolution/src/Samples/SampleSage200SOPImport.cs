using System;
using System.Threading.Tasks;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;

namespace Pelrobex.Utils.DBEvolution.Samples
{
    using JobDefinition = Pelrobex.JobDefinition.JobDefinition;

    class SampleSage200SOPImport: SampleJobCreator
    {
        private const string JOB_RESOURCE = "SAMS200IMP.xml";
        private const string INPUT_FILE = "S200SOPImport.xlsx";
        private const string READ_TRANSFORM = "Read";
        private const string STATUS_CREATE_TRANSFORM = "Status";

        public SampleSage200SOPImport (JobDefinitionLoader jobDefinitionLoader) : base (jobDefinitionLoader)
        {
        }

        /// <summary>
        /// Both folders are created before the template is loaded, so the paths set on the
        /// transforms exist when the job is saved.
        /// </summary>
        public override async Task CreateSampleDefinition()
        {
            //data setup the creation bollocks and directories and all that
            string inputPath = CreateInputDataDirectory();
            string outputPath = CreateOutputDataDirectory();
            // The sample spreadsheet lands in InputData, replacing any earlier copy, for the Read
            // transform to pick up.
            SaveResourceToDirectory(INPUT_FILE, inputPath);

            //fetch the job and update it
            JobDefinition jobDef = GetJobDefinitionResource(JOB_RESOURCE); //grab the resource and convert it to a job definition
            jobDef.TransformDefinition(READ_TRANSFORM).IOController.SetProperty(GlobalResources.XML_ATTR_DIRECTORY_LOC, inputPath); //set the input directory
            // The Status transform writes into OutputData.
            jobDef.TransformDefinition(STATUS_CREATE_TRANSFORM).IOController.SetProperty(GlobalResources.XML_ATTR_DIRECTORY_LOC, outputPath); //set the output directory

            //save it up
            await SaveDefinition(jobDef);
        }
    }
}
