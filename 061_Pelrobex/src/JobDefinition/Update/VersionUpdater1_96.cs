/*
 * Adds a top-level-field selection option set to true to every read transform whose sub-type is 8,
 * then stamps version 1.96.
 */
using System.Collections.Generic;
using Pelrobex.Resources;

namespace Pelrobex.JobDefinition.Update
{
    internal class VersionUpdater1_96 : IVersionUpdate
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
                // Both the read type and the exact sub-type must match. Other readers and all
                // non-read transforms are left as they were.
                if (transformDef.TransformType == TransformTypes.eRead && transformDef.TransformSubType == 8)
                {
                    transformDef.Options.SetProperty(GlobalResources.SAGE_CRM_SELECT_TOP_LEVEL_FIELDS, bool.TrueString, false);
                }
            }

            _jobDef.Version = Version;
        }

        public bool ShouldBackup => false;

        public List<string> Messages => _messages;

        public string Version => Resources.GlobalResources.XML_JOB_DEF_VERSION_1_96_VAL;

        // From version 1
        // -------------------------------------
        // <JobDefintion>
        //   <Transform type="Input">
        //     <Option name="ReaderType" value="SageCrm"/>
        // -------------------------------------
        // becomes
        // -------------------------------------
        // <JobDefintion>
        //   <Transform type="Input">
        //     <Option name="ReaderType" value="SageCrm"/>
        //     <Option name="CrmSelectTopLevelFields" value="true"/>
        // -------------------------------------
    }
}
