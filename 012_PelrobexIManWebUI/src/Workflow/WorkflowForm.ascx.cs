/*
 * Frames the workflow document page. It checks at init that a current document exists, then on
 * load decides which action buttons show and sets the header text. Button visibility depends on
 * the document status, the ReadOnly flag and the instance's FormPrinting setting. The attach and
 * delete flags use the same three statuses as editing, and session cleanup is passed to the
 * embedded EditForm.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Pelrobex.Data.Transform;
using Pelrobex.Globalisation;
using Pelrobex.IManWebUI.DynamicUI;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.Entities;
using Syncfusion.GridHelperClasses.Web;
using System.Xml.Serialization;

namespace Pelrobex.IManWebUI.Workflow
{
    public partial class WorkflowForm : System.Web.UI.UserControl, ISessionVariableForm
    {
        /// <summary>
        /// Defaults to false and changes only through the setter. It affects the post, save, clear,
        /// accept and reject buttons but not the print button.
        /// </summary>
        private bool _readOnly;

        public bool ReadOnly
        {
            get { return _readOnly; }
            set { _readOnly = value; }
        }

        /// <summary>
        /// Attaching and deleting documents follow the same rule as editing: only documents in progress
        /// (Open, Saved) and awaiting review allow them.
        /// </summary>
        public bool CanAttachDocuments
        {
            get
            {
                return WorkflowDocumentHelper.CurrentWorkflowDocument.Status == WorkflowDocumentStatus.Open ||
                       WorkflowDocumentHelper.CurrentWorkflowDocument.Status == WorkflowDocumentStatus.Saved ||
                       WorkflowDocumentHelper.CurrentWorkflowDocument.Status == WorkflowDocumentStatus.AwaitingReview;
            }
        }

        public bool CanDeleteDocuments
        {
            get
            {
                return WorkflowDocumentHelper.CurrentWorkflowDocument.Status == WorkflowDocumentStatus.Open ||
                       WorkflowDocumentHelper.CurrentWorkflowDocument.Status == WorkflowDocumentStatus.Saved ||
                       WorkflowDocumentHelper.CurrentWorkflowDocument.Status == WorkflowDocumentStatus.AwaitingReview;
            }
        }

        public TransformDefinition TransformDefinition { get; set; }

        public WorkflowDocument CurrentDocument
        {
            get { return WorkflowDocumentHelper.CurrentWorkflowDocument; }
        }

        public void ResetSessionVars()
        {
            EditForm.ResetSessionVars();
        }
        /// <summary>
        /// Fails the request before load when no document is current, since later members read its
        /// Status.
        /// </summary>
        protected void Page_Init(object sender, EventArgs e)
        {   
            if (WorkflowDocumentHelper.CurrentWorkflowDocument == null)
                throw new Exception("no document");
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Reassigned on every load from the helper, so a value set from outside before load is
            // replaced.
            TransformDefinition = WorkflowDocumentHelper.CurrentTransformDefinition;

            WorkflowDocumentStatus docStatus = WorkflowDocumentHelper.CurrentWorkflowDocument.Status;

            SetButtonVisibility(docStatus);
            SetHeader();
        }

        private void SetButtonVisibility(WorkflowDocumentStatus docStatus)
        {
            // documents in progress and awaiting review show the entry buttons; posted ones (awaiting
            // authorisation) show only accept and reject; all other statuses hide all five buttons.
            switch (docStatus)
            {
                case WorkflowDocumentStatus.Open:
                case WorkflowDocumentStatus.Saved:
                    postButton.Visible = !ReadOnly;
                    saveButton.Visible = !ReadOnly;
                    clearButton.Visible = !ReadOnly;
                    rejectButton.Visible = false;
                    acceptButton.Visible = false;
                    break;
                case WorkflowDocumentStatus.AwaitingReview:
                    postButton.Visible = !ReadOnly;
                    saveButton.Visible = !ReadOnly;
                    clearButton.Visible = !ReadOnly;
                    rejectButton.Visible = false;
                    acceptButton.Visible = false;
                    break;
                case WorkflowDocumentStatus.Posted:
                    postButton.Visible = false;
                    saveButton.Visible = false;
                    clearButton.Visible = false;
                    rejectButton.Visible = !ReadOnly;
                    acceptButton.Visible = !ReadOnly;
                    break;
                default:
                    postButton.Visible = false;
                    saveButton.Visible = false;
                    clearButton.Visible = false;
                    rejectButton.Visible = false;
                    acceptButton.Visible = false;
                    break;
            }
            // Printing needs FormPrinting enabled on the instance and a finished (approved or closed) document.
            if (!WorkflowDocumentHelper.CurrentInstance.FormPrinting)
            {
                printButton.Visible = false;
            }
            else
            {
                printButton.Visible = (docStatus == WorkflowDocumentStatus.Approved || docStatus == WorkflowDocumentStatus.Closed);
            }
        }

        private void SetHeader()
        {
            // Formats the header resource string with the workflow instance's description.
            HeaderLabel.InnerText = String.Format(Pelrobex.IManWebUI.Resources.IManAdmin.WKFLOW_HDR_ENTER, WorkflowDocumentHelper.CurrentInstance.Description);
        }

    }
}
