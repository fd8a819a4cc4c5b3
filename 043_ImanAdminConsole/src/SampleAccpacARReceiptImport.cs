/*
 * Builds the sample receipt import job. It creates the shared InputData and OutputData directories
 * if they are missing and writes the embedded ARAccountRcpt.csv into InputData. It then loads
 * SAMACCARRCP.xml, sets its Read transform's directory location to that same InputData path and
 * saves the definition.
 */
using System;
using Pelrobex.Resources;
using Pelrobex.JobDefinition;

namespace ImanAdminConsole
{
    internal class SampleAccpacARReceiptImport : SampleJobCreator
    {
        private const String JOB_RESOURCE = "SAMACCARRCP.xml";
        private const String INPUT_FILE = "ARAccountRcpt.csv";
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
