/*
 * Prints or exports Sage 200 sales order acknowledgements, one per imported record.
 * CreateTransactions checks that the first record's ID is SOPPrintOrderAcknowledgment and records
 * which of five fields the layout has. Each record then goes through CreateEntry, which reads the
 * fields that are present and set, requires an order number and passes it to
 * PrintOrderAcknowledgement. That method loads the order's acknowledgement through
 * SOPPrintOrderAckCoordinator, runs the report for that single order and updates its print status.
 * Errors are logged per record and rethrown only under the abort action.
 */
using Pelrobex.Connectors.Sage200;
using Pelrobex.Data.Transform;
using Pelrobex.Resources;
using Sage.Accounting;
using Sage.Accounting.Common;
using Sage.Accounting.SOP;
using System;
using System.Collections.Generic;

namespace Pelrobex.Connectors.Sage200
{
    /// <summary>
    /// Defines the SOPPrintOrderAcknowledgment implementation of the ISage200 interface
    /// </summary>
    internal class SOPPrintOrderAcknowledgment : ISage200Import, IDisposable
    {
        #region Constants

        private const String SAGE200_SOP_PRINT = "SOPPrintOrderAcknowledgment";
        private const String FIELD_ORD_ACK_LAYOUT = "OrderAcknowledgementLayout";
        private const String FIELD_ORDER_RETURN_NO = "OrderReturnNo";
        private const String FIELD_PRINT_ORD_ACK = "PrintOrderAcknowledgement";
        private const String FIELD_PRINTER_NAME = "PrinterName";
        private const String FIELD_EXPORT_ORD_ACK = "ExportOrderAcknowledgement";
        private const String SOP_DEFAULT_ORD_ACK_LAYOUT = "SOP Order Acknowledgement (Single)";

        #endregion Constants

        #region Members

        private eTransformErrorAction _errAction;
        private TransactionIterator _iterator;
        private Sage200APIWrapper _sageWrap;
        private String _transformId;
        private eERPUpdateOperation _updateOp;
        /// <summary>
        /// Maps each of the five field names to whether the first record's layout has that field;
        /// CacheTransactionFields fills it once and SetValueToVar reads it for every record.
        /// </summary>
        private readonly Dictionary<string, Boolean> _fieldCache = new Dictionary<string, Boolean>();

        #endregion Members

        #region ISage200 Members

        void ISage200Import.Initialise(String transformId, TransactionIterator iterator, eERPUpdateOperation updateOperation, eTransformErrorAction errorAction, Sage200APIWrapper wrapper)
        {
            _transformId = transformId;
            _iterator = iterator;
            _errAction = errorAction;
            _updateOp = updateOperation;
            _sageWrap = wrapper;
        }

        bool ISage200Import.IsPrintJob { get { return true; } }

        void ISage200Import.CreateTransactions()
        {
            if (!_iterator.EOF)
            {
                _iterator.MoveFirst();
                Transaction firstTransaction = _iterator.Item();
                string firstTransactionId = firstTransaction.TransactionId;

                // Must run before the loop, because SetValueToVar reads _fieldCache for every
                // record.
                CacheTransactionFields(firstTransaction);

                if (firstTransactionId != SAGE200_SOP_PRINT)
                {
                    throw new Exception(String.Format(Sage200Rsrc.INVALID_ENTRY_TRAN_ID, firstTransactionId, SAGE200_SOP_PRINT));
                }
            }

            int recordsProcessed = 0;
            while (_iterator.Read())
            {
                var transaction = _iterator.Item();
                _sageWrap.AuditController.OnProcess(_transformId, transaction);

                CreateEntry(transaction);

                recordsProcessed++;
                MemoryManager.UpdateReleaseMemory(ref recordsProcessed);
            }
        }

        /// <summary>
        /// Left empty because each acknowledgement is printed while its record is processed,
        /// leaving nothing to post.
        /// </summary>
        void ISage200Import.Post()
        {
        }

        #endregion ISage200 Members

        #region Private Methods

        private void CreateEntry(Transaction transaction)
        {
            // These defaults apply to any field the layout lacks or the record leaves unset: no
            // printing, no printer, no export path and the default layout.
            var orderReturnNo = String.Empty;
            var printOrderAcknowledgement = false;
            var printerName = String.Empty;
            var printFileName = String.Empty;
            var acknowledgeLayout = String.Empty;

            try
            {
                SetValueToVar(FIELD_ORDER_RETURN_NO, ref orderReturnNo, transaction);
                // An order number is required; a record without one fails and is logged.
                if (String.IsNullOrEmpty(orderReturnNo))
                {
                    throw new Sage200ImportException(Sage200Rsrc.SOP_PRINT_ORD_ACK_NO_DOCUMENT);
                }
                
                SetValueToVar(FIELD_PRINT_ORD_ACK, ref printOrderAcknowledgement, transaction);
                SetValueToVar(FIELD_PRINTER_NAME, ref printerName, transaction);
                SetValueToVar(FIELD_EXPORT_ORD_ACK, ref printFileName, transaction);
                SetValueToVar(FIELD_ORD_ACK_LAYOUT, ref acknowledgeLayout, transaction);
                PrintOrderAcknowledgement(orderReturnNo, printOrderAcknowledgement, printFileName, acknowledgeLayout, printerName);
                // Audited as an insert once the print call returns, even when no acknowledgement
                // was found for the order.
                _sageWrap.AuditController.OnInsert(_transformId, transaction);
            }
            catch (Exception exception)
            {
                _sageWrap.LogError(transaction, exception, Sage200Rsrc.SOP_PRINT_ORD_ACK_ERR);
                // Under other error actions the error is logged and processing continues with the
                // next record.
                switch (_errAction)
                {
                    case eTransformErrorAction.eTransformErrorActionAbort:
                        throw;
                }
            }
        }

        public void PrintOrderAcknowledgement(string orderReturnNo, bool printOrderAcknowledgement, string printFileName, string orderAcknowledgementLayout, string printerName)
        {
            var coordinator = new SOPPrintOrderAckCoordinator();
            var ordAckCriteria = new Dictionary<string, object>();

            coordinator.ClearCriteria();
            coordinator.SingleOrderNumber = orderReturnNo;

            // The from and to criteria hold the same order number, so the report covers that order
            // only.
            ordAckCriteria.Add("OrderNo_FROM", orderReturnNo);
            ordAckCriteria.Add("OrderNo_TO", orderReturnNo);
            coordinator.PopulateOrderAcks();
            
            // When the coordinator finds no acknowledgement for the order, no report runs and no
            // status is updated.
            if (coordinator.OrderAckItems.Count > 0)
            {
                // An empty layout falls back to the single-order layout in a relative Layouts
                // folder.
                var layoutFile = string.IsNullOrEmpty(orderAcknowledgementLayout)
                    ? $@"Layouts\{SOP_DEFAULT_ORD_ACK_LAYOUT}.layout"
                    : orderAcknowledgementLayout;

                ReportQueueManager.RunReport(new ReportRequest {
                    ReportFileName = layoutFile,
                    Criteria = ordAckCriteria, 
                    ExportFilePath = printFileName,
                    Print = printOrderAcknowledgement,
                    PrinterName = printerName
                } );

                // The print status is updated only after RunReport returns, so an exception from
                // the report leaves the status unchanged.
                coordinator.UpdatePrintStatus();

            }
        }

        /// <summary>
        /// Overwrites the variable only when the layout has the field and this record sets it, so
        /// unset fields keep the caller's default. The dictionary indexer throws for a name that
        /// was not cached, so fieldName must be one of the five names listed in
        /// CacheTransactionFields.
        /// </summary>
        private void SetValueToVar<T>(string fieldName, ref T fieldValue, Transaction transaction)
        {
            if (_fieldCache[fieldName] && transaction.IsFieldSet(fieldName))
            {
                fieldValue = transaction.GetValue<T>(fieldName);
            }
        }

        private void CacheTransactionFields(Transaction transaction)
        {
            var transactionFields = new List<String>
            {
                FIELD_ORDER_RETURN_NO,
                FIELD_PRINT_ORD_ACK,
                FIELD_PRINTER_NAME,
                FIELD_EXPORT_ORD_ACK,
                FIELD_ORD_ACK_LAYOUT
            };

            // Uses Add, so a second call on the same instance would throw on the duplicate keys;
            // it runs once per CreateTransactions.
            transactionFields.ForEach(i =>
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

        #endregion Private Methods

        #region IDisposable Members

        ~SOPPrintOrderAcknowledgment()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes the wrapper passed to Initialise; the finalizer passes false and releases
        /// nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                DisposeObj(_sageWrap);
            }
        }

        #endregion IDisposable Members
    }
}
