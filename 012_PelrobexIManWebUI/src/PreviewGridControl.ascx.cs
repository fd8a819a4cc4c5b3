/*
 * Shows a preview for one transform of a job: on request it asks the data service to execute the
 * transform, and on each render it emits the client script that builds a browser-side previewer.
 * The host sets TransformDefinition, DataServiceClient and ErrorReport, then calls Refresh with
 * the transform's hash. A failure in Refresh becomes a message on ErrorReport and is not rethrown.
 */
using Microsoft.AspNet.FriendlyUrls;
using Newtonsoft.Json;
using Pelrobex.IManWebUI.Controls;
using Pelrobex.InternalServices.DataService.Client;
using Pelrobex.InternalServices.DataService.Model;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils.AsyncUtils;
using Pelrobex.Utils.Xml;
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Pelrobex.IManWebUI
{
    /// <summary>
    /// Where a preview's errors go: the page's save-callback dialog or its error report control.
    /// </summary>
    public interface IErrorReport
    {
        void AddError(string message);
    }

    public class PreviewGridControl : UserControl
    {
        /// <summary>
        /// Plain field, not view state, so it only blocks repeat calls to Refresh within the same
        /// request on the same instance.
        /// </summary>
        private bool _hasRefreshed = false;

        public IErrorReport ErrorReport { get; set; }

        public TransformDefinition TransformDefinition { get; set; }
        public IDataServiceClient DataServiceClient { get; set; }

        protected void Page_Load(object sender, EventArgs e)
        {
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            RegisterScript();
        }

        /// <summary>
        /// The flag is set only after InitiateTransform returns, so a call that threw can be
        /// retried within the same request.
        /// </summary>
        public void Refresh(string transformHash)
        {
            try
            {
                if (_hasRefreshed)
                {
                    return;
                }

                InitiateTransform(transformHash);
                _hasRefreshed = true;
            }
            catch (Exception exception)
            {
                // ErrorReport must be assigned before Refresh is called, or reporting the error
                // fails too.
                AddErrorMessage(exception.Message);
            }
        }

        private void InitiateTransform(string transformHash)
        {
            // The request carries the job id, the caller's transform hash and the whole job
            // definition serialised as XML.
            var req = new DataServiceRequest
            {
                JobId = TransformDefinition.JobDefinition.JobId,
                TransformHash = transformHash,
                JobDefinitionXml = TransformDefinition.JobDefinition.GetXmlNode().OuterXml
            };

            // RunSync blocks the page thread until the service call completes.
            var task = AsyncHelpers.RunSync(async () => await DataServiceClient.ExecuteTransform(req));
        }

        private void RegisterScript()
        {
            ControlHelperFunctions.AddCSS(Page, "/css/Preview.css");

            var tfDef = TransformDefinitionJSONTransformer.ToJSON(TransformDefinition);
            // The id is serialised as a JSON string with HTML escaping so it can sit inside the
            // inline script; a null from Convert.ToString becomes an empty string.
            var jobId = JsonConvert.SerializeObject(
                Convert.ToString(TransformDefinition.JobDefinition.JobId) ?? string.Empty,
                new JsonSerializerSettings { StringEscapeHandling = StringEscapeHandling.EscapeHtml });
            // Builds a line such as var previewer = new Preview("42", {...}); from the escaped id
            // and the transform's JSON.
            string jsCode = @"var previewer = new Preview(" + jobId + ", " + tfDef + ");";

            ScriptUtils.RegisterClientScript(this, "/js/json-viewer.bundle.js", false);
            ScriptUtils.RegisterClientScript(this, "/js/signalr.min.js", false);
            ScriptUtils.RegisterClientScript(this, "/js/PreviewScript.js", true);

            // Type and key are fixed, so a second registration with the same pair in one page is
            // ignored and only one previewer script is emitted.
            ScriptManager.RegisterStartupScript(
                this,
                typeof(PreviewGridControl),
                "startPreviewScript",
                jsCode,
                true);
        }

        private void AddErrorMessage(string exception)
        {
            ErrorReport.AddError(exception);
        }
    }
}
