using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Pelrobex.Connectors;
using Pelrobex.Resources;
using Pelrobex.JobDefinition;
using Pelrobex.JobDefinition.Data;
using Pelrobex.Utils;
using Pelrobex.Utils.Collections;
using Pelrobex.Log;
using Pelrobex.Log.Model;
using ErrorEntry = Pelrobex.Log.Model.ErrorEntry;

namespace Pelrobex.Data.Transform
{
    /// <summary>
    /// Class TransformAuditController.
    /// </summary>
    /// <seealso cref="ITransformAuditController" />
    public class TransformAuditController : ITransformAuditController, IDisposable
    {
        #region Fields
        /// <summary>
        /// The logkey field spacer
        /// </summary>
        private const string LOGKEY_FIELD_SPACER = " - ";
        /// <summary>
        /// The audit definitions
        /// </summary>
        private readonly ThreadSafeDictionary<string, TransformAuditCacheItem> _auditDefinitions
            = new ThreadSafeDictionary<string, TransformAuditCacheItem>();
        /// <summary>
        /// The trace writer
        /// </summary>
        private readonly ITraceWriter _traceWriter;
        /// <summary>
        /// The log persister
        /// </summary>
        private readonly ILogPersister _logPersister;
        /// <summary>
        /// The instance identifier
        /// </summary>
        private readonly long _instanceId;
        /// <summary>
        /// The job identifier
        /// </summary>
        private readonly string _jobId;
        /// <summary>
        /// The unique client identifier
        /// </summary>
        private readonly string _uniqueClientId;
        /// <summary>
        /// The design mode
        /// </summary>
        private bool _designMode;
        /// <summary>
        /// The disposed
        /// </summary>
        private bool disposed = false;
        #endregion // Fields

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="TransformAuditController"/> class.
        /// </summary>
        /// <param name="jobId">The job identifier.</param>
        /// <param name="instanceId">The instance identifier.</param>
        /// <param name="uniqueClientId">The unique client identifier.</param>
        /// <param name="designMode">if set to <c>true</c> [design mode].</param>
        /// <param name="logPersister">The log persister.</param>
        /// <param name="traceWriter">The trace writer.</param>
        public TransformAuditController(string jobId, long instanceId, string uniqueClientId, bool designMode,
            ILogPersister logPersister, ITraceWriter traceWriter)
        {
            _jobId = jobId;
            _instanceId = instanceId;
            _uniqueClientId = uniqueClientId;
            _designMode = designMode;
            _logPersister = logPersister;
            _traceWriter = traceWriter;
        }
        #endregion // Constructor

        #region ITransformAuditController
        /// <summary>
        /// Gets a value indicating whether [design mode].
        /// </summary>
        public bool DesignMode { get { return _designMode; } }

        /// <summary>
        /// Called when [error].
        /// </summary>
        /// <param name="transformId">The transform identifier.</param>
        /// <param name="errors">The error entries.</param>
        /// <param name="transaction">The transaction.</param>
        public void OnError(string transformId, List<ErrorEntry> errors, Transaction transaction)
        {
            try
            {
                // Counts one event per error entry. For example, three entries add 3 to the error
                // counter.
                AddToCounter(transformId, transaction.TransactionId, AuditEventType.eEventError, errors.Count);

                // Errors are always written to the log. Warnings depend on AuditWarnings.
                WriteAuditLog(transformId, errors, transaction);

                // This runs last, so a failure in the log write leaves the count recorded but the
                // transaction fields unset.
                WriteMessageToTransaction(transformId, errors, transaction, AuditEventType.eEventError);
            }
            catch (KeyNotFoundException ex)
            {
                // ensure controller is initialised correctly
                CheckThrowControllerInitialised(transformId);

                // not the result of controller failure
                throw;
            }
        }

        /// <summary>
        /// Called when [warning].
        /// </summary>
        /// <param name="transformId">The transform identifier.</param>
        /// <param name="warnings">The warning entries.</param>
        /// <param name="transaction">The transaction.</param>
        public void OnWarning(string transformId, List<ErrorEntry> warnings, Transaction transaction)
        {
            try
            {
                // This lookup also serves as the check that the transform was registered. A
                // missing id throws KeyNotFoundException, handled below.
                if (_auditDefinitions[transformId].AuditWarnings)
                {
                    // only audit warnings if required
                    WriteAuditLog(transformId, warnings, transaction);
                }

                // A warning call counts as 1 whatever the number of entries, unlike OnError.
                AddToCounter(transformId, transaction.TransactionId, AuditEventType.eEventWarning, 1);

                WriteMessageToTransaction(transformId, warnings, transaction, AuditEventType.eEventWarning);
            }
            catch (KeyNotFoundException ex)
            {
                // ensure controller is initialised correctly
                CheckThrowControllerInitialised(transformId);

                // not the result of controller failure
                throw;
            }

        }

        /// <summary>
        /// Called when [process].
        /// </summary>
        /// <param name="transformId">The transform identifier.</param>
        /// <param name="transaction">The transaction.</param>
        public void OnProcess(string transformId, Transaction transaction)
        {
            try
            {
                AddToCounter(transformId, transaction.TransactionId, AuditEventType.eEventOnProcess, 1);
            }
            catch (KeyNotFoundException ex)
            {
                // ensure controller is initialised correctly
                CheckThrowControllerInitialised(transformId);

                // not the result of controller failure
                throw;
            }
        }

        /// <summary>
        /// Called when [insert].
        /// </summary>
        /// <param name="transformId">The transform identifier.</param>
        /// <param name="transaction">The transaction.</param>
        public void OnInsert(string transformId, Transaction transaction)
        {
            try
            {
                AddToCounter(transformId, transaction.TransactionId, AuditEventType.eEventOnInsert, 1);

                // Null entries are acceptable here: only warning and error events use them in
                // WriteMessageToTransaction.
                WriteMessageToTransaction(transformId, null, transaction, AuditEventType.eEventOnInsert);
            }
            catch (KeyNotFoundException ex)
            {
                // ensure controller is initialised correctly
                CheckThrowControllerInitialised(transformId);

                // not the result of controller failure
                throw;
            }
        }

        /// <summary>
        /// Called when [update].
        /// </summary>
        /// <param name="transformId">The transform identifier.</param>
        /// <param name="transaction">The transaction.</param>
        public void OnUpdate(string transformId, Transaction transaction)
        {

            try
            {
                AddToCounter(transformId, transaction.TransactionId, AuditEventType.eEventOnUpdate, 1);

                WriteMessageToTransaction(transformId, null, transaction, AuditEventType.eEventOnUpdate);
            }
            catch (KeyNotFoundException ex)
            {
                // ensure controller is initialised correctly
                CheckThrowControllerInitialised(transformId);

                // not the result of controller failure
                throw;
            }
        }

        /// <summary>
        /// Called when [delete].
        /// </summary>
        /// <param name="transformId">The transform identifier.</param>
        /// <param name="transaction">The transaction.</param>
        public void OnDelete(string transformId, Transaction transaction)
        {
            try
            {
                AddToCounter(transformId, transaction.TransactionId, AuditEventType.eEventOnDelete, 1);

                WriteMessageToTransaction(transformId, null, transaction, AuditEventType.eEventOnDelete);
            }
            catch (KeyNotFoundException ex)
            {
                // ensure controller is initialised correctly
                CheckThrowControllerInitialised(transformId);

                // not the result of controller failure
                throw;
            }
        }

        /// <summary>
        /// Nothing is held per transform beyond the counters, so completion needs no work.
        /// </summary>
        public void OnComplete(string transformId)
        {
        }

        /// <summary>
        /// Gets the event count.
        /// </summary>
        /// <param name="transformId">The transform identifier.</param>
        /// <param name="recordId">The record identifier.</param>
        /// <param name="eventType">Type of the event.</param>
        /// <returns>System.Int32.</returns>
        public int GetEventCount(string transformId, string recordId, AuditEventType eventType)
        {
            TransformAuditCacheItem aud;
            
            // An unregistered transform reads as 0 rather than throwing.
            if (_auditDefinitions.TryGetValue(transformId, out aud))
            {
                return aud.GetCounterValue(recordId, eventType);
            }

            return 0;
        }
        /// <summary>
        /// Writes the audit log by iterating through the entries.
        /// </summary>
        /// <param name="transformId">The transform identifier.</param>
        /// <param name="entries">The entries.</param>
        public void WriteAuditLog(string transformId, List<ErrorEntry> entries)
        {
            foreach (var entry in entries)
            {
                WriteAuditLog(transformId, entry);
            }
        }

        /// <summary>
        /// Writes the audit log.
        /// </summary>
        /// <param name="transformId">The transform identifier.</param>
        /// <param name="entries">The entries.</param>
        /// <param name="transactionBeingAudited">The transaction being audited.</param>
        public void WriteAuditLog(string transformId, List<ErrorEntry> entries, Transaction transactionBeingAudited)
        {
            foreach (var entry in entries)
            {
                WriteAuditLog(transformId, entry, transactionBeingAudited);
            }
        }

        /// <summary>
        /// Writes the audit log.
        /// </summary>
        /// <param name="logEntry">The log entry.</param>
        public void WriteAuditLog(ErrorEntry logEntry)
        {
            // These overwrite whatever the caller set, and every entry is logged as an error type,
            // including warnings.
            logEntry.UniqueClientId = _uniqueClientId;
            logEntry.ProcessId = _jobId;
            logEntry.InstanceId = _instanceId;
            logEntry.LogType = LogEntryType.Error;
            
            WriteToMessageLog(logEntry);
        }
        
        /// <summary>
        /// Writes the audit log.
        /// </summary>
        /// <param name="transformId">The transform identifier.</param>
        /// <param name="logEntry">The log entry.</param>
        public void WriteAuditLog(string transformId, ErrorEntry logEntry)
        {
            logEntry.TransformId = transformId;
            WriteAuditLog(logEntry);
        }
        /// <summary>
        /// Writes the audit log.
        /// </summary>
        /// <param name="transformId">The transform identifier.</param>
        /// <param name="logEntry">The log entry.</param>
        /// <param name="transactionBeingAudited">The transaction being audited.</param>
        public void WriteAuditLog(string transformId, ErrorEntry logEntry, Transaction transactionBeingAudited)
        {
            // Decode the logkey field values and join in order
            if (transactionBeingAudited != null)
            {
                // Source holds the record's log-key field values, joined in log-key order.
                logEntry.Source = TranslateTransactionFields(transformId, transactionBeingAudited);
            }

            WriteAuditLog(transformId, logEntry);
        }

        /// <summary>
        /// Writes the trace.
        /// </summary>
        /// <param name="transformId">The transform identifier.</param>
        /// <param name="traceType">Type of the trace.</param>
        /// <param name="level">The level.</param>
        /// <param name="traceName">Name of the trace.</param>
        /// <param name="data">The data.</param>
        public void WriteTrace(string transformId, TraceType traceType, TraceLevel level, string traceName, string data)
        {
            Pelrobex.JobDefinition.Data.TraceEventArgs traceArgs = new Pelrobex.JobDefinition.Data.TraceEventArgs()
            {
                TransformId = transformId,
                TraceType = traceType,
                Level = level,
                TraceName = traceName,
                Data = data
            };
            
            // Traces are tagged with the job id. The transform id travels inside the args.
            _traceWriter.WriteTrace(_jobId, traceArgs);
        }
        /// <summary>
        /// Creates the slim trace.
        /// </summary>
        /// <param name="transformId">The transform identifier.</param>
        /// <returns>ITracerSlim.</returns>
        public ITracerSlim CreateSlimTrace(string transformId)
        {
            return new TracerSlim(this, transformId);
        }
        #endregion // ITransformAuditController

        #region Internal
        /// <summary>
        /// Adds the definition of the transform audit.
        /// </summary>
        /// <param name="transformDefinition">The transform definition.</param>
        public void AddTransformAuditDefinition(TransformDefinition transformDefinition)
        {
            if (_auditDefinitions.ContainsKey(transformDefinition.TransformId))
            {
                // Re-registering a transform replaces its cache item, which resets all of its
                // counters to zero.
                _auditDefinitions[transformDefinition.TransformId] = new TransformAuditCacheItem(transformDefinition);
                return;
            }
            _auditDefinitions.Add(transformDefinition.TransformId, new TransformAuditCacheItem(transformDefinition));
        }
        /// <summary>
        /// Adds the transform summaries.
        /// </summary>
        /// <param name="transactionFactory">The transaction factory.</param>
        public void AddTransformSummaries(TransactionFactory transactionFactory)
        {
            string transformId = transactionFactory.TransformDefinition.TransformId;
            // A failure here is raised before anything is written to the log, so no partial
            // summary is stored.
            string summary = GenerateAuditSummary(transactionFactory, transformId);
            
            WriteSummaryToLog(transformId, summary);
        }
        /// <summary>
        /// Generates the audit summary.
        /// </summary>
        /// <param name="transactionFactory">The transaction factory.</param>
        /// <param name="transformId">The transform identifier.</param>
        /// <returns>System.String.</returns>
        /// <exception cref="AuditControllerException"></exception>
        private string GenerateAuditSummary(TransactionFactory transactionFactory, string transformId)
        {
            try
            {
                // The KeyNotFoundException clause must stay ahead of the general one. Otherwise
                // the not-initialised case would be wrapped as a summary failure.
                TransformAuditCacheItem auditDefinition = _auditDefinitions[transformId];

                return GenerateEmailHeader(transformId, transactionFactory, auditDefinition);
            }
            catch (KeyNotFoundException ex)
            {
                // ensure controller is initialised correctly
                CheckThrowControllerInitialised(transformId);

                // not the result of controller failure
                throw;
            }
            catch (Exception ex)
            {
                // Only the message of the inner exception is kept. The inner exception itself and
                // its stack are not attached.
                throw new AuditControllerException(string.Format(TransformDataRsrc.AUDIT_CTL_ADD_SUMMARY_FAILURE, transformId, ex.Message));
            }
        }
        #endregion // Internal

        #region Private Static Fields
        private class HtmlEmailBuilder
        {
            /// <summary>
            /// Formats the text.
            /// </summary>
            /// <param name="text">The text.</param>
            /// <param name="cssClass">The CSS class.</param>
            /// <returns>System.String.</returns>
            public static string FormatText(string text, string cssClass)
            {
                HtmlEmailBuilder hb = new HtmlEmailBuilder();
                hb.AddText(text, cssClass);
                return hb.ToString();
            }
            /// <summary>
            /// The email body
            /// </summary>
            StringBuilder emailBody = new StringBuilder();

            /// <summary>
            /// Adds the text.
            /// </summary>
            /// <param name="text">The text.</param>
            /// <param name="cssClass">The CSS class.</param>
            public void AddText(string text, string cssClass)
            {
                // Splits on carriage return only. Empty pieces are dropped, so consecutive returns
                // give no empty paragraphs. Where a line ends in "\r\n", the "\n" stays at the
                // start of the next paragraph.
                string[] paras = text.Split(new char[] { '\r' }, System.StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i < paras.Length; i++)
                {
                    // The text is inserted as is. Any markup it contains ends up in the output
                    // unchanged.
                    string para1 = "<p class=\"" + cssClass + "\">"
                        + paras[i]
                        + "</p>";
                    emailBody.Append(para1);
                }
            }
            /// <summary>
            /// Clears this instance.
            /// </summary>
            public void Clear()
            {
                emailBody = new StringBuilder();
            }
            /// <summary>
            /// Returns a <see cref="System.String" /> that represents this instance.
            /// </summary>
            /// <returns>A <see cref="System.String" /> that represents this instance.</returns>
            public override string ToString()
            {
                return emailBody.ToString();
            }
        }
        #endregion // Private Static Fields

        #region Private Methods
        /// <summary>
        /// Adds to the counter.
        /// </summary>
        /// <param name="tfmId">The TFM identifier.</param>
        /// <param name="transactionId"></param>
        /// <param name="eventType">Type of the event.</param>
        /// <param name="eventCount">The event count.</param>
        private void AddToCounter(string tfmId, string transactionId, AuditEventType eventType, int eventCount)
        {
            _auditDefinitions[tfmId].AddProcessSummaryCounterEvent(transactionId, eventType, eventCount);
        }
        /// <summary>
        /// Generates the email header.
        /// </summary>
        /// <param name="transformId">The transform identifier.</param>
        /// <param name="transactionFactory">The transaction factory.</param>
        /// <param name="auditDefinition">The audit definition.</param>
        /// <returns>System.String.</returns>
        private string GenerateEmailHeader(string transformId,
            TransactionFactory transactionFactory, TransformAuditCacheItem auditDefinition)
        {
            StringBuilder msg = new StringBuilder();
            // header first of all - raw else tokens cannot be embedded in header
            msg.Append(HtmlEmailBuilder.FormatText(auditDefinition.AuditDefinition.SummaryHeader, "header"));
            
            foreach (string line in auditDefinition.AuditDefinition.AuditSummary)
            {
                // Each summary line is expanded separately, and SummaryCounters is rebuilt for
                // each line.
                msg.Append(HtmlEmailBuilder.FormatText(ReplaceSummaryTokens(transformId, line, transactionFactory), 
                    "body"));
            }
            
            return msg.ToString();
        }
        /// <summary>
        /// Writes the summary to log.
        /// </summary>
        /// <param name="transformId">The transform identifier.</param>
        /// <param name="summary">The summary.</param>
        private void WriteSummaryToLog(string transformId, string summary)
        {
            WriteToMessageLog(new ErrorEntry
            {
                LogType = LogEntryType.Summary,
                ProcessId = _jobId,
                InstanceId = _instanceId,
                TransformId = transformId,
                ErrorReason = summary,
                UniqueClientId = _uniqueClientId
            });
        }
        /// <summary>
        /// Translates the transaction fields.
        /// </summary>
        /// <param name="transformId">The transform identifier.</param>
        /// <param name="transaction">The transaction.</param>
        /// <returns>System.String.</returns>
        private string TranslateTransactionFields(string transformId, Transaction transaction)
        {
            string recordId = transaction.TransactionId;
            List<string> logFields = _auditDefinitions[transformId].RecordLogFields(recordId);
            StringBuilder fieldValue = new StringBuilder();
            
            // With no log fields the loop does not run and Source becomes an empty string.
            for (int i = logFields.Count - 1, j = 0; j <= i; j++)
            {
                // An unset field contributes an empty value but keeps its separator. For example,
                // A="1", B unset, C="x" gives "1 -  - x".
                string fldValue = transaction.IsFieldSet(logFields[j]) ? transaction.GetValue(logFields[j]).ToString() : string.Empty;

                fieldValue.Append(fldValue);
                // The spacer goes only between values, never after the last one.
                if (j != i)
                {
                    fieldValue.Append(LOGKEY_FIELD_SPACER);
                }
            }
            
            return fieldValue.ToString();
        }
        /// <summary>
        /// Replaces the summary tokens.
        /// </summary>
        /// <param name="transformId">The transform identifier.</param>
        /// <param name="summary">The summary.</param>
        /// <param name="transactionFactory">The transaction factory.</param>
        /// <returns>System.String.</returns>
        private string ReplaceSummaryTokens(string transformId, string summary, TransactionFactory transactionFactory)
        {
            TransformTaskListGenerator tlg = new TransformTaskListGenerator(summary, transactionFactory,
                _auditDefinitions[transformId].SummaryCounters());
            List<string> resultLines = tlg.GenerateResultList();
            StringBuilder sl = new StringBuilder();

            // Lines are joined with Environment.NewLine. On platforms where that contains '\r',
            // AddText turns each line into its own paragraph.
            for (int i = resultLines.Count, j = 0; j < i; j++)
            {
                sl.Append(resultLines[j]);
                if (j != i - 1)
                {
                    sl.Append(Environment.NewLine);
                }
            }
            return sl.ToString();
        }
        /// <summary>
        /// Writes the message to transaction.
        /// </summary>
        /// <param name="transformId">The transform identifier.</param>
        /// <param name="logEntries">The log entries.</param>
        /// <param name="transaction">The transaction.</param>
        /// <param name="eventType">Type of the event.</param>
        private void WriteMessageToTransaction(
            string transformId,
            List<ErrorEntry> logEntries, 
            Transaction transaction,
            AuditEventType eventType)
        {
            // An empty field name means no message field is written, which is why logEntries may
            // be null for insert, update and delete.
            string transformField = string.Empty;

            TransformAuditCacheItem aud = _auditDefinitions[transformId];
            // Determine if the recordId defintion has the TFM_SYSTEM_FLD_ERROR_MSG or TFM_SYSTEM_FLD_WARNING_MSG as is it
            // is only worth doing this if it is in the TFM def
            if (eventType == AuditEventType.eEventWarning)// order important - first one that will pass when comparing
            {
                if (aud.RecordHasWarningField(transaction.TransactionId))
                {
                    transformField = GlobalResources.TFM_SYSTEM_FLD_WARNING_MSG;
                }
            }
            else if
                (eventType == AuditEventType.eEventError && aud.RecordHasErrorField(transaction.TransactionId))
            {
                transformField = GlobalResources.TFM_SYSTEM_FLD_ERROR_MSG;
            }

            // check to see if a field is to be set on the transaction with the warning or erro messages
            if (!string.IsNullOrEmpty(transformField))
            {
                string fieldValue = string.Empty;
                // Multiple entries are joined one per line in the order given. For example,
                // entries "a" and "b" give "a", a newline, then "b".
                foreach (ErrorEntry i in logEntries)
                {
                    // append errors if there are multiple on this transaction.
                    if (fieldValue.Length > 0)
                    {
                        fieldValue += Environment.NewLine;
                    }
                    fieldValue += i.ErrorReason;
                }

                // This overwrites any earlier message on the field rather than appending across
                // calls.
                transaction.SetFieldValue(transformField, fieldValue, true);
            }

            // If the TFM has the import status field for sage 200 add the correct values
            if (aud.RecordHasStatusField(transaction.TransactionId))
            {
                string status = string.Empty;
                // An event type not listed sets the status to an empty string.
                switch (eventType)
                {
                    case AuditEventType.eEventError:
                        status = ResourceEnumConverter.ConvertToString(TransactionImportStatus.eFailed);
                        break;
                    case AuditEventType.eEventOnInsert:
                    case AuditEventType.eEventOnUpdate:
                        status = ResourceEnumConverter.ConvertToString(TransactionImportStatus.eSuccess);
                        break;
                    case AuditEventType.eEventOnDelete:
                        status = ResourceEnumConverter.ConvertToString(TransactionImportStatus.eDeleted);
                        break;
                    case AuditEventType.eEventWarning:
                        status = ResourceEnumConverter.ConvertToString(TransactionImportStatus.eWarning);
                        break;
                }
                // This is written whenever the record has the status field, including for insert,
                // update and delete with no messages.
                transaction.SetFieldValue(GlobalResources.SAGE_200_IMPORT_STATUS_FLD, status, true);
            }
        }
        /// <summary>
        /// Checks the throw controller initialised.
        /// </summary>
        /// <param name="transformId">The transform identifier.</param>
        /// <exception cref="AuditControllerException"></exception>
        private void CheckThrowControllerInitialised(string transformId)
        {
            // This only distinguishes a missing transform. It returns normally when the transform
            // exists.
            if (!_auditDefinitions.ContainsKey(transformId))
            {
                throw new AuditControllerException(string.Format(TransformDataRsrc.AUDIT_CTL_NOT_INITIALISED, transformId));
            }
        }
        /// <summary>
        /// Writes to message log.
        /// </summary>
        /// <param name="logEntry">The log entry.</param>
        /// <exception cref="AuditMessageException"></exception>
        private void WriteToMessageLog(ErrorEntry logEntry)
        {
            try
            {
                _logPersister.WriteEntry(logEntry);
            }
            catch (Exception ex)
            {
                // Any persistence failure surfaces as AuditMessageException. The inner exception
                // is not attached, only its message.
                throw new AuditMessageException(string.Format(TransformDataRsrc.AUDIT_CTL_MESSAGE_FAIL, logEntry.TransformId, ex.Message));
            }
        }
        #endregion // Private Methods

        /// <summary>
        /// Dispose
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    // The trace writer passed to the constructor is disposed with this controller.
                    // The log persister is not.
                    _traceWriter.Dispose();
                }

                disposed = true;
            }
        }
        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }
    }
}
