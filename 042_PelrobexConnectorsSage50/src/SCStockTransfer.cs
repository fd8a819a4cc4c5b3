/*
 * Imports stock transfer transactions into Sage 50, where only the movement-in and movement-out
 * types are handled and every other known type is rejected. A movement in treats the product as an
 * assembly. GetRequiredStock scales its component list by the quantity, and CheckStockAvailability
 * verifies each component before anything is posted. Each component is then posted as a movement
 * out, and their summed cost becomes the cost price of the final movement in. Initialise must run
 * before CreateTransactions. Errors are logged per transaction and only rethrown under Abort, and
 * Dispose also disposes the wrapper given to Initialise.
 */
using System;
using System.Collections.Generic;

using Pelrobex.Utils;
using Pelrobex.Resources;
using Pelrobex.Log;
using Pelrobex.Data.Transform;

using sage50 = interop.sage50;

namespace Pelrobex.Connectors.Sage50
{
    internal class SCStockTransfer : ISage50Import, IDisposable
    {
        /// <summary>
        /// TransactionId the first transaction must carry, or CreateTransactions refuses the whole
        /// batch.
        /// </summary>
        private const string SAGE50_SC_TRANSFER = "SCStockTransfer";

        /// <summary>
        /// These names are used both to read values from the incoming Transaction and to set the
        /// matching fields on Sage records.
        /// </summary>
        private const string STOCK_CODE = "STOCK_CODE";
        private const string DETAILS = "DETAILS";
        private const string DATE = "DATE";
        private const string REFERENCE = "REFERENCE";
        private const string QUANTITY = "QUANTITY";
        private const string TYPE = "TYPE";

        private sage50.WorkSpace _application = null;
        private eTransformErrorAction _errAction;
        private TransactionIterator _iterator;
        private Sage50APIWrapper _sageWrap;
        private string _transformId;
        private eERPUpdateOperation _updateOp;
        /// <summary>
        /// Product code of the transaction being processed; MoveStockOut writes it into DETAILS, so
        /// component movements carry the assembly's code.
        /// </summary>
        private string _stockCode;

        #region ISage50Importer
        /// <summary>
        /// Must be called before CreateTransactions; the workspace taken from the wrapper is what
        /// MoveStockIn and MoveStockOut use to create StockPost objects.
        /// </summary>
        public void Initialise(string transformId, TransactionIterator iterator, eERPUpdateOperation updateOperation, eTransformErrorAction errorAction, Sage50APIWrapper wrapper)
        {
            _transformId = transformId;
            _iterator = iterator;
            _errAction = errorAction;
            _updateOp = updateOperation;
            _sageWrap = wrapper;
            _application = wrapper.Application;
        }

        public void CreateTransactions()
        {
            // Only the first transaction's ID is validated; later transactions in the batch are
            // not checked against SAGE50_SC_TRANSFER.
            if (!_iterator.EOF)
            {
                _iterator.MoveFirst();
                string imp_id = _iterator.Item().TransactionId;

                if (imp_id != SAGE50_SC_TRANSFER)
                {
                    // Iterator does not move to validate the current node to see the type
                    throw new Exception(
                        string.Format(
                            Sage50Rsrc.INVALID_ENTRY_TRAN_ID,
                            imp_id,
                            SAGE50_SC_TRANSFER));
                }
            }

            while (_iterator.Read())
            {
                Transaction trn = _iterator.Item();
                // The audit call comes before CreateEntry, so a transaction is audited as
                // processed even when its entry then fails and is only logged.
                _sageWrap.AuditController.OnProcess(_transformId, trn);

                CreateEntry(trn);
            }
        }

        /// <summary>
        /// Does nothing, because each posting is already written by StockPost.Update inside
        /// MoveStockIn and MoveStockOut.
        /// </summary>
        public void Post()
        {

        }
        #endregion

        /// <summary>
        /// Create a stock transfer entry.
        /// </summary>
        /// <remarks>
        /// Assumes iterator has moved to the appropriate transaction.
        /// </remarks>
        private void CreateEntry(Transaction trn)
        {
            try
            {
                _stockCode = trn.GetValue<string>(STOCK_CODE);
                sage50.StockRecord stockRecord = _sageWrap.GetStockCodeByRef(_stockCode);
                // A null result means no stock record has this code, which is reported as an
                // invalid product code.
                if(stockRecord == null)
                {
                    throw new Sage50ImportException(string.Format(Sage50Rsrc.SC_INVALID_PRODUCT_CODE, _stockCode));
                }

                // TYPE is read as an Int32 and cast. A value matching none of the cases below
                // falls through the switch with no posting and no error.
                sage50.StockTransType transType = (sage50.StockTransType)trn.GetValue<Int32>(TYPE);

                // These types are not suppported
                switch (transType)
                {
                    case sage50.StockTransType.sdoAI:
                        throw new InvalidOperationException(string.Format(Sage50Rsrc.UNSUPPORTED_TRANSFER_TYPE, "Adjustment In"));
                    case sage50.StockTransType.sdoAO:
                        throw new InvalidOperationException(string.Format(Sage50Rsrc.UNSUPPORTED_TRANSFER_TYPE, "Adjustment Out"));
                    case sage50.StockTransType.sdoDI:
                        throw new InvalidOperationException(string.Format(Sage50Rsrc.UNSUPPORTED_TRANSFER_TYPE, "Damages In"));
                    case sage50.StockTransType.sdoDO:
                        throw new InvalidOperationException(string.Format(Sage50Rsrc.UNSUPPORTED_TRANSFER_TYPE, "Damages Out"));
                    case sage50.StockTransType.sdoGI:
                        throw new InvalidOperationException(string.Format(Sage50Rsrc.UNSUPPORTED_TRANSFER_TYPE,  "Goods In"));
                    case sage50.StockTransType.sdoGO:
                        throw new InvalidOperationException(string.Format(Sage50Rsrc.UNSUPPORTED_TRANSFER_TYPE,  "Goods Out"));
                    case sage50.StockTransType.sdoGR:
                        throw new InvalidOperationException(string.Format(Sage50Rsrc.UNSUPPORTED_TRANSFER_TYPE,  "Goods Returned"));
                    case sage50.StockTransType.sdoMI:
                        ProcessMovementIn(stockRecord, transType, trn);
                        break;
                    case sage50.StockTransType.sdoMO:
                        ProcessMovementOut(stockRecord, transType, trn);
                        break;
                    case sage50.StockTransType.sdoWO:
                        throw new InvalidOperationException(string.Format(Sage50Rsrc.UNSUPPORTED_TRANSFER_TYPE,  "Write Off "));
                }
            }
            catch (Exception exc)
            {
                // Any failure, including an unsupported type, is logged against this transaction.
                // Under Abort it is rethrown and stops the CreateTransactions loop; any other
                // action swallows it and the next transaction is processed.
                _sageWrap.LogError(trn, exc, Sage50Rsrc.SOP_STOCK_TRANSFER_IMP_ERR);

                switch (_errAction)
                {
                    case eTransformErrorAction.Abort:
                        throw;
                    default:
                        break;
                }
            }
        }

        private void ProcessMovementIn(sage50.StockRecord stockRecord, sage50.StockTransType transType, Transaction trn)
        {
            decimal quantity = trn.GetValue<decimal>(QUANTITY);
            
            // determine assembly components required to transfer stock in
            Dictionary<sage50.StockRecord, decimal> requiredStock = GetRequiredStock(stockRecord, quantity);

            // No non-blank COMPONENT_CODE_n field on the product means it is not an assembly, so a
            // movement in cannot be built.
            if (requiredStock.Count == 0)
            {
                throw new InvalidOperationException(
                    string.Format(
                    Sage50Rsrc.SC_PRODUCT_NO_ASSEMBLIES, 
                    trn.GetValue(STOCK_CODE)));
            }

            // check the products have enough available stock to have them drained as 
            // components of the assembly product
            CheckStockAvailability(requiredStock);

            // move out the components of the assembly product
            double totalCost = 0;
            // Each component posting is committed by its own Update, so a failure on a later
            // component or on the final movement in leaves earlier ones in place. Example: costs
            // returned of 10.0 and 2.0 give totalCost 12.0.
            foreach (sage50.StockRecord rec in requiredStock.Keys)
            {
                totalCost += MoveStockOut(rec, requiredStock[rec], sage50.StockTransType.sdoMO, trn);
            }

            // finally move the stock into the assembly product
            MoveStockIn(stockRecord, transType, trn, quantity, totalCost);
        }

        /// <summary>
        /// Checks every component before any posting is made, so a shortage on any one throws while
        /// nothing has yet been written. Example: QTY_IN_STOCK 10 and QTY_ALLOCATED 3 give 7
        /// available; a requirement of 8 throws, and 7 passes.
        /// </summary>
        private void CheckStockAvailability(Dictionary<sage50.StockRecord, decimal> requiredStock)
        {
            foreach (sage50.StockRecord rec in requiredStock.Keys)
            {
                sage50.Field stockCode = _sageWrap.GetField(rec, STOCK_CODE);
                sage50.Field allocated = _sageWrap.GetField(rec, "QTY_ALLOCATED");
                decimal availableQty = 
                    Convert.ToDecimal(_sageWrap.GetField(rec, "QTY_IN_STOCK").Value) - 
                    Convert.ToDecimal(allocated.Value);

                if(availableQty < requiredStock[rec])
                {
                    throw new Sage50ImportException(
                        string.Format(
                        Sage50Rsrc.REQUIRED_STOCK_NOT_AVAILABLE, 
                        stockCode.Value.ToString(), 
                        requiredStock[rec].ToString(), 
                        availableQty.ToString()));
                }
            }
        }

        /// <summary>
        /// Posts one movement line against the assembly. With cost 12.0 and quantity 4, COST_PRICE
        /// becomes 3.0; a quantity of 0 is a double division, giving infinity or NaN rather than an
        /// exception.
        /// </summary>
        private void MoveStockIn(sage50.StockRecord stockRecord, sage50.StockTransType transType, Transaction trn, decimal quantity, double cost)
        {
            sage50.StockPost post = (sage50.StockPost)_application.CreateObject("StockPost");
            sage50.StockTran tran = (sage50.StockTran)_sageWrap.Add(post.Items);
            _sageWrap.SetField(post.Header, STOCK_CODE, trn.GetValue<string>(STOCK_CODE));
            _sageWrap.SetField(tran, STOCK_CODE, trn.GetValue<string>(STOCK_CODE));
            _sageWrap.SetField(tran, DETAILS, trn.GetValueNullReturn(DETAILS));
            // DATE is the current date formatted as a long date string; no date is taken from the
            // transaction.
            _sageWrap.SetField(tran, DATE, DateTime.Now.ToLongDateString());
            _sageWrap.SetField(tran, REFERENCE, trn.GetValueNullReturn(REFERENCE));
            // The cost passed in is the total for all components; it is divided by the quantity to give a per-unit price.
            _sageWrap.SetField(tran, "COST_PRICE", cost / (double)quantity);
            _sageWrap.SetField(tran, QUANTITY, quantity);
            _sageWrap.SetField(tran, TYPE, transType);

            // Update reporting false is turned into an exception so CreateEntry logs it like any
            // other failure.
            if (!post.Update())
            {
                throw new Sage50ImportException("Error whilst importing stock transfer.");
            }
        }

        /// <summary>
        /// Books the transaction's QUANTITY.
        /// </summary>
        private void ProcessMovementOut(sage50.StockRecord stockRecord, sage50.StockTransType transType, Transaction trn)
        {
            // Posts a single movement with no availability check, and the cost returned by
            // MoveStockOut is discarded.
            MoveStockOut(stockRecord, trn.GetValue<decimal>(QUANTITY), transType, trn);
        }

        /// <summary>
        /// Posts a movement of amount units of stockRecord and returns a cost, which
        /// ProcessMovementIn sums for the assembly's cost price.
        /// </summary>
        private double MoveStockOut(sage50.StockRecord stockRecord, decimal amount, sage50.StockTransType transType, Transaction trn)
        {
            sage50.StockPost post = (sage50.StockPost)_application.CreateObject("StockPost");
            sage50.StockTran tran = (sage50.StockTran)_sageWrap.Add(post.Items);
            sage50.Field stockCode = _sageWrap.GetField(stockRecord, STOCK_CODE);
            _sageWrap.SetField(post.Header, STOCK_CODE, stockCode.Value);
            _sageWrap.SetField(tran, STOCK_CODE, stockCode.Value);
            // DETAILS gets the transaction's product code, not this record's code, so component
            // postings show which assembly drew on them.
            _sageWrap.SetField(tran, DETAILS, _stockCode);
            _sageWrap.SetField(tran, DATE, DateTime.Now.ToLongDateString());
            _sageWrap.SetField(tran, REFERENCE, trn.GetValueNullReturn(REFERENCE));
            _sageWrap.SetField(tran, QUANTITY, amount);
            _sageWrap.SetField(tran, TYPE, transType);

            if (!post.Update())
            {
                throw new Sage50ImportException("Error whilst importing stock transfer.");
            }

            // originating stock cost will be furnished from the final movement out entry
            tran = null;
            // Walks the record's linked transactions from the last one backwards and uses the
            // first movement out found. Example: COST_PRICE 2.5 and QUANTITY 4 return 10.0.
            tran = (sage50.StockTran)stockRecord.Link;
            tran.MoveLast();
            do
            {
                if (_sageWrap.Read<sage50.StockTransType>(tran, TYPE) == sage50.StockTransType.sdoMO)
                {
                    // The quantity comes from the found record, not from the amount argument.
                    double qty = _sageWrap.Read<double>(tran, QUANTITY);
                    return _sageWrap.Read<double>(tran, "COST_PRICE") * qty;
                }
            }
            while (tran.MovePrev());
            // Reached when no movement out is found; that component then adds nothing to the
            // assembly's total cost.
            return 0.0;
        }

        /// <summary>
        /// Scans COMPONENT_CODE_1 to COMPONENT_CODE_50 and skips blanks; each required quantity is
        /// COMPONENT_QTY_n times amount. Example: component quantity 2 and amount 3 give 6. A null
        /// lookup result makes Add throw ArgumentNullException, which CreateEntry logs.
        /// </summary>
        private Dictionary<sage50.StockRecord, decimal> GetRequiredStock(sage50.StockRecord stockRecord, decimal amount)
        {
            Dictionary<sage50.StockRecord, decimal> stockedItems = new Dictionary<sage50.StockRecord, decimal>();
            for (int i = 1; i <= 50; i++)
            {
                sage50.Field compCodeFld = _sageWrap.GetField(stockRecord, "COMPONENT_CODE_" + i.ToString());

                if (String.IsNullOrEmpty(compCodeFld.Value.ToString()))
                    continue;

                sage50.StockRecord subSR = _sageWrap.GetStockCodeByRef(compCodeFld.Value.ToString());
                decimal qty = Convert.ToDecimal(_sageWrap.GetField(stockRecord, "COMPONENT_QTY_" + i.ToString()).Value);
                stockedItems.Add(subSR, qty * amount);
            }

            return stockedItems;
        }

        #region IDisposable
        /// <summary>
        /// Calls Dispose(false), which releases nothing, so the wrapper is disposed only through an
        /// explicit Dispose.
        /// </summary>
        ~SCStockTransfer()
        {
            Dispose(false);
        }

        /// <summary>
        /// After this, _application, _iterator and the wrapper are unusable, so the instance cannot
        /// import again.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                _application = null;
                _iterator = null;

                // Dispose the Sage API wrapper as we are the last in the chain
                _sageWrap.Dispose();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
