/*
 * Prints or exports one purchase order or return per imported record and then updates the order's
 * print status. CreateTransactions checks the first record's transaction id and records which
 * optional fields that record carries. It then reads each record in turn and passes it to
 * CreateEntry. CreateEntry reads the values through SetValueToVar and calls PrintOrder. Field
 * presence is taken from the first record only and reused for every later record, so
 * CacheTransactionFields must run before any SetValueToVar call. Errors are logged for each
 * record, and only the abort action stops the run.
 */
namespace Pelrobex.Connectors.Sage200
{
    using System;
    using System.Collections.Generic;
    using Pelrobex.Data.Transform;
    using Pelrobex.Logging;
    using Pelrobex.Resources;
    using Sage.Accounting.POP;
    using Sage.ObjectStore;

    internal class POPPrintOrder : ISage200Import, IDisposable
    {
        //constants
        private const string SAGE200_POP_PRINT        = "POPPrintOrder";
        /// <summary>
        /// Used when OrderLayout is empty, giving the path "Layouts\POP Purchase Order
        /// (Single).layout".
        /// </summary>
        private const string POP_DEFAULT_ORDER_LAYOUT = "POP Purchase Order (Single)";

        // Transaction fields
        private const string FIELD_ORD_ACK_LAYOUT   = "OrderLayout";
        private const string FIELD_ORDER_RETURN_NO  = "OrderReturnNo";
        private const string FIELD_PRINT_ORDER      = "PrintOrder";
        private const string FIELD_PRINTER_NAME     = "PrinterName";
        private const string FIELD_EXPORT_ORD_ACK   = "ExportOrder";

        //fields
        private eTransformErrorAction _errAction;
        private TransactionIterator _iterator;
        private Sage200APIWrapper _sageWrap;
        private string _transformId;
        private eERPUpdateOperation _updateOp;
        /// <summary>
        /// Maps each field name to whether the first record carries that field. SetValueToVar
        /// indexes it directly, so a name that was never added would throw KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<string, bool> _fieldCache = new Dictionary<string, bool>();

        #region ISage200Import Members

        public void Initialise(string transformId, TransactionIterator iterator, eERPUpdateOperation updateOperation, eTransformErrorAction errorAction, Sage200APIWrapper wrapper)
        {
            _transformId = transformId;
            _iterator    = iterator;
            _errAction   = errorAction;
            _updateOp    = updateOperation;
            _sageWrap    = wrapper;
        }

        public bool IsPrintJob
        {
            get {return true;}
        }

        public void CreateTransactions()
        {
            if(!_iterator.EOF)
            {
                // Only this first item is checked for its transaction id and used to fill the
                // field cache; later records are treated as having the same fields.
                _iterator.MoveFirst();
                var firstTran                  = _iterator.Item();
                var tranId                     = firstTran.TransactionId;
                CacheTransactionFields(firstTran);
                if(tranId != SAGE200_POP_PRINT)
                {
                    throw new Exception(string.Format(Sage200Rsrc.INVALID_ENTRY_TRAN_ID, tranId, SAGE200_POP_PRINT));
                }
            }
            // Passed by reference so MemoryManager.UpdateReleaseMemory can read and change the
            // count.
            var i = 0;
            while(_iterator.Read())
            {
                var transaction = _iterator.Item();
                _sageWrap.AuditController.OnProcess(_transformId, transaction);
                CreateEntry(transaction);
                i++;
                MemoryManager.UpdateReleaseMemory(ref i);
            }
        }

        public void Post()
        {
        }
        #endregion

        private void CreateEntry(Transaction transaction)
        {
            // These defaults stand when a field is absent or unset: no printing and an empty
            // printer, export path and layout.
            var orderReturnNo = string.Empty;
            var printOrder    = false;
            var printerName   = string.Empty;
            var exportFile    = string.Empty;
            var orderLayout   = string.Empty;

            try
            {
                // get transaction Fields
                SetValueToVar(FIELD_ORDER_RETURN_NO, ref orderReturnNo, transaction);
                // The order number is the only mandatory value; an empty or missing one rejects
                // the record before anything is printed.
                if(string.IsNullOrEmpty(orderReturnNo))
                {
                    throw new Sage200ImportException(Sage200Rsrc.SOP_PRINT_ORD_ACK_NO_DOCUMENT);
                }
                SetValueToVar(FIELD_PRINT_ORDER , ref printOrder , transaction);
                SetValueToVar(FIELD_PRINTER_NAME, ref printerName, transaction);
                SetValueToVar(FIELD_EXPORT_ORD_ACK, ref exportFile, transaction);
                SetValueToVar(FIELD_ORD_ACK_LAYOUT, ref orderLayout, transaction);

                // Print Order Acknowledgement
                PrintOrder(orderReturnNo, printOrder, exportFile, orderLayout, printerName);
                _sageWrap.AuditController.OnInsert(_transformId, transaction);
            }
            catch(Exception ex)
            {
                _sageWrap.LogError(transaction, ex, Sage200Rsrc.SOP_PRINT_ORD_ACK_ERR);
                // Abort rethrows and ends the loop in CreateTransactions. Continue and
                // RejectRecord swallow the error so the next record is processed, and any other
                // action falls through the same way.
                switch(_errAction)
                {
                    case eTransformErrorAction.eTransformErrorActionAbort:
                        throw;
                    case eTransformErrorAction.eTransformErrorActionContinue:
                    case eTransformErrorAction.eTransformErrorActionRejectRecord:
                        // Do nothing but handled by LogError
                        break;
                }
            }
        }

        /// <summary>
        /// Narrows the coordinator to the single order number and populates it. If a match is found
        /// it runs the report and marks the order printed; otherwise it throws.
        /// </summary>
        public void PrintOrder(string orderReturnNo, bool printOrder, string printFileName, string orderLayout, string printerName)
        {
            var orderCoordinator    = new POPPrintOrderCoordinator();
            var criteriaTable = new Dictionary<string, object>();

            orderCoordinator.ClearCriteria();
            orderCoordinator.SelectSingleOrderReturn = true;
            orderCoordinator.SingleOrderReturnNo     = orderReturnNo;
            orderCoordinator.ApplyOrdersListFilters();

            // The from and to bounds are equal, so the report covers one order; for example,
            // "PO123" gives OrderNo_FROM=PO123 and OrderNo_TO=PO123.
            criteriaTable.Add( "OrderNo_FROM", orderReturnNo );
            criteriaTable.Add( "OrderNo_TO",   orderReturnNo );

            orderCoordinator.Populate();

            // An order number that matches no order is reported as an error.
            if( orderCoordinator.OrderReturnItems.Count > 0 )
            {
                // new reporting framework
                var layoutToUse = string.IsNullOrEmpty(orderLayout) ? $"Layouts\\{POP_DEFAULT_ORDER_LAYOUT}.layout" : orderLayout;
                // An empty ExportFilePath or a false Print come straight from the record's
                // defaults when those fields are missing.
                ReportQueueManager.RunReport(new ReportRequest
                                              {
                                                  ReportFileName = layoutToUse,
                                                  Criteria       = criteriaTable,
                                                  ExportFilePath = printFileName,
                                                  Print          = printOrder,
                                                  PrinterName    = printerName
                                              });

                // Reached only when RunReport returns without throwing, so a failed report leaves
                // the print status unchanged.
                orderCoordinator.UpdatePrintStatus();
            }
            else
            {
                throw new Sage200ImportException(Sage200Rsrc.SOP_PRINT_ORD_ACK_NO_DOCUMENT);
            }
        }

        /// <summary>
        /// Writes to fieldValue only when the field exists in the cache and is set on this record,
        /// so the caller's default otherwise survives.
        /// </summary>
        private void SetValueToVar<T>(string fieldName, ref T fieldValue, Transaction transaction) 
        {
	        if (_fieldCache[fieldName])
		    {
			    if( transaction.IsFieldSet(fieldName) )
                {
				    fieldValue = transaction.GetValue<T>(fieldName);
                }
		    }
        }

        private void CacheTransactionFields(Transaction transaction)
        {
// Dictionary.Add throws on a duplicate key, so a second CreateTransactions call on the same
// instance would fail here.
_fieldCache.Add( FIELD_ORDER_RETURN_NO , transaction.HasField( FIELD_ORDER_RETURN_NO  ) );
_fieldCache.Add( FIELD_PRINT_ORDER     , transaction.HasField( FIELD_PRINT_ORDER      ) );
_fieldCache.Add( FIELD_PRINTER_NAME    , transaction.HasField( FIELD_PRINTER_NAME     ) );
_fieldCache.Add( FIELD_EXPORT_ORD_ACK  , transaction.HasField( FIELD_EXPORT_ORD_ACK ) );
_fieldCache.Add( FIELD_ORD_ACK_LAYOUT  , transaction.HasField( FIELD_ORD_ACK_LAYOUT ) );
        }

        #region IDisposable Members

        private void DisposeObj(IDisposable obj)
        {
            if (obj != null) 
            {
                obj.Dispose();
                obj = null;
            }
        }

        ~POPPrintOrder()
        {
            Dispose(false);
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
				// The wrapper given to Initialise is disposed by this object when Dispose is
				// called, but not on the finalizer path.
				DisposeObj(_sageWrap);
			}
		}
		#endregion
    }
}
