/*
 * Prints or exports Sage 200 SOP picking lists, one report run per incoming record, as an
 * ISage200Import print job. CreateTransactions checks the first record's TransactionId, caches
 * which of six optional fields the records declare, and passes each audited record to CreateEntry.
 * CreateEntry requires an order number, overlays declared, set fields on defaults and calls
 * PrintPickList. PrintPickList selects the order's picking list items, queues a report and updates
 * print status. Unlike the other defaults, printing and the only-unprinted filter both start as
 * true.
 */
using Sage.Accounting.Application;
using Sage.Accounting.SOP;
using Sage.Common.Data;
using Sage.ObjectStore;
using Pelrobex.Data.Transform;
using Pelrobex.Resources;
using System;
using System.Collections.Generic;
using System.Linq;
using Sage.Accounting.Exceptions;

namespace Pelrobex.Connectors45.Sage200
{
    /// <summary>
    /// Meant for one CreateTransactions pass per instance, since the field cache is filled with
    /// Dictionary.Add.
    /// </summary>
    internal class SOPPrintPickList : ISage200Import, IDisposable
    {
        #region Constants

        /// <summary>
        /// Required TransactionId of the first record; a mismatch stops the run before any record
        /// is processed.
        /// </summary>
        private const string SAGE200_SOP_PRINT = "SOPPrintPickList";
        /// <summary>
        /// Full report path used unchanged when no PickListLayout is given; no Layouts\ wrapping is
        /// applied.
        /// </summary>
        private const string SOP_DEFAULT_PICKLIST_LAYOUT = @"Reports\SOP\Picking List.report";

        private const string FIELD_PICKLIST_NOTE_LAYOUT = "PickListLayout";
        private const string FIELD_ORDER_RETURN_NO = "OrderReturnNo";
        private const string FIELD_PRINT_PICKLIST_NO = "PrintPickList";
        private const string FIELD_PRINTER_NAME = "PrinterName";
        private const string FIELD_EXPORT_DESPATCH_NOTE = "ExportPickList";
        private const string FIELD_PRINT_ONLY_UNPRINTED = "PrintOnlyUnprinted";

        #endregion

        #region Private Data Members

        private eTransformErrorAction _errAction;
        private TransactionIterator _iterator;
        private Sage200APIWrapper _sageWrap;
        private string _transformId;
        private eERPUpdateOperation _updateOp;
        /// <summary>
        /// Field name to whether the first record declares it; every later record is read through
        /// this map.
        /// </summary>
        private readonly Dictionary<string, bool> _fieldCache = new Dictionary<string, bool>();

        #endregion

        #region ISage200Import Implementation

        /// <summary>
        /// Only stores state; it must run before CreateTransactions, which uses _iterator and
        /// _sageWrap.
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
            // The first record fills the cache before its id is checked. The throw is outside
            // CreateEntry's try block, so _errAction cannot suppress it.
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
            // OnProcess runs for every record; OnInsert runs inside CreateEntry only after a
            // successful print step.
            while (_iterator.Read())
            {
                Transaction transaction = _iterator.Item();
                _sageWrap.AuditController.OnProcess(_transformId, transaction);
                CreateEntry(transaction);
                count++;
                // Passed by reference, so UpdateReleaseMemory can change count.
                MemoryManager.UpdateReleaseMemory(ref count);
            }
        }

        /// <summary>
        /// Nothing to do, because each picking list is queued during CreateTransactions.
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
            // Never read from the record, so the guard below throws whenever OrderReturnNo is
            // missing or empty.
            string despatchNoteNo = string.Empty;
            // Defaults to true: a record without PrintPickList still asks for printing.
            bool printPickList = true;
            string printerName = string.Empty;
            // Also true by default, so without a PrintOnlyUnprinted field only previously
            // unprinted lists are selected.
            bool printOnlyUnprinted = true;
            string printFileName = string.Empty;
            string pickListNoteLayout = string.Empty;
            
            try
            {
                SetValueToVar<string>(FIELD_ORDER_RETURN_NO, ref orderReturnNo, transaction);

                // A record failing here goes to the catch below and is logged like any other
                // error.
                if(string.IsNullOrEmpty(orderReturnNo) && string.IsNullOrEmpty(despatchNoteNo))
                {
                    throw new Sage200ImportException(Sage200Rsrc.SOP_PRINT_DESPATCH_NO_DOCUMENT);
                }

                SetValueToVar<bool>(FIELD_PRINT_PICKLIST_NO, ref printPickList, transaction);
                SetValueToVar<string>(FIELD_PRINTER_NAME, ref printerName, transaction);
                // This value is later passed to PrintPickList as its includeCompleted parameter.
                SetValueToVar<bool>(FIELD_PRINT_ONLY_UNPRINTED, ref printOnlyUnprinted, transaction);
                SetValueToVar<string>(FIELD_EXPORT_DESPATCH_NOTE, ref printFileName, transaction);
                SetValueToVar<string>(FIELD_PICKLIST_NOTE_LAYOUT, ref pickListNoteLayout, transaction);

                // Reached only after all fields are read; OnInsert follows only if this call does
                // not throw.
                PrintPickList(orderReturnNo, printOnlyUnprinted, printPickList, printFileName,
                    pickListNoteLayout, printerName);

                _sageWrap.AuditController.OnInsert(_transformId, transaction);
            }
            catch (Exception ex)
            {
                // Logging precedes the error action, so every failure is recorded.
                _sageWrap.LogError(transaction, ex, Sage200Rsrc.SOP_PRINT_DESPATCH_ERR);
                switch (_errAction)
                {
                    // Rethrow preserves the stack trace and ends the CreateTransactions loop.
                    case eTransformErrorAction.StopOnError:
                        throw;
                    // Continue, Rollback and any other value swallow the error, and the next
                    // record is processed.
                    case eTransformErrorAction.Continue:
                        break;
                    case eTransformErrorAction.Rollback:
                        break;
                }
            }
        }

        /// <summary>
        /// includeCompleted drives PrintOnlyPrevUnprinted. The order number becomes both ends of
        /// the coordinator's order range and the report's OrderNo criterion.
        /// </summary>
        public void PrintPickList(string orderReturnNo, bool includeCompleted,              
                                  bool printPickList, string printFileName, string pickListNoteLayout, string printerName)
        {
            string criteriaDescription = string.Empty;
            SOPPrintPickingListCoordinator pickingListSelectionCoordinator = new SOPPrintPickingListCoordinator();

			// Registers Ex20246Exception with AllowableWarnings for this coordinator before any
			// selection runs.
			AllowableWarnings.Add(pickingListSelectionCoordinator, typeof(Ex20246Exception));
            var reportCriteria = new Dictionary<string, object>();

            pickingListSelectionCoordinator.ClearCriteria();
            // Setting this before the range means the check below reads back the coordinator's own
            // value.
            pickingListSelectionCoordinator.PrintOnlyPrevUnprinted = includeCompleted;
            pickingListSelectionCoordinator.OrderNumberFrom = orderReturnNo;
            pickingListSelectionCoordinator.OrderNumberTo = orderReturnNo;

            // ReportUtility.SetCriteria adds the OrderNo criterion for this single order.
            ReportUtility.SetCriteria(reportCriteria, "OrderNo", orderReturnNo);
            if (pickingListSelectionCoordinator.PrintOnlyPrevUnprinted)
            {
                // When only unprinted lists are wanted, the report is also filtered on
                // PickingListPrintStatusID 0, matching the coordinator's selection.
                ReportUtility.SetCriteria(reportCriteria, "PickingListPrintStatusID", 0);
            }

            pickingListSelectionCoordinator.PrintPickingLists();

            // An order with no picking list items gets no report and no error, and the record
            // still reaches OnInsert.
            if (!pickingListSelectionCoordinator.PickingListItems.IsEmpty)
            {
                // An empty layout falls back to Reports\SOP\Picking List.report; a given layout is
                // used as is.
                var reportLayout = string.IsNullOrEmpty(pickListNoteLayout) ? 
                                   SOP_DEFAULT_PICKLIST_LAYOUT :
                                   pickListNoteLayout;
				var request = new ReportRequest()
				{
					ReportFileName = reportLayout,
					Criteria = reportCriteria,
					ExportFilePath = printFileName,
					Print = printPickList,
					PrinterName = printerName,
				};
				ReportQueueManager.RunReport(request);
                // Runs after RunReport, so print status changes only when queuing the report did
                // not throw.
                pickingListSelectionCoordinator.UpdatePrintStatus();
            }
        }

        /// <summary>
        /// Keeps the caller's default unless the field is declared in the cache and set on this
        /// record. A name not in the cache throws KeyNotFoundException.
        /// </summary>
        private void SetValueToVar<T>(string fieldName, ref T fieldValue, Transaction transaction)
        {
            if(_fieldCache[fieldName] && transaction.IsFieldSet(fieldName))
            {
                fieldValue = transaction.GetValue<T>(fieldName);
            }
        }

        /// <summary>
        /// One entry for each of the six names; a repeat call on the same instance throws on
        /// duplicate keys.
        /// </summary>
        private void CacheTransactionFields(Transaction transaction)
        {
            List<string> fieldNames = new List<string>()
                                          {FIELD_ORDER_RETURN_NO, FIELD_PRINT_PICKLIST_NO, 
                                              FIELD_PRINTER_NAME, FIELD_EXPORT_DESPATCH_NOTE, FIELD_PRINT_ONLY_UNPRINTED,
                                              FIELD_PICKLIST_NOTE_LAYOUT};
            fieldNames.ForEach(i =>
                                   {
                                       if (transaction.HasField(i))
                                           _fieldCache.Add(i, true);
                                       else
                                           _fieldCache.Add(i, false);
                                   });
        }

        /// <summary>
        /// Null check lets disposal proceed when no wrapper was stored.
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
        ~SOPPrintPickList()
        {
            Dispose(false);
        }

        /// <summary>
        /// Dispose of this object's resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // Suppresses the finalizer because Dispose(true) has already released the wrapper.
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
            // Disposes the wrapper received through Initialise, so the caller must not reuse it
            // afterwards.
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
