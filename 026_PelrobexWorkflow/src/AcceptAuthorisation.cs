/*
 * Approves a workflow document: it is marked Approved with the current user and UTC time, given an
 * approval note, its matched document is marked Matched, and it is saved. The document's user is
 * then notified, and when the instance posts immediately its job is queued to run. The document is
 * kept in a field so the notification text and the WorkflowDocument property can refer to it.
 */
using System;
using Pelrobex.Resources;
using Pelrobex.Utils.Entities;

namespace Pelrobex.Workflow
{
  public class AcceptAuthorisation : WorkflowBase, IDocumentAction, IUserNotification
  {
    private WorkflowDocument _workflowDocument;

    public bool Process(WorkflowDocument workflowDocument, Data.Transform.Transaction transaction, string comment)
    {
      // Set first because GetNotification and WorkflowDocument read this field; before Process
      // runs, GetNotification would throw on the null document.
      _workflowDocument = workflowDocument;
      workflowDocument.Status = WorkflowDocumentStatus.Approved;
      workflowDocument.Updated = DateTime.UtcNow;
      workflowDocument.UpdatedBy = Security.CurrentUser;

      CreateNote(workflowDocument, WorkflowRsrc.APPROVE_AUTH, comment);
      DocumentMatcher.UpdateMatchedDocument(workflowDocument, DocumentMatchingStatus.Matched);

      workflowDocument.Update();

      NotifierFactory.WorkflowNotifier.NotifyUser(this, workflowDocument.UserId);
      PostIntoTransformStream(workflowDocument);

      return true;
    }

    public string GetNotification()
    {
      return string.Format(WorkflowRsrc.ACCEPT_AUTHORISATION_NOTIFICATION, _workflowDocument.NaturalId);
    }

    public WorkflowDocumentStatus GetNotificationType()
    {
      return WorkflowDocumentStatus.Approved;
    }

    public WorkflowDocument WorkflowDocument
    {
      get { return _workflowDocument; }
    }

    private void PostIntoTransformStream(WorkflowDocument workflowDocument)
    {
      // Only Immediate posting starts a run here: a new JobSchedule carrying just the instance's
      // JobId is saved through Update.
      if (workflowDocument.Instance.PostInterval == WorkflowInstancePost.Immediate)
      {
        new JobSchedule()
        {
          JobId = workflowDocument.Instance.JobId
        }.Update();
      }
    }
  }
}
