/*
 * Adds a timeout option of 60 to every script task transform, then stamps version 1.93.
 */
using System.Collections.Generic;
using Pelrobex.Resources;

namespace Pelrobex.JobDefinition.Update
{
    internal class VersionUpdater1_93 : IVersionUpdate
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
                // Only script tasks get the timeout. Other transform types are skipped.
                if (transformDef.TransformType == TransformTypes.eTaskScript)
                {
                    // The value is stored as the string "60". The code does not give its unit.
                    transformDef.Options.SetProperty("timeout", 60.ToString(), false);
                }
            }

            _jobDef.Version = Version;
        }

        public bool ShouldBackup => false;

        public List<string> Messages => _messages;

        public string Version => Resources.GlobalResources.XML_JOB_DEF_VERSION_1_93_VAL;

        // From version 1
        // -------------------------------------
        // <JobDefintion>
        //   <Transform type="ActiveScriptLibrary">
        // -------------------------------------
        // becomes
        // -------------------------------------
        // <JobDefintion>
        //   <Transform type="ActiveScriptLibrary">
        //      <Option name="timeout" value="60"/>
        // -------------------------------------
    }
}
