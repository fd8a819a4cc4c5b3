/*
 * Saves a document in Saved status without any status check, stamping the current user and UTC
 * time. It refreshes the header fields from the transaction, adds a save note, and marks its
 * matched document as pending match. It always returns true.
 */
using System;
using Pelrobex.Utils.Entities;
using Pelrobex.Data.Transform;
using Pelrobex.Utils.OM;
using Pelrobex.Resources;

namespace Pelrobex.Workflow
{
    public class SaveDocument : WorkflowBase, IDocumentAction
    {
        /// <summary>
        /// Processes the specified workflow document.
        /// </summary>
        /// <param name="workflowDocument">The workflow document.</param>
        /// <param name="transaction">The transaction.</param>
        /// <param name="comment">The comment.</param>
        public bool Process(WorkflowDocument workflowDocument, Transaction transaction, string comment)
        {
            workflowDocument.UpdatedBy = Security.CurrentUser;
            workflowDocument.Updated = DateTime.UtcNow;
            workflowDocument.Status = WorkflowDocumentStatus.Saved;
            DocumentFieldSetter.SetDocumentHeaderFields(workflowDocument, transaction);
            CreateNote(workflowDocument, WorkflowRsrc.SAVE_DOCUMENT, comment);
            DocumentMatcher.UpdateMatchedDocument(workflowDocument, DocumentMatchingStatus.PendingMatch);
            workflowDocument.Update();
            return true;
        }
    }
}
