/*
 * Builds the sample extract job, which takes no input file. It loads SAMACCEXTRCT.xml, sets its
 * Write transform's directory location to the OutputData directory (created here if missing) and
 * saves the definition.
 */
using System;
using Pelrobex.Resources;

namespace ImanAdminConsole
{
    /// <summary>
    /// Creates the Sample Accpac Extract Job
    /// </summary>
    internal class SampleAccpacExtractJob : SampleJobCreator
    {
        private const String JOB_RESOURCE = "SAMACCEXTRCT.xml";
        private const String WRITE_TRANSFORM = "Write";

        public override void CreateSampleDefinition()
        {
            var jobDef = GetJobDefinitionResource(JOB_RESOURCE);
            jobDef.TransformDefinition(WRITE_TRANSFORM).IOController.SetProperty(GlobalResources.XML_ATTR_DIRECTORY_LOC, CreateOutputDataDirectory());
            SaveDefinition(jobDef);
        }
    }
}
