/*
 * Builds the sample sales invoice import job: copies the embedded SalesInvoices.csv into
 * InputData, loads SAMS200INVIMP.xml, points the transform named by READ_TRANSFORM at InputData
 * and saves it. It creates no OutputData directory.
 */
using System;
using Pelrobex.Resources;
using Pelrobex.JobDefinition;

namespace ImanAdminConsole
{
    /// <summary>
    /// Creates a sample Sage 200 SalesInvoice Import(.csv) JobDefinition
    /// </summary>
    internal class SampleSage200SLInvoiceImport : SampleJobCreator
    {
        private const String JOB_RESOURCE = "SAMS200INVIMP.xml";
        private const String INPUT_FILE = "SalesInvoices.csv";
        /// <summary>
        /// Written in capitals, unlike the Read name in the other samples; this is the exact name
        /// passed to TransformDefinition for this definition.
        /// </summary>
        private const String READ_TRANSFORM = "READ";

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
