/*
 * Counts audit events for each transform, transaction and event type in a thread-safe dictionary.
 * It also forwards error entries and trace data to whoever subscribes to its two events. The
 * OnError and OnWarning handlers both raise the log event and update counts. OnProcess, OnInsert,
 * OnUpdate and OnDelete only update counts. The WriteAuditLog overloads only raise the log event.
 * GetEventCount reads a count back by rebuilding the same key.
 */
using System;
using System.Text.Json;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Pelrobex.Log.Model;
using ErrorEntry = Pelrobex.Log.Model.ErrorEntry;
using Pelrobex.Resources;
using Pelrobex.Log;

using Pelrobex.JobDefinition.Data;

namespace Pelrobex.Data.Transform
{
    /// <summary>
    /// Payload for OnWriteEventLog, holding the single entry being logged.
    /// </summary>
    public class WriteEventArgs : EventArgs
    {
        public ErrorEntry LogEntry { get; set; }
    }

    public class AuditProxy : ITransformAuditController
    {

        /// <summary>
        /// Keys come from CreateEventCountKey, and the concurrent dictionary lets events raised on
        /// several threads update counts without a shared lock.
        /// </summary>
        ConcurrentDictionary<string, int> _processedCount = new ConcurrentDictionary<string, int>();

        public delegate void WriteEventLog(object sender, WriteEventArgs e);
        /// <summary>
        /// Raised once for each entry that passes through WriteLogEntries; with no subscriber the
        /// entry goes nowhere.
        /// </summary>
        public event WriteEventLog OnWriteEventLog;

        public delegate void WriteToTrace(object sender, TraceEventArgs e);
        public event WriteToTrace OnWriteTrace;

        public bool DesignMode { get; set; } = true;

        /// <summary>
        /// Each error is both published and counted, so a list of three errors raises three events
        /// and adds three to the error count for this transform and transaction. A null transaction
        /// counts under a null record id.
        /// </summary>
        public void OnError(string transformId, List<ErrorEntry> errors, Transaction transaction)
        {
            foreach (ErrorEntry error in errors)
            {
                WriteLogEntries(AuditEventType.eEventError, error);
                IncrementEventCount(transformId, transaction?.TransactionId, AuditEventType.eEventError);
            }
        }

        /// <summary>
        /// Warnings are published with the error event type but counted under eEventWarning, so
        /// GetEventCount with eEventWarning is what reflects them.
        /// </summary>
        public void OnWarning(string transformId, List<ErrorEntry> warnings, Transaction transaction)
        {
            foreach (ErrorEntry warning in warnings)
            {
                WriteLogEntries(AuditEventType.eEventError, warning);
                IncrementEventCount(transformId, transaction?.TransactionId, AuditEventType.eEventWarning);
            }
        }

        /// <summary>
        /// Only bumps a counter and publishes nothing; the insert, update and delete handlers below
        /// follow the same pattern.
        /// </summary>
        public void OnProcess(string transformId, Transaction transaction)
        {
            IncrementEventCount(transformId, transaction?.TransactionId, AuditEventType.eEventOnProcess);
        }

        public void OnInsert(string transformId, Transaction transaction)
        {
            IncrementEventCount(transformId, transaction?.TransactionId, AuditEventType.eEventOnInsert);
        }

        public void OnUpdate(string transformId, Transaction transaction)
        {
            IncrementEventCount(transformId, transaction?.TransactionId, AuditEventType.eEventOnUpdate);
        }

        public void OnDelete(string transformId, Transaction transaction)
        {
            IncrementEventCount(transformId, transaction?.TransactionId, AuditEventType.eEventOnDelete);
        }

        public void OnComplete(string transformId)
        {
        }

        /// <summary>
        /// Returns 0 for any key never incremented. The record id must match the transaction id
        /// passed at increment time; null and empty ids build the same key.
        /// </summary>
        public int GetEventCount(string transformId, string recordId, AuditEventType eventType)
        {
            var key = CreateEventCountKey(transformId, recordId, eventType);
            int count = 0;
            if (_processedCount.TryGetValue(key, out count))
            {
                return count;
            }
            return 0;
        }



        /// <summary>
        /// Entries go straight to subscribers: this overload neither stamps the transform id nor
        /// sets the log type.
        /// </summary>
        public void WriteAuditLog(string transformId, List<ErrorEntry> entries)
        {
            entries.ForEach(logEntry => WriteLogEntries(AuditEventType.eEventError, logEntry));
        }

        /// <summary>
        /// Each entry is routed through the single-entry overload, which stamps the transform id
        /// and marks it as an error.
        /// </summary>
        public void WriteAuditLog(string transformId, List<ErrorEntry> entries, Transaction transactionBeingAudited)
        {
            entries.ForEach(logEntry => WriteAuditLog(transformId, logEntry, transactionBeingAudited));
        }

        public void WriteAuditLog(ErrorEntry logEntry)
        {
            WriteAuditLog(null, logEntry);
        }

        public void WriteAuditLog(string transformId, ErrorEntry logEntry)
        {
            WriteAuditLog(transformId, logEntry, null);
        }

        /// <summary>
        /// Mutates the caller's entry. A null or empty transform id leaves any existing TransformId
        /// in place, as happens on the path from WriteAuditLog(logEntry).
        /// </summary>
        public void WriteAuditLog(string transformId, ErrorEntry logEntry, Transaction transactionBeingAudited)
        {
            if (!string.IsNullOrEmpty(transformId))
            {
                logEntry.TransformId = transformId;
            }
            logEntry.LogType = LogEntryType.Error;
            WriteLogEntries(AuditEventType.eEventError, logEntry);
        }

        /// <summary>
        /// The handler runs synchronously on the caller's thread; without a subscriber the trace is
        /// discarded.
        /// </summary>
        public void WriteTrace(string transformId, TraceType traceType, TraceLevel level, string traceName, string data)
        {
            var de = new TraceEventArgs { TransformId = transformId, TraceType = traceType, Level = level, TraceName = traceName, Data = data };
            if (OnWriteTrace != null)
            {
                OnWriteTrace(this, de);
            }
        }

        /// <summary>
        /// Each call returns a new tracer bound to this proxy; TracerSlim rejects a null or empty
        /// transform id.
        /// </summary>
        public ITracerSlim CreateSlimTrace(string transformId)
        {
            return new TracerSlim(this, transformId);
        }

        /// <summary>
        /// Subscribers receive only the entry; the event type does not travel with it.
        /// </summary>
        private void WriteLogEntries(AuditEventType eventType, ErrorEntry logEntry)
        {
            var LogNotification = string.Format("{0} - {1} - {2} - {3}",
                        eventType.ToString(),
                        logEntry.ResultCode,
                        logEntry.Source,
                        logEntry.ErrorReason);
            if (OnWriteEventLog != null)
            {
                OnWriteEventLog(this, new WriteEventArgs { LogEntry = logEntry });
            }
        }

        private void IncrementEventCount(string transformId, string recordId, AuditEventType eventType)
        {
            var key = CreateEventCountKey(transformId, recordId, eventType);
            // The first occurrence of a key stores 1, and later ones add 1, so two inserts for
            // transaction "42" leave 2.
            _processedCount.AddOrUpdate(key, 1, (k, current) => (current = current + 1));
        }

        /// <summary>
        /// For example, ("T1", "42", eEventOnInsert) gives "T1-42-eEventOnInsert", and a null
        /// record id gives "T1--eEventOnInsert".
        /// </summary>
        private string CreateEventCountKey(string transformId, string recordId, AuditEventType eventType)
        {
            return transformId + "-" + recordId + "-" + eventType.ToString();
        }
    }
}
