/*
 * Builds the sample timecard import job and a counter record that goes with it. The job follows
 * the usual order: create InputData and OutputData, copy CPTimeCard.xlsx into InputData, load
 * SAMACCCPTIME.xml, point the Read transform at InputData and save. The counter is created only
 * after the definition has been saved.
 */
using System;
using Pelrobex.Resources;

using Pelrobex.Utils.Entities;


namespace ImanAdminConsole
{
    /// <summary>
    /// Creates a SampleAccpacCPTimecardImport Job Definition
    /// </summary>
    internal class SampleAccpacCPTimecardImport : SampleJobCreator
    {
        private const String JOB_RESOURCE = "SAMACCCPTIME.xml";
        private const String INPUT_FILE = "CPTimeCard.xlsx";
        private const String READ_TRANSFORM = "Read";

        public override void CreateSampleDefinition()
        {
            String inputDir = CreateInputDataDirectory();
            CreateOutputDataDirectory();
            // Save The Input File
            SaveResourceToDirectory(INPUT_FILE, inputDir);
            var jobDef = GetJobDefinitionResource(JOB_RESOURCE);
            jobDef.TransformDefinition(READ_TRANSFORM).IOController
                .SetProperty(GlobalResources.XML_ATTR_DIRECTORY_LOC, inputDir);
            SaveDefinition(jobDef);
            CreateCounter();
        }

        private void CreateCounter()
        {

            // Fixed id S300CPTIME with prefix "C", length 6, start 1 and step 1, with no formula,
            // key evaluation or suffix; running the sample setup again calls Update with the same
            // id.
            var counter = new Counter()
            {
                CounterId = "S300CPTIME",
                Description = "Sample Sage300 C/P Timecard Counter",
                CounterLength = 6,
                EvaluateFormula = String.Empty,
                EvaluateKey = false,
                Prefix = "C",
                StartingValue = 1,
                Step = 1,
                Suffix = String.Empty
            };
            counter.Update();
        }
    }
}
