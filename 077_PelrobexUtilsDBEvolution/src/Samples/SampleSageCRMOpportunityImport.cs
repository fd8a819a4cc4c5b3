using System;
using System.Threading.Tasks;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;

namespace Pelrobex.Utils.DBEvolution.Samples
{
    using JobDefinition = Pelrobex.JobDefinition.JobDefinition;

    class SampleSageCRMOpportunityImport: SampleJobCreator
    {
        private const string JOB_RESOURCE = "SAMSAGECRMIM.xml";
        private const string INPUT_FILE = "CRMOppoQuoteImport.xls";
        private const string READ_TRANSFORM = "Read";

        public SampleSageCRMOpportunityImport (JobDefinitionLoader jobDefinitionLoader) : base (jobDefinitionLoader)
        {
        }

        public override async Task CreateSampleDefinition()
        {
            //set up the bollocks creates input and output data directories - create an input file for us to use - then mods the job to import it
            string inputPath = CreateInputDataDirectory();
            // OutputData is created although this job sets no path on it; the returned path is
            // discarded.
            CreateOutputDataDirectory();
            // The .xls sample goes into InputData, which the Read transform then reads from.
            SaveResourceToDirectory(INPUT_FILE, inputPath);
            JobDefinition jobDef = GetJobDefinitionResource(JOB_RESOURCE);
            jobDef.TransformDefinition(READ_TRANSFORM).IOController.SetProperty(GlobalResources.XML_ATTR_DIRECTORY_LOC, inputPath);
            await SaveDefinition(jobDef);
        }

    }
}
