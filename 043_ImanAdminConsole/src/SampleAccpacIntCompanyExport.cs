/*
 * Loads the embedded SAMACCINTCOEXP.xml job definition and saves it as is, with no directories,
 * files or transform settings.
 */
using System;

namespace ImanAdminConsole
{
    internal class SampleAccpacIntCompanyExport : SampleJobCreator
    {
        private const String JOB_RESOURCE = "SAMACCINTCOEXP.xml";

        public override void CreateSampleDefinition()
        {
            var jobDef = GetJobDefinitionResource(JOB_RESOURCE);
            SaveDefinition(jobDef);
        }
    }
}
