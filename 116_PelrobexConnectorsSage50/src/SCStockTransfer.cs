/*
 * Imports stock transfer rows from a transform into Sage 50 as stock movements. CreateTransactions
 * checks that the first row carries the expected transaction id. It then audits each row and
 * passes it to CreateEntry, which looks up the stock record and dispatches on TYPE. A movement-out
 * row posts one movement-out transaction. A movement-in row is treated as assembling a product:
 * its components are checked for availability, each is moved out, and their summed cost becomes
 * the cost price of the movement in. Initialise must be called first, because the other members
 * rely on the wrapper, workspace and iterator it stores.
 */
using System;
using System.Collections.Generic;
using interop.sage50;
using Pelrobex.Data.Transform;
using Pelrobex.Resources;

namespace Pelrobex.Connectors.Sage50
{
    internal class SCStockTransfer : ISage50Import, IDisposable
    {
        #region SC_STOCK Required Fields
        /// <summary>
        /// Field names used both to read columns from the transform row and to set fields on Sage
        /// stock records and stock transactions.
        /// </summary>
        const string STOCK_CODE = "STOCK_CODE";
        const string DETAILS = "DETAILS";
        const string DATE = "DATE";
        const string REFERENCE = "REFERENCE";
        const string QUANTITY = "QUANTITY";
        const string TYPE = "TYPE";
        #endregion

        #region Constants
        /// <summary>
        /// Transaction id that the first transform row must carry, or the import is rejected.
        /// </summary>
        const string SAGE50_SC_TRANSFER = "SCStockTransfer";
        #endregion

        #region private vars

        WorkSpace _application;
        eTransformErrorAction _errAction;
        TransactionIterator _iterator;
        Sage50APIWrapper _sageWrap;
        string _transformId;
        eERPUpdateOperation _updateOp;
        /// <summary>
        /// Set for each row in CreateEntry and read by MoveStockOut, so CreateEntry must run before
        /// any movement is posted.
        /// </summary>
        string _stockCode;
        #endregion

        #region Public Class Methods

        /// <summary>
        /// Stores the run's settings and takes the workspace from the wrapper; the wrapper is later
        /// disposed by Dispose(true).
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
            // Only the first row's TransactionId is checked, and an empty iterator skips the check
            // entirely.
            if (!_iterator.EOF)
            {
                _iterator.MoveFirst();
                string tranId = _iterator.Item().TransactionId;
                if (tranId != SAGE50_SC_TRANSFER)
                    throw new Exception(String.Format(Sage50Rsrc.INVALID_ENTRY_TRAN_ID, tranId, SAGE50_SC_TRANSFER));
            }

            //Iterate through all rows returned from the transform.
            while (_iterator.Read())
            {
                Transaction currentTransaction = _iterator.Item();
                // Each row is reported to the audit controller before it is processed, so a row
                // that then fails has still been audited.
                _sageWrap.AuditController.OnProcess(_transformId, currentTransaction);
                CreateEntry(currentTransaction);
            }
        }
        
		/// <summary>
		/// Nothing to do here, because MoveStockIn and MoveStockOut call Update on each StockPost
		/// while the row is processed.
		/// </summary>
		public void Post()
        {
        }

        #endregion

        #region Private class methods

        /// <summary>
        /// Any exception from a row, including the unsupported-type ones thrown here, is logged
        /// against that row. ThrowError then rethrows it with its stack intact and stops the
        /// import, while Ignore and SaganIgnore let CreateTransactions go on to the next row.
        /// </summary>
        private void CreateEntry(Transaction trn)
        {
            try
            {
                // Kept in a field because MoveStockOut writes it into DETAILS, so components moved
                // out during an assembly carry the assembled product's code.
                _stockCode = trn.GetValue<string>(STOCK_CODE);

                StockRecord stockRecord = _sageWrap.GetStockCodeByRef(_stockCode);
                if (stockRecord == null) throw new Sage50ImportException(String.Format(Sage50Rsrc.SC_INVALID_PRODUCT_CODE, _stockCode));
                
                // TYPE is read as an int and cast to the Sage enum; only MovementIn and
                // MovementOut are posted, and a value matched by no case leaves the switch without
                // posting or throwing.
                StockTransType transType = (StockTransType)trn.GetValue<int>(TYPE);
                switch (transType)
                {
                    case StockTransType.stkTransTypeAdjustmentIn:
                        throw new InvalidOperationException(String.Format(Sage50Rsrc.UNSUPPORTED_TRANSFER_TYPE, "Adjustment In"));
                    case StockTransType.stkTransTypeAdjustmentOut:
                        throw new InvalidOperationException(String.Format(Sage50Rsrc.UNSUPPORTED_TRANSFER_TYPE, "Adjustment Out"));
                    case StockTransType.stkTransTypeDamagesIn:
                        throw new InvalidOperationException(String.Format(Sage50Rsrc.UNSUPPORTED_TRANSFER_TYPE, "Damages In"));
                    case StockTransType.stkTransTypeDamagesOut:
                        throw new InvalidOperationException(String.Format(Sage50Rsrc.UNSUPPORTED_TRANSFER_TYPE, "Damages Out"));
                    case StockTransType.stkTransTypeGoodsIn:
                        throw new InvalidOperationException(String.Format(Sage50Rsrc.UNSUPPORTED_TRANSFER_TYPE, "Goods In"));
                    case StockTransType.stkTransTypeGoodsOut:
                        throw new InvalidOperationException(String.Format(Sage50Rsrc.UNSUPPORTED_TRANSFER_TYPE, "Goods Out"));
                    case StockTransType.stkTransTypeGoodsReturnedIn:
                        throw new InvalidOperationException(String.Format(Sage50Rsrc.UNSUPPORTED_TRANSFER_TYPE, "Goods Returned"));
                    case StockTransType.stkTransTypeMovementIn:
                        ProcessMovementIn(stockRecord, transType, trn);
                        break;
                    case StockTransType.stkTransTypeMovementOut:
                        ProcessMovementOut(stockRecord, transType, trn);
                        break;
                    case StockTransType.stkTransTypeWriteOff:
                        throw new InvalidOperationException(String.Format(Sage50Rsrc.UNSUPPORTED_TRANSFER_TYPE, "Write Off "));
                }
            }
            catch (Exception ex)
            {
                _sageWrap.LogError(trn, ex, Sage50Rsrc.SOP_STOCK_TRANSFER_IMP_ERR);


                switch (_errAction)
                {
                    case eTransformErrorAction.ThrowError:
                        throw;
                    case eTransformErrorAction.Ignore:
                        break;
                    case eTransformErrorAction.SaganIgnore:
                        break;
                }
            }
        }

        private void ProcessMovementIn(StockRecord stockRecord, StockTransType transType, Transaction trn)
        {
            decimal quantity = trn.GetValue<decimal>(QUANTITY);
            // Component quantities come back already multiplied by the row quantity, and a product
            // with no components is rejected before anything is posted.
            Dictionary<StockRecord, decimal> requiredStock = GetRequiredStock(stockRecord, quantity);
            if (requiredStock.Count == 0) throw new InvalidOperationException(String.Format(Sage50Rsrc.SC_PRODUCT_NO_ASSEMBLIES, trn.GetValue(STOCK_CODE)));
            
            // All components are checked before any is moved, so a shortage in one of them stops
            // the row before any posting.
            CheckStockAvailability(requiredStock);

            //Move the components out
            double overallCost = 0;
            foreach (StockRecord sageStockRecord in requiredStock.Keys)
            {
                // Each call returns the cost of the movement-out it just posted; for example,
                // components costing 12.0 and 8.0 give an overallCost of 20.0, which becomes the
                // COST_PRICE of the assembly line.
                overallCost += MoveStockOut(sageStockRecord, requiredStock[sageStockRecord], StockTransType.stkTransTypeMovementOut, trn);
            }

            //Then in the assembly
            MoveStockIn(stockRecord, transType, trn, quantity, overallCost);
        }

        private void CheckStockAvailability(Dictionary<StockRecord, decimal> requiredStock)
        {
            foreach (StockRecord sageStockRecord in requiredStock.Keys)
            {
                Field stockCodeField = _sageWrap.GetField(sageStockRecord, STOCK_CODE);
                Field qtyAllocatedField = _sageWrap.GetField(sageStockRecord, "QTY_ALLOCATED");

                decimal qtyInStock = Convert.ToDecimal(_sageWrap.GetField(sageStockRecord, "QTY_IN_STOCK").Value);
                decimal qtyAllocated = Convert.ToDecimal(qtyAllocatedField.Value);
                // Available means in stock less allocated: with 10 in stock and 3 allocated, 7 are
                // available, so a requirement of 8 throws and a requirement of 7 passes.
                decimal qtyAvailable = qtyInStock - qtyAllocated;
                if (qtyAvailable < requiredStock[sageStockRecord])
                {
                    throw new Sage50ImportException(String.Format(Sage50Rsrc.REQUIRED_STOCK_NOT_AVAILABLE, stockCodeField.Value.ToString(), requiredStock[sageStockRecord].ToString(), qtyAvailable.ToString()));
                }
            }
        }

        /// <summary>
        /// Posts one StockPost with a single item line for the row's own stock code; DETAILS and
        /// REFERENCE come from the row and may be null, and the date is today's date as a long date
        /// string rather than the row's DATE.
        /// </summary>
        private void MoveStockIn(StockRecord stockRecord, StockTransType transType, Transaction trn, decimal quantity, double cost)
        {
            StockPost post = (StockPost)_application.CreateObject("StockPost");
            StockTran stockLevel = (StockTran)_sageWrap.Add(post.Items);
            _sageWrap.SetField(post.Header, STOCK_CODE, trn.GetValue<string>(STOCK_CODE));
            _sageWrap.SetField(stockLevel, STOCK_CODE, trn.GetValue<string>(STOCK_CODE));
            _sageWrap.SetField(stockLevel, DETAILS, trn.GetValueNullReturn(DETAILS));
            _sageWrap.SetField(stockLevel, DATE, DateTime.Now.ToLongDateString());
            _sageWrap.SetField(stockLevel, REFERENCE, trn.GetValueNullReturn(REFERENCE));
            _sageWrap.SetField(stockLevel, "COST_PRICE", cost);
            _sageWrap.SetField(stockLevel, QUANTITY, quantity);
            _sageWrap.SetField(stockLevel, TYPE, transType);

            // A false result from Update becomes an import exception so that CreateEntry's error
            // handling applies to it.
            bool update = post.Update();
            if (!update) throw new Sage50ImportException("Error whilst importing stock transfer.");
        }

        private void ProcessMovementOut(StockRecord stockRecord, StockTransType transType, Transaction trn)
        {
            // A movement-out row moves the row's QUANTITY.
            MoveStockOut(stockRecord, trn.GetValue<decimal>(QUANTITY), transType, trn);
        }

        /// <summary>
        /// Posts a single-line stock transaction for the given record and amount, then derives the
        /// cost of that movement from the record's transaction history.
        /// </summary>
        private double MoveStockOut(StockRecord stockRecord, decimal amount, StockTransType transType, Transaction trn)
        {
            StockPost post = (StockPost)_application.CreateObject("StockPost");
            StockTran stockLevel = (StockTran)_sageWrap.Add(post.Items);
            Field stockCodeField = _sageWrap.GetField(stockRecord, STOCK_CODE);
            _sageWrap.SetField(post.Header, STOCK_CODE, stockCodeField.Value);
            _sageWrap.SetField(stockLevel, STOCK_CODE, stockCodeField.Value);
            _sageWrap.SetField(stockLevel, DETAILS, _stockCode);
            _sageWrap.SetField(stockLevel, DATE, DateTime.Now.ToLongDateString());
            _sageWrap.SetField(stockLevel, REFERENCE, trn.GetValueNullReturn(REFERENCE));
            _sageWrap.SetField(stockLevel, QUANTITY, amount);
            _sageWrap.SetField(stockLevel, TYPE, transType);

            bool update = post.Update();
            if (!update) throw new Sage50ImportException("Error whilst importing stock transfer.");

            //We'll post it here so the cost is now correct
            stockLevel = null;
            // Walks the record's linked transactions backwards from the newest and returns
            // COST_PRICE times QUANTITY of the first movement-out found, for example 2.5 × 4 =
            // 10.0; if none is found, it returns 0.
            stockLevel = (StockTran)stockRecord.Link;
            stockLevel.MoveLast();
            do
            {
                StockTransType type = _sageWrap.Read<StockTransType>(stockLevel, "TYPE");
                if (type == StockTransType.stkTransTypeMovementOut)
                {
                    double qty = _sageWrap.Read<double>(stockLevel, "QUANTITY");
                    return _sageWrap.Read<double>(stockLevel, "COST_PRICE") * qty;
                }
            } while (stockLevel.MovePrev());
            return 0.0d;
        }

        /// <summary>
        /// Reads the fixed component slots COMPONENT_CODE_1 to COMPONENT_CODE_50, skipping empty
        /// codes, and maps each component's stock record to COMPONENT_QTY_n times amount; for
        /// example, slot 3 with quantity 2 and an amount of 5 requires 10.
        /// </summary>
        private Dictionary<StockRecord, decimal> GetRequiredStock(StockRecord stockRecord, decimal amount)
        {
            Dictionary<StockRecord, decimal> retVal = new Dictionary<StockRecord, decimal>();
            for (int i = 1; i <= 50; i++)
            {
                Field componentCodeField = _sageWrap.GetField(stockRecord, String.Concat("COMPONENT_CODE_", i));
                if (!String.IsNullOrEmpty(componentCodeField.Value.ToString()))
                {
                    StockRecord sageStockRecord = _sageWrap.GetStockCodeByRef(componentCodeField.Value.ToString());
                    decimal quantity = Convert.ToDecimal(_sageWrap.GetField(stockRecord, "COMPONENT_QTY_" + i).Value);
                    retVal.Add(sageStockRecord, quantity * amount);
                }
            }
            return retVal;
        }
        #endregion

        #region IDisposable Members
        ~SCStockTransfer()
        {
            Dispose(false);
        }


        /// <summary>
        /// Managed references are released and the wrapper is disposed only when this is called
        /// from Dispose; the finalizer path does nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                //Dispose of any objects/handles used in this object
                _application = null;
                _iterator = null;
                _sageWrap.Dispose();
            }
        }


        public void Dispose()
        {
            Dispose(true);
            // Suppresses the finalizer, since cleanup has already run.
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
