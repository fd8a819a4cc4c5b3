/*
 * Adds an option set to true to every write transform, then stamps version 1.8. Transforms of
 * other types are not touched.
 */
using System.Collections.Generic;
using Pelrobex.Resources;

namespace Pelrobex.JobDefinition.Update
{
    internal class VersionUpdater1_8 : IVersionUpdate
    {
        // Data given by caller
        private JobDefinition _jobDef;

        // Non-data given by caller
        private readonly List<string> _messages = new List<string>();

        public void Initialise(JobDefinition jobDefinition)
        {
            _jobDef = jobDefinition;
        }

        public void Process()
        {
            foreach (TransformDefinition transformDef in _jobDef)
            {
                // Every writer gets the option, whatever its sub-type.
                if (transformDef.TransformType == TransformTypes.eWrite)
                {
                    transformDef.Options.SetProperty(GlobalResources.XML_ATTR_WRITER_FILE_NO_TRAN, bool.TrueString, false);
                }
            }

            // The version is set even when the job has no write transform.
            _jobDef.Version = Version;
        }

        public bool ShouldBackup => false;

        public List<string> Messages => _messages;

        public string Version => Resources.GlobalResources.XML_JOB_DEF_VERSION_1_8_VAL;

        // From version 1
        // -------------------------------------
        // <JobDefintion>
        //   <Transform type="Output">
        //     <Option name="WriterType"/>
        // -------------------------------------
        // becomes
        // -------------------------------------
        // <JobDefintion>
        //   <Transform type="Output">
        //     <Option name="WriterType"/>
        //     <Option name="DisableFileWriting" value="true"/>
        // -------------------------------------
    }
}
