/*
 * User control that shows, on the client, the results of the selected scheduled job. The job id is
 * kept in view state, and every assignment queues a client script that clears the results
 * currently shown. At pre-render the control loads the viewer script and starts the viewer for the
 * current id. It also declares a localRes object of localized caption strings built from
 * LocalResources, which the client script can use when showing result entries.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Pelrobex.DataService.Client;
using Pelrobex.Membership;
using Pelrobex.Resources;
using Pelrobex.Utils;

namespace Pelrobex.IManWebUI.Schedule
{
    public class JobViewer : UserControl
    {
        private const string VIEWSTATE_VAR_JOB_ID = "JobViewerJobId";

        protected Panel SummaryResultsPanel;
        protected Literal Literal1;
        protected Label SummaryResultsLabel;
        protected Panel Panel1;
        protected Panel DetailResultsPanel;
        protected Literal Literal2;
        protected HtmlGenericControl TrimmedResultsWarning;
        protected Label TrimmedResultsWarningLabel;
        protected Label DetailResultsLabel;

        /// <summary>
        /// Returns an empty string when no id is stored, so the startup script always receives a
        /// string literal.
        /// </summary>
        public string JobId
        {
            get
            {
                object objJobId = ViewState[VIEWSTATE_VAR_JOB_ID];

                if (objJobId != null)
                    return objJobId.ToString();
                return String.Empty;
            }
            set
            {
                ViewState[VIEWSTATE_VAR_JOB_ID] = value;
                // Results are cleared on every assignment, even when the new id equals the old
                // one.
                ClearJobResults();
            }
        }

        public void ClearJobResults()
        {
            // The script is registered under the page type with a fixed key, so several calls in
            // one request emit it once. The guard skips the call when _jobViewer is null.
            ScriptManager.RegisterStartupScript(Page, typeof(Page), "clearResults", 
                "if(_jobViewer !== null) { _jobViewer.clearResults(); };", true);
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);

            RegisterScript();
        }

        private void RegisterScript()
        {
            Pelrobex.IManWebUI.Controls.ScriptUtils.RegisterClientScript(this, "/Schedule/ViewerScript.js");

            // The job id is encoded for JavaScript because it is placed inside a single-quoted
            // literal in the startup call.
            ScriptManager.RegisterStartupScript(Page, typeof(Page), "startViewerScript", 
                "startJobScheduleViewer('" + HttpUtility.JavaScriptStringEncode(JobId) + "');", true);

            var localResources = new LocalResources
            {
                ProcDateRsrc = GlobalResources.AUD_LOG_ENTRY_PROC_DATE,
                ProcIdRsrc = GlobalResources.AUD_LOG_ENTRY_PROC_ID,
                ResultCodeRsrc = GlobalResources.AUD_LOG_ENTRY_RESULT,
                ResultRsnRsrc = GlobalResources.AUD_LOG_ENTRY_REASON,
                ResultSrcRsrc = GlobalResources.AUD_LOG_ENTRY_SOURCE
            };
            // The captions object is registered as localRes for the viewer script.
            ScriptManagerUtils.RegisterArrayDeclaration(this, "localRes", localResources, false);
        }
    }

    public class LocalResources
    {
        public string ProcDateRsrc { get; set; }
        public string ProcIdRsrc { get; set; }
        public string ResultCodeRsrc { get; set; }
        public string ResultSrcRsrc { get; set; }
        public string ResultRsnRsrc { get; set; }
    }
}
