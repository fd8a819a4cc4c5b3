/*
 * Prints or exports Sage 200 sales order acknowledgements, one per incoming record.
 * CreateTransactions validates the first record's transaction ID and caches which of the five
 * known fields its layout has, then sends each record through CreateEntry. CreateEntry requires an
 * order number, reads the optional print, printer, export and layout fields through SetValueToVar,
 * and calls PrintOrderAcknowledgement. That method loads acknowledgements for the single order,
 * queues the report and then updates the print status, but only when the coordinator found items.
 * A failing record is logged, and the run stops only under the abort action.
 */
using System;
using System.Collections.Generic;
using Pelrobex.Data.Transform.InteropThunk;
using Pelrobex.Resources;
using Sage.Accounting.SOP;
using Sage.Accounting.Sales;

using TransactionIterator = Pelrobex.Data.Transform.InteropThunk.TransactionIterator;

namespace Pelrobex.Connectors45.Sage200
{
    internal class SOPPrintOrderAcknowledgment : ISage200Import, IDisposable
    {
        /// <summary>
        /// Transaction ID expected on the first record; a mismatch throws before the loop, so no
        /// acknowledgement is printed.
        /// </summary>
        private const string SAGE200_SOP_PRINT = "SOPPrintOrderAcknowledgment";
        /// <summary>
        /// Used when OrderAcknowledgementLayout is empty, wrapped as Layouts\SOP Order
        /// Acknowledgement (Single).layout.
        /// </summary>
        private const string SOP_DEFAULT_ORD_ACK_LAYOUT = "SOP Order Acknowledgement (Single)";

        private const string FIELD_ORD_ACK_LAYOUT = "OrderAcknowledgementLayout";
        private const string FIELD_ORDER_RETURN_NO = "OrderReturnNo";
        private const string FIELD_PRINT_ORD_ACK = "PrintOrderAcknowledgement";
        private const string FIELD_PRINTER_NAME = "PrinterName";
        private const string FIELD_EXPORT_ORD_ACK = "ExportOrderAcknowledgement";

        /// <summary>
        /// Field name to presence flag, taken from the first record only and reused for every later
        /// record.
        /// </summary>
        private readonly Dictionary<string, bool> _fieldCache = new Dictionary<string, bool>();

        private eTransformErrorAction _errAction;
        private TransactionIterator _iterator;
        private Sage200APIWrapper _sageWrap;
        private string _transformId;
        private eERPUpdateOperation _updateOp;

        #region ISage200Import Members
        /// <summary>
        /// Stores the settings that CreateTransactions and CreateEntry read; nothing is validated
        /// here.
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

                // Filling happens before the ID test; Dictionary.Add throws on a repeated key, so
                // this runs once per instance.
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
                // Each record is audited as processed before its entry is attempted, even if it
                // later fails.
                _sageWrap.AuditController.OnProcess(ref _transformId, ref lTransaction);
                CreateEntry(lTransaction);

                lCounter++;
                // The counter goes by reference, so after the call it holds whatever the memory
                // manager leaves.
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
            bool printOrderAcknowledgement = false;
            string printerName = string.Empty;
            string exportOrderAcknowledgement = string.Empty;
            string orderAcknowledgementLayout = string.Empty;

            try
            {
                SetValueToVar<string>(FIELD_ORDER_RETURN_NO, ref orderReturnNo, transaction);
                // Unlike the despatch note import, only the order number identifies the document;
                // an empty or unset one is routed to the catch as a failure for this record.
                if (string.IsNullOrEmpty(orderReturnNo))
                {
                    throw new Sage200ImportException(Sage200Rsrc.SOP_PRINT_ORD_ACK_NO_DOCUMENT);
                }

                SetValueToVar<bool>(FIELD_PRINT_ORD_ACK, ref printOrderAcknowledgement, transaction);
                SetValueToVar<string>(FIELD_PRINTER_NAME, ref printerName, transaction);
                SetValueToVar<string>(FIELD_EXPORT_ORD_ACK, ref exportOrderAcknowledgement, transaction);
                SetValueToVar<string>(FIELD_ORD_ACK_LAYOUT, ref orderAcknowledgementLayout, transaction);

                PrintOrderAcknowledgement(orderReturnNo , printOrderAcknowledgement, exportOrderAcknowledgement, orderAcknowledgementLayout, printerName);
                // Only a record whose print call returned normally is audited as inserted.
                _sageWrap.AuditController.OnInsert(ref _transformId, ref transaction);
            }
            catch (Exception ex)
            {
                // The failure is logged before the action is checked, and since the switch has no
                // default any other action value also goes on.
                _sageWrap.LogError(transaction, ex, Sage200Rsrc.SOP_PRINT_ORD_ACK_ERR);

                // Abort rethrows after logging. RejectRecord and Continue go on with the next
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
        /// Sets SingleOrderNumber on the coordinator and OrderNo_FROM/_TO in the report criteria to
        /// the same value, so both select one order: "SO100" gives OrderNo_FROM = OrderNo_TO =
        /// "SO100". printFileName is the ExportOrderAcknowledgement value used as the export path.
        /// </summary>
        public void PrintOrderAcknowledgement(string orderReturnNo ,bool printOrderAcknowledgement, string printFileName, string orderAcknowledgementLayout, string printerName)
        {
            string problemMemo = string.Empty;
            var coordinator      = new SOPPrintOrderAckCoordinator();
            var dicCriteria = new Dictionary<string, object>();

            coordinator.ClearCriteria();

            coordinator.SingleOrderNumber = orderReturnNo;
            dicCriteria.Add("OrderNo_FROM", orderReturnNo);
            dicCriteria.Add("OrderNo_TO", orderReturnNo);
    
            // Fills OrderAckItems; when nothing matches, no report runs and the print status is
            // left unchanged.
            coordinator.PopulateOrderAcks();

            if (coordinator.OrderAckItems.Count > 0)
            {
                // An empty layout falls back to Layouts\SOP Order Acknowledgement (Single).layout;
                // any given value is passed through unchanged.
                string reportFileName = string.IsNullOrEmpty(orderAcknowledgementLayout) ? $"Layouts\\{SOP_DEFAULT_ORD_ACK_LAYOUT}.layout" : orderAcknowledgementLayout;
                ReportQueueManager.RunReport(new ReportRequest()
                {
                    ReportFileName = reportFileName,
                    Criteria = dicCriteria,
                    ExportFilePath = printFileName,
                    Print = printOrderAcknowledgement,
                    PrinterName = printerName,
                    AuditController = _sageWrap.AuditController,
                    TransformId = _transformId
                });

                // Runs after RunReport returns and only when items were found; if RunReport
                // throws, the status update is skipped.
                coordinator.UpdatePrintStatus();
            }
        }

        /// <summary>
        /// Leaves the caller's default untouched unless the layout has the field and the record
        /// sets it, so a missing PrintOrderAcknowledgement stays false.
        /// </summary>
        private void SetValueToVar<T>(string fieldName, ref T fieldValue, Transaction transaction)
        {
            if (_fieldCache[fieldName] && transaction.IsFieldSet(ref fieldName))
            {
                fieldValue = transaction.GetFieldValues<T>(fieldName);
            }
        }

        /// <summary>
        /// Records, for each of the five names, whether the first record's layout contains it.
        /// </summary>
        private void CacheTransactionFields(Transaction transaction)
        {
            List<string> memberNames = new List<string> {
                FIELD_ORDER_RETURN_NO,
                FIELD_PRINT_ORD_ACK,
                FIELD_PRINTER_NAME,
                FIELD_EXPORT_ORD_ACK,
                FIELD_ORD_ACK_LAYOUT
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
        /// With disposing true the wrapper from Initialise is disposed too, so this object owns it
        /// from then on; the finaliser path passes false and releases nothing.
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
