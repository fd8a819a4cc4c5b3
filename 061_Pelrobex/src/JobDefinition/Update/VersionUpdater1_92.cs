/*
 * Replaces the job-level "audit when no data" flag with an audit report send mode, and adds a
 * debug-writing option set to true. The flag is read before it is deleted, so the new mode keeps
 * its meaning.
 */
using System.Collections.Generic;
using Pelrobex.Resources;

namespace Pelrobex.JobDefinition.Update
{
    internal class VersionUpdater1_92 : IVersionUpdate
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
            eJobSendAuditReport sendReport;
            // True maps to always sending the report. False, or whatever GetProperty returns for a
            // missing flag, maps to sending only when there is data.
            if (_jobDef.JobProperties.GetProperty<bool>(GlobalResources.XML_ATTR_TFM_COORD_AUDIT_NO_DATA_OPT))
            {
                sendReport = eJobSendAuditReport.eSendAlways;
            }
            else
            {
                sendReport = eJobSendAuditReport.eSendWhenData;
            }

            // The flag is removed only after it has been read above. Reversing these two steps
            // would lose its value.
            _jobDef.JobProperties.DeleteProperty(GlobalResources.XML_ATTR_TFM_COORD_AUDIT_NO_DATA_OPT);
            // The mode is stored as the enum's integer value written as a string.
            _jobDef.JobProperties.SetProperty(GlobalResources.XML_ATTR_TFM_COORD_AUDIT_RPT_SEND_OPT, ((int)sendReport).ToString(), false);
            _jobDef.JobProperties.SetProperty(GlobalResources.XML_ATTR_TFM_COORD_WRITE_DEBUG_OPT, bool.TrueString, false);

            _jobDef.Version = Version;
        }

        public bool ShouldBackup => false;

        public List<string> Messages => _messages;

        public string Version => Resources.GlobalResources.XML_JOB_DEF_VERSION_1_92_VAL;

        // From version 1
        // -------------------------------------
        // <JobDefintion>
        // -------------------------------------
        // becomes
        // -------------------------------------
        // <JobDefintion>
        //      <Option name="TransformCoordinator:AuditTransformWhenNoData" value="false/true"/>
        //      <Option name="TransformCoordinator:AuditReportSend" value="OnlyAuditReport/Always"/>
        //      <Option name="DebugLogging" value="true"/>
        // -------------------------------------
    }
}
