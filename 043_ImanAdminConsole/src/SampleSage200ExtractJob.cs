/*
 * Builds the sample extract job, which has no input file. It loads SAMS200EXTRT.xml, sets its
 * Write transform's directory location to the OutputData directory (created here if missing) and
 * saves the definition.
 */
using System;
using Pelrobex.Resources;

namespace ImanAdminConsole
{
    /// <summary>
    /// Creates a sample SampleSage200ExtractJob JobDefintion
    /// </summary>
    internal class SampleSage200ExtractJob : SampleJobCreator
    {
        private const String JOB_RESOURCE = "SAMS200EXTRT.xml";
        private const String WRITE_TRANSFORM = "Write";

        public override void CreateSampleDefinition()
        {
            var jobDef = GetJobDefinitionResource(JOB_RESOURCE);
            jobDef.TransformDefinition(WRITE_TRANSFORM).IOController.SetProperty(GlobalResources.XML_ATTR_DIRECTORY_LOC, CreateOutputDataDirectory());
            SaveDefinition(jobDef);
        }
    }
}
