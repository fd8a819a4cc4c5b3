using System;
using System.Threading.Tasks;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;

namespace Pelrobex.Utils.DBEvolution.Samples
{
    using JobDefinition = Pelrobex.JobDefinition.JobDefinition;

    class SampleSage200SLInvoiceImport: SampleJobCreator
    {
        private const string JOB_RESOURCE = "SAMS200INVIMP.xml";
        private const string INPUT_FILE = "SalesInvoices.csv";
        private const string READ_TRANSFORM = "READ";


        public SampleSage200SLInvoiceImport (JobDefinitionLoader jobDefinitionLoader) : base (jobDefinitionLoader)
        {
        }

        public override async Task CreateSampleDefinition()
        {
            //set up the bollocks creates the input data directory - create an input file for us to use - then mods the job to import it
            string inputPath = CreateInputDataDirectory();
            // The sample CSV goes into InputData before the job is saved, replacing any earlier
            // copy.
            SaveResourceToDirectory(INPUT_FILE, inputPath);
            JobDefinition jobDef = GetJobDefinitionResource(JOB_RESOURCE);
            // The READ transform reads from the same folder the CSV was just written to.
            jobDef.TransformDefinition(READ_TRANSFORM).IOController.SetProperty(GlobalResources.XML_ATTR_DIRECTORY_LOC, inputPath);
            await SaveDefinition(jobDef);
        }

    }
}
