/*
 * Builds the sample sales order import job using both shared directories. The embedded
 * S200SOPImport.xlsx is copied into InputData and the Read transform is pointed there. The Status
 * transform is set to OutputData, and the edited SAMS200IMP.xml definition is then saved.
 */
using System;
using Pelrobex.Resources;
using Pelrobex.JobDefinition;

namespace ImanAdminConsole
{
    /// <summary>
    /// Creates a SampleSage200SOPImport Job Definition
    /// </summary>
    internal class SampleSage200SOPImport : SampleJobCreator
    {
        private const String JOB_RESOURCE = "SAMS200IMP.xml";
        private const String INPUT_FILE = "S200SOPImport.xlsx";
        private const String READ_TRANSFORM = "Read";
        private const String STATUS_CREATE_TRANSFORM = "Status";

        public override void CreateSampleDefinition()
        {
            String inputDir = CreateInputDataDirectory();
            String exportDir = CreateOutputDataDirectory();
            // Save The Input File
            SaveResourceToDirectory(INPUT_FILE, inputDir);
            JobDefinition jobDef = GetJobDefinitionResource(JOB_RESOURCE);
            jobDef.TransformDefinition(READ_TRANSFORM).IOController.SetProperty(GlobalResources.XML_ATTR_DIRECTORY_LOC, inputDir);
            // Status gets the OutputData path returned above, while Read keeps InputData; each
            // transform is looked up by name and edited separately.
            jobDef.TransformDefinition(STATUS_CREATE_TRANSFORM).IOController.SetProperty(GlobalResources.XML_ATTR_DIRECTORY_LOC, exportDir);
            SaveDefinition(jobDef);
        }
    }
}
