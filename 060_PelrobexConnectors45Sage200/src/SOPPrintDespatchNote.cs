/*
 * Prints or exports Sage 200 sales order despatch notes, one per incoming record.
 * CreateTransactions checks the first record's transaction ID, notes in _fieldCache which known
 * fields that record's layout carries, then hands every record to CreateEntry. CreateEntry reads
 * the fields through SetValueToVar, which keeps each local default unless the field exists and is
 * set, and passes them to PrintDespatchNote. That method asks the Sage despatch coordinator for
 * matching notes and queues a report only when some are found. Failures are logged per record and
 * rethrown only under the abort action.
 */
using Pelrobex.Data.Transform.InteropThunk;
using Pelrobex.Resources;
using Sage.Accounting.SOP;
using Sage.Common.Data;
using System;
using System.Collections.Generic;
using TransactionIterator = Pelrobex.Data.Transform.InteropThunk.TransactionIterator;

namespace Pelrobex.Connectors45.Sage200
{
    internal class SOPPrintDespatchNote : ISage200Import, IDisposable
    {
        /// <summary>
        /// Transaction ID the first record must carry; any other ID throws before any record is
        /// printed.
        /// </summary>
        private const string SAGE200_SOP_PRINT = "SOPPrintDespatchNote";
        /// <summary>
        /// Fallback layout when the record gives no DespatchNoteLayout; PrintDespatchNote turns it
        /// into Layouts\SOP Despatch Note (Single).layout.
        /// </summary>
        private const string SOP_DEFAULT_DESPATCH_LAYOUT = "SOP Despatch Note (Single)";

        private const string FIELD_DESPATCH_NOTE_LAYOUT = "DespatchNoteLayout";
        private const string FIELD_ORDER_RETURN_NO = "OrderReturnNo";
        private const string FIELD_DESPATCH_NOTE_NO = "DespatchNoteNo";
        private const string FIELD_PRINT_DESPATCH_NO = "PrintDespatchNote";
        private const string FIELD_PRINTER_NAME = "PrinterName";
        private const string FIELD_EXPORT_DESPATCH_NOTE = "ExportDespatchNote";
        private const string FIELD_INCLUDE_COMPLETED = "IncludeCompleted";

        /// <summary>
        /// Maps each FIELD_ name to whether the record layout has it. It is filled once from the
        /// first record and read for every record, so the first record's layout decides which
        /// fields are ever read.
        /// </summary>
        private readonly Dictionary<string, bool> _fieldCache = new Dictionary<string, bool>();

        private eTransformErrorAction _errAction;
        private TransactionIterator _iterator;
        private Sage200APIWrapper _sageWrap;
        private string _transformId;
        private eERPUpdateOperation _updateOp;

        #region ISage200Import Members
        /// <summary>
        /// Only stores the run settings; CreateTransactions depends on the iterator, wrapper and
        /// error action set here, so this must be called first.
        /// </summary>
        void ISage200Import.Initialise(string transformId
                                     , TransactionIterator iterator
                                     , eERPUpdateOperation updateOperation
                                     , eTransformErrorAction errorAction
                                     , Sage200APIWrapper wrapper)
        {
            _transformId = transformId;
            _iterator = iterator;
            _errAction = errorAction;
            _updateOp = updateOperation;
            _sageWrap = wrapper;
        }

        bool ISage200Import.IsPrintJob => true;

        void ISage200Import.CreateTransactions()
        {
            // With an empty iterator both the ID check and the cache fill are skipped; if a record
            // were then read, SetValueToVar's dictionary indexer would throw KeyNotFoundException.
            if (!_iterator.EOF)
            {
                _iterator.MoveFirst();

                Transaction lTransaction = _iterator.Item;
                string lTranId = lTransaction.TransactionId();

                // The cache is filled before the ID is checked, and Dictionary.Add throws on a
                // repeated key, so it can be filled only once per instance.
                CacheTransactionFields(lTransaction);

                if (lTranId != SAGE200_SOP_PRINT)
                {
                    throw new Exception(string.Format( Sage200Rsrc.INVALID_ENTRY_TRAN_ID , lTranId, SAGE200_SOP_PRINT));
                }
            }

            int lCounter = 0;
            while (_iterator.Read())
            {
                Transaction lTransaction = _iterator.Item;
                // Every record is audited as processed before CreateEntry runs, whether or not it
                // then prints.
                _sageWrap.AuditController.OnProcess(ref _transformId, ref lTransaction);
                CreateEntry(lTransaction);

                lCounter++;
                // The counter is passed by reference, so its value after the call is whatever the
                // memory manager leaves.
                MemoryManager.UpdateReleaseMemory(ref lCounter);
            }
        }
        /// <summary>
        /// All printing happens record by record in CreateTransactions, so nothing is left for
        /// Post.
        /// </summary>
        void ISage200Import.Post()
        {
        }
        #endregion

        private void CreateEntry(Transaction transaction)
        {
            string orderReturnNo = string.Empty;
            string despatchNoteNo = string.Empty;
            bool printDespatchNote = false;
            string printerName = string.Empty;
            bool includeCompleted = false;
            string exportDespatchNote = string.Empty;
            string despatchNoteLayout = string.Empty;

            try
            {
                SetValueToVar<string>(FIELD_ORDER_RETURN_NO, ref orderReturnNo, transaction);
                SetValueToVar<string>(FIELD_DESPATCH_NOTE_NO, ref despatchNoteNo, transaction);
                // A record needs at least one of the two numbers; with both empty the exception
                // goes to the catch below, where the error action decides whether the run goes on.
                if (string.IsNullOrEmpty(orderReturnNo) && string.IsNullOrEmpty(despatchNoteNo))
                {
                    throw new Sage200ImportException(Sage200Rsrc.SOP_PRINT_DESPATCH_NO_DOCUMENT);
                }

                SetValueToVar<bool>(FIELD_PRINT_DESPATCH_NO, ref printDespatchNote, transaction);
                SetValueToVar<string>(FIELD_PRINTER_NAME, ref printerName, transaction);
                SetValueToVar<bool>(FIELD_INCLUDE_COMPLETED, ref includeCompleted, transaction);
                SetValueToVar<string>(FIELD_EXPORT_DESPATCH_NOTE, ref exportDespatchNote, transaction);
                SetValueToVar<string>(FIELD_DESPATCH_NOTE_LAYOUT, ref despatchNoteLayout, transaction);

                PrintDespatchNote(orderReturnNo, despatchNoteNo, includeCompleted, printDespatchNote, exportDespatchNote, despatchNoteLayout, printerName);
                // Reached only when PrintDespatchNote returns without throwing, so a failed record
                // is logged but not audited as inserted.
                _sageWrap.AuditController.OnInsert(ref _transformId, ref transaction);
            }
            catch (Exception ex)
            {
                // Logging happens for every failure before the action is checked; the switch has
                // no default, so an action outside the three listed also carries on.
                _sageWrap.LogError(transaction, ex, Sage200Rsrc.SOP_PRINT_DESPATCH_ERR);

                // Abort rethrows after logging and ends the run. RejectRecord and Continue carry
                // on with the next record.
                switch (_errAction)
                {
                    case eTransformErrorAction.eTransformErrorActionAbort:
                        throw;

                    case eTransformErrorAction.eTransformErrorActionRejectRecord:
                    case eTransformErrorAction.eTransformErrorActionContinue:
                        break;
                }
            }
        }

        /// <summary>
        /// Builds one search on the Sage coordinator and a matching report criteria dictionary. An
        /// order/return number wins over a despatch note number: with OrderReturnNo "SO100" and
        /// DespatchNoteNo "D5", only SingleOrderNo and OrderReturnNo_FROM/_TO = "SO100" are set.
        /// FROM and TO get the same value so the report covers that one document. printFileName
        /// carries the ExportDespatchNote value as the export path.
        /// </summary>
        public void PrintDespatchNote(string orderReturnNo, string despatchNo , bool includeCompleted ,bool printDespatchNote, string printFileName, string despatchNoteLayout, string printerName)
        {
            string problemMemo = string.Empty;
            var coordinator = new SOPPrintDespatchCoordinator();
            var dicCriteria = new Dictionary<string, object>();

            coordinator.ClearCriteria();

            if (!string.IsNullOrEmpty(orderReturnNo))
            {
                coordinator.SingleOrderNo = orderReturnNo;
                dicCriteria.Add("OrderReturnNo_FROM", orderReturnNo);
                dicCriteria.Add("OrderReturnNo_TO", orderReturnNo);
            }
            else
            {
                coordinator.SingleDespatchNoteNo = despatchNo;
                dicCriteria.Add("DespatchReceiptNo_FROM", despatchNo);
                dicCriteria.Add("DespatchReceiptNo_TO", despatchNo);
            }

            coordinator.IncludeCompletedOrders = includeCompleted;
            // Fills DespatchNoteItems; if it stays empty no report is queued and the record still
            // counts as a success.
            coordinator.PrintDespatchNotes();

            if (coordinator.DespatchNoteItems.Count > 0)
            {
                var orderReturnList = new List<DbKey>();
                foreach (SOPPrintDespatchNoteView item in coordinator.DespatchNoteItems)
                    orderReturnList.Add(item.SOPOrderReturnID);

                // An empty layout gives Layouts\SOP Despatch Note (Single).layout; any other value
                // is used as given, unchanged.
                string reportFileName = string.IsNullOrEmpty(despatchNoteLayout) ? $"Layouts\\{SOP_DEFAULT_DESPATCH_LAYOUT}.layout" : despatchNoteLayout;
                ReportQueueManager.RunReport(new ReportRequest()
                {
                    ReportFileName = reportFileName,
                    Criteria = dicCriteria,
                    ExportFilePath = printFileName,
                    Print = printDespatchNote,
                    PrinterName = printerName,
                    AuditController = _sageWrap.AuditController,
                    TransformId = _transformId
                });
            }
        }

        /// <summary>
        /// Overwrites fieldValue only when the layout has the field and this record sets it;
        /// otherwise the caller's default stays, so a record without PrintDespatchNote keeps false.
        /// fieldName goes by ref because IsFieldSet takes it that way.
        /// </summary>
        private void SetValueToVar<T>(string fieldName, ref T fieldValue, Transaction transaction)
        {
            if (_fieldCache[fieldName] && transaction.IsFieldSet(ref fieldName))
            {
                fieldValue = transaction.GetFieldValues<T>(fieldName);
            }
        }

        /// <summary>
        /// Records presence only, not values, for all seven field names, so SetValueToVar can skip
        /// fields the layout lacks without asking the record each time.
        /// </summary>
        private void CacheTransactionFields(Transaction transaction)
        {
            List<string> memberNames = new List<string> {
                FIELD_ORDER_RETURN_NO,
                FIELD_DESPATCH_NOTE_NO,
                FIELD_PRINT_DESPATCH_NO,
                FIELD_PRINTER_NAME,
                FIELD_EXPORT_DESPATCH_NOTE,
                FIELD_INCLUDE_COMPLETED,
                FIELD_DESPATCH_NOTE_LAYOUT
            };

            memberNames.ForEach(i => {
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

        #region Disposal methods
        private void DisposeObj(IDisposable obj)
        {
            if (obj != null)
            {
                obj.Dispose();
                obj = null;
            }
        }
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
        /// Disposing this object also disposes the wrapper handed to Initialise, so the caller must
        /// not use that wrapper afterwards; the finaliser passes false and disposes nothing.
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
