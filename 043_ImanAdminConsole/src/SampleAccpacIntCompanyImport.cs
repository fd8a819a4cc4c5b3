/*
 * Loads the embedded SAMACCINTCOIMP.xml job definition and saves it as is, with no directories,
 * files or transform settings.
 */
using System;

namespace ImanAdminConsole
{
    internal class SampleAccpacIntCompanyImport : SampleJobCreator
    {
        private const String JOB_RESOURCE = "SAMACCINTCOIMP.xml";

        public override void CreateSampleDefinition()
        {
            var jobDef = GetJobDefinitionResource(JOB_RESOURCE);
            SaveDefinition(jobDef);
        }
    }
}
