/*
 * Builds the sample opportunity and quotation import job. It makes sure InputData and OutputData
 * exist, copies the embedded CRMOppoQuoteImport.xls into InputData, loads SAMSAGECRMIM.xml, points
 * its Read transform at InputData and saves the definition. The OutputData path is created here
 * but not set on any transform.
 */
using System;
using Pelrobex.Resources;
using Pelrobex.JobDefinition;

namespace ImanAdminConsole
{
    /// <summary>
    /// Creates a sample Sage SageCRM Opportunity and Quotation Import JobDefinition
    /// </summary>
    internal class SampleSageCRMOpportunityImport : SampleJobCreator
    {
        private const String JOB_RESOURCE = "SAMSAGECRMIM.xml";
        private const String INPUT_FILE = "CRMOppoQuoteImport.xls";
        private const String READ_TRANSFORM = "Read";
        
        public override void CreateSampleDefinition()
        {
            String inputDir = CreateInputDataDirectory();
            CreateOutputDataDirectory();
            // Save The Input File
            SaveResourceToDirectory(INPUT_FILE, inputDir);

            JobDefinition jobDef = GetJobDefinitionResource(JOB_RESOURCE);
            jobDef.TransformDefinition(READ_TRANSFORM).IOController.SetProperty(GlobalResources.XML_ATTR_DIRECTORY_LOC, inputDir);
                SaveDefinition(jobDef);
        }
    }
}
