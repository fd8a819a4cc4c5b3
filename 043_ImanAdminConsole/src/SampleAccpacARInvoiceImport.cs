/*
 * Builds the sample invoice import job from resources embedded in this assembly. It makes sure the
 * shared InputData and OutputData directories exist and copies ARInvoice.xlsx into InputData. It
 * then loads SAMACCARINV.xml, points its Read transform's directory location at InputData and
 * saves the definition.
 */
using System;
using Pelrobex.Resources;
using Pelrobex.JobDefinition;

namespace ImanAdminConsole
{
    /// <summary>
    /// Creates a ARInvoice Xlsx Input Import Job definition.
    /// </summary>
    internal class SampleAccpacARInvoiceImport : SampleJobCreator
    {
        private const String JOB_RESOURCE = "SAMACCARINV.xml";
        private const String INPUT_FILE = "ARInvoice.xlsx";
        private const String READ_TRANSFORM = "Read";
        
        public override void CreateSampleDefinition()
        {
            String inputDir = CreateInputDataDirectory();
            CreateOutputDataDirectory();
            // Save The Input File
            SaveResourceToDirectory(INPUT_FILE, inputDir);
            JobDefinition jobDef = GetJobDefinitionResource(JOB_RESOURCE);
            jobDef.TransformDefinition(READ_TRANSFORM).IOController
                .SetProperty(GlobalResources.XML_ATTR_DIRECTORY_LOC, inputDir);
            SaveDefinition(jobDef);
        }
    }
}
