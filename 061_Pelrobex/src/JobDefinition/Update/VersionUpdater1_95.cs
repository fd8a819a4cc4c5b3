/*
 * Adds an empty description option to every transform in the job, then stamps version 1.95.
 */
using System.Collections.Generic;
using Pelrobex.Resources;

namespace Pelrobex.JobDefinition.Update
{
    internal class VersionUpdater1_95 : IVersionUpdate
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
                // There is no filter, so each transform gets the option with an empty string as
                // its value.
                transformDef.Options.SetProperty(GlobalResources.XML_ATTR_TRANSFORM_DESCRIPTION, string.Empty, false);
            }

            _jobDef.Version = Version;
        }

        public bool ShouldBackup => false;

        public List<string> Messages => _messages;

        public string Version => Resources.GlobalResources.XML_JOB_DEF_VERSION_1_95_VAL;

        // From version 1
        // -------------------------------------
        // <JobDefintion>
        //   <Transform type="...">
        // -------------------------------------
        // becomes
        // -------------------------------------
        // <JobDefintion>
        //   <Transform type="...">
        //      <Option name="Description" value=""/>
        // -------------------------------------
    }
}
