using Pelrobex.JobDefinition;
using System;
using System.Threading.Tasks;
using static Pelrobex.Resources.GlobalResources;

namespace Pelrobex.Utils.DBEvolution.Samples
{
    using JobDefinition = Pelrobex.JobDefinition.JobDefinition;

    /// <summary>
    /// Class supporting the creation of a sample Acumatica object export
    /// </summary>
    internal class SampleAcumaticaObjectExport : SampleJobCreator
    {
        /// <summary>
        /// Must match the template file name bundled with the samples.
        /// </summary>
        private const String JOB_RESOURCE = "SAMACURDOBJ.xml";
        /// <summary>
        /// Name of the transform in the template whose output folder is redirected; a rename in the
        /// template must be matched here.
        /// </summary>
        private const String WRITE_TRANSFORM = "ObjectWriter";
        /// <summary>
        /// Construct instance
        /// </summary>
        public SampleAcumaticaObjectExport(JobDefinitionLoader jobDefinitionLoader) : base(jobDefinitionLoader)
        {
        }
        /// <summary>
        /// create the sample definition
        /// </summary>
        public override async Task CreateSampleDefinition()
        {
            JobDefinition aJD = GetJobDefinitionResource(JOB_RESOURCE);
            // update the output location
            TransformDefinition aXFD = aJD.TransformDefinition(WRITE_TRANSFORM);
            // Points the writer at a fresh sample output folder so the job writes somewhere that
            // exists on this machine.
            aXFD.IOController.SetProperty(XML_ATTR_DIRECTORY_LOC, CreateOutputDataDirectory());
            await SaveDefinition(aJD);
        }
    }
}
