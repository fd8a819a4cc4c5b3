/*
 * Adds an empty XML reader initial-path option to every read transform whose sub-type is 3, then
 * stamps version 1.3.
 */
using System.Collections.Generic;
using Pelrobex.Resources;

namespace Pelrobex.JobDefinition.Update
{
    internal class VersionUpdater1_3 : IVersionUpdate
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
                // Only read transforms with this exact sub-type get the option. Every other
                // transform is left unchanged.
                if (transformDef.TransformType == TransformTypes.eRead && transformDef.TransformSubType == 3)
                {
                    transformDef.Options.SetProperty(GlobalResources.XML_ATTR_XML_READ_INIT_PATH_OPT, string.Empty, false);
                }
            }

            // The version is set even when no transform matched.
            _jobDef.Version = Version;
        }

        public bool ShouldBackup => false;

        public List<string> Messages => _messages;

        public string Version => Resources.GlobalResources.XML_JOB_DEF_VERSION_1_3_VAL;

        // From version 1
        // -------------------------------------
        // <JobDefintion>
        //   <Transform>
        //     <Option name="XmlReaderInitialPath" value="...."> (Transform Scope)
        // -------------------------------------
        // becomes
        // -------------------------------------
        // <JobDefintion>
        //   <Transform>
        //     <Option name="XmlReaderInitialPath" value="" overwrite="true"/> (Transform Scope)
        // -------------------------------------

    }
}
