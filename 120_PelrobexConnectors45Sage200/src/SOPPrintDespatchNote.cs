/*
 * Prints or exports Sage 200 SOP despatch notes, one report run per incoming record, as an
 * ISage200Import print job. CreateTransactions takes the first record, checks its TransactionId
 * against SAGE200_SOP_PRINT and records which optional fields the records declare. It then reads
 * each record, audits it and hands it to CreateEntry. CreateEntry copies the declared, set fields
 * over defaults and calls PrintDespatchNote, which selects despatch items by order number or
 * despatch note number and queues a report for them. Initialise must run first, since
 * CreateTransactions uses the iterator and wrapper it stores.
 */
using Sage.Accounting.SOP;
using Sage.Common.Data;
using Sage.ObjectStore;
using Pelrobex.Data.Transform;
using Pelrobex.Resources;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pelrobex.Connectors45.Sage200
{
    /// <summary>
    /// One instance serves one CreateTransactions pass, because the field cache is filled with
    /// Dictionary.Add from the first record.
    /// </summary>
    internal class SOPPrintDespatchNote : ISage200Import, IDisposable
    {
        #region Constants

        /// <summary>
        /// The first record's TransactionId must equal this value, or the whole run aborts before
        /// anything is printed.
        /// </summary>
        private const string SAGE200_SOP_PRINT = "SOPPrintDespatchNote";
        /// <summary>
        /// Used only when a record gives no DespatchNoteLayout; PrintDespatchNote wraps it into a
        /// Layouts\...layout path.
        /// </summary>
        private const string SOP_DEFAULT_DESPATCH_LAYOUT = "SOP Despatch Note (Single)";

        private const string FIELD_DESPATCH_NOTE_LAYOUT = "DespatchNoteLayout";
        private const string FIELD_ORDER_RETURN_NO = "OrderReturnNo";
        private const string FIELD_DESPATCH_NOTE_NO = "DespatchNoteNo";
        private const string FIELD_PRINT_DESPATCH_NO = "PrintDespatchNote";
        private const string FIELD_PRINTER_NAME = "PrinterName";
        private const string FIELD_EXPORT_DESPATCH_NOTE = "ExportDespatchNote";
        private const string FIELD_INCLUDE_COMPLETED = "IncludeCompleted";

        #endregion

        #region Private Data Members

        private eTransformErrorAction _errAction;
        private TransactionIterator _iterator;
        private Sage200APIWrapper _sageWrap;
        private string _transformId;
        private eERPUpdateOperation _updateOp;
        /// <summary>
        /// Maps field name to whether the first record declares that field. It is built once and
        /// then applied to every later record, so all records are read with the first record's
        /// field layout.
        /// </summary>
        private readonly Dictionary<string, bool> _fieldCache = new Dictionary<string, bool>();

        #endregion

        #region ISage200Import Implementation

        /// <summary>
        /// Only stores its arguments. CreateTransactions and CreateEntry dereference _iterator and
        /// _sageWrap, so this call must come first.
        /// </summary>
        void ISage200Import.Initialise(string transformId, TransactionIterator iterator, eERPUpdateOperation updateOperation,
                                       eTransformErrorAction errorAction, Sage200APIWrapper wrapper)
        {
            _transformId = transformId;
            _iterator = iterator;
            _errAction = errorAction;
            _updateOp = updateOperation;
            _sageWrap = wrapper;
        }

        bool ISage200Import.IsPrintJob
        {
            get { return true; }
        }

        void ISage200Import.CreateTransactions()
        {
            // With at least one record, the first is inspected up front. The cache is filled
            // before the id check, and the exception is thrown outside CreateEntry's try block, so
            // a wrong id ends the run whatever _errAction is.
            if (!_iterator.EOF)
            {
                _iterator.MoveFirst();
                Transaction transaction = _iterator.Item();
                string transactionId = transaction.TransactionId;
                CacheTransactionFields(transaction);
                if (transactionId != SAGE200_SOP_PRINT)
                {
                    throw new Exception(string.Format(Sage200Rsrc.INVALID_ENTRY_TRAN_ID, transactionId, SAGE200_SOP_PRINT));
                }
            }

            int count = 0;
            // Each record is audited with OnProcess before CreateEntry, and with OnInsert inside
            // it only on success. A record that fails under Continue or Rollback gets OnProcess
            // alone.
            while (_iterator.Read())
            {
                Transaction transaction = _iterator.Item();
                _sageWrap.AuditController.OnProcess(_transformId, transaction);
                CreateEntry(transaction);
                count++;
                // count is passed by reference, so UpdateReleaseMemory can change it between
                // records.
                MemoryManager.UpdateReleaseMemory(ref count);
            }
        }

        /// <summary>
        /// Empty, because each record's report is queued during CreateTransactions.
        /// </summary>
        void ISage200Import.Post()
        {
        }

        #endregion

        #region Private Methods

        private void CreateEntry(Transaction transaction)
        {
            // Initialise field values.
            string orderReturnNo = string.Empty;
            string despatchNoteNo = string.Empty;
            // These defaults stay when a field is undeclared or unset. For example, a record
            // without PrintDespatchNote keeps printDespatchNote false.
            bool printDespatchNote = false;
            string printerName = string.Empty;
            bool includeCompleted = false;
            string printFileName = string.Empty;
            string despatchNoteLayout = string.Empty;
            
            try
            {
                SetValueToVar<string>(FIELD_ORDER_RETURN_NO, ref orderReturnNo, transaction);
                SetValueToVar<string>(FIELD_DESPATCH_NOTE_NO, ref despatchNoteNo, transaction);

                // At least one document key is required. With both empty, the record fails with
                // SOP_PRINT_DESPATCH_NO_DOCUMENT and goes through the catch below like any other
                // error.
                if(string.IsNullOrEmpty(orderReturnNo) && string.IsNullOrEmpty(despatchNoteNo))
                {
                    throw new Sage200ImportException(Sage200Rsrc.SOP_PRINT_DESPATCH_NO_DOCUMENT);
                }

                SetValueToVar<bool>(FIELD_PRINT_DESPATCH_NO, ref printDespatchNote, transaction);
                SetValueToVar<string>(FIELD_PRINTER_NAME, ref printerName, transaction);
                SetValueToVar<bool>(FIELD_INCLUDE_COMPLETED, ref includeCompleted, transaction);
                SetValueToVar<string>(FIELD_EXPORT_DESPATCH_NOTE, ref printFileName, transaction);
                SetValueToVar<string>(FIELD_DESPATCH_NOTE_LAYOUT, ref despatchNoteLayout, transaction);

                PrintDespatchNote(orderReturnNo, despatchNoteNo, includeCompleted, printDespatchNote, printFileName,
                    despatchNoteLayout, printerName);

                // Reached only if PrintDespatchNote returned without throwing.
                _sageWrap.AuditController.OnInsert(_transformId, transaction);
            }
            catch (Exception ex)
            {
                // Logged before the switch, so every failing record is recorded whatever action
                // follows.
                _sageWrap.LogError(transaction, ex, Sage200Rsrc.SOP_PRINT_DESPATCH_ERR);
                switch (_errAction)
                {
                    // The bare throw keeps the original stack trace and leaves the
                    // CreateTransactions loop, so later records are not processed.
                    case eTransformErrorAction.StopOnError:
                        throw;
                    // Continue and Rollback both swallow the error, and the loop moves to the next
                    // record. Any other action value does the same, since the switch has no
                    // default.
                    case eTransformErrorAction.Continue:
                        break;
                    case eTransformErrorAction.Rollback:
                        break;
                }
            }
        }

        /// <summary>
        /// An order number takes precedence: when orderReturnNo is non-empty, despatchNo is
        /// ignored. The report runs only if the coordinator yields at least one despatch note item.
        /// </summary>
        public void PrintDespatchNote(string orderReturnNo, string despatchNo, bool includeCompleted,
            bool printDespatchNote, string printFileName, string despatchNoteLayout, string printerName)
        {
            string criteriaDescription = string.Empty;
            SOPPrintDespatchCoordinator despatchQueueItemSelectionCoordinator = new SOPPrintDespatchCoordinator();
            var reportCriteria = new Dictionary<string, object>();

            // The fresh coordinator is cleared before the single-document filter and
            // IncludeCompletedOrders are set, so selection uses only this record's values.
            despatchQueueItemSelectionCoordinator.ClearCriteria();
            if (!string.IsNullOrEmpty(orderReturnNo))
            {
                despatchQueueItemSelectionCoordinator.SingleOrderNo = orderReturnNo;
                // FROM and TO get the same value, so the range covers one document. For example,
                // order A100 gives OrderReturnNo_FROM = OrderReturnNo_TO = A100.
                reportCriteria.Add("OrderReturnNo_FROM", orderReturnNo);
                reportCriteria.Add("OrderReturnNo_TO", orderReturnNo);
            }
            else
            {
                despatchQueueItemSelectionCoordinator.SingleDespatchNoteNo = despatchNo;
                reportCriteria.Add("DespatchReceiptNo_FROM", despatchNo);
                reportCriteria.Add("DespatchReceiptNo_TO", despatchNo);
            }
            despatchQueueItemSelectionCoordinator.IncludeCompletedOrders = includeCompleted;
            despatchQueueItemSelectionCoordinator.PrintDespatchNotes();

            // A record whose document matches no items produces no report and raises no error, so
            // it still reaches OnInsert.
            if (despatchQueueItemSelectionCoordinator.DespatchNoteItems.Count > 0)
            {
                List<DbKey> despatchIds = new List<DbKey>();

                foreach (SOPPrintDespatchNoteView despatchNoteRow in despatchQueueItemSelectionCoordinator.DespatchNoteItems)
                {
                    despatchIds.Add(despatchNoteRow.SOPOrderReturnID);
                }


                // An empty layout becomes Layouts\SOP Despatch Note (Single).layout. A supplied
                // layout is passed exactly as given.
                var reportLayout = string.IsNullOrEmpty(despatchNoteLayout) ? 
                                   string.Format(@"Layouts\{0}.layout", SOP_DEFAULT_DESPATCH_LAYOUT) :
                                   despatchNoteLayout;
				var request = new ReportRequest()
				{
					ReportFileName = reportLayout,
					Criteria = reportCriteria,
					ExportFilePath = printFileName,
					Print = printDespatchNote,
					PrinterName = printerName,
				};
				// Print flag, printer name and export path come straight from the record, and stay
				// false or empty when those fields were not given.
				ReportQueueManager.RunReport(request);
            }
        }

        /// <summary>
        /// Overwrites fieldValue only when the cache says the field is declared and this record has
        /// it set; otherwise the caller's default stays. Indexing the cache throws
        /// KeyNotFoundException for any name CacheTransactionFields did not add.
        /// </summary>
        private void SetValueToVar<T>(string fieldName, ref T fieldValue, Transaction transaction)
        {
            if(_fieldCache[fieldName] && transaction.IsFieldSet(fieldName))
            {
                fieldValue = transaction.GetValue<T>(fieldName);
            }
        }

        /// <summary>
        /// Records HasField for each of the seven field names. Dictionary.Add throws on a duplicate
        /// key, so running this twice on one instance fails.
        /// </summary>
        private void CacheTransactionFields(Transaction transaction)
        {
            List<string> fieldNames = new List<string>()
                                          {FIELD_ORDER_RETURN_NO, FIELD_DESPATCH_NOTE_NO, FIELD_PRINT_DESPATCH_NO,
                                              FIELD_PRINTER_NAME, FIELD_EXPORT_DESPATCH_NOTE, FIELD_INCLUDE_COMPLETED, FIELD_DESPATCH_NOTE_LAYOUT};
            fieldNames.ForEach(i =>
                                   {
                                       if (transaction.HasField(i))
                                           _fieldCache.Add(i, true);
                                       else
                                           _fieldCache.Add(i, false);
                                   });
        }

        /// <summary>
        /// Null check lets Dispose(bool) run even when Initialise never supplied a wrapper.
        /// </summary>
        private void DisposeObj(IDisposable obj)
        {
            if (null != obj)
            {
                obj.Dispose();
                obj = null;
            }
        }

        #endregion

        #region Destructor disposing

        /// <summary>
        /// Passes false, so a finalizer run leaves _sageWrap alone.
        /// </summary>
        ~SOPPrintDespatchNote()
        {
            Dispose(false);
        }

        /// <summary>
        /// Dispose of this object's resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // Dispose(true) has already released the wrapper, so the finalizer is suppressed.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose(bool disposing) executes in two distinct scenarios.
        /// If disposing equals true, the method has been called directly
        /// or indirectly by a user's code. Managed and unmanaged resources
        /// can be disposed.
        /// If disposing equals false, the method has been called by the
        /// runtime from inside the finalizer and you should not reference
        /// other objects. Only unmanaged resources can be disposed.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // The managed branch disposes _sageWrap, which this class received in Initialise
            // rather than created. The caller must not use that wrapper after disposing this
            // object.
            if (disposing)
            {
                // Release disposable objects used by this instance here.
                DisposeObj(_sageWrap);
               
            }

            // Release unmanaged resources. If disposing is false,
            // only the following code is executed.
        }

        #endregion
    }
}
