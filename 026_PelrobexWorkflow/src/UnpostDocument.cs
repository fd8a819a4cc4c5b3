/*
 * Reverses a posting. For a Posted document, every related action in Posted or Pending status is
 * cancelled first. The document is then unmatched and deleted, reset to Saved and evicted.
 */
using System.Linq;
using NHibernate;
using NHibernate.Linq;
using Pelrobex.Resources;
using Pelrobex.Utils.Entities;
using Pelrobex.Utils.OM;

namespace Pelrobex.Workflow
{
  public class UnpostDocument : WorkflowBase, IDocumentAction
  {
    /// <summary>
    /// The session is taken when the object is created, so queries use whichever session is current
    /// at that moment.
    /// </summary>
    private readonly ISession _session = SessionBuilderFactory.CurrentBuilder.CurrentSession;

    public bool Process(WorkflowDocument workflowDocument, Data.Transform.Transaction transaction, string comment)
    {
      if (workflowDocument.Status == WorkflowDocumentStatus.Posted)
      {
        _session.Query<WorkflowAction>()
          .Where(t => t.Document == workflowDocument && (t.Status == WorkflowDocumentStatus.Posted || t.Status == WorkflowDocumentStatus.Pending))
          .ToList()
          .ForEach(action => new CancelRequest().Process(action, string.Empty));
      }

      DocumentMatcher.UnmatchDocument(workflowDocument);
      workflowDocument.Delete();

      workflowDocument.Status = WorkflowDocumentStatus.Saved; // Set it to Saved so we can actually edit it again.
      workflowDocument.Evict();

      return false;
    }
  }
}
