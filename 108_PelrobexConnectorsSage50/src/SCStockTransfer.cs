/*
 * Imports stock-transfer transactions into Sage 50 through the wrapper handed to Initialise, which
 * must run before CreateTransactions. CreateTransactions checks that the first transaction has the
 * expected id, then audits each transaction and passes it to CreateEntry. CreateEntry looks up the
 * product and, by TYPE, supports only movement in and movement out. A movement in builds the
 * product from its listed components: each component is moved out, their costs are summed, and the
 * product is moved in at that cost. The current product code is kept in _stockCode so that the
 * component movements record it as their DETAILS.
 */
using interop.sage50;
using Pelrobex.Data.Transform;
using Pelrobex.Resources;
using System;
using System.Collections.Generic;

namespace Pelrobex.Connectors.Sage50
{
    internal class SCStockTransfer : ISage50Import, IDisposable
    {
        private const string STOCK_CODE = "STOCK_CODE";
        private const string DETAILS = "DETAILS";
        private const string DATE = "DATE";
        private const string REFERENCE = "REFERENCE";
        private const string QUANTITY = "QUANTITY";
        private const string TYPE = "TYPE";

        private const string SAGE50_SC_TRANSFER = "SCStockTransfer";

        /// <summary>
        /// Taken from the wrapper in Initialise and used to create StockPost objects.
        /// </summary>
        private WorkSpace _application;
        private eTransformErrorAction _errAction;
        private TransactionIterator _iterator;
        private Sage50APIWrapper _sageWrap;
        private string _transformId;
        private eERPUpdateOperation _updateOp;

        /// <summary>
        /// Set by CreateEntry for each transaction before any posting; MoveStockOut writes it as
        /// DETAILS so that component movements show which product they were taken for.
        /// </summary>
        private string _stockCode;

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
            // This id check is outside CreateEntry's try block, so a wrong first transaction ends
            // the whole import whatever the error action is.
            if (!_iterator.EOF)
            {
                _iterator.MoveFirst();
                Transaction trn = _iterator.Item();
                var id = trn.TransactionId;
                if (id != SAGE50_SC_TRANSFER) {
                    throw new Exception(string.Format(Sage50Rsrc.INVALID_ENTRY_TRAN_ID, id, SAGE50_SC_TRANSFER));
                }
            }

            while (_iterator.Read())
            {
                var tran = _iterator.Item();
                _sageWrap.AuditController.OnProcess(_transformId, tran);
                this.CreateEntry(tran);
            }
        }

        public void Post()
        {
        }

        /// <summary>
        /// Every failure, including an unsupported TYPE, ends in the catch below. Only Abort
        /// rethrows. Continue, RejectRecord and any other action log the error and move on to the
        /// next transaction.
        /// </summary>
        private void CreateEntry(Transaction trn)
        {
            try {
                _stockCode = trn.GetValue<string>(STOCK_CODE);
                var stockRecord = _sageWrap.GetStockCodeByRef(_stockCode);

                if (stockRecord == null)
                {
                    throw new Sage50ImportException(string.Format(Sage50Rsrc.SC_INVALID_PRODUCT_CODE, _stockCode));
                }

                // TYPE holds the integer value of StockTransType. A value that matches none of the
                // cases below passes through the switch and posts nothing, without raising an
                // error.
                var i = trn.GetValue<int>(TYPE);
                StockTransType type = (StockTransType)i;

                switch (type)
                {
                    case StockTransType.sdoAI:
                        // adjustment in
                        throw new InvalidOperationException(string.Format(Sage50Rsrc.UNSUPPORTED_TRANSFER_TYPE, "Adjustment In"));
                    case StockTransType.sdoAO:
                        // adjustment out
                        throw new InvalidOperationException(string.Format(Sage50Rsrc.UNSUPPORTED_TRANSFER_TYPE, "Adjustment Out"));
                    case StockTransType.sdoDI:
                        // damages in
                        throw new InvalidOperationException(string.Format(Sage50Rsrc.UNSUPPORTED_TRANSFER_TYPE, "Damages In"));
                    case StockTransType.sdoDO:
                        // damages out
                        throw new InvalidOperationException(string.Format(Sage50Rsrc.UNSUPPORTED_TRANSFER_TYPE, "Damages Out"));
                    case StockTransType.sdoGI:
                        // goods in
                        throw new InvalidOperationException(string.Format(Sage50Rsrc.UNSUPPORTED_TRANSFER_TYPE, "Goods In"));
                    case StockTransType.sdoGO:
                        // goods out
                        throw new InvalidOperationException(string.Format(Sage50Rsrc.UNSUPPORTED_TRANSFER_TYPE, "Goods Out"));
                    case StockTransType.sdoGR:
                        // goods returned
                        throw new InvalidOperationException(string.Format(Sage50Rsrc.UNSUPPORTED_TRANSFER_TYPE, "Goods Returned"));
                    // Only movement in (MI) and movement out (MO) post anything; every other type
                    // throws.
                    case StockTransType.sdoMI:
                        ProcessMovementIn(stockRecord, type, trn);
                        break;
                    case StockTransType.sdoMO:
                        ProcessMovementOut(stockRecord, type, trn);
                        break;
                    case StockTransType.sdoWO:
                        throw new InvalidOperationException(string.Format(Sage50Rsrc.UNSUPPORTED_TRANSFER_TYPE, "Write Off "));
                }
            }
            catch (Exception ex) {
                _sageWrap.LogError(trn, ex, Sage50Rsrc.SOP_STOCK_TRANSFER_IMP_ERR);
                switch (_errAction) {
                    case eTransformErrorAction.eTransformErrorActionAbort:
                        throw;
                    case eTransformErrorAction.eTransformErrorActionContinue:
                    case eTransformErrorAction.eTransformErrorActionRejectRecord:
                        break;
                }
            }
        }

        /// <summary>
        /// Example: a product needs 2 of component A per unit and QUANTITY is 3, so 6 of A are
        /// required. If A's posted movement costs 9 in total, the product is moved in at a
        /// COST_PRICE of 9 / 3 = 3.
        /// </summary>
        private void ProcessMovementIn(StockRecord stockRecord, StockTransType transType, Transaction trn)
        {
            var quantity = trn.GetValue<decimal>(QUANTITY);
            var requiredStock = GetRequiredStock(stockRecord, quantity);

            if (requiredStock.Count == 0) {
                throw new InvalidOperationException(string.Format(Sage50Rsrc.SC_PRODUCT_NO_ASSEMBLIES, trn.GetValue(STOCK_CODE)));
            }

            // Every component is checked before the first posting, so a shortfall throws before
            // any stock has moved.
            CheckStockAvailability(requiredStock);

            // move these stock elements out of stock
            double totalCost = 0;
            foreach (var key in requiredStock.Keys)
            {
                // Components are always posted as movement out (MO), whatever type the product
                // line carries, and each call returns the cost of that movement.
                totalCost += MoveStockOut(key, requiredStock[key], StockTransType.sdoMO, trn);
            }

            // The product line gets the total cost of all components, divided by the quantity into
            // a per-unit COST_PRICE.
            MoveStockIn(stockRecord, transType, trn, quantity, totalCost);
        }

        /// <summary>
        /// Free stock is QTY_IN_STOCK minus QTY_ALLOCATED. For example, 10 in stock with 4
        /// allocated leaves 6 free, so a requirement of 7 throws with the code, the required amount
        /// and the free amount.
        /// </summary>
        private void CheckStockAvailability(Dictionary<StockRecord, decimal> requiredStock) {
            // check the required stock is available
            foreach (StockRecord rec in requiredStock.Keys) {
                Field code = _sageWrap.GetField(rec, STOCK_CODE);
                Field allocated = _sageWrap.GetField(rec, "QTY_ALLOCATED");
                Field inStock = _sageWrap.GetField(rec, "QTY_IN_STOCK");

                var freeStock = Convert.ToDecimal(inStock.Value) - Convert.ToDecimal(allocated.Value);

                if (freeStock < requiredStock[rec]) {
                    throw new Sage50ImportException(string.Format(Sage50Rsrc.REQUIRED_STOCK_NOT_AVAILABLE, code.Value.ToString(), requiredStock[rec].ToString(), freeStock.ToString()));
                }
            }
        }

        /// <summary>
        /// Posts a single-line StockPost for the transaction's own STOCK_CODE. The DATE is the
        /// current date rather than a value from the transaction, and DETAILS and REFERENCE may be
        /// null when the transaction lacks them.
        /// </summary>
        private void MoveStockIn(StockRecord stockRecord, StockTransType transType, Transaction trn, decimal quantity, double cost)
        {
            StockPost sp = (StockPost)_application.CreateObject("StockPost");
            StockTran tran = (StockTran)_sageWrap.Add(sp.Items);

            _sageWrap.SetField(sp.Header, STOCK_CODE, trn.GetValue<string>(STOCK_CODE));

            _sageWrap.SetField(tran, STOCK_CODE, trn.GetValue<string>(STOCK_CODE));
            _sageWrap.SetField(tran, DETAILS, trn.GetValueNullReturn(DETAILS));
            _sageWrap.SetField(tran, DATE, DateTime.Now.ToLongDateString());
            _sageWrap.SetField(tran, REFERENCE, trn.GetValueNullReturn(REFERENCE));
            _sageWrap.SetField(tran, "COST_PRICE", cost / (double)quantity);
            _sageWrap.SetField(tran, QUANTITY, quantity);
            _sageWrap.SetField(tran, TYPE, transType);

            // If Update returns false, the error is raised so that CreateEntry applies the error
            // action.
            if (!sp.Update())
            {
                throw new Sage50ImportException("Error whilst importing stock transfer.");
            }
        }

        private void ProcessMovementOut(StockRecord stockRecord, StockTransType transType, Transaction trn)
        {
            // Movement out books the record's QUANTITY.
            MoveStockOut(stockRecord, trn.GetValue<decimal>(QUANTITY), transType, trn);
        }

        /// <summary>
        /// Posts one line for the given record and amount, then works out its cost. It walks the
        /// record's linked transactions from the last one backwards and returns COST_PRICE ×
        /// QUANTITY of the newest movement out it finds. For example, a cost price of 1.5 with a
        /// quantity of 6 returns 9. It returns 0 if it finds no movement out.
        /// </summary>
        private double MoveStockOut(StockRecord stockRecord, decimal amount, StockTransType transType, Transaction trn)
        {
            StockPost sp = (StockPost)_application.CreateObject("StockPost");
            StockTran tran = (StockTran)_sageWrap.Add(sp.Items);

            var stockCode = _sageWrap.GetField(stockRecord, STOCK_CODE);

            _sageWrap.SetField(sp.Header, STOCK_CODE, stockCode.Value);

            _sageWrap.SetField(tran, STOCK_CODE, stockCode.Value);
            _sageWrap.SetField(tran, DETAILS, _stockCode);
            _sageWrap.SetField(tran, DATE, DateTime.Now.ToLongDateString());
            _sageWrap.SetField(tran, REFERENCE, trn.GetValueNullReturn(REFERENCE));
            _sageWrap.SetField(tran, QUANTITY, amount);
            _sageWrap.SetField(tran, TYPE, transType);

            if (!sp.Update()) {
                throw new Sage50ImportException("Error whilst importing stock transfer.");
            }

            tran = null;
            tran = (StockTran)stockRecord.Link;
            tran.MoveLast();

            // The type is read at the current position before MovePrev is called, so the last
            // entry is examined first. The loop ends when MovePrev reports that there is no
            // earlier entry.
            do {
                var type = _sageWrap.Read<StockTransType>(tran, TYPE);
                if (type == StockTransType.sdoMO) {
                    double quantity = _sageWrap.Read<double>(tran, QUANTITY);
                    double costPrice = _sageWrap.Read<double>(tran, "COST_PRICE");
                    return costPrice * quantity;
                }
            } while (tran.MovePrev());

            return 0;
        }

        /// <summary>
        /// Scans the fixed component slots COMPONENT_CODE_1 to COMPONENT_CODE_50. Blank codes are
        /// skipped, so gaps between slots are allowed. Each slot's COMPONENT_QTY is multiplied by
        /// the amount being built.
        /// </summary>
        private Dictionary<StockRecord, decimal> GetRequiredStock(StockRecord stockRecord, decimal amount)
        {
            Dictionary<StockRecord, decimal> components = new Dictionary<StockRecord, decimal>();
            for (int i = 1; i <= 50; i++)
            {
                Field componentCode = _sageWrap.GetField(stockRecord, "COMPONENT_CODE_" + i);

                if (string.IsNullOrEmpty(componentCode.Value.ToString()))
                {
                    continue;
                }

                var componentStock = _sageWrap.GetStockCodeByRef(componentCode.Value.ToString());

                Field componentQuantity = _sageWrap.GetField(stockRecord, "COMPONENT_QTY_" + i);
                decimal quantity = Convert.ToDecimal(componentQuantity.Value);

                // If the component lookup returns null, Dictionary.Add throws
                // ArgumentNullException, and CreateEntry logs it like any other failure.
                components.Add(componentStock, quantity * amount);
            }

            return components;
        }

        #region Destructor

        ~SCStockTransfer()
        {
            this.Dispose(false);
        }

        /// <summary>
        /// The finalizer passes false and releases nothing. The wrapper handed to Initialise is
        /// disposed only through an explicit Dispose call, so it ends its life together with this
        /// importer.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                this._application = null;
                this._iterator = null;
                this._sageWrap.Dispose();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion Destructor
    }
}
