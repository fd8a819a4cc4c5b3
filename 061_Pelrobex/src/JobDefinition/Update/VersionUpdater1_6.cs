/*
 * Adds a dynamic company option set to false to every transform of the Accpac type, then stamps
 * version 1.6.
 */
using System.Collections.Generic;
using Pelrobex.Resources;

namespace Pelrobex.JobDefinition.Update
{
    internal class VersionUpdater1_6 : IVersionUpdate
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
                // Only this transform type is changed. All others are skipped.
                if (transformDef.TransformType == TransformTypes.eSageAccpac)
                {
                    transformDef.Options.SetProperty(GlobalResources.XML_ATTR_ACCPAC_COMP_COORD_DYN_COMP_OPT, bool.FalseString, false);
                }
            }

            // The version is set even when the job has no matching transform.
            _jobDef.Version = Version;
        }

        public bool ShouldBackup => false;

        public List<string> Messages => _messages;

        public string Version => Resources.GlobalResources.XML_JOB_DEF_VERSION_1_6_VAL;

        // From version 1
        // -------------------------------------
        // <JobDefintion>
        //   <Transform type="Source">
        //     <TransformController>
        //       <Option name="CompanyCodesToProcess"/>
        // -------------------------------------
        // becomes
        // -------------------------------------
        // <JobDefintion>
        //   <Transform type="Source">
        //     <TransformController>
        //       <Option name="CompanyCodesToProcess"/>
        //       <Option name="UseDynamicSageLogin" value="false"/>
        // -------------------------------------
    }
}
