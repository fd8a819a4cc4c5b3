/*
 * Prints or exports Sage 200 sales order picking lists, one order per incoming record.
 * CreateTransactions checks the first record's transaction ID, caches which of the six known
 * fields its layout has, and runs each record through CreateEntry. CreateEntry reads the order
 * number and options via SetValueToVar and calls PrintPickList. That method sets an order range on
 * the Sage picking list coordinator, optionally limits it to unprinted lists, and, when items are
 * found, queues the report and updates print status. Record failures are logged, and only the
 * abort action stops the run.
 */
using System;
using System.Collections.Generic;
using Pelrobex.Data.Transform.InteropThunk;
using Pelrobex.Resources;
using Sage.Accounting.SOP;
using Sage.Accounting.SOP.Base;
using TransactionIterator = Pelrobex.Data.Transform.InteropThunk.TransactionIterator;

namespace Pelrobex.Connectors45.Sage200
{
    internal class SOPPrintPickList : ISage200Import, IDisposable
    {
        /// <summary>
        /// Transaction ID the first record must carry; any other value throws before the loop
        /// starts.
        /// </summary>
        private const string SAGE200_SOP_PRINT = "SOPPrintPickList";
        /// <summary>
        /// Default used as given, already a full report path rather than a name to wrap, when
        /// PickListLayout is empty.
        /// </summary>
        private const string SOP_DEFAULT_PICKLIST_LAYOUT = "Reports\\SOP\\Picking List.report";

        private const string FIELD_PICKLIST_NOTE_LAYOUT = "PickListLayout";
        private const string FIELD_ORDER_RETURN_NO = "OrderReturnNo";
        private const string FIELD_PRINT_PICKLIST = "PrintPickList";
        private const string FIELD_PRINTER_NAME = "PrinterName";
        private const string FIELD_EXPORT_DESPATCH_NOTE = "ExportPickList";
        private const string FIELD_PRINT_ONLY_UNPRINTED = "PrintOnlyUnprinted";

        /// <summary>
        /// Presence of each field in the first record's layout; later records are read through the
        /// same flags.
        /// </summary>
        private readonly Dictionary<string, bool> _fieldCache = new Dictionary<string, bool>();

        private eTransformErrorAction _errAction;
        private TransactionIterator _iterator;
        private Sage200APIWrapper _sageWrap;
        private string _transformId;
        private eERPUpdateOperation _updateOp;

        #region ISage200Import Members
        /// <summary>
        /// Keeps the run settings for CreateTransactions and CreateEntry; call before
        /// CreateTransactions.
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
            if (!_iterator.EOF)
            {
                _iterator.MoveFirst();

                Transaction lTransaction = _iterator.Item;
                string lTranId = lTransaction.TransactionId();

                // Dictionary.Add throws on a repeated key, so the cache can be filled once per
                // instance; it is filled before the ID check.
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
                // Audited as processed before CreateEntry, so records that later fail still appear
                // here.
                _sageWrap.AuditController.OnProcess(ref _transformId, ref lTransaction);
                CreateEntry(lTransaction);

                lCounter++;
                // Passed by reference; the value after the call is whatever the memory manager
                // leaves.
                MemoryManager.UpdateReleaseMemory(ref lCounter);
            }
        }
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
            // Starts as true and receives the PrintOnlyUnprinted field, so a record without that
            // field sets PrintOnlyPrevUnprinted to true.
            bool includeCompleted = true;
            string exportDespatchNote = string.Empty;
            string pickListNoteLayout = string.Empty;

            try
            {
                SetValueToVar<string>(FIELD_ORDER_RETURN_NO, ref orderReturnNo, transaction);
                // despatchNoteNo is never read from the record, so in practice a record is
                // rejected when its order number is empty or unset.
                if (string.IsNullOrEmpty(orderReturnNo) && string.IsNullOrEmpty(despatchNoteNo))
                {
                    throw new Sage200ImportException(Sage200Rsrc.SOP_PRINT_DESPATCH_NO_DOCUMENT);
                }

                SetValueToVar<bool>(FIELD_PRINT_PICKLIST, ref printDespatchNote, transaction);
                SetValueToVar<string>(FIELD_PRINTER_NAME, ref printerName, transaction);
                SetValueToVar<bool>(FIELD_PRINT_ONLY_UNPRINTED, ref includeCompleted, transaction);
                SetValueToVar<string>(FIELD_EXPORT_DESPATCH_NOTE, ref exportDespatchNote, transaction);
                SetValueToVar<string>(FIELD_PICKLIST_NOTE_LAYOUT, ref pickListNoteLayout, transaction);

                PrintPickList(orderReturnNo, includeCompleted, printDespatchNote, exportDespatchNote, pickListNoteLayout, printerName);
                // Reached only after PrintPickList returns normally, so failed records are not
                // audited as inserted.
                _sageWrap.AuditController.OnInsert(ref _transformId, ref transaction);
            }
            catch (Exception ex)
            {
                // Logged for every failure first; the switch has no default, so unlisted action
                // values also continue.
                _sageWrap.LogError(transaction, ex, Sage200Rsrc.SOP_PRINT_DESPATCH_ERR);

                // Abort rethrows after logging. RejectRecord and Continue move on to the next
                // record.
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
        /// Sets OrderNumberFrom and OrderNumberTo to the same number so the coordinator works on
        /// one order, and mirrors it into the report criteria under "OrderNo". printFileName is the
        /// ExportPickList value used as the export path.
        /// </summary>
        public void PrintPickList(string orderReturnNo, bool includeCompleted, bool printPickList, string printFileName, string pickListNoteLayout, string printerName)
        {
            string problemMemo = string.Empty;
            var coordinator = new SOPPrintPickingListCoordinator();
            // Registers Ex20246Exception with AllowableWarnings for this coordinator before any of
            // its calls run.
            Sage.Accounting.Application.AllowableWarnings.Add(coordinator, typeof(Sage.Accounting.Exceptions.Ex20246Exception));
            var dicCriteria = new Dictionary<string, object>();

            coordinator.ClearCriteria();

            coordinator.PrintOnlyPrevUnprinted = includeCompleted;
            coordinator.OrderNumberFrom = orderReturnNo;
            coordinator.OrderNumberTo = orderReturnNo;
            ReportUtility.SetCriteria(dicCriteria, "OrderNo" , orderReturnNo );

            // Tests the value just stored on the coordinator; when true the report criteria also
            // get PickingListPrintStatusID set to 0, so report and coordinator are filtered alike.
            if (coordinator.PrintOnlyPrevUnprinted)
            {
                ReportUtility.SetCriteria(dicCriteria, "PickingListPrintStatusID", 0);
            }

            // Fills PickingListItems; an empty result means no report and no status update.
            coordinator.PrintPickingLists();

            if (!coordinator.PickingListItems.IsEmpty)
            {
                // An empty PickListLayout gives Reports\SOP\Picking List.report; any other value
                // is used unchanged.
                string reportFileName = string.IsNullOrEmpty(pickListNoteLayout) ? SOP_DEFAULT_PICKLIST_LAYOUT : pickListNoteLayout;
                ReportQueueManager.RunReport(new ReportRequest()
                {
                    ReportFileName = reportFileName,
                    Criteria = dicCriteria,
                    ExportFilePath = printFileName,
                    Print = printPickList,
                    PrinterName = printerName,
                    AuditController = _sageWrap.AuditController,
                    TransformId = _transformId
                });

                // Runs only after RunReport returns and only when items were found; a throw from
                // RunReport leaves print status untouched.
                coordinator.UpdatePrintStatus();
            }
        }

        /// <summary>
        /// Overwrites fieldValue only when the layout has the field and the record sets it, so an
        /// absent PrintPickList keeps false.
        /// </summary>
        private void SetValueToVar<T>(string fieldName, ref T fieldValue, Transaction transaction)
        {
            if (_fieldCache[fieldName] && transaction.IsFieldSet(ref fieldName))
            {
                fieldValue = transaction.GetFieldValues<T>(fieldName);
            }
        }

        /// <summary>
        /// Records, for each of the six names, whether the first record's layout has it.
        /// </summary>
        private void CacheTransactionFields(Transaction transaction)
        {
            List<string> memberNames = new List<string> {
                FIELD_ORDER_RETURN_NO,
                FIELD_PRINT_PICKLIST,
                FIELD_PRINTER_NAME,
                FIELD_EXPORT_DESPATCH_NOTE,
                FIELD_PRINT_ONLY_UNPRINTED,
                FIELD_PICKLIST_NOTE_LAYOUT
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
        ~SOPPrintPickList()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// disposing true also disposes the wrapper from Initialise, so it must not be used after
        /// this object is disposed; the finaliser passes false and touches nothing.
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
