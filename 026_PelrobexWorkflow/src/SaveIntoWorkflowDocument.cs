/*
 * Sends a document to review. The document is assigned to the admin user from the first
 * WorkflowOptions record with AwaitingReview status. Its header fields are filled from the
 * transaction, its matched document is marked Matched, it is saved, and then a note is written.
 */
using System;
using Pelrobex.Resources;
using Pelrobex.Utils.Entities;
using Pelrobex.Utils.OM;
using Pelrobex.Utils.BusinessLogic;

namespace Pelrobex.Workflow
{
  public class SaveIntoWorkflowDocument : WorkflowBase, IDocumentAction
  {
    /// <summary>
    /// The document is handed to the configured admin user with AwaitingReview status. The note is
    /// written after Update.
    /// </summary>
    public bool Process(WorkflowDocument workflowDocument, Data.Transform.Transaction transaction, string comment)
    {
      // Fetched first, so a missing admin user throws WorkflowException before the document is
      // changed.
      User adminUser = RetrieveAdminUser();
      workflowDocument.Updated = DateTime.UtcNow;
      workflowDocument.Status = WorkflowDocumentStatus.AwaitingReview;
      workflowDocument.UserId = adminUser.UserId;
      workflowDocument.UpdatedBy = adminUser.UserId;

      DocumentFieldSetter.SetDocumentHeaderFields(workflowDocument, transaction);
      DocumentMatcher.UpdateMatchedDocument(workflowDocument, DocumentMatchingStatus.Matched);

      workflowDocument.Update();

      CreateNote(workflowDocument, WorkflowRsrc.AWAITING_REVIEW, comment);

      return true;
    }

    private User RetrieveAdminUser()
    {
      // Only the first WorkflowOptions record is read; with no records, the [0] index fails before
      // the null check is reached.
      User user = HibernateQuery.RetrieveAll<WorkflowOptions>(SessionBuilderFactory.CurrentBuilder)[0].AdminUser;
      if (user == null)
        throw new WorkflowException(WorkflowRsrc.SAVE_INIT_WKFLOW_NO_ADMIN_USER);

      return user;
    }
  }
}
