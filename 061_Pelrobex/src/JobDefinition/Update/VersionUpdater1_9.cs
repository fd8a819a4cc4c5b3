/*
 * Adds two job-level options, both set to true, to the job's properties rather than to any
 * transform, then stamps version 1.9.
 */
using System.Collections.Generic;
using Pelrobex.Resources;

namespace Pelrobex.JobDefinition.Update
{
    internal class VersionUpdater1_9 : IVersionUpdate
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
            // Both options go on the job properties, so they apply to the whole job and no
            // transform is visited.
            _jobDef.JobProperties.SetProperty(GlobalResources.XML_ATTR_TFM_COORD_AUDIT_NO_DATA_OPT, bool.TrueString, false);
            _jobDef.JobProperties.SetProperty(GlobalResources.XML_ATTR_TFM_COORD_CONTINUE_NO_DATE_OPT, bool.TrueString, false);

            _jobDef.Version = Version;
        }

        public bool ShouldBackup => false;

        public List<string> Messages => _messages;

        public string Version => Resources.GlobalResources.XML_JOB_DEF_VERSION_1_9_VAL;

        // From version 1
        // -------------------------------------
        // <JobDefintion>
        // -------------------------------------
        // becomes
        // -------------------------------------
        // <JobDefintion>
        //      <Option name="AuditTransformWhenNoData" value="true"/>
        //      <Option name="ContinueWhenNoData" value="true"/>
        // -------------------------------------
    }
}
