/*
 * Edits the settings of a transform that runs an external command, as a web user control. The host
 * passes in the transform and its job through the ITransformUISetup members, and this must happen
 * before Page_Load, because Page_Load reads _transformDef and hands it to each child control.
 * Saving copies the form's values and each child control's edits into the definition, then commits
 * them. Refreshing writes only the options and redraws the preview. Failures from either action go
 * to the ErrorReport control.
 */
namespace Pelrobex.IManWebUI
{
    using Pelrobex.JobDefinition;
    using System;
    using System.Collections;

    public class TaskProcess : System.Web.UI.UserControl, ITransformUISetup
    {
        private bool _isNewTransform;
        private JobDefinition _jobDef;
        private TransformDefinition _transformDef;
        protected TransformIdControl TransformIdControl;
        protected DescriptionControl DescriptionControl;
        protected TransformPriority TransformPriorityControl;
        protected System.Web.UI.WebControls.TextBox CommandTextBox;
        protected System.Web.UI.WebControls.RequiredFieldValidator CommandReqFldValidator;
        protected System.Web.UI.WebControls.TextBox WorkingDirTextBox;
        protected Pelrobex.IManWebUI.Controls.NumericTextbox MaxProcessNumTextBox;
        protected System.Web.UI.WebControls.TextBox UserIdTextBox;
        protected System.Web.UI.WebControls.TextBox DomainTextBox;
        protected System.Web.UI.WebControls.TextBox PasswordTextBox;
        protected System.Web.UI.UpdatePanel ButtonUpdatePanel;
        protected System.Web.UI.WebControls.Button RefreshButton;
        protected System.Web.UI.WebControls.Button SaveChangesButton;
        protected System.Web.UI.WebControls.Button CloseButton;
        protected AuditControl AuditControl;
        protected System.Web.UI.UpdatePanel AuditUpdatePanel;
        protected System.Web.UI.WebControls.Button AuditRefreshBtn;
        protected System.Web.UI.WebControls.Button AuditSaveBtn;        
        protected System.Web.UI.WebControls.Button AuditCloseBtn;      
        protected PreviewGridControl PreviewGridControl;
        protected SaveCallBackControl ErrorReport;

        protected void Page_Load(object sender, System.EventArgs e)
        {
            // These are set on every load, postbacks included, because the control instance is
            // rebuilt per request and the child controls' Save calls in the click handler need a
            // definition to write to.
            TransformIdControl.TransformDefinition = _transformDef;
            AuditControl.AuditDefinition = _transformDef.AuditDefinition;
            TransformPriorityControl.TransformDefinition = _transformDef;
            DescriptionControl.TransformDefinition = _transformDef;
            PreviewGridControl.TransformDefinition = _transformDef;

            // Binding runs only on the first request, so on postback the values the user typed
            // stay in the text boxes.
            if (!IsPostBack)
            {
                DataBind();
                BindSettingsToControls();
            }
        }
        
        protected void SaveChangesButton_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Every edit is written into _transformDef before CommitChanges, and
                // BeginTransaction then opens the next round of edits on the same definition.
                SaveTransformId();
                SaveOptions();
                AuditControl.Save();
                this.TransformPriorityControl.Save();
                this.DescriptionControl.Save();
            
                _transformDef.CommitChanges();
                _transformDef.BeginTransaction();
            }
            catch (Exception exception)
            {
                // When the job definition has already gathered errors, those are reported in place
                // of the exception message. In both cases the gathered list is reported and then
                // cleared.
                if (_jobDef.Errors.Count == 0)
                {
                    HandleSingleError(exception.Message);
                }
                HandleTransformError();
            }
        }

        protected void RefreshButton_Click(object sender, EventArgs e)
        {
            try
            {
                // The options are written into the definition without committing, so the preview
                // reflects edits that are not yet saved.
                SaveOptions();
                DisplayResults();
            }
            catch (Exception err)
            {
                HandleSingleError(err.Message);
            }
        }

        private void DisplayResults()
        {
            this.PreviewGridControl.ErrorReport = ErrorReport;
            // HashCode is read after SaveOptions has run in the refresh path.
            this.PreviewGridControl.Refresh(_transformDef.HashCode);
        }

        protected TransformDefinition GetTransformDef()
        {
            return _transformDef;
        }

        /// <summary>
        /// An absent property yields an empty string rather than an error.
        /// </summary>
        protected string GetProperty(string propertyName)
        {
            if (_transformDef.Options.HasProperty(propertyName))
            {
                return _transformDef.Options.GetProperty(propertyName);
            }
            else
            {
                return string.Empty;
            }
        }

        protected string GetPassword()
        {
            // The password is stored encrypted by SaveOptions, so it is decrypted here before
            // display.
            return Pelrobex.Utils.Encryption.DecryptString(GetProperty("password"), string.Empty);
        }

        private void SaveTransformId()
        {
            _transformDef.TransformId = TransformIdControl.TransformId;
        }

        private void BindSettingsToControls()
        {
        }

        private void SaveOptions()
        {
            PropertyHelper ph = _transformDef.Options;

            // Only userid passes true as the third argument; every other key passes false.
            ph.SetProperty("cmdline", CommandTextBox.Text, false);
            ph.SetProperty("workingdir", WorkingDirTextBox.Text, false);
            ph.SetProperty("maxproc", MaxProcessNumTextBox.Value.ToString(), false);
            ph.SetProperty("userid", UserIdTextBox.Text, true);
            ph.SetProperty("password", Pelrobex.Utils.Encryption.EncryptString(PasswordTextBox.Text), false);
            ph.SetProperty("domain", DomainTextBox.Text, false);
        }

        private void HandleTransformError()
        {
            // The errors are copied into a new list before Clear, so the list handed to the report
            // is not emptied along with the job's own list.
            HandleErrorList(new ArrayList(_jobDef.Errors));
            _jobDef.Errors.Clear();
        }

        private void HandleErrorList(ArrayList errs)
        {
            ErrorReport.AddError(errs);
        }

        private void HandleSingleError(string message)
        {
            ErrorReport.AddError(message);
        }

        #region ITransformUISetup Members

        /// <summary>
        /// Runs before Page_Load, which dereferences the definition stored here.
        /// </summary>
        void ITransformUISetup.Transform(TransformDefinition tranDef, bool isNew)
        {
            _transformDef = tranDef;
            _isNewTransform = isNew;
        }

        TransformDefinition ITransformUISetup.GetTransformDefinition()
        {
            return _transformDef;
        }

        /// <summary>
        /// Nothing from the previous transform is used by this control.
        /// </summary>
        void ITransformUISetup.PreviousTransform(TransformDefinition parentTranDef)
        {
        }

        /// <summary>
        /// The job definition supplies the Errors list that the save failure path reports and
        /// clears.
        /// </summary>
        void ITransformUISetup.JobDefinition(JobDefinition jobDefinition)
        {
            _jobDef = jobDefinition;
        }

        #endregion
    }
}
