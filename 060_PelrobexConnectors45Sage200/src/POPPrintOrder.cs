/*
 * Reads a batch of transactions, each naming a purchase order, and prints or exports that order
 * through the Sage 200 report queue before flagging it as printed. Initialise must run first to
 * supply the transform id, iterator, error action and wrapper. CreateTransactions then checks the
 * first entry's id and walks the iterator. For each transaction it records an audit event and
 * calls CreateEntry, which reads the fields and calls PrintOrder. PrintOrder looks the order up
 * and queues the report, then MarkOrderAsPrinted saves its print status. Post does nothing, and
 * Dispose disposes the wrapper passed to Initialise.
 */
using System;
using System.Collections.Generic;
using Sage.Reporting.Model;
using Sage.Reporting.Engine.Integration;
using Sage.Reporting.Model.Enums;
using Sage.Accounting.POP;
using Sage.Utils.Diagnostics;
using Pelrobex.Data.Model;
using Pelrobex.Resources;
using Pelrobex.Connectors.Sage200;
namespace Pelrobex.Connectors45.Sage200
{
    /// <summary>
    /// Implements the import contract as a print job, producing no ledger postings.
    /// </summary>
    internal class POPPrintOrder : ISage200Import, IDisposable
    {

        #region Constants

        /// <summary>
        /// Transaction id that the first transaction of a batch must carry.
        /// </summary>
        private const string SAGE200_POP_PRINT = "POPPrintOrder";
        /// <summary>
        /// Layout name used when a transaction gives no layout; PrintOrder formats it into a
        /// relative path under Layouts.
        /// </summary>
        private const string POP_DEFAULT_ORDER_LAYOUT = "POP Purchase Order (Single)";

        #endregion

        #region Fields


        /// <summary>
        /// Field names read from each transaction; only OrderReturnNo must be present, the others
        /// fall back to defaults.
        /// </summary>
        private const string FIELD_ORD_ACK_LAYOUT = "OrderLayout";
        private const string FIELD_ORDER_RETURN_NO = "OrderReturnNo";
        private const string FIELD_PRINT_ORDER = "PrintOrder";
        private const string FIELD_PRINTER_NAME = "PrinterName";
        private const string FIELD_EXPORT_ORD_ACK = "ExportOrder";

        /// <summary>
        /// Read in CreateEntry to decide whether one failed entry stops the whole run.
        /// </summary>
        private Pelrobex.Resources.eTransformErrorAction _errAction;
        private Pelrobex.Data.Transform.InteropThunk.TransactionIterator _iterator = null;
        private Sage200APIWrapper _sageWrap = null;
        private string _transformId;

        #endregion
        #region Properties
        /// <summary>
        /// Always true, since the property has only a getter and an initializer.
        /// </summary>
        public bool IsPrintJob { get; } = true;
        #endregion
        #region Public Functions

        /// <summary>
        /// Only stores its arguments, and updateOperation is not kept. It must be called before
        /// CreateTransactions, which dereferences _iterator and _sageWrap.
        /// </summary>
        public void Initialise(string transformId, Pelrobex.Data.Transform.InteropThunk.TransactionIterator iterator, eERPUpdateOperation updateOperation, Pelrobex.Resources.eTransformErrorAction errorAction, Sage200APIWrapper wrapper)
        {
            this._transformId = transformId;
            this._iterator = iterator;
            this._errAction = errorAction;
            this._sageWrap = wrapper;
        }

        public void CreateTransactions()
        {
            int batchCount;

            //Check the type of entry in the first transaction
            if(!_iterator.EOF)
            {
                //Move to first item
                _iterator.MoveFirst();

                var tx = _iterator.Item;

                string entryId = tx.TransactionId();
                // Only the first transaction is checked; later transactions in the batch are not
                // compared against this id.
                if (entryId != SAGE200_POP_PRINT)
                {
                    throw new Exception(string.Format(Sage200Rsrc.INVALID_ENTRY_TRAN_ID, entryId, SAGE200_POP_PRINT));
                }
            }

            // Passed by reference to MemoryManager on each pass, so that call can read and change
            // the count.
            batchCount = 0;
            //process each transaction
            while (_iterator.Read())
            {

                var tx = _iterator.Item;
                //Record the current transaction being processed
                string transformId = _transformId;
                // Copies are made because OnProcess takes its arguments by ref, which leaves
                // _transformId and tx unchanged by the call.
                var auditTx = tx;
                _sageWrap.AuditController.OnProcess(ref transformId, ref auditTx);

                CreateEntry(tx);

                batchCount++;
                MemoryManager.UpdateReleaseMemory(ref batchCount);//Advise that we can do a garbage collection
            }
        }

        /// <summary>
        /// Posts the transaction.
        /// </summary>
        public void Post()
        {

        }

        #endregion
        #region Private Functions

        /// <summary>
        /// Prints the purchase order named in the transaction
        /// </summary>
        /// <param name="transaction">Data for a single transaction</param>
        private void CreateEntry(Pelrobex.Data.Transform.InteropThunk.Transaction transaction)
        {
            // These defaults survive whenever a field is missing or unset, because SetValueToVar
            // leaves the variable untouched. For example, with no PrintOrder field printOrder
            // stays false.
            string orderReturnNo = string.Empty;
            bool printOrder = false;
            string printerName = string.Empty;
            string printFileName = string.Empty;
            string orderLayout = string.Empty;

            try
            {
                SetValueToVar<string>(FIELD_ORDER_RETURN_NO, ref orderReturnNo, transaction);
                // Raised inside the try, so a missing order number is logged and handled by the
                // error action like any other failure.
                if (string.IsNullOrEmpty(orderReturnNo))
                {
                    throw new Sage200ImportException(Sage200Rsrc.SOP_PRINT_ORD_ACK_NO_DOCUMENT);
                }
                SetValueToVar<bool>(FIELD_PRINT_ORDER, ref printOrder, transaction);
                SetValueToVar<string>(FIELD_PRINTER_NAME, ref printerName, transaction);
                SetValueToVar<string>(FIELD_EXPORT_ORD_ACK, ref printFileName, transaction);
                SetValueToVar<string>(FIELD_ORD_ACK_LAYOUT, ref orderLayout, transaction);
                PrintOrder(orderReturnNo, printOrder, printFileName, orderLayout, printerName);
                // The insert is audited only after PrintOrder returns without throwing.
                string transformId = _transformId;
                var auditTx = transaction;
                _sageWrap.AuditController.OnInsert(ref transformId, ref auditTx);
            }
            catch (Exception ex)
            {

                // Logged under every error action, before the switch decides whether to rethrow.
                _sageWrap.LogError(transaction, ex, Sage200Rsrc.SOP_PRINT_ORD_ACK_ERR);

                // Only Abort rethrows. Any other action logs the failure and lets the
                // loop go on with the next transaction.
                switch (_errAction)
                {
                    case eTransformErrorAction.eTransformErrorActionAbort:
                        // A bare throw keeps the original exception and stack trace for the caller
                        // of CreateTransactions.
                        throw;
                    default:
                        break;
                }

            }
        }


        /// <summary>
        /// Builds a coordinator for exactly one order number. The criteria are set before
        /// ApplyOrdersListFilters and Populate, so the filters reflect that single number.
        /// </summary>
        public void PrintOrder(string orderReturnNo, bool printOrder, string printFileName, string orderLayout, string printerName)
        {
            POPPrintOrderCoordinator orderCoordinator = new POPPrintOrderCoordinator();
            orderCoordinator.ClearCriteria();
            orderCoordinator.SelectSingleOrderReturn = true;

            orderCoordinator.SingleOrderReturnNo = orderReturnNo;
            orderCoordinator.ApplyOrdersListFilters();
            orderCoordinator.Populate();

            if (orderCoordinator.OrderReturnItems.Count > 0)
            {
                // An empty layout gives "Layouts\POP Purchase Order (Single).layout"; any other
                // value is passed to the report as given.
                var layoutPath = string.IsNullOrEmpty(orderLayout) ? string.Format("Layouts\\{0}.layout", POP_DEFAULT_ORDER_LAYOUT) : orderLayout;
                // Setting OrderNo_FROM and OrderNo_TO to the same number limits the report to that
                // one order. An empty export path or printer name is passed through unchanged.
                ReportQueueManager.RunReport(new ReportRequest
                {
                    ReportFileName = layoutPath,
                    Criteria = new Dictionary<string, object>
                    {
                        {
                            "OrderNo_FROM",
                            (object) orderReturnNo
                        },
                        {
                            "OrderNo_TO",
                            (object) orderReturnNo
                        }
                    },

                    ExportFilePath = printFileName,
                    Print = printOrder,
                    PrinterName = printerName,
                    AuditController = _sageWrap.AuditController,
                    TransformId = _transformId
                });
            }
            else
            {
                // No order matched the number, so nothing is printed and the order is not marked.
                throw new Sage200ImportException(Sage200Rsrc.SOP_PRINT_ORD_ACK_NO_DOCUMENT);
            }

            // Update print settings
            MarkOrderAsPrinted(orderCoordinator);

        }

        /// <summary>
        /// Marks the order as printed.
        /// </summary>
        /// <param name="coordinator">The single order coordinator.</param>
        private static void MarkOrderAsPrinted(POPPrintOrderCoordinator coordinator)
        {
            // Filtering on DocumentNo equal to the single order number restricts the rows that are
            // selected below.
            POPPrintOrderReturnItems printOrderItems = coordinator.PrintOrderReturnItems;
            printOrderItems.Query.Filters.Add(new Sage.ObjectStore.Filter("DocumentNo", coordinator.SingleOrderReturnNo));
            printOrderItems.Find();
            foreach (POPPrintOrderItem printOrderItem in printOrderItems)
            {
                // Only the selected rows are written when UpdatePrintStatus saves the print
                // status.
                printOrderItem.IsSelected = true;
            }

            // Save to database
            coordinator.UpdatePrintStatus();
        }

        /// <summary>
        /// Assigns fieldValue only when the field both exists and is set. Otherwise the caller's
        /// existing value is kept.
        /// </summary>
        private void SetValueToVar<T>(string fieldName, ref T fieldValue, Pelrobex.Data.Transform.InteropThunk.Transaction transaction)
        {

            // The field name is passed by ref because the transaction methods take it that way.
            if (transaction.HasField(ref fieldName) && transaction.IsFieldSet(ref fieldName))
            {
                fieldValue = Pelrobex.Data.Transform.InteropThunk.TransactionThunkerExtensions.GetFieldValues<T>(transaction, fieldName);
            }
        }

        #endregion

        #region Dispose Pattern
        /// <summary>
        /// Skips a null reference, so disposing works even if Initialise was never called.
        /// </summary>
        private void DisposeObj(IDisposable obj)
        {
            if (obj != null)
            {
                obj.Dispose();
            }

        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Disposes the wrapper received in Initialise, so the caller should not use that
                // wrapper after this object is disposed.
                DisposeObj(this._sageWrap);
            }
        }
        #endregion
    }
}
