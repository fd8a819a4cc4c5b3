/*
 * Marks a workflow document as Deleted, first cancelling its open authorisations when it has been
 * posted and emptying its attachment collection. Each open action goes through CancelRequest. The
 * method then stamps the current user and UTC time, adds a delete note, unmatches the document and
 * saves it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelrobex.Utils.Entities;
using NHibernate;
using NHibernate.Linq;
using Pelrobex.Utils.OM;
using Pelrobex.Data.Transform;
using Pelrobex.Resources;

namespace Pelrobex.Workflow
{
    public class DeleteDocument : WorkflowBase, IDocumentAction
    {
        private readonly ISession _session = SessionBuilderFactory.CurrentBuilder.CurrentSession;
        public bool Process(WorkflowDocument workflowDocument, Transaction transaction, string comment)
        {
            // Only a Posted document can have open authorisations; for any other status the cancel
            // step is skipped. Actions in either Posted or Pending status are cancelled.
            if (workflowDocument.Status == WorkflowDocumentStatus.Posted)
            {
                //cancel authorisations
                IList<WorkflowAction> actions = (from t in _session.Query<WorkflowAction>()
                                                 where t.Document == workflowDocument
                                                    && (t.Status == WorkflowDocumentStatus.Posted
                                                    || t.Status == WorkflowDocumentStatus.Pending)
                                                 select t).ToList();
                foreach (WorkflowAction action in actions)
                { new CancelRequest().Process(action,string.Empty); }
            }

            //remove attachments
            ICollection<WorkflowDocumentAttachment> origAttachments = workflowDocument.Attachments;
            if (origAttachments.Count > 0)
            {
                // The attachments are copied first because removing items from a collection while
                // enumerating it makes the enumerator throw InvalidOperationException.
                List<WorkflowDocumentAttachment> docs = new List<WorkflowDocumentAttachment>(origAttachments);
                foreach (WorkflowDocumentAttachment attachment in docs)
                { workflowDocument.Attachments.Remove(attachment); }
            }
            workflowDocument.UpdatedBy = Security.CurrentUser;
            workflowDocument.Updated = DateTime.UtcNow;
            workflowDocument.Status = WorkflowDocumentStatus.Deleted;
            CreateNote(workflowDocument, WorkflowRsrc.DELETE_DOCUMENT, comment);
            DocumentMatcher.UnmatchDocument(workflowDocument);
            workflowDocument.Update();
            // Always returns false, whatever the document's prior status.
            return false;
        }
    }
}
