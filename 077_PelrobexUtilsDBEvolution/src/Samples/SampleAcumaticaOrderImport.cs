using Pelrobex.JobDefinition;
using System;
using System.IO;
using System.Threading.Tasks;
using static Pelrobex.Resources.GlobalResources;

namespace Pelrobex.Utils.DBEvolution.Samples
{
    using JobDefinition = Pelrobex.JobDefinition.JobDefinition;

    /// <summary>
    /// Class supporting the creation of a sample Acumatica order import
    /// </summary>
    internal class SampleAcumaticaOrderImport : SampleJobCreator
    {
        private const String JOB_RESOURCE = "SAMACUSO.xml";
        private const String INPUT_FILE = "Acu_SalesOrder.xlsx";
        private const String SALES_ORDER_IMAGE = "AcuSalesOrderConfirmation.png";
        private const string READ_TRANSFORM = "Excel Reader";
        /// <summary>
        /// These names must match the transform and field names inside the template.
        /// </summary>
        private const string MAP_TFM_ID = "Map";
        private const string ATTACH_FILE_ID = "Attachment";
        /// <summary>
        /// Construct instance
        /// </summary>
        public SampleAcumaticaOrderImport(JobDefinitionLoader jobDefinitionLoader) : base(jobDefinitionLoader)
        {
        }
        /// <summary>
        /// create the sample definition
        /// </summary>
        public override async Task CreateSampleDefinition()
        {
            // Folders are created before the files are written into them and before the job is
            // pointed at them.
            String anInputLoc = CreateInputDataDirectory();
            String anOutputLoc = CreateOutputDataDirectory();
            // write the sample data file
            SaveResourceToDirectory(INPUT_FILE, anInputLoc);
            // write sales order image that can be attached
            SaveResourceToDirectory(SALES_ORDER_IMAGE, anInputLoc);
            // Full path of the copied image, so the job attaches it from the sample input folder.
            String anAttachedFile = Path.Combine(anInputLoc, SALES_ORDER_IMAGE);
            JobDefinition aJD = GetJobDefinitionResource(JOB_RESOURCE);
            // update the input location
            TransformDefinition aXFD = aJD.TransformDefinition(READ_TRANSFORM);
            // Redirects the reader to the folder holding the copied spreadsheet.
            aXFD.IOController.SetProperty(XML_ATTR_DIRECTORY_LOC, anInputLoc);
            // update the name of the attachment
            TransformDefinition aMapping = aJD.TransformDefinition(MAP_TFM_ID);
            TransformRecordField aFld = aMapping.TopRecordDefinition.FieldByName(ATTACH_FILE_ID);
            // If the template's map has no such field, the attachment value is left as the
            // template defines it and the job is still saved.
            if (aFld != null)
            {
                // The path is wrapped as a script literal because the field value is evaluated as
                // an expression, not taken as plain text.
                aFld.SetAttribute(XML_ATTR_FLD_EVAL_VALUE, ScriptLiteral(anAttachedFile));
            }
            await SaveDefinition(aJD);
        }
    }
}
