/*
 * Edits a mail task transform that sends, retrieves or deletes email. The host must hand over the
 * transform and the job definition through ITransformUISetup before Page_Load runs, because
 * Page_Load gives the transform to the child controls on every request. On the first request,
 * controls are filled from the transform's options; after that, edits are written back to those
 * options. A save commits the transform and starts a new transaction, and a preview writes the
 * options without committing them. Errors collected on the job definition, or else the exception
 * message, go to ErrorReport.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Web.UI;
using System.Web.UI.WebControls;
using MediatR;

using Pelrobex.Data.Repository.Pop;
using Pelrobex.Data.Repository.Smtp;
using Pelrobex.IManWebUI.Controls;
using Pelrobex.IManWebUI.Factories;
using Pelrobex.Resources;
using Pelrobex.JobDefinition;
using Pelrobex.JobDefinition.Model;
using Pelrobex.Utils.AsyncUtils;

namespace Pelrobex.IManWebUI
{
	public class TaskEmail : System.Web.UI.UserControl, ITransformUISetup
	{
        #region ITransformUISetup

        /// <summary>
        /// Set through ITransformUISetup.Transform together with the transform.
        /// </summary>
        private bool _isNewTransform;

        /// <summary>
        /// Set through ITransformUISetup.JobDefinition; its Errors collection is read and cleared
        /// after a failed save.
        /// </summary>
        private Pelrobex.JobDefinition.JobDefinition _jobDef;
        private TransformDefinition _transformDef;

        #endregion

        #region Controls

        protected TranformModelSignalerCtl TranformModelSignaler;
        protected UpdatePanel SegmentUpdatePanel;
        protected TransformIdControl TransformIdControl;
        protected DescriptionControl DescriptionControl;
        protected TransformPriority TransformPriorityControl;
        protected DropDownList EmailActionDD;
        protected Panel SendEmailPanel;
        protected DropDownList EmailSystemDropDown;
        protected TextBox FromAddressTextBox;
        protected TextBox ToAddressTextBox;
        protected TextBox CCAddressTextBox;
        protected TextBox BCCAddressTextBox;
        protected CheckBox SendIndividualEmlChkBox;
        protected CheckBox SendNoDataChkBox;
        protected DropDownList SegmentEmailDataDropDown;
        protected TextBox SubjectTextBox;
        protected CheckBox UseIntStylesheetChkBox;
        protected CheckBox EmbedMimeChkBox;
        protected EditableListBox BodyEditList;
        protected EditableListBox AttachmentsEditList;
        protected Panel DeleteEmailPanel;
        protected DropDownList DelEmailServer;
        protected TextBox DelFromFilterTB;
        protected TextBox DelSubjectFilterTB;
        protected TextBox UIDLFilterTB;
        protected Panel RetrieveEmailPanel;
        protected DropDownList RetEmailServer;
        protected TextBox FromFilterTB;
        protected TextBox SubjectFilterTB;
        protected TextBox AttachmentFilterTB;
        protected TextBox OutputDirTB;
        protected CheckBox DeleteFromServerCB;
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

        #region UI Events

        /// <summary>
        /// The child controls get the transform on every request, because they keep no reference
        /// between requests.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            TransformIdControl.TransformDefinition = _transformDef;
            AuditControl.AuditDefinition = _transformDef.AuditDefinition;
            TransformPriorityControl.TransformDefinition = _transformDef;
            DescriptionControl.TransformDefinition = _transformDef;
            PreviewGridControl.TransformDefinition = _transformDef;
            BodyEditList.SetButtonVisibility(true, true, true, true, true);
            AttachmentsEditList.SetButtonVisibility(true, true, true, true, true);
            if (!IsPostBack)
			{
                // Binding happens before the saved settings are applied, so the drop-downs already
                // hold their items when SetDropDownValue searches them.
                DataBind();
				BindSettingsToControls();
			}
            // Runs on every request, but acts only when the postback targets the segment panel.
            ProcessPostBack();
        }

        private void ProcessPostBack()
        {
            // __EVENTTARGET carries the UniqueID of the control that raised the postback, and it
            // is null when no control set it.
            string eventTarget = Request.Params.Get("__EVENTTARGET");
            eventTarget = eventTarget ?? string.Empty;

            if (eventTarget == SegmentUpdatePanel.UniqueID)
            {
                // Rebuilds the list from the transform's current records, so records added since
                // the page loaded can be chosen, and then restores the saved choice.
                SegmentEmailDataDropDown.DataSource = GetTransactionIds();
                SegmentEmailDataDropDown.DataTextField = "Text";
                SegmentEmailDataDropDown.DataValueField = "Value";
                SegmentEmailDataDropDown.DataBind();
                SetDropDownValue(SegmentEmailDataDropDown, _transformDef.Options.GetProperty(GlobalResources.TASK_EML_SEGMENT_DATA_BY_OPT));
                SegmentUpdatePanel.Update();
            }
        }

        public Mediator Mediator { get; set; }

        /// <summary>
        /// Each child control writes its part into the transform first, then CommitChanges stores
        /// it and BeginTransaction opens the next round of edits. Any failure skips the remaining
        /// steps.
        /// </summary>
        protected void SaveChangesButton_Click(object sender, EventArgs e)
        {
            try
            {
                SaveTransformId();
                SaveOptions();
                AuditControl.Save();
                DescriptionControl.Save();
                TransformPriorityControl.Save();
                _transformDef.CommitChanges();
                _transformDef.BeginTransaction();
            }
            catch (Exception exception)
            {
                // Errors collected on the job definition are reported; the exception message is
                // reported only when none were collected.
                if (((ICollection)_jobDef.Errors).Count == 0)
                {
                    HandleSingleError(exception.Message);
                }
                HandleTransformError();
            }
        }

        /// <summary>
        /// The options are written first so that the preview reflects the current, uncommitted
        /// edits; nothing is committed here.
        /// </summary>
        protected void RefreshPreview_Click(object sender, EventArgs e)
        {
            try
            {
                SaveOptions();
                DisplayResults();
            }
            catch (Exception exception)
            {
                HandleSingleError(exception.Message);
            }
        }

        private void DisplayResults()
        {
            // The preview reports into the same error table as the rest of the page.
            PreviewGridControl.ErrorReport = ErrorReport;
            PreviewGridControl.Refresh(_transformDef.HashCode);
        }

        #endregion

        #region UI Data Retrieve

        protected IEnumerable<Pelrobex.Data.Model.Smtp.SmtpEssenceDto> GetEmailSystems()
        {
            // RunSync blocks until the request completes; Mediator must be set before binding, or
            // this call fails.
            return AsyncHelpers.RunSync(() => Mediator.Send(new Pelrobex.Data.Repository.Smtp.GetAllRequest()));
        }

        protected IEnumerable<Pelrobex.Data.Model.Pop.PopEssenceDto> GetEmailServer()
        {
            return AsyncHelpers.RunSync(() => Mediator.Send(new Pelrobex.Data.Repository.Pop.GetAllRequest()));
        }

        protected List<KeyValuePair<Enum, string>> GetEmailTypes()
        {
            return ResourceEnumConverter.GetValues(typeof(eEmailTaskAction));
        }

        protected ListItemCollection GetTransactionIds()
        {
            var lilist = new ListItemCollection();
            // An empty first entry allows "no segmenting" to be chosen.
            lilist.Add(string.Empty);
            foreach (TransformRecordDefinition trDef in _transformDef)
                {
                    // Each record of the transform contributes one item, whose text and value are
                    // both its RecordId.
                    lilist.Add(new ListItem(trDef.RecordId, trDef.RecordId));
                }
            return lilist;
        }

        protected TransformDefinition GetTransformDef()
        {
            return _transformDef;
        }

        /// <summary>
        /// A missing option gives an empty string instead of whatever Options.GetProperty would
        /// return for it.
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
        /// Returns an empty list when the option is missing or is a single value rather than a
        /// list, and copies items into a new list otherwise.
        /// </summary>
        protected List<string> GetPropertyList(string propertyName)
        {
            var itemsList = new List<string>();

            if(_transformDef.Options.HasProperty(propertyName))
            {
                if (_transformDef.Options.IsPropertyList(propertyName))
                {
                    var propList = _transformDef.Options.GetPropertyList(propertyName);
                    for (int i=0; i<propList.Count; ++i)
                    {
                        itemsList.Add(propList[i]);
                    }
                }
            }
            return itemsList;
        }

        protected bool GetBooleanProperty(string propertyName)
        {
            // A missing option gives an empty string, which bool.TryParse rejects, leaving the
            // result false; "True" and "false" parse regardless of case.
            var prop = GetProperty(propertyName);
            var retVal = false;
            bool.TryParse(prop, out retVal);
            return retVal;
        }


        #endregion

        #region Private Methods

        private void BindSettingsToControls()
		{
            // The same system id option selects the send, retrieve and delete server lists,
            // because SaveOptions stores whichever one matches the chosen action under this single
            // key.
            SetDropDownValue(EmailSystemDropDown, _transformDef.Options.GetProperty(GlobalResources.TASK_EML_SYSID_OPT));
            SetDropDownValue(RetEmailServer, _transformDef.Options.GetProperty(GlobalResources.TASK_EML_SYSID_OPT));
            SetDropDownValue(DelEmailServer, _transformDef.Options.GetProperty(GlobalResources.TASK_EML_SYSID_OPT));
            SetDropDownValue(SegmentEmailDataDropDown, _transformDef.Options.GetProperty(GlobalResources.TASK_EML_SEGMENT_DATA_BY_OPT));
            SetDropDownValue(EmailActionDD, _transformDef.Options.GetProperty(GlobalResources.TASK_EML_TASKTYPE_OPT));
		}

		private void SaveTransformId()
		{
            _transformDef.TransformId = TransformIdControl.TransformId;
		}
		
		private void SaveOptions()
		{
		    // General settings are written first and action-specific ones after, so the later
		    // writes replace earlier values under the same key.
		    var options = _transformDef.Options;
			options.SetProperty(GlobalResources.TASK_EML_TASKTYPE_OPT, EmailActionDD.SelectedValue);
			options.SetProperty(GlobalResources.TASK_EML_SYSID_OPT, EmailSystemDropDown.SelectedValue);
            options.SetProperty(GlobalResources.TASK_EML_FROM_OPT, FromAddressTextBox.Text);
            options.SetProperty(GlobalResources.TASK_EML_TO_OPT, ToAddressTextBox.Text);
		    options.SetProperty(GlobalResources.TASK_EML_CC_OPT, CCAddressTextBox.Text);
            options.SetProperty(GlobalResources.TASK_EML_BCC_OPT, BCCAddressTextBox.Text);
            options.SetProperty(GlobalResources.TASK_EML_SUBJECT, SubjectTextBox.Text);
            options.SetProperty(GlobalResources.TASK_EML_INDIVIDUAL_EMAILS_OPT, SendIndividualEmlChkBox.Checked.ToString());
            options.SetProperty(GlobalResources.TASK_EML_SEND_NO_DATA_OPT, SendNoDataChkBox.Checked.ToString());
            // The item text is saved rather than the value; GetTransactionIds makes the two the
            // same.
            options.SetProperty(GlobalResources.TASK_EML_SEGMENT_DATA_BY_OPT, SegmentEmailDataDropDown.SelectedItem.Text);
            options.SetProperty(GlobalResources.TASK_EML_USE_INTERAL_CSS_OPT, UseIntStylesheetChkBox.Checked.ToString());
            options.SetProperty(GlobalResources.TASK_EML_EMBED_MIME_OPT, EmbedMimeChkBox.Checked.ToString());
            options.SetPropertyList(GlobalResources.TASK_EML_BODY, BodyEditList.ListBoxValues, true);
            options.SetPropertyList(GlobalResources.TASK_EML_ATTACHMENTS_OPT, AttachmentsEditList.ListBoxValues, true);


            // For a retrieve action the system id becomes the retrieve server's value. For
            // example, with eRetrieveMail chosen, the value from EmailSystemDropDown written above
            // is replaced by RetEmailServer's value.
            if (EmailActionDD.SelectedItem.Value == eEmailTaskAction.eRetrieveMail.ToString())
            {
                options.SetProperty(GlobalResources.TASK_EML_SYSID_OPT, RetEmailServer.SelectedValue);
                options.SetProperty(GlobalResources.TASK_EML_ADDRESS_FLTR_OPT, FromFilterTB.Text);
                options.SetProperty(GlobalResources.TASK_EML_SUBJECT_FLTR_OPT, SubjectFilterTB.Text);
                options.SetProperty(GlobalResources.TASK_EML_FILE_SAVE_OPT, OutputDirTB.Text);
                options.SetProperty(GlobalResources.TASK_EML_DEL_SVR_OPT, DeleteFromServerCB.Checked.ToString());
                options.SetProperty(GlobalResources.TASK_EML_ATTACH_FLTR_OPT, AttachmentFilterTB.Text);
            }
            // The delete action likewise replaces the system id, and the address and subject
            // filters, with the delete panel's values.
            if (EmailActionDD.SelectedItem.Value == eEmailTaskAction.eDeleteMail.ToString())
            {
                options.SetProperty(GlobalResources.TASK_EML_SYSID_OPT, DelEmailServer.SelectedValue);
                options.SetProperty(GlobalResources.TASK_EML_ADDRESS_FLTR_OPT, DelFromFilterTB.Text);
                options.SetProperty(GlobalResources.TASK_EML_SUBJECT_FLTR_OPT, DelSubjectFilterTB.Text);
                options.SetProperty(GlobalResources.TASK_EML_UIDL_OPT, UIDLFilterTB.Text);
            }
		}
		
		/// <summary>
		/// Selects the first item whose value equals the given one; when nothing matches, the
		/// current selection stays as it is.
		/// </summary>
		private bool SetDropDownValue(DropDownList dd, string value)
		{
			for (int index = 0; index < dd.Items.Count; index++)
			{
				if (dd.Items[index].Value == value)
				{
					dd.SelectedIndex = index;
					return true;
				}
			}
			return false;
		}

        /// <summary>
        /// Processes any occuring transagree errors, by adding them to the error reporting table
        /// </summary>
        private void HandleTransformError()
        {
            // The errors are copied into a new list before the job definition's collection is
            // cleared, so the report keeps them and the next save starts with no errors.
            HandleErrorList(new ArrayList((ICollection)_jobDef.Errors));
            _jobDef.Errors.Clear();
        }

        /// <summary>
        /// Handles a collection of error messages, by adding them as seperate errors to the transagree
        /// error report table
        /// </summary>
        /// <param name="errs">The <see cref="ArrayList"/>containing the errors to handle</param>
        private void HandleErrorList(ArrayList errs)
        {
            ErrorReport.AddError(errs);
        }

        /// <summary>
        /// Handles a single error message, by adding it to the transagree error report table
        /// </summary>
        /// <param name="message">The error message</param>
        private void HandleSingleError(string message)
        {
            ErrorReport.AddError(message);
        }

        #endregion

        #region ITransformUISetup Implementation

        /// <summary>
        /// Must be called before the control loads, because Page_Load reads _transformDef at once.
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

        void ITransformUISetup.PreviousTransform(TransformDefinition parentTranDef)
        {
            
        }

        /// <summary>
        /// Must be called before a save can fail, because the error handling reads _jobDef.Errors.
        /// </summary>
        void ITransformUISetup.JobDefinition(Pelrobex.JobDefinition.JobDefinition jobDefinition)
        {
            _jobDef = jobDefinition;
        }

        #endregion

    }
}
