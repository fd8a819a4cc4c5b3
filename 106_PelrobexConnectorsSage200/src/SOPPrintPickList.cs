/*
 * Prints or exports Sage 200 SOP picking lists, one per input transaction, each for a single
 * order/return number. CreateTransactions checks the first record's transaction id, caches which
 * optional fields its layout has, then hands each record to CreateEntry. CreateEntry reads the
 * fields with SetValueToVar and calls PrintPickList. PrintPickList runs the picking-list
 * coordinator, queues the report only when it produced items, and then updates the print status.
 * Field presence is taken from the first record only.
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
    /// This controls the import of an order returns coordinator (printing picklists)
    /// into Sage 200.
    /// </summary>
    internal class SOPPrintPickList : ISage200Import, IDisposable
    {
        #region CLASS CONSTANTS

        /// <summary>
        /// Transaction id required on the first record; a mismatch stops the import before anything
        /// is printed.
        /// </summary>
        private const string SAGE200_SOP_PRINT = "SOPPrintPickList";
        /// <summary>
        /// Report file used when the input gives no layout.
        /// </summary>
        private const string SOP_DEFAULT_PICKLIST_LAYOUT = @"Reports\SOP\Picking List.report";

        private const string FIELD_PICKLIST_NOTE_LAYOUT = "PickListLayout";
        private const string FIELD_ORDER_RETURN_NO = "OrderReturnNo";
        private const string FIELD_PRINT_PICKLIST_NO = "PrintPickList";
        private const string FIELD_PRINTER_NAME = "PrinterName";
        private const string FIELD_EXPORT_DESPATCH_NOTE = "ExportPickList";
        private const string FIELD_PRINT_ONLY_UNPRINTED = "PrintOnlyUnprinted";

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
            string orderReturnNo = string.Empty;
            string accountCode = string.Empty;
            // printPickList and includeCompleted default to true, so without those fields the list
            // is printed and only previously unprinted lists are selected.
            bool printPickList = true;
            bool includeCompleted = true;
            string printerName = string.Empty;
            string exportFile = string.Empty;
            string pickListNoteLayout = string.Empty;

            try
            {
                SetValueToVar(FIELD_ORDER_RETURN_NO, ref orderReturnNo, transaction);
                // accountCode is never read from the input and stays empty, so this rejects every
                // record without an order/return number.
                if (string.IsNullOrEmpty(orderReturnNo) && string.IsNullOrEmpty(accountCode))
                {
                    throw new Sage200ImportException(Sage200Rsrc.SOP_PRINT_DESPATCH_NO_DOCUMENT);
                }
                
                SetValueToVar(FIELD_PRINT_PICKLIST_NO, ref printPickList, transaction);
                SetValueToVar(FIELD_PRINTER_NAME, ref printerName, transaction);
                // PrintOnlyUnprinted is read into includeCompleted, which PrintPickList passes on
                // as PrintOnlyPrevUnprinted.
                SetValueToVar(FIELD_PRINT_ONLY_UNPRINTED, ref includeCompleted, transaction);
                SetValueToVar(FIELD_EXPORT_DESPATCH_NOTE, ref exportFile, transaction);
                SetValueToVar(FIELD_PICKLIST_NOTE_LAYOUT, ref pickListNoteLayout, transaction);

                PrintPickList(orderReturnNo, includeCompleted, printPickList, exportFile, pickListNoteLayout, printerName);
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
        /// This prints out a pick list for the given order/return number.
        /// </summary>
        /// <param name="orderReturnNo">Order return number to print</param>
        /// <param name="includeCompleted">Print only previously unprinted pick lists?</param>
        /// <param name="printPickList">True to actually print; false to just output to a file</param>
        /// <param name="printFileName">File name to export to</param>
        /// <param name="pickListNoteLayout">Layout to be used for pick lists</param>
        /// <param name="printerName">The name of the printer to use</param>
        public void PrintPickList(string orderReturnNo, bool includeCompleted, bool printPickList, string printFileName, string pickListNoteLayout, string printerName)
        {
            SOPPrintPickingListCoordinator sopPrintPick = new SOPPrintPickingListCoordinator();
            Sage.Accounting.Application.AllowableWarnings.Add(sopPrintPick, typeof(Sage.Accounting.Exceptions.Ex20246Exception));
            Dictionary<string, object> criteria = new Dictionary<string, object>();

            sopPrintPick.ClearCriteria();
            sopPrintPick.PrintOnlyPrevUnprinted = includeCompleted;
            // From and To get the same number, so a single order is selected.
            sopPrintPick.OrderNumberFrom = orderReturnNo;
            sopPrintPick.OrderNumberTo = orderReturnNo;

            ReportUtility.SetCriteria(criteria, "OrderNo", orderReturnNo);
            // When only unprinted lists are wanted, the report criteria also filter on a
            // picking-list print status id of 0, alongside the coordinator's own flag.
            if (sopPrintPick.PrintOnlyPrevUnprinted)
            {
                ReportUtility.SetCriteria(criteria, "PickingListPrintStatusID", 0);
            }

            sopPrintPick.PrintPickingLists();

            // No report runs, and the print status is left unchanged, when the coordinator found
            // no picking list items.
            if (!sopPrintPick.PickingListItems.IsEmpty)
            {
                string filename = string.IsNullOrEmpty(pickListNoteLayout) ? SOP_DEFAULT_PICKLIST_LAYOUT : pickListNoteLayout;

                ReportQueueManager.RunReport(new ReportRequest()
                {
                    ReportFileName = filename,
                    Criteria = criteria,
                    ExportFilePath = printFileName,
                    Print = printPickList,
                    PrinterName = printerName,
                });
                // Reached only after RunReport returns without an exception; if it throws, the
                // status is not updated and the error goes to CreateEntry's handler.
                sopPrintPick.UpdatePrintStatus();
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
                FIELD_PRINT_PICKLIST_NO, 
                FIELD_PRINTER_NAME, 
                FIELD_EXPORT_DESPATCH_NOTE, 
                FIELD_PRINT_ONLY_UNPRINTED,
                FIELD_PICKLIST_NOTE_LAYOUT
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
