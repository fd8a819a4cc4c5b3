/*
 * Edits a non-data FTP task transform: the FTP system, the action, local and remote directories
 * and files, and whether to delete from the server. The host supplies the definitions through
 * ITransformUISetup. Page_Load passes the transform to the child controls and, on the first
 * request, data-binds the page and selects the stored system and action. Save copies the ID,
 * options, audit, priority and description into the definition, then commits it. Preview copies
 * only the options before refreshing the preview grid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using Pelrobex.Resources;
using Pelrobex.JobDefinition;
using Pelrobex.Log;
using MediatR;
using Pelrobex.Data.Repository.Ftp;
using Pelrobex.Data.Model.Ftp;
using Pelrobex.Utils.AsyncUtils;

namespace Pelrobex.IManWebUI
{
    public class TaskFTP : System.Web.UI.UserControl, ITransformUISetup
    {
        #region Controls
        protected TransformIdControl TransformIdControl;
        protected DescriptionControl DescriptionControl;
        protected TransformPriority TransformPriorityControl;
        protected DropDownList FTPSystemDropDown;
        protected DropDownList ActionDropDown;
        protected TextBox LocalDirTextBox;
        protected TextBox LocalFileTextBox;
        protected TextBox RemoteDirTextBox;
        protected TextBox RemoteFileTextBox;
        protected CheckBox DelFromServerChkBox;
        protected UpdatePanel UpdatePanel2;
        protected Button RefreshPreview;
        protected Button SaveButtonP1;
        protected Button CloseButtonP1;
        protected AuditControl AuditControl;
        protected UpdatePanel AuditUpdatePanel;
        protected Button AuditRefreshBtn;
        protected Button AuditSaveBtn;
        protected Button AuditCloseBtn;
        protected PreviewGridControl PreviewGridControl;
        protected SaveCallBackControl ErrorReport;
        #endregion

        private bool _isNewTransform = false;

        private JobDefinition.JobDefinition _jobDef;
        private JobDefinition.TransformDefinition _transformDef;
        #region Page Methods

        /// <summary>
        /// The definition must be set through ITransformUISetup before this runs. DataBind fills
        /// the drop-downs first, because BindSettingsToControls can select only among items that
        /// already exist.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            TransformIdControl.TransformDefinition = _transformDef;
            AuditControl.AuditDefinition = _transformDef.AuditDefinition;
            TransformPriorityControl.TransformDefinition = _transformDef;

            DescriptionControl.TransformDefinition = _transformDef;
            this.PreviewGridControl.TransformDefinition = this._transformDef;
            if (!IsPostBack)
            {
                this.DataBind();
                BindSettingsToControls();
            }
        }

        /// <summary>
        /// Must be set before data binding, because FTPSystems sends its request through it.
        /// </summary>
        public MediatR.Mediator Mediator { get; set; }

        #endregion
        /// <summary>
        /// BeginTransaction runs only after CommitChanges succeeds. In the catch, the exception
        /// message is added only when the job has collected no errors; the job's error list,
        /// possibly empty, is then reported and cleared.
        /// </summary>
        protected void SaveChangesButton_Click(object sender, EventArgs e)
        {
            try
            {
                SaveTransformId();
                SaveOptions();
                AuditControl.Save();
                TransformPriorityControl.Save();

                // Commit the PreviewDescription from the UI to TransformDef bof.
                DescriptionControl.Save();
                _transformDef.CommitChanges();
                _transformDef.BeginTransaction();
            }
            catch (Exception exception)
            {
                if (_jobDef.Errors.Count == 0)
                {
                    HandleSingleError(exception.Message);
                }
                HandleTransformError();
            }  
        }

        /// <summary>
        /// Unlike save, only the options are copied, and the ID, audit, priority and description
        /// are not. Failures are reported by message alone.
        /// </summary>
        protected void RefreshPreview_Click(object sender, EventArgs e)
        {
            try
            {
                SaveOptions();
                DisplayResults();
            }
            catch (Exception ex)
            {
                HandleSingleError(ex.Message);
            }
        }
        #region Control Population

        /// <summary>
        /// Each read sends a new GetAllRequest through the mediator and blocks until the result
        /// arrives.
        /// </summary>
        protected IEnumerable<FtpDto> FTPSystems {
            get {
                return AsyncHelpers.RunSync<IEnumerable<FtpDto>>(() => Mediator.Send(new Pelrobex.Data.Repository.Ftp.GetAllRequest()));
            }
        }

        private void DisplayResults()
        {
            this.PreviewGridControl.ErrorReport = this.ErrorReport;
            this.PreviewGridControl.Refresh(_transformDef.HashCode);
        }

        protected JobDefinition.TransformDefinition GetTransformDef()
        {
            return _transformDef;
        }

        /// <summary>
        /// Returns an empty string instead of reading a property the options do not contain.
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

        /// <summary>
        /// Only text that bool.TryParse accepts, such as "True" or "true", yields true. A missing
        /// or empty option and any other text give false.
        /// </summary>
        protected bool GetBooleanProperty(string propertyName)
        {
            string value = GetProperty(propertyName);
            bool result = false;
            bool.TryParse(value, out result);
            return result;
        }


        /// <summary>
        /// The action is selected only if the stored option parses as an integer defined in
        /// eNonDataFTPTask. Its enum name is then matched against the drop-down values; otherwise,
        /// the default selection stays.
        /// </summary>
        private void BindSettingsToControls()
        {
            // The stored system ID must not be null, since SetDropDownValue trims it.
            SetDropDownValue(FTPSystemDropDown, _transformDef.Options.GetProperty(GlobalResources.TASK_FTP_SYSID_OPT));

            int action = 0;
            if (int.TryParse(_transformDef.Options.GetProperty(GlobalResources.TASK_FTP_TASKTYPE_OPT), out action)
                && Enum.IsDefined(typeof(eNonDataFTPTask), action))
            {
                SetDropDownValue(ActionDropDown, ((eNonDataFTPTask)action).ToString());
            }
        }

        private void SaveTransformId()
        {
            _transformDef.TransformId = this.TransformIdControl.TransformId;
        }

        private void SaveOptions()
        {
            // The drop-down value is an enum member name, saved as its integer text to mirror
            // BindSettingsToControls. An empty value or one that is not a member makes Enum.Parse
            // throw before any option is written.
            string action = ((int)Enum.Parse(typeof(eNonDataFTPTask), ActionDropDown.SelectedValue)).ToString();

            _transformDef.Options.SetProperty(GlobalResources.TASK_FTP_SYSID_OPT, FTPSystemDropDown.SelectedValue, false);
            _transformDef.Options.SetProperty(GlobalResources.TASK_FTP_TASKTYPE_OPT, action, false);
            _transformDef.Options.SetProperty(GlobalResources.TASK_FTP_LOCALDIR_OPT, LocalDirTextBox.Text, false);
            _transformDef.Options.SetProperty(GlobalResources.TASK_FTP_LOCALFILE_OPT, LocalFileTextBox.Text, false);
            _transformDef.Options.SetProperty(GlobalResources.TASK_FTP_REMOTEDIR_OPT, RemoteDirTextBox.Text, false);
            _transformDef.Options.SetProperty(GlobalResources.TASK_FTP_REMOTEFILE_OPT, RemoteFileTextBox.Text, false);
            _transformDef.Options.SetProperty(GlobalResources.TASK_FTP_DELETEREMOTE_OPT, DelFromServerChkBox.Checked.ToString(), false);
        }

        /// <summary>
        /// Selects the first item whose value equals the trimmed text exactly, comparing
        /// case-sensitively. If nothing matches, the selection is unchanged and false is returned.
        /// </summary>
        private bool SetDropDownValue(DropDownList dd, string value)
        {
            value = value.Trim();
            for (int x = 0; x < dd.Items.Count; x++)
            {
                if (dd.Items[x].Value == value)
                {
                    dd.SelectedIndex = x;
                    return true;
                }
            }
            return false;

        }

        /// <summary>
        /// The errors are copied before the job's list is cleared, so the report keeps them and a
        /// later request does not repeat them.
        /// </summary>
        private void HandleTransformError()
        {
            HandleErrorList(new System.Collections.ArrayList(_jobDef.Errors));
            _jobDef.Errors.Clear();
        }

        private void HandleErrorList(System.Collections.ArrayList errs)
        {
            ErrorReport.AddError(errs);
        }

        private void HandleSingleError(string message)
        {
            ErrorReport.AddError(message);
        }
        #endregion


        #region ITransformUISetup Members

        /// <summary>
        /// Must be called before Page_Load, which dereferences the stored definition.
        /// </summary>
        void ITransformUISetup.Transform(JobDefinition.TransformDefinition tranDef, bool isNew)
        {
            _transformDef = tranDef;
            _isNewTransform = isNew;
        }

        JobDefinition.TransformDefinition ITransformUISetup.GetTransformDefinition()
        {
            return _transformDef;
        }

        void ITransformUISetup.PreviousTransform(TransformDefinition parentTranDef)
        {
            
        }

        void ITransformUISetup.JobDefinition(JobDefinition.JobDefinition jobDefinition)
        {
            _jobDef = jobDefinition;            
        }
        #endregion

    }
}
