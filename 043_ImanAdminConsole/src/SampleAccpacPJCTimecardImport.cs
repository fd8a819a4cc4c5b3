/*
 * Builds the sample project timecard import job: copies the embedded PJCTimecard.xlsx into
 * InputData, loads SAMACCPJCTIME.xml, points its Read transform at InputData and saves it. Unlike
 * most import samples here, it does not create the OutputData directory, and nothing in this job
 * is pointed there.
 */
using System;
using Pelrobex.Resources;


namespace ImanAdminConsole
{
    /// <summary>
    /// Creates a SampleAccpacPJCTimecardImport Job Definition
    /// </summary>
    internal class SampleAccpacPJCTimecardImport : SampleJobCreator
    {
        private const String JOB_RESOURCE = "SAMACCPJCTIME.xml";
        private const String INPUT_FILE = "PJCTimecard.xlsx";
        private const String READ_TRANSFORM = "Read";

        public override void CreateSampleDefinition()
        {
            String inputDir = CreateInputDataDirectory();
            // Save The Input File
            SaveResourceToDirectory(INPUT_FILE, inputDir);
            var jobDef = GetJobDefinitionResource(JOB_RESOURCE);
            jobDef.TransformDefinition(READ_TRANSFORM).IOController
                .SetProperty(GlobalResources.XML_ATTR_DIRECTORY_LOC, inputDir);
            SaveDefinition(jobDef);
        }
    }
}
