/*
 * Edits a script-type transform from a user control. The host must pass in the transform and job
 * definitions through the ITransformUISetup methods before Page_Load, because Page_Load reads the
 * transform. Page_Load hands the transform to the child controls. Refresh stores the textbox
 * script and timeout as transform options, then redraws the preview grid. Save also stores the ID,
 * audit, description and priority, assigns a validator and commits. Failures are sent to the
 * ErrorReport control.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;

using Pelrobex.JobDefinition;
using Pelrobex.IManWebUI.Controls;

namespace Pelrobex.IManWebUI {
    public partial class TaskScript : System.Web.UI.UserControl, ITransformUISetup {
        private bool                    _isNewTransform;
        private Pelrobex.JobDefinition.JobDefinition  _jobDef         = null;
        private TransformDefinition     _transformDef   = null;
        protected int ScriptTimeout {
            get {
                return _transformDef.Options.GetProperty<int>("timeout");
            }
        }


        
        /// <summary>
        /// Child controls get the transform on every request. DataBind runs only on the first load,
        /// so edits that were posted back are not overwritten with stored values.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e) {
            TransformIdControl.TransformDefinition      = _transformDef;
            AuditControl.AuditDefinition                = _transformDef.AuditDefinition;
            TransformPriorityControl.TransformDefinition= _transformDef;
            DescriptionControl.TransformDefinition      = _transformDef;
            PreviewGridControl.TransformDefinition      = _transformDef;

            if (!IsPostBack) {
                DataBind();
            }
        }
        
        protected void SaveChangesButton_Click(object sender, EventArgs e) {
            try {
                SaveTransformId();
                SaveOptions();
                AuditControl.Save();
                DescriptionControl.Save();
                TransformPriorityControl.Save();

                // The validator is set just before CommitChanges, so a commit from this page is
                // checked with it.
                _transformDef.TransformValiditor = new ScriptTaskValidator();
                _transformDef.CommitChanges();
                _transformDef.BeginTransaction();
            }
            catch (Exception exception) {
                // If the commit threw without adding any job errors, the exception message is
                // reported instead. Job errors are then always reported and cleared.
                if (_jobDef.Errors.Count == 0) {
                    HandleSingleError(exception.Message);
                }
                HandleTransformError();
            }
        }

        protected void RefreshButton_Click(object sender, EventArgs e) {
            try {
                SaveOptions();
                DisplayResults();
            }
            catch (Exception err) {
                HandleSingleError(err.Message);
            }
        }

        protected override void OnPreRender(EventArgs e) {
            base.OnPreRender(e);
            RegisterScript();
        }

        private void RegisterScript() {
            ScriptUtils.RegisterClientScript(this, "/js/TaskTransformScript.js", true);
        }

        private void DisplayResults() {
            PreviewGridControl.ErrorReport = ErrorReport;
            PreviewGridControl.Refresh(_transformDef.HashCode);
        }

        /// <summary>
        /// The three bound options (transform, script, timeout) are read from the markup.
        /// </summary>
        protected TransformDefinition GetTransformDef() {
            return _transformDef;
        }

        /// <summary>
        /// Lines are joined with newlines only once text exists, so leading empty lines vanish. For
        /// example, lines "" and "a" give "a".
        /// </summary>
        protected string GetScript() {
            string  func    = string.Empty;
            List<string>    lines   = _transformDef.Options.GetPropertyList("function");

            for (int x=0; x < lines.Count; ++x) {
                func    += !string.IsNullOrEmpty(func) ? Environment.NewLine : string.Empty;
                func    += lines[x];
            }

            return func;
        }

        private void SaveTransformId() {
            _transformDef.TransformId = TransformIdControl.TransformId;
        }

        private void SaveOptions() {
            // StringSplitOptions.None keeps blank lines inside the script, so only trailing ones
            // are removed below.
            List<string>    lines       = new List<string>(ScriptTextBox.Text.Split(new string[]{Environment.NewLine}, StringSplitOptions.None));
            int             maxLines    = lines.Count;

            //
            //  Delete any blank lines at the end
            //
            for (int x=0; x < maxLines;++x) {
                // Walks from the last line backwards and removes blanks until the first non-blank
                // line. For example, "a", "", " " loses indices 2 and 1 and stops at "a". Removing
                // from the end keeps the lower indices valid.
                if (!string.IsNullOrEmpty(lines[maxLines - x - 1].Trim())) {
                    break;
                }

                lines.RemoveAt(maxLines - x - 1);
            }

            _transformDef.Options.SetPropertyList("function", lines, true);
            _transformDef.Options.SetProperty("timeout", ScriptTimeoutNumTextBox.Value.ToString(), false);
        }

        private void HandleTransformError() {
            // The errors are copied before Clear, so the report keeps them and the next postback
            // does not repeat them.
            HandleErrorList(new ArrayList(_jobDef.Errors));
            _jobDef.Errors.Clear();
        }

        private void HandleErrorList(ArrayList errs) {
            ErrorReport.AddError(errs);
        }

        private void HandleSingleError(string message) {
            ErrorReport.AddError(message);
        }

        #region ITransformUISetup Members

        void ITransformUISetup.Transform(TransformDefinition tranDef, bool isNew) {
            _transformDef   = tranDef;
            _isNewTransform = isNew;
        }

        TransformDefinition ITransformUISetup.GetTransformDefinition() {
            return _transformDef;
        }

        /// <summary>
        /// The parent transform is not used by this control.
        /// </summary>
        void ITransformUISetup.PreviousTransform(TransformDefinition parentTranDef) {
        }

        void ITransformUISetup.JobDefinition(Pelrobex.JobDefinition.JobDefinition jobDefinition) {
            _jobDef = jobDefinition;
        }
        #endregion
    }
}
