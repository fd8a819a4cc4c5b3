/*
 * Keeps a static, lock-guarded map from document Id to running inline posts. ProcessTransaction
 * starts a post and registers it. GetPostProgress returns the post's status with the messages
 * gathered since the last call, and removes and disposes the post once its status is final.
 */
using System.Collections.Generic;
using Pelrobex.Resources;
using Pelrobex.Utils.Entities;
using Pelrobex.Log;

namespace Pelrobex.Workflow
{
  public class InlineTransactionPostResult
  {
    internal InlineTransactionPostResult(InlineTransactionSuccess postingProgress, List<ErrorEntry> messages)
    {
      this.PostingProgress = postingProgress;
      // A null list becomes an empty array, so Messages is never null.
      this.Messages = messages != null ? messages.ToArray() : new ErrorEntry[0];
    }

    public InlineTransactionSuccess PostingProgress { get; private set; }
    public ErrorEntry[] Messages { get; private set; }
  }

  public class InlineTransactionManager
  {
    private static readonly Dictionary<string, InlineTransactionDocumentPost> _runningTransactions =
      new Dictionary<string, InlineTransactionDocumentPost>();
    
    public static string ProcessTransaction(WorkflowDocument workflowDocument, Data.Transform.Transaction transaction, string comment)
    {
      InlineTransactionDocumentPost inlineTransactionDocPost = new InlineTransactionDocumentPost();
      // If Process throws, registration never happens; a second post with an Id already in the map
      // makes Add throw.
      string uniqueDocId = inlineTransactionDocPost.Process(workflowDocument, transaction, comment);
      lock (_runningTransactions)
        _runningTransactions.Add(uniqueDocId, inlineTransactionDocPost);
      return uniqueDocId;
    }

    public static InlineTransactionPostResult GetPostProgress(string uniqueId)
    {
      lock (_runningTransactions)
      {
      // An unknown Id, including one already removed after completion, reads as
      // CompletedWithErrors with no messages.
      if (!_runningTransactions.ContainsKey(uniqueId))
        return new InlineTransactionPostResult(InlineTransactionSuccess.CompletedWithErrors, null);

      InlineTransactionDocumentPost inlineTransactionDocPost = _runningTransactions[uniqueId];
      InlineTransactionPostResult postingProgress = new InlineTransactionPostResult(
        inlineTransactionDocPost.TransactionCompleteStatus,
        inlineTransactionDocPost.GetMessages());

      // Once the status is final, the post is removed and disposed, so a later call with this Id
      // gets the unknown-Id result.
      if (inlineTransactionDocPost.TransactionCompleteStatus != InlineTransactionSuccess.Processing)
      {
        _runningTransactions.Remove(uniqueId);
        inlineTransactionDocPost.Dispose();
      }

      return postingProgress;
      }
    }
  }
}
