/*
 * Prints or exports a Sage 200 SOP order acknowledgement for each incoming record, as an
 * ISage200Import print job. CreateTransactions checks the first record's TransactionId and caches
 * which of five optional fields the records declare. It then audits each record and passes it to
 * CreateEntry. CreateEntry requires an order number, copies the other declared, set fields over
 * defaults and calls PrintOrderAcknowledgement. That method selects the order's acknowledgement
 * items, queues a report and updates their print status. Initialise must be called before
 * CreateTransactions.
 */
using Sage.Accounting.SOP;
using Pelrobex.Data.Transform;
using Pelrobex.Resources;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pelrobex.Connectors45.Sage200
{
    /// <summary>
    /// Single-use per run: the field cache is filled by Dictionary.Add from the first record of a
    /// CreateTransactions pass.
    /// </summary>
    internal class SOPPrintOrderAcknowledgment : ISage200Import, IDisposable
    {
        #region Constants

        /// <summary>
        /// Expected TransactionId of the first record; any other value aborts the run before any
        /// record is processed.
        /// </summary>
        private const string SAGE200_SOP_PRINT = "SOPPrintOrderAcknowledgment";
        /// <summary>
        /// Fallback layout name, wrapped into a Layouts\...layout path when a record gives no
        /// OrderAcknowledgementLayout.
        /// </summary>
        private const string SOP_DEFAULT_ORD_ACK_LAYOUT = "SOP Order Acknowledgement (Single)";

        private const string FIELD_ORD_ACK_LAYOUT = "OrderAcknowledgementLayout";
        private const string FIELD_ORDER_RETURN_NO = "OrderReturnNo";
        private const string FIELD_PRINT_ORD_ACK = "PrintOrderAcknowledgement";
        private const string FIELD_PRINTER_NAME = "PrinterName";
        private const string FIELD_EXPORT_ORD_ACK = "ExportOrderAcknowledgement";

        #endregion

        #region Private Data Members

        private eTransformErrorAction _errAction;
        private TransactionIterator _iterator;
        private Sage200APIWrapper _sageWrap;
        private string _transformId;
        private eERPUpdateOperation _updateOp;
        /// <summary>
        /// Field name to whether the first record declares it. Later records are read through this
        /// same map.
        /// </summary>
        private readonly Dictionary<string, bool> _fieldCache = new Dictionary<string, bool>();

        #endregion

        #region ISage200Import Implementation

        /// <summary>
        /// Stores its arguments only; _iterator and _sageWrap must be set here before
        /// CreateTransactions runs.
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
            // The cache is filled from the first record before the id check. The throw sits
            // outside CreateEntry's try block, so it ends the run under any _errAction.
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
            // OnProcess audits every record. OnInsert, inside CreateEntry, audits only records
            // whose report step succeeded.
            while (_iterator.Read())
            {
                Transaction transaction = _iterator.Item();
                _sageWrap.AuditController.OnProcess(_transformId, transaction);
                CreateEntry(transaction);
                count++;
                // count is passed by reference, so the call may reset or alter it.
                MemoryManager.UpdateReleaseMemory(ref count);
            }
        }

        /// <summary>
        /// Empty, because each acknowledgement is produced during CreateTransactions.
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
            // Defaults stay when the field is undeclared or unset, so a record without
            // PrintOrderAcknowledgement keeps printOrdAck false.
            bool printOrdAck = false;
            string printerName = string.Empty;
            string printFileName = string.Empty;
            string ordAckLayout = string.Empty;
            
            try
            {
                SetValueToVar<string>(FIELD_ORDER_RETURN_NO, ref orderReturnNo, transaction);

                // The order number is the only document key here. A missing or empty one fails the
                // record with SOP_PRINT_ORD_ACK_NO_DOCUMENT, handled by the catch below.
                if(string.IsNullOrEmpty(orderReturnNo))
                {
                    throw new Sage200ImportException(Sage200Rsrc.SOP_PRINT_ORD_ACK_NO_DOCUMENT);
                }

                SetValueToVar<bool>(FIELD_PRINT_ORD_ACK, ref printOrdAck, transaction);
                SetValueToVar<string>(FIELD_PRINTER_NAME, ref printerName, transaction);
                SetValueToVar<string>(FIELD_EXPORT_ORD_ACK, ref printFileName, transaction);
                SetValueToVar<string>(FIELD_ORD_ACK_LAYOUT, ref ordAckLayout, transaction);

                PrintOrderAcknowledgement(orderReturnNo, printOrdAck, printFileName, ordAckLayout, printerName);

                _sageWrap.AuditController.OnInsert(_transformId, transaction);
            }
            catch (Exception ex)
            {
                // Every failure is logged before the error action decides whether to stop.
                _sageWrap.LogError(transaction, ex, Sage200Rsrc.SOP_PRINT_ORD_ACK_ERR);
                switch (_errAction)
                {
                    // Rethrowing keeps the stack trace and ends the CreateTransactions loop.
                    case eTransformErrorAction.StopOnError:
                        throw;
                    // Continue, Rollback and any unlisted value all swallow the error, and
                    // processing moves to the next record.
                    case eTransformErrorAction.Continue:
                        break;
                    case eTransformErrorAction.Rollback:
                        break;
                }
            }
        }

        /// <summary>
        /// Selects acknowledgement items for one order. Only if any are found does it queue the
        /// report and then update print status.
        /// </summary>
        public void PrintOrderAcknowledgement(string orderReturnNo,  bool printOrderAcknowledgement, string printFileName, string orderAcknowledgementLayout, string printerName)
        {
            string criteriaDescription = string.Empty;
            SOPPrintOrderAckCoordinator ordAckQueueItemSelectionCoordinator = new SOPPrintOrderAckCoordinator();
            Dictionary<string, object> reportCriteria = new Dictionary<string, object>();

            // Cleared before SingleOrderNumber is set, so selection uses only this order.
            ordAckQueueItemSelectionCoordinator.ClearCriteria();

            ordAckQueueItemSelectionCoordinator.SingleOrderNumber = orderReturnNo;
            // FROM and TO are equal, so the report range is one order. For example, order A100
            // gives OrderNo_FROM = OrderNo_TO = A100.
            reportCriteria.Add("OrderNo_FROM", orderReturnNo);
            reportCriteria.Add("OrderNo_TO", orderReturnNo);

            ordAckQueueItemSelectionCoordinator.PopulateOrderAcks();

            // An order with no acknowledgement items produces no report and no error.
            if (ordAckQueueItemSelectionCoordinator.OrderAckItems.Count > 0)
            {
                // An empty layout becomes Layouts\SOP Order Acknowledgement (Single).layout;
                // otherwise the given value is used unchanged.
                var reportLayout = string.IsNullOrEmpty(orderAcknowledgementLayout) ? 
                                   string.Format(@"Layouts\{0}.layout", SOP_DEFAULT_ORD_ACK_LAYOUT) :
                                   orderAcknowledgementLayout;
				var request = new ReportRequest()
				{
					ReportFileName = reportLayout,
					Criteria = reportCriteria,
					ExportFilePath = printFileName,
					Print = printOrderAcknowledgement,
					PrinterName = printerName,
				};
				ReportQueueManager.RunReport(request);
                // Called after RunReport, so print status is updated only if queuing the report
                // did not throw.
                ordAckQueueItemSelectionCoordinator.UpdatePrintStatus();
            }
        }

        /// <summary>
        /// Overwrites fieldValue only when the field is declared in the cache and set on this
        /// record. A name missing from the cache throws KeyNotFoundException.
        /// </summary>
        private void SetValueToVar<T>(string fieldName, ref T fieldValue, Transaction transaction)
        {
            if(_fieldCache[fieldName] && transaction.IsFieldSet(fieldName))
            {
                fieldValue = transaction.GetValue<T>(fieldName);
            }
        }

        /// <summary>
        /// Adds one entry per field name. A second call on the same instance throws on duplicate
        /// keys.
        /// </summary>
        private void CacheTransactionFields(Transaction transaction)
        {
            List<string> fieldNames = new List<string>()
                                          {FIELD_ORDER_RETURN_NO, FIELD_PRINT_ORD_ACK, FIELD_PRINTER_NAME,
                                              FIELD_EXPORT_ORD_ACK, FIELD_ORD_ACK_LAYOUT};
            fieldNames.ForEach(i =>
                                   {
                                       if (transaction.HasField(i))
                                           _fieldCache.Add(i, true);
                                       else
                                           _fieldCache.Add(i, false);
                                   });
        }

        /// <summary>
        /// Null check allows disposal when Initialise was never called.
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
        /// Passes false, so the finalizer does not touch _sageWrap.
        /// </summary>
        ~SOPPrintOrderAcknowledgment()
        {
            Dispose(false);
        }

        /// <summary>
        /// Dispose of this object's resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // Dispose(true) has already run, so the finalizer is suppressed.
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
            // Disposes _sageWrap, the wrapper passed in through Initialise, so the caller must not
            // use it afterwards.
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
