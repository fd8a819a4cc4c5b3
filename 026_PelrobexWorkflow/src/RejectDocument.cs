/*
 * Returns a document to Saved status and notifies its owner that it was rejected. The document is
 * kept in a field so the notifier can build the message and read the document through the
 * IUserNotification members.
 */
using Pelrobex.Utils.Entities;
using Pelrobex.Data.Transform;
using Pelrobex.Utils.OM;
using Pelrobex.Resources;

namespace Pelrobex.Workflow
{
    internal class RejectDocument : IDocumentAction, IUserNotification
    {
        private WorkflowDocument _document;

        /// <summary>
        /// Processes the specified workflow document.
        /// </summary>
        /// <param name="workflowDocument">The workflow document.</param>
        /// <param name="transaction">The transaction.</param>
        /// <param name="comment">The comment.</param>
        public bool Process(WorkflowDocument workflowDocument, Transaction transaction, string comment)
        {
            _document = workflowDocument;
            // The status goes back to Saved rather than Rejected, which is one of the statuses
            // PostDocument accepts, so the document can be posted again.
            workflowDocument.Status = WorkflowDocumentStatus.Saved;
            workflowDocument.Update();
            // The notification type reported is Rejected even though the stored status is Saved.
            NotifierFactory.WorkflowNotifier.NotifyUser(this, workflowDocument.UserId);
            return true;
        }

        public string GetNotification()
        {
            return string.Format(WorkflowRsrc.REJECT_DOCUMENT_NOTIFICATION, _document.NaturalId); 
        }

        public WorkflowDocumentStatus GetNotificationType()
        {
            return WorkflowDocumentStatus.Rejected;
        }

        public WorkflowDocument WorkflowDocument
        {
            get { return _document; }
        }
    }
}
