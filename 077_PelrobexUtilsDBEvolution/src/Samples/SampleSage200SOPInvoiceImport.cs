using System;
using System.Threading.Tasks;
using Pelrobex.Resources;
using Pelrobex.JobDefinition;

namespace Pelrobex.Utils.DBEvolution.Samples
{
    using JobDefinition = Pelrobex.JobDefinition.JobDefinition;

    class SampleSage200SOPInvoiceImport: SampleJobCreator
    {
        private const string JOB_RESOURCE = "SAMS200CONSPRNT.xml";
        private const string INPUT_FILE = "S200SOPConsolidatedPrinting.xlsx";
        private const string READ_TRANSFORM = "Read";
        private const string PRE_INV_TFM = "PreInvoiceMap";

        public SampleSage200SOPInvoiceImport (JobDefinitionLoader jobDefinitionLoader) : base (jobDefinitionLoader)
        {
        }

        public override async Task CreateSampleDefinition()
        {
            //data setup the creation bollocks and directories and all that
            string inputPath = CreateInputDataDirectory();
            string outputPath = CreateOutputDataDirectory();
            // The consolidated printing spreadsheet is copied into InputData for the Read
            // transform.
            SaveResourceToDirectory(INPUT_FILE, inputPath);

            //fetch the job and update it
            JobDefinition jobDef = GetJobDefinitionResource(JOB_RESOURCE); //grab the resource and convert it to a job definition
            jobDef.TransformDefinition(READ_TRANSFORM).IOController.SetProperty(GlobalResources.XML_ATTR_DIRECTORY_LOC, inputPath); //set the input directory
            //set the output pdf to the output directory as defined above.
            string exportFile = string.Format("\"{0}\" & %ConsolidationID & \".pdf\"", outputPath);
            // ExportFile holds a script expression, not a plain path: with C:\App\OutputData it
            // reads "C:\App\OutputData" & %ConsolidationID & ".pdf", so the name is completed at
            // run time.
            jobDef.TransformDefinition(PRE_INV_TFM)["SOPDespatchReceiptAdjustment"].FieldByName("ExportFile").SetAttribute("value", exportFile);

            //save it up
            await SaveDefinition(jobDef);
        }
    }
}
