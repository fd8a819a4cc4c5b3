/*
 * Prints or exports Sage 200 SOP despatch notes, one per input transaction, each for a single
 * order/return number or despatch note number. CreateTransactions checks that the first record has
 * the print transaction id, records in _fieldCache which optional fields its layout has, then
 * hands each record to CreateEntry. CreateEntry reads the fields through SetValueToVar, keeping
 * defaults for any that are absent or unset, and calls PrintDespatchNote. PrintDespatchNote runs
 * the despatch coordinator and then queues a report through ReportQueueManager. The field cache
 * comes from the first record only and is reused for every record.
 */
using System;
using System.Collections.Generic;

using Pelrobex.Data.Transform;
using Pelrobex.Resources;

using Sage.Accounting.SOP;
using Sage.ObjectStore;

namespace Pelrobex.Connectors.Sage200
{
    /// <summary>
    /// This controls the import of an order returns coordinator (printing delivery notes)
    /// into Sage 200.
    /// </summary>
    internal class SOPPrintDespatchNote : ISage200Import, IDisposable
    {
        #region CLASS CONSTANTS

        /// <summary>
        /// Transaction id required on the first record; a mismatch stops the import before any note
        /// is printed.
        /// </summary>
        private const string SAGE200_SOP_PRINT = "SOPPrintDespatchNote";
        /// <summary>
        /// Used to build a default layout path under Layouts when the input gives no layout.
        /// </summary>
        private const string SOP_DEFAULT_DESPATCH_LAYOUT = @"SOP Despatch Note (Single)";

        private const string FIELD_DESPATCH_NOTE_LAYOUT = "DespatchNoteLayout";
        private const string FIELD_ORDER_RETURN_NO = "OrderReturnNo";
        private const string FIELD_DESPATCH_NOTE_NO = "DespatchNoteNo";
        private const string FIELD_PRINT_DESPATCH_NO = "PrintDespatchNote";
        private const string FIELD_PRINTER_NAME = "PrinterName";
        private const string FIELD_EXPORT_DESPATCH_NOTE = "ExportDespatchNote";
        private const string FIELD_INCLUDE_COMPLETED = "IncludeCompleted";

        #endregion


        #region CLASS VARIABLES

        private eTransformErrorAction _errAction;
        private TransactionIterator _iterator;
        /// <summary>
        /// Maps each field name to whether the first record's layout has it; filled once by
        /// CacheTransactionFields and read by SetValueToVar.
        /// </summary>
        private readonly Dictionary<string, bool> _fieldCache = new Dictionary<string, bool>();
        private Sage200APIWrapper _sageWrap;
        private string _transformId;
        private eERPUpdateOperation _updateOp;

        #endregion


        #region ISage200Import METHODS

        /// <summary>
        /// This method should be called to initialise all the variables that are required
        /// to import a transaction into Sage 200.
        /// </summary>
        /// <param name="transformId">Transform id</param>
        /// <param name="iterator">The TransactionIterator containing the list of objects to be imported</param>
        /// <param name="updateOperation">How should this be imported?</param>
        /// <param name="errorAction">What to do if an error occurs</param>
        /// <param name="wrapper">The API wrapper </param>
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

        /// <summary>
        /// This method creates all of the sage 200 transactions.
        /// </summary>
        void ISage200Import.CreateTransactions()
        {
            // Only the first record is inspected, both for the id check and for the field cache.
            // On an empty iterator nothing is cached and the loop below does not run.
            if (!_iterator.EOF)
            {
                _iterator.MoveFirst();
                Transaction trans = _iterator.Item();
                string tranId = trans.TransactionId;
                CacheTransactionFields(trans);

                if (tranId != SAGE200_SOP_PRINT)
                {
                    string message = string.Format(Sage200Rsrc.INVALID_ENTRY_TRAN_ID, tranId, SAGE200_SOP_PRINT);
                    throw new Exception(message);
                }
            }

            int loopCount = 0;
            while (_iterator.Read())
            {
                Transaction currentTransaction = _iterator.Item();
                _sageWrap.AuditController.OnProcess(_transformId, currentTransaction);
                CreateEntry(currentTransaction);
                loopCount++;
                // The counter is passed by reference, so the memory manager can both read and
                // change it between records.
                MemoryManager.UpdateReleaseMemory(ref loopCount);
            }
        }

        /// <summary>
        /// There is no separate posting step; all work is done per record in CreateEntry.
        /// </summary>
        void ISage200Import.Post()
        {
        }

        #endregion


        #region MEMBER METHODS

        /// <summary>
        /// This creates a transaction entry in Sage200.
        /// </summary>
        /// <param name="transaction"></param>
        private void CreateEntry(Transaction transaction)
        {
            // Defaults kept when a field is absent or unset: empty strings, and false for both
            // flags.
            string orderReturnNo = string.Empty;
            string despatchNoteNo = string.Empty;
            bool printDespatchNote = false;
            bool includeCompleted = false;
            string printerName = string.Empty;
            string exportFile = string.Empty;
            string despatchNoteLayout = string.Empty;

            try
            {
                SetValueToVar(FIELD_ORDER_RETURN_NO, ref orderReturnNo, transaction);
                SetValueToVar(FIELD_DESPATCH_NOTE_NO, ref despatchNoteNo, transaction);
                // At least one of order/return number or despatch note number is required; when
                // both are given, PrintDespatchNote uses the order/return number.
                if (string.IsNullOrEmpty(orderReturnNo) && string.IsNullOrEmpty(despatchNoteNo))
                {
                    throw new Sage200ImportException(Sage200Rsrc.SOP_PRINT_DESPATCH_NO_DOCUMENT);
                }

                SetValueToVar(FIELD_PRINT_DESPATCH_NO, ref printDespatchNote, transaction);
                SetValueToVar(FIELD_PRINTER_NAME, ref printerName, transaction);
                SetValueToVar(FIELD_INCLUDE_COMPLETED, ref includeCompleted, transaction);
                SetValueToVar(FIELD_EXPORT_DESPATCH_NOTE, ref exportFile, transaction);
                SetValueToVar(FIELD_DESPATCH_NOTE_LAYOUT, ref despatchNoteLayout, transaction);

                PrintDespatchNote(orderReturnNo, despatchNoteNo, includeCompleted, printDespatchNote, exportFile, despatchNoteLayout, printerName);
                // The audit insert is recorded only if printing returns without an exception.
                _sageWrap.AuditController.OnInsert(_transformId, transaction);
            }
            catch (Exception x)
            {
                // Halt rethrows and ends the import. Skip, SkipAndNotify and any other action
                // value (there is no default case) log the error and go on to the next record.
                _sageWrap.LogError(transaction, x, Sage200Rsrc.SOP_PRINT_DESPATCH_ERR);
                switch (_errAction)
                {
                    case eTransformErrorAction.Halt:
                        throw;
                    case eTransformErrorAction.Skip:
                    case eTransformErrorAction.SkipAndNotify:
                        break;
                }
            }
        }

        /// <summary>
        /// This prints out a despatch note for the given order/return number or despatch-note number.
        /// </summary>
        /// <param name="orderReturnNo">Order return number to print</param>
        /// <param name="despatchNo">Despatch Note Number</param>
        /// <param name="includeCompleted">Include completed orders?</param>
        /// <param name="printDespatchNote">True to actually print; false to just output to a file</param>
        /// <param name="printFileName">File name to print into</param>
        /// <param name="despatchNoteLayout">Layout to be used for despatch notes</param>
        /// <param name="printerName">The name of the printer to use</param>
        public void PrintDespatchNote(string orderReturnNo, string despatchNo, bool includeCompleted, bool printDespatchNote, string printFileName, string despatchNoteLayout, string printerName)
        {
            SOPPrintDespatchCoordinator sopPrintDespatch = new SOPPrintDespatchCoordinator();
            Dictionary<string, object> criteria = new Dictionary<string, object>();

            sopPrintDespatch.ClearCriteria();
            // The order/return number takes precedence. FROM and TO get the same value, so the
            // report criteria cover exactly one document.
            if (!string.IsNullOrEmpty(orderReturnNo))
            {
                sopPrintDespatch.SingleOrderNo = orderReturnNo;
                criteria.Add("OrderReturnNo_FROM", orderReturnNo);
                criteria.Add("OrderReturnNo_TO", orderReturnNo);
            }
            else
            {
                sopPrintDespatch.SingleDespatchNoteNo = despatchNo;
                criteria.Add("DespatchReceiptNo_FROM", despatchNo);
                criteria.Add("DespatchReceiptNo_TO", despatchNo);
            }

            sopPrintDespatch.IncludeCompletedOrders = includeCompleted;


            // Runs the coordinator for the single number set above; the report is queued only when
            // this yields at least one despatch note item.
            sopPrintDespatch.PrintDespatchNotes();

            if (sopPrintDespatch.DespatchNoteItems.Count > 0)
            {
                // A null or empty layout falls back to Layouts\SOP Despatch Note (Single).layout;
                // any other value is passed through as given.
                string filename = string.IsNullOrEmpty(despatchNoteLayout) ? string.Format(@"Layouts\{0}.layout", SOP_DEFAULT_DESPATCH_LAYOUT) : despatchNoteLayout;

                // One request carries the export path, the print flag and the printer name
                // together with the criteria built above.
                ReportQueueManager.RunReport(new ReportRequest()
                {
                    ReportFileName = filename,
                    Criteria = criteria,
                    ExportFilePath = printFileName,
                    Print = printDespatchNote,
                    PrinterName = printerName,
                });
            }
        }

        /// <summary>
        /// Overwrites fieldValue only when the field is in the first record's layout and is set on
        /// this record; otherwise the caller's default stays. The cache indexer throws for any name
        /// that CacheTransactionFields did not add.
        /// </summary>
        private void SetValueToVar<T>(string fieldName, ref T fieldValue, Transaction transaction)
        {
            //Used for when the Transaction has a field that must be set for us to load it
            if (_fieldCache[fieldName] && transaction.IsFieldSet(fieldName))
            {
                fieldValue = transaction.GetValue<T>(fieldName);
            }
        }

        private void CacheTransactionFields(Transaction transaction)
        {
            // Each name is added with Add, so this must run once per instance; a second call would
            // throw on the duplicate key.
            List<string> fieldsToCache = new List<string> {
                FIELD_ORDER_RETURN_NO, 
                FIELD_DESPATCH_NOTE_NO,
                FIELD_PRINT_DESPATCH_NO, 
                FIELD_PRINTER_NAME, 
                FIELD_EXPORT_DESPATCH_NOTE, 
                FIELD_INCLUDE_COMPLETED,
                FIELD_DESPATCH_NOTE_LAYOUT
            };

            fieldsToCache.ForEach(delegate(string i)
            {
                if (transaction.HasField(i))
                {
                    _fieldCache.Add(i, true);
                }
                else
                {
                    _fieldCache.Add(i, false);
                }
            });
        }

        private void DisposeObj(IDisposable obj)
        {
            if (obj != null)
            {
                obj.Dispose();
                obj = null;
            }
        }

        #endregion


        #region IDispose IMPLEMENTATION

        ~SOPPrintDespatchNote()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes the wrapper received in Initialise, so this object owns it after that call; the
        /// finalizer path does not touch it.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                DisposeObj(_sageWrap);
            }
        }

        #endregion
    }
}
