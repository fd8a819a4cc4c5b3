/*
 * Posts a workflow document, then follows the resulting job run through a message queue. Process
 * saves the document through PostDocument and opens the job view queue for asynchronous peeks. It
 * then writes a one-off schedule whose UniqueClientId is the document Id. OnPeekMessage collects
 * entries for that Id into a locked pending list until a JobComplete entry settles the status. A
 * one-shot timer fails the post if no JobStart entry arrives. On failure, or on success when the
 * instance keeps no history, the document is unposted again. Callers poll
 * TransactionCompleteStatus, drain GetMessages and finally Dispose.
 */
using System;
using System.Collections.Generic;
using System.Messaging;
using System.Threading;
using Pelrobex.Data.Transform;
using Pelrobex.Log;
using Pelrobex.Resources;
using Pelrobex.Scheduler;
using Pelrobex.Utils;
using Pelrobex.Utils.DTO;
using Pelrobex.Utils.Entities;

namespace Pelrobex.Workflow
{
  public class InlineTransactionDocumentPost : IDisposable
  {
    /// <summary>
    /// Milliseconds (20 seconds) allowed for a JobStart entry to arrive, counted from construction
    /// rather than from Process.
    /// </summary>
    private const int START_TIMEOUT = 20000;
    /// <summary>
    /// Filled by queue callbacks, the timer callback and local errors, and emptied by GetMessages,
    /// so every access goes through _synclock.
    /// </summary>
    private readonly List<ErrorEntry> _pendingMessages = new List<ErrorEntry>();
    private readonly object _synclock = new object();
    private readonly Timer _startTimer;
    private bool _isStarted;
    private MessageQueue _msgQueue;
    private bool _postCommittedTransaction;
    private string _scheduleMsgId;
    private DateTime _startTimeStamp;
    private Transaction _transaction;
    private WorkflowDocument _workflowDocument;
    private string _workflowDocumentIdStr;
    /// <summary>
    /// Stays Processing until a JobComplete entry, an exception or the start timeout sets a final
    /// value; once it is final, peek callbacks return at once without starting another peek.
    /// </summary>
    private InlineTransactionSuccess _transactionCompleteStatus = InlineTransactionSuccess.Processing;

    public InlineTransactionDocumentPost()
    {
      _startTimeStamp = System.DateTime.Now;
      // A period of -1 makes the timer fire once, START_TIMEOUT after construction.
      _startTimer = new Timer(this.StartTimeoutExpired, this, START_TIMEOUT, -1);
    }

    public InlineTransactionSuccess TransactionCompleteStatus
    {
      get { return _transactionCompleteStatus; }
    }

    public string Process(WorkflowDocument workflowDocument, Transaction transaction, string comment)
    {
      _workflowDocument = workflowDocument;
      _transaction = transaction;
      // KeepHistory decides what a successful run leaves behind: when it is false, the document is
      // unposted after the job completes.
      _postCommittedTransaction = workflowDocument.Instance.KeepHistory;

      try
      {
        _workflowDocument.Status = WorkflowDocumentStatus.Saved;
        new PostDocument().Process(_workflowDocument, _transaction, comment);

        // The Id exists only after posting; it is both the key callers poll with and the
        // UniqueClientId that queue entries are matched against.
        _workflowDocumentIdStr = _workflowDocument.Id.ToString();
        OpenScheduleQueue();
        RaiseInlineTransactionSchedule();

        return _workflowDocumentIdStr;
      }
      catch (Exception exc)
      {
        // Any failure in posting or scheduling marks the post failed, tries to unpost, and
        // rethrows it wrapped; the rollback notice text is added only when unposting failed.
        _transactionCompleteStatus = InlineTransactionSuccess.CompletedWithErrors;

        bool rolledBack = UnpostWorkflowDoc();

        string rolledBackState = rolledBack ? string.Empty : WorkflowRsrc.INLINE_TRAN_POST_ERROR_ROLLBACK;

        throw new InlineTransactionDocumentPostException(string.Format(WorkflowRsrc.INLINE_TRAN_POST_ERROR_INIT,
          rolledBackState, System.Environment.NewLine, exc.Message), exc);
      }
    }

    public List<ErrorEntry> GetMessages()
    {
      List<ErrorEntry> iteratedMessages = null;
      lock (_synclock)
      {
        // Hands back a snapshot and empties the list under the lock, so each entry is returned to
        // exactly one caller.
        iteratedMessages = new List<ErrorEntry>(_pendingMessages);
        _pendingMessages.Clear();
      }

      return iteratedMessages;
    }

    private void RaiseInlineTransactionSchedule()
    {
      // A one-off run (Frequency Now). UniqueClientId carries the document Id so replies can be
      // matched back to this post.
      JobScheduleDTO jobSchedule = new JobScheduleDTO()
      {
        Id = 0,
        JobId = _workflowDocument.Instance.JobId,
        StartDate = System.DateTime.Now,
        EndDate = System.DateTime.Now.AddYears(1),
        Frequency = JobScheduleFrequency.Now,
        LastEdit = System.DateTime.Now,
        UniqueClientId = _workflowDocumentIdStr
      };

      _scheduleMsgId = ScheduleQueueManager.WriteQueue(jobSchedule);
    }

    private void OnPeekMessage(object sender, PeekCompletedEventArgs e)
    {
      ErrorEntry errorEntry = null;
      if (_transactionCompleteStatus != InlineTransactionSuccess.Processing)
        return;
      try
      {
        Message msg = _msgQueue.EndReceive(e.AsyncResult);
        errorEntry = (ErrorEntry)msg.Body;
        // Entries with another UniqueClientId are not collected or removed; listening simply
        // continues.
        if (errorEntry.UniqueClientId == _workflowDocumentIdStr)
        {
          AddMessage(errorEntry);
          RemoveMsgFromQueue(_msgQueue, msg);

          // The first JobStart entry disarms the start timeout.
          if (!_isStarted && errorEntry.LogType == LogEntryType.JobStart)
            _isStarted = true;

          // A JobComplete entry is final: no further peek is started, so listening stops here. Only the
          // success result code counts as success.
          if (errorEntry.LogType == LogEntryType.JobComplete)
          {
            // Example: any other ResultCode rolls back and ends CompletedWithErrors; with the
            // success code the document stays posted only when KeepHistory was true, and is
            // unposted otherwise.
            if (errorEntry.ResultCode != GlobalResources.AUDIT_LOG_SUCCESS_COMPLETE.ToString())
            {
              AttemptTransactionRollback();
              _transactionCompleteStatus = InlineTransactionSuccess.CompletedWithErrors;
            }
            else
            {
              if (!_postCommittedTransaction)
                AttemptTransactionRollback();
              _transactionCompleteStatus = InlineTransactionSuccess.CompletedSuccessfully;
            }
          }
          else
            _msgQueue.BeginPeek();
        }
        else
          _msgQueue.BeginPeek();
      }
      catch (Exception exc)
      {
        // Any failure while reading or handling an entry ends the post as failed with an error
        // entry, and no further peek is started.
        _transactionCompleteStatus = InlineTransactionSuccess.CompletedWithErrors;
        AddMessage(new ErrorEntry()
        {
          ErrorReason = string.Format(WorkflowRsrc.INLINE_TRAN_POST_ERROR, 
            System.Environment.NewLine, exc.Message),
          TransformId = _workflowDocumentIdStr,
          LogType = LogEntryType.Error
        });
        AttemptTransactionRollback();
      }
    }

    private void AttemptTransactionRollback()
    {
      // A failed unpost adds its own error entry so the polling caller learns the rollback did not
      // happen.
      if (!UnpostWorkflowDoc())
      {
        AddMessage(new ErrorEntry
        {
          ErrorReason = string.Format(WorkflowRsrc.INLINE_TRAN_POST_ERROR_COULD_NOT_ROLLBACK),
          TransformId = _workflowDocumentIdStr,
          LogType = LogEntryType.Error
        });
      }
    }

    private void StartTimeoutExpired(Object state)
    {
      // Once a JobStart entry has arrived the timeout does nothing; otherwise the scheduled
      // message is cancelled and the post fails.
      if (!_isStarted)
      {
        ScheduleQueueManager.CancelMessage(_scheduleMsgId);
        AddMessage(new ErrorEntry
        {
          ErrorReason = WorkflowRsrc.INLINE_TRAN_POST_START_TIMEOUT,
          TransformId = _workflowDocumentIdStr,
          LogType = LogEntryType.Error
        });
        _transactionCompleteStatus = InlineTransactionSuccess.CompletedWithErrors;
        AttemptTransactionRollback();
      }
    }

    private void AddMessage(ErrorEntry errEntry)
    {
      lock (_synclock)
      {
        _pendingMessages.Add(errEntry);
      }
    }

    private void OpenScheduleQueue()
    {
      // the engine's log writer (088 QueueSend) sends every entry to this view queue too
      _msgQueue = new MessageQueue(GlobalResources.MSMQ_JOB_VIEW_QUEUE_NAME);
      _msgQueue.PeekCompleted += new PeekCompletedEventHandler(OnPeekMessage);
      _msgQueue.BeginPeek();
    }

    private void RemoveMsgFromQueue(MessageQueue mq, Message msg)
    {
      // If another service / app extracts msg, this method will throw exception (which we don't care).
      try
      {
        // Removes the exact peeked message by its Id rather than whatever is now first in the
        // queue.
        mq.ReceiveById(msg.Id);
      }
      catch (System.InvalidOperationException)
      {
      }
    }

    private bool UnpostWorkflowDoc()
    {
      try
      {
        if (_workflowDocument.Id != 0) // != 0 means document is retrieved from database.
        {
          new UnpostDocument().Process(_workflowDocument, _transaction, String.Empty);
        }
        // True also when there was nothing to unpost; false only when UnpostDocument threw.
        return true;
      }
      catch (Exception)
      {
        return false;
      }
    }

    /// <summary>
    /// GC will destroy (if handle is based) otherwise.
    /// </summary>
    ~InlineTransactionDocumentPost()
    {
      this.Dispose(false);
    }

    /// <summary>
    /// Direct disposing
    /// </summary>
    public void Dispose()
    {
      this.Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Disposal pattern as recommended by MS Dispose pattern
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
      // Other managed objects are released only when disposing is true, because a finalizer must
      // not touch objects that may already have been collected.
      if (disposing)
      {
        if (_msgQueue != null)
          _msgQueue.Close();

        if(_startTimer != null)
          _startTimer.Dispose();
      }
    }
  }
}
