/*
 * Gives COM clients an audit controller that forwards every call to a wrapped
 * ITransformAuditController. Each forwarded call uses the transform id given to the constructor,
 * not the transformId argument, and unwraps a TransactionInterop to its inner Transaction.
 * LogEntryCollection items are turned into ErrorEntry lists through ConvertToErrorEntry.
 * GetEventCount translates an event-type word into an AuditEventType before the count is
 * requested, and traces always go out under one fixed trace name.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using Pelrobex.Log;

namespace Pelrobex.Data.Transform.Interop
{
    [Guid("6688FB04-A006-4E65-875E-260B256B9BE5")]
    [ProgId("PelrobexData.AuditController")]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class AuditControllerInterop : IAuditController
    {
        #region Fields and Constructors

        /// <summary>
        /// Trace name handed to the wrapped controller on every WriteTrace call.
        /// </summary>
        public const string S300_TRACE_NAME = "AccpacTrace";
        /// <summary>
        /// Transform id sent on each forwarded call; the transformId parameters of the interface
        /// methods are not read.
        /// </summary>
        private readonly string _transformId;
        
        /// <summary>
        /// Receives every call this class forwards; it is set once in the constructor and never
        /// replaced.
        /// </summary>
        private readonly ITransformAuditController _auditController;

        public AuditControllerInterop(string transformId, ITransformAuditController auditController)
        {
            _transformId = transformId;
            _auditController = auditController;
        }

        #endregion

        #region IAuditController

        /// <summary>
        /// Returns a new empty collection, so a COM client can fill it with CreateNewLogEntry and
        /// Add before passing it to OnError, OnWarning or WriteAuditLogNoTransaction.
        /// </summary>
        public LogEntryCollection CreateCollection()
        {
            return new LogEntryCollection();
        }

        /// <summary>
        /// Reading transaction.Transaction means a null transaction throws NullReferenceException
        /// here before anything is forwarded; the same holds for every method below that takes a
        /// transaction.
        /// </summary>
        public void OnDelete(string transformId, TransactionInterop transaction)
        {
            _auditController.OnDelete(_transformId, transaction.Transaction);
        }

        public void OnError(string transformId, LogEntryCollection errors, TransactionInterop transaction)
        {
            var errorEntries = ConvertToErrorEntry(errors);
            _auditController.OnError(_transformId, errorEntries, transaction.Transaction);
        }

        public void OnInsert(string transformId, TransactionInterop transaction)
        {
            _auditController.OnInsert(_transformId, transaction.Transaction);
        }

        public void OnProcess(string transformId, TransactionInterop transaction)
        {
            _auditController.OnProcess(_transformId, transaction.Transaction);
        }

        public void OnUpdate(string transformId, TransactionInterop transaction)
        {
            _auditController.OnUpdate(_transformId, transaction.Transaction);
        }

        public void OnWarning(string transformId, LogEntryCollection warnings, TransactionInterop transaction)
        {
            // Warnings go through the same conversion as errors, so each converted entry has
            // LogType set to Resources.LogEntryType.Error; only the call to OnWarning marks them
            // as warnings.
            var warningEntries = ConvertToErrorEntry(warnings);
            _auditController.OnWarning(_transformId, warningEntries, transaction.Transaction);
        }

        /// <summary>
        /// Same conversion as OnError, but the entries are written through WriteAuditLog with no
        /// transaction attached.
        /// </summary>
        public void WriteAuditLogNoTransaction(string transformId, LogEntryCollection logEntries)
        {
            var errorEntries = ConvertToErrorEntry(logEntries);
            _auditController.WriteAuditLog(_transformId, errorEntries);
        }

        public int GetEventCount(string transformId, string recordId, string eventType)
        {

            AuditEventType auditEventType;
            // Matching is exact and case-sensitive: "ERRORS" gives eEventError, while "errors", an
            // empty string or null fall to default and throw NotImplementedException.
            switch (eventType)
            {
                case "ERRORS":
                {
                    auditEventType = AuditEventType.eEventError;
                    break;
                }
                case "WARNINGS":
                {
                    auditEventType = AuditEventType.eEventWarning;
                    break;
                }
                case "PROCESSED":
                {
                    auditEventType = AuditEventType.eEventOnProcess;
                    break;
                }
                case "INSERTED":
                {
                    auditEventType = AuditEventType.eEventOnInsert;
                    break;
                }
                case "UPDATED":
                {
                    auditEventType = AuditEventType.eEventOnUpdate;
                    break;
                }
                case "DELETED":
                {
                    auditEventType = AuditEventType.eEventOnDelete;
                    break;
                }
                default:
                    throw new NotImplementedException();
            }

            return _auditController.GetEventCount(_transformId, recordId, auditEventType);
        }

        public void WriteTrace(string transformId, string message)
        {
            // Every trace is plain text at trace level, whatever the caller wants.
            _auditController.WriteTrace(_transformId, TraceType.PlainText, TraceLevel.Trace, S300_TRACE_NAME, message);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Projects each LogEntry into a new ErrorEntry, keeping its reason, result code, process
        /// date and source but replacing its TransformId with _transformId and its LogType with
        /// Error. An empty collection gives an empty list, and a null collection throws. ToList
        /// builds the list at once, so later changes to the collection do not affect entries
        /// already passed on.
        /// </summary>
        private System.Collections.Generic.List<Log.Model.ErrorEntry> ConvertToErrorEntry(LogEntryCollection logEntryCollection)
        {
            return logEntryCollection.LogEntries.Select(i => new Log.Model.ErrorEntry()
            {
                TransformId = _transformId,
                LogType = Resources.LogEntryType.Error,
                ErrorReason = i.ErrorReason,
                ResultCode = i.ResultCode,
                ProcessDate = i.ProcessDate,
                Source = i.Source

            }).ToList();
        }

        #endregion
    }
}
