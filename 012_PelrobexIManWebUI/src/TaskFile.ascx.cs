/*
 * Edits a file-system task transform, storing its settings as string options on the transform
 * definition: the chosen action, source and destination paths and filters, destination
 * auto-create, and the zip or unzip password and flags. Child controls receive the definition on
 * each request, and on the first request the control is data-bound and the action dropdown is set
 * from the stored task type. Save writes all options and child controls, then commits and reopens
 * a transaction. Refresh writes only the options before rebuilding the preview. When a save fails,
 * errors the job definition collected are reported and then cleared.
 */
using Pelrobex.IManWebUI.Controls;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils;
using System;
using System.Collections;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Pelrobex.IManWebUI
{
    public partial class TaskFile : UserControl, ITransformUISetup
    {
        private bool _isNewTransform;
        private JobDefinition.JobDefinition _jobDef;
        private JobDefinition.TransformDefinition _transformDef;

        /// <summary>
        /// _transformDef must already be set through ITransformUISetup.Transform, or reading
        /// AuditDefinition throws.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            TransformIdControl.TransformDefinition = _transformDef;
            AuditControl.AuditDefinition = _transformDef.AuditDefinition;
            TransformPriorityControl.TransformDefinition = _transformDef;
            DescriptionControl.TransformDefinition = _transformDef;
            PreviewGridControl.TransformDefinition = _transformDef;

            if (!IsPostBack)
            {
                DataBind();
                BindSettingsToControls();
            }
        }

        protected void SaveChangesButton_Click(object sender, EventArgs e)
        {
            try
            {
                SaveTransformId();
                SaveOptions();
                AuditControl.Save();
                TransformPriorityControl.Save();
                DescriptionControl.Save();

                _transformDef.CommitChanges();
                _transformDef.BeginTransaction();
            }
            catch (Exception exception)
            {
                // The exception message is added only when the job collected no errors of its own.
                // The collected errors are then reported and cleared, so they are not shown again
                // on the next failure.
                if (_jobDef.Errors.Count == 0)
                {
                    HandleSingleError(exception.Message);
                }
                HandleTransformError();
            }
        }

        /// <summary>
        /// Only the options are written before the preview. Edits to id, audit, priority and
        /// description reach the definition only on Save.
        /// </summary>
        protected void RefreshPreview_Click(object sender, EventArgs e)
        {
            try
            {
                SaveOptions();
                DisplayResults();
            }
            catch (Exception exc)
            {
                HandleSingleError(exc.Message);
            }
        }


        private void DisplayResults()
        {
            PreviewGridControl.ErrorReport = ErrorReport;
            PreviewGridControl.Refresh(_transformDef.HashCode);
        }

        protected TransformDefinition GetTransformDef()
        {
            return _transformDef;
        }

        /// <summary>
        /// Returns an empty string for an option that is not set.
        /// </summary>
        protected string GetProperty(string propertyName)
        {
            if (_transformDef.Options.HasProperty(propertyName))
            {
                return _transformDef.Options.GetProperty(propertyName);
            }

            return string.Empty;
        }

        /// <summary>
        /// "true" in any letter case gives true. A missing, empty or other value gives false.
        /// </summary>
        protected bool GetBooleanProperty(string propertyName)
        {
            string optionVal = GetProperty(propertyName);
            bool optVal = false;
            Boolean.TryParse(optionVal, out optVal);
            return optVal;
        }

        /// <summary>
        /// Decrypt the password, so it can be displayed on screen
        /// </summary>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        protected string GetPassword(string propertyName)
        {
            string optionVal = GetProperty(propertyName);
            // An empty or missing option returns empty without calling DecryptString.
            if (String.IsNullOrEmpty(optionVal) == false)
            {
                return Encryption.DecryptString(optionVal, string.Empty);
            }
            return string.Empty;
        }

        private void SaveTransformId()
        {
            _transformDef.TransformId = TransformIdControl.TransformId;
        }

        /// <summary>
        /// The task type is stored as an integer. It selects the dropdown item named after the enum
        /// member only when it parses and is a defined value; otherwise the dropdown keeps its
        /// current selection.
        /// </summary>
        private void BindSettingsToControls()
        {
            int optValInt = 0;
            if (Int32.TryParse(_transformDef.Options.GetProperty(GlobalResources.TASK_FILESYS_TASKTYPE_OPT), out optValInt) && Enum.IsDefined(typeof(eNonDataFileSystemTask), optValInt))
            {
                ControlHelperFunctions.SetDropDownSelectedItem((ListControl)ActionDropDown, ((eNonDataFileSystemTask)optValInt).ToString());
            }
        }

        private void SaveOptions()
        {
            // The dropdown value must be an enum member name. Enum.Parse turns it back into the
            // integer that BindSettingsToControls reads.
            eNonDataFileSystemTask taskType = (eNonDataFileSystemTask)Enum.Parse(typeof(eNonDataFileSystemTask), ActionDropDown.SelectedValue);
            _transformDef.Options.SetProperty(GlobalResources.TASK_FILESYS_TASKTYPE_OPT, ((int)taskType).ToString(), false);
            _transformDef.Options.SetProperty(GlobalResources.TASK_FILESYS_SRC_PATH_OPT, SourceDirTextBox.Text, false);
            _transformDef.Options.SetProperty(GlobalResources.TASK_FILESYS_SRC_FILE_FILTER_OPT, SourceFileTextBox.Text, false);
            _transformDef.Options.SetProperty(GlobalResources.TASK_FILESYS_DEST_PATH_OPT, DestinationDirTextBox.Text, false);
            _transformDef.Options.SetProperty(GlobalResources.TASK_FILESYS_DEST_FILE_FILTER_OPT, DestinationFileTextBox.Text, false);
            _transformDef.Options.SetProperty(GlobalResources.TASK_FILESYS_DEST_AUTO_CREATE_PATH_OPT, AutoCreateDestDirectoryChkBox.Checked.ToString(), false);

            // The password is encrypted only for zip and unzip tasks. Every other task type stores
            // an empty string.
            string passwordVal = (taskType == eNonDataFileSystemTask.eFileTaskUnzipFile || taskType == eNonDataFileSystemTask.eFileTaskZipFile)
                ? Encryption.EncryptString(PasswordTextBox.Text)
                : string.Empty;
            _transformDef.Options.SetProperty(GlobalResources.TASK_FILESYS_CMPRSS_PASSWORD_OPT, passwordVal, false);

            //Novelty - Add existing only exist for zip
            bool addExistingVal = taskType == eNonDataFileSystemTask.eFileTaskZipFile ? AddExistingOverwriteChkBox.Checked : true; // Default to true for all other types
            // One checkbox feeds two options. For a zip task it sets add-existing and overwrite
            // stays True; for an unzip task it sets overwrite and add-existing stays True. An
            // unchecked box on a zip task therefore stores "False" and "True".
            _transformDef.Options.SetProperty(GlobalResources.TASK_FILESYS_CMPRSS_ADD_EXIST_FILE_OPT, addExistingVal.ToString(), false);

            //Novelty - Overwrite only exist during UNZIP
            bool overwriteVal = taskType == eNonDataFileSystemTask.eFileTaskUnzipFile ? AddExistingOverwriteChkBox.Checked : true; // Default to true for all other types
            _transformDef.Options.SetProperty(GlobalResources.TASK_FILESYS_CMPRSS_OVERWRITE_OPT, overwriteVal.ToString(), false);
        }

        private void HandleTransformError()
        {
            // The errors are copied into a new ArrayList before Clear, so the report keeps them
            // after the job's list is emptied.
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

        void ITransformUISetup.Transform(JobDefinition.TransformDefinition tranDef, bool isNew)
        {
            _transformDef = tranDef;
            _isNewTransform = isNew;
        }

        JobDefinition.TransformDefinition ITransformUISetup.GetTransformDefinition()
        {
            return _transformDef;
        }

        void ITransformUISetup.PreviousTransform(JobDefinition.TransformDefinition parentTranDef)
        {
        }

        void ITransformUISetup.JobDefinition(JobDefinition.JobDefinition jobDefinition)
        {
            _jobDef = jobDefinition;
        }
    }
}
