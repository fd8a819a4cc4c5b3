/*
 * Imports stock adjustment records from a transform's transaction iterator into Sage 200 stock.
 * Callers run Initialise and then CreateTransactions. CreateTransactions checks that the first
 * record is a StockAdjustment, builds the lookup collections and passes each header row to
 * CreateEntry. CreateEntry builds a goods-in discovery or a write-off and fills it from the row.
 * For traceable stock it hands off to ProcessTraceableDetail, which reads the child
 * TraceableAdjustmentItem rows to add new batch or serial numbers, or to select existing ones. The
 * iterator is shared by all these methods, so every move to child rows must end back on the parent
 * row for the outer loop to continue.
 */
using System;
using Sage.Accounting.Common;
using Sage.Accounting.NominalLedger;
using Pelrobex.Resources;
using Pelrobex.Utils;

using TransactionIterator = Pelrobex.Data.Transform.InteropThunk.TransactionIterator;
using Sage.Accounting.Stock;
using Sage.Accounting.Stock.Views;
using Rlb_Account;
using Rlb_AccountStatus;
using Rlb_TaxType;
using Rlb_Number;
using Rlb_Date;
using Pelrobex.Data.Transform.InteropThunk;
using Sage.ObjectStore;
using Sage.Accounting.Commercials;
using Sage.Accounting.Financials;
using Sage.Accounting.Exceptions;
using Sage.Accounting;
using Sage.Accounting.Exceptions.Common.Objects;
using Sage.Accounting.Contracts.TimesheetsAndExpenses;
using Sage.Accounting.Exceptions.TSE.Objects;
using Sage.Accounting.DocumentProcessor;
using Sage.Accounting.TimesheetAndExpenses;
using Sage.Accounting.Exceptions.Common.Objects.Views;
using SlxErrorLogger;

namespace Pelrobex.Connectors45.Sage200
{
    /// <summary>
    /// Adjustments class
    /// </summary>
    internal class SCAdjustment : ISage200Import, IDisposable
    {
        #region Constants

        /// <summary>
        /// Transaction ids for the header rows and their traceable child rows. CreateTransactions
        /// rejects the run unless the first row carries the header id.
        /// </summary>
        private const string SAGE200_STK_ADJ = "StockAdjustment";
        private const string SAGE200_STK_ADJ_TRACEABLE_ITEM = "TraceableAdjustmentItem";

        /// <summary>
        /// Names of optional fields read from header and child rows. The serial fields only take
        /// effect for serial-numbered items.
        /// </summary>
        private const string FIELD_AUTO_GEN_SERIALS = "AutoGenerateSerials";
        private const string FIELD_AUTO_GEN_SERIAL_START = "AutoGenerateSerialStart";
        private const string FIELD_WRITE_OFF_CATEGORY = "WriteOffCategory";
        private const string FIELD_WAREHOUSE = "Warehouse";
        private const string FIELD_BIN = "Bin";
        private const string FIELD_CREATE_NEW_BATCH = "CreateNewBatch";
        /// <summary>
        /// Bin name used when a row leaves Bin empty, so the location lookup still has a bin to
        /// match.
        /// </summary>
        private const string DEFAULT_UNSPECIFIED_BIN = "Unspecified";

        #endregion Constants

        #region Data Members

        private Sage.Accounting.Application _application;
        private BinItemWarehouseViews _binItemWarehouseViews;
        /// <summary>
        /// Chooses in each catch block whether a failed record or item rethrows and stops the run,
        /// or is logged and skipped.
        /// </summary>
        private eTransformErrorAction _errAction;
        /// <summary>
        /// Shared cursor over header and child rows. ProcessTraceableDetail moves it into child
        /// rows and back, so its position matters between calls.
        /// </summary>
        private TransactionIterator _iterator;
        /// <summary>
        /// Owned by this object once Initialise runs: Dispose(true) disposes it along with the
        /// cached collections.
        /// </summary>
        private Sage200APIWrapper _sageWrap;
        private StockItems _stockItems;
        private string _transformId;
        private WriteOffCategories _writeOffCategories;

        // track whether the target Sage system contains certain fields (for cross version compatibility)
        private bool _hasTraceableBatchSerialFld, _hasTraceableSellByFld;
        /// <summary>
        /// Set after the first traceable child row has been inspected. It is never reset, so the
        /// two field flags describe the first such row seen in the whole run.
        /// </summary>
        private bool _hasCachedTraceable;

        #endregion Data Members

        #region ISage200Code Members

        /// <summary>
        /// Stores the run's settings. It must run before CreateTransactions, which reads the
        /// iterator, error action and wrapper stored here. The update operation argument is not
        /// kept.
        /// </summary>
        void ISage200Import.Initialise(
            string transformId,
            TransactionIterator iterator,
            eERPUpdateOperation updateOperation,
            eTransformErrorAction errorAction,
            Sage200APIWrapper wrapper)
        {
            _transformId = transformId;
            _iterator = iterator;
            _errAction = errorAction;
            _sageWrap = wrapper;
            _application = wrapper.Application;
        }

        /// <summary>
        /// Always false: adjustments are posted as records, not printed.
        /// </summary>
        bool ISage200Import.IsPrintJob
        {
            get { return false; }
        }

        /// <summary>
        /// SC Adjustments Entry:.
        /// </summary>
        void ISage200Import.Post()
        {
        }

        /// <summary>
        /// Checks the run's first row, caches lookups, then imports every row the iterator returns,
        /// one adjustment per row.
        /// </summary>
        void ISage200Import.CreateTransactions()
        {
            string transactionId = string.Empty;

            if (!_iterator.EOF)
            {
                // Rewinds so the header check looks at the first row. The Read loop below then
                // walks all rows.
                _iterator.MoveFirst();

                Transaction transaction = _iterator.Item;
                transactionId = transaction.TransactionId();

                // Cache Transaction fields
                CacheTransactionFields(transaction);

                // A run whose first row is not a stock adjustment is refused before any adjustment
                // is created. The collections have already been built by this point.
                if (transactionId != SAGE200_STK_ADJ)
                    throw new Exception(string.Format(Sage200Rsrc.INVALID_ENTRY_TRAN_ID, transactionId, SAGE200_STK_ADJ));
            }

            int count = 0;
            // On an empty iterator this loop runs zero times. The lookup collections are then
            // never created, and CreateEntry is never called.
            while (_iterator.Read())
            {
                Transaction transaction = _iterator.Item;
                // Copies are passed by ref so the audit controller can't replace the field or the
                // loop's transaction.
                string transformId = _transformId;
                Transaction auditTransaction = transaction;
                _sageWrap.AuditController.OnProcess(ref transformId, ref auditTransaction);

                // Now create the adjustment:
                CreateEntry(transaction);

                count++;
                // Given the running count of processed rows, so the memory manager can act on it
                // and may change it.
                MemoryManager.UpdateReleaseMemory(ref count);
            }
        }

        /// <summary>
        /// Creates the stock adjustment.
        /// </summary>
        /// <param name="transaction">The transaction.</param>
        /// <returns></returns>
        private void CreateEntry(Transaction transaction)
        {
            // Quantity's sign picks the movement type. For example, 12 makes a goods-in discovery
            // of 12, and -5 makes a write-off of 5. A quantity of 0 is not greater than 0, so it
            // goes down the write-off path and stays 0.
            decimal qty = transaction.GetFieldValues<decimal>("Quantity");
            bool adjustInwards = (qty > 0);
            StockMovementActivity adjustment = null;
            if (adjustInwards)
                adjustment = (StockMovementActivity)new StockDiscoveryGoodsInMovementActivity();
            else
            {
                adjustment = (StockMovementActivity)new StockWriteOffMovementActivity();
                qty = qty * -1;
            }

            try
            {
                Transaction transData = transaction;
                // STOCK ITEM
                string stockItemCode = transData.GetValueNullReturn("StockItem") as string;
                // Looks the item up by the row's code in the collection built by
                // CacheTransactionFields.
                StockItem stockItem = _stockItems[stockItemCode];
                _sageWrap.SetField(adjustment, "StockItem", stockItem);
                // Registers these two exception types as allowable warnings for this adjustment,
                // just before it is updated.
                Sage.Accounting.Application.AllowableWarnings.Add(adjustment, typeof(Sage.Accounting.Exceptions.StockItemHoldingExceedsMaximumException));
                Sage.Accounting.Application.AllowableWarnings.Add(adjustment, typeof(Sage.Accounting.Exceptions.IdenticalCreditDebitCodesException));

                // BIN ITEM
                string warehouseName = transData.GetValueNullReturn(FIELD_WAREHOUSE) as string;
                string binName = transData.GetValueNullReturn(FIELD_BIN) as string;
                // For example, warehouse "Main" with a blank bin is looked up as bin "Unspecified"
                // in "Main".
                binName = string.IsNullOrEmpty(binName) ? DEFAULT_UNSPECIFIED_BIN : binName;
                // All three filters must match: the item's key, the warehouse name and the bin
                // name. The first matching view gives the bin item used as the location.
                Query query = new Query();
                query.Filters.Add(new Filter("ItemDbKey", stockItem.PrimaryKey.GetDbKey()));
                query.Filters.Add(new Filter("Name", warehouseName));
                query.Filters.Add(new Filter("BinName", binName));
                // A fresh view collection is made for each row and stored in the field, so Dispose
                // releases only the last one.
                _binItemWarehouseViews = new BinItemWarehouseViews();
                _binItemWarehouseViews.Find(query);
                BinItemWarehouseView binItemWarehouseView = _binItemWarehouseViews.First;
                // If no bin holds the item, this throws. The catch below then handles it like any
                // other failure of this row.
                if (binItemWarehouseView == null)
                {
                    throw new Sage200ImportException(string.Format(Sage200Rsrc.SC_STK_TFR_INVALID_LOCATION, warehouseName, binName, stockItemCode));
                }
                _sageWrap.SetField(adjustment, "Location", binItemWarehouseView.BinItem);
                // Quantity is now positive, or 0, for both movement types. It is rounded to the
                // item's own quantity decimal places.
                _sageWrap.SetFieldDecimal(adjustment, "Quantity", qty, stockItem.QuantityDecimalPlaces);

                // Goods in take a cost price from the row. A write-off instead needs a write-off
                // category, which is matched by Name and set as the recipient.
                if (adjustInwards)
                {
                    _sageWrap.SetFieldDecimal(adjustment, "CostPrice", transaction, stockItem.CostPriceDecimalPlaces);
                }
                else
                {
                    _sageWrap.SetFieldForeignKeyObject(transaction, FIELD_WRITE_OFF_CATEGORY, "Recipient", adjustment, _writeOffCategories, string.Empty, "Name", true);
                }

                // Activity section:
                _sageWrap.SetField(adjustment, "ActivityDate", transaction);
                _sageWrap.SetField(adjustment, "Reference", transaction);
                _sageWrap.SetField(adjustment, "SecondReference", transaction);
                // Each nominal code is set only when the row supplies a non-empty code that
                // resolves to a specification. Otherwise the adjustment's own value is left alone.
                SetNominalCodes(adjustment, "StockNominalCode", transaction);
                SetNominalCodes(adjustment, "PLNominalCode", transaction);
                _sageWrap.SetField(adjustment, "DefaultNarrative", transaction);
                _sageWrap.SetField(adjustment, "Memo", transaction);
                _sageWrap.SetAnalysisFields(transaction, typeof(StockMovementActivity), adjustment);

                // Traceable details are read after all other fields are set. AutoGenerateNumbers
                // reads the quantity already set on the adjustment.
                TraceableTypeEnum traceableType = adjustment.StockItem.TraceableType;
                if (traceableType != TraceableTypeEnum.None)
                {
                    bool allowDuplicates = adjustment.StockItem.AllowDuplicateNumbers;
                    ProcessTraceableDetail(adjustment, transaction, traceableType, adjustInwards, allowDuplicates);
                }

                // Now perform the actual import update
                adjustment.Update();

                // Insert Audit Control
                transData = transaction;
                // The insert is audited only after Update succeeds. A failed row reaches the catch
                // without this audit call.
                string transformId = _transformId;
                _sageWrap.AuditController.OnInsert(ref transformId, ref transData);
            }
            catch (Exception ex)
            {
                // Unsaved changes are dropped before logging, so a failed adjustment is not left
                // half filled.
                adjustment.DiscardChanges();
                _sageWrap.LogError(transaction, ex, Sage200Rsrc.SC_STK_ADJ_ERR);
                // Abort, Continue and RejectRecord all rethrow, which stops the import; only an
                // undefined value logs the error, drops this adjustment and moves on.
                switch (_errAction)
                {
                    case eTransformErrorAction.eTransformErrorActionAbort:
                    case eTransformErrorAction.eTransformErrorActionContinue:
                    case eTransformErrorAction.eTransformErrorActionRejectRecord:
                        throw;
                    default:
                        // Carry on
                        break;
                }
            }
            finally
            {
                // Runs on success, skip and rethrow alike, so the adjustment object is always
                // disposed.
                DisposeObj(adjustment);

                // If the iterator is still on a child row, this returns it to its parent, so the
                // next Read moves over header rows.
                if (_iterator.Item.TransactionId() != SAGE200_STK_ADJ)
                    _iterator.MoveParent();
            }
        }

        /// <summary>
        /// Reads the named code from the row and, if it resolves to a nominal code, sets the
        /// adjustment field of the same name. A blank or unresolvable code leaves the field
        /// unchanged.
        /// </summary>
        private void SetNominalCodes(StockMovementActivity adjustment, string fieldName, Transaction transaction)
        {
            string nc = transaction.GetValueNullReturn(fieldName) as string;
            if (!string.IsNullOrEmpty(nc))
            {
                NominalSpecification nominalSpec = _sageWrap.CreateNonimalSpec(nc);
                NominalCodeFactory nominalCodeFactory = NominalCodeFactory.Factory;
                if (nominalSpec != null)
                    _sageWrap.SetField(adjustment, fieldName, nominalCodeFactory.Fetch(nominalSpec));
            }
        }

        /// <summary>
        /// Processes the traceable detail.
        /// </summary>
        /// <param name="adjustment">The adjustment.</param>
        /// <param name="detailTransaction">The detail transaction.</param>
        public void ProcessTraceableDetail(StockMovementActivity adjustment, Transaction detailTransaction,
            TraceableTypeEnum traceableType, bool adjustInwards, bool allowDuplicates)
        {
            // Allows the Ex20602Exception warning on the traceable part of the adjustment. The
            // item list is cast to the goods-in or goods-out type to match the direction.
            TraceableAdjustment traceableAdjust = adjustment.TraceableAdjustment;
            Sage.Accounting.Application.AllowableWarnings.Add(traceableAdjust, typeof(Sage.Accounting.Exceptions.Ex20602Exception));
            Sage.Accounting.Stock.TraceableAdjustmentItems traceableItems = null;

            if (adjustInwards)
                traceableItems = ((TraceableGoodsInAdjustment)adjustment.TraceableAdjustment).AdjustmentItems;
            else
                traceableItems = (TraceableAdjustmentItems)(traceableAdjust as TraceableGoodsOutAdjustment).AdjustmentItems;

            // Records whether the iterator entered child rows, so the finally block moves it back
            // only when needed.
            bool movedParent = false;
            try
            {
                // If Serial auto-generate has been turned on:
                if (traceableType == TraceableTypeEnum.SerialNumber)
                {
                    bool autoGen = false;
                    object fieldVal = detailTransaction.GetValueNullReturn(FIELD_AUTO_GEN_SERIALS);
                    // Parsed with bool.TryParse on the field's text, so "True" or "true" turns
                    // auto-generation on, while "1", "yes" or a missing value do not.
                    if (fieldVal != null && bool.TryParse(fieldVal.ToString(), out autoGen) && autoGen)
                    {
                        if (adjustInwards)
                        {
                            object startObj = detailTransaction.GetValueNullReturn(FIELD_AUTO_GEN_SERIAL_START);
                            decimal startNo = 0;
                            // A missing or unparseable start number leaves startNo at 0. For
                            // example, a start of 1001 and a quantity of 3 asks the goods-in
                            // adjustment to generate numbers from 1001.
                            if (startObj != null)
                                decimal.TryParse(startObj.ToString(), out startNo);

                            ((TraceableGoodsInAdjustment)traceableAdjust).AutoGenerateNumbers(startNo, adjustment.Quantity);
                        }
                        else
                        {
                            traceableAdjust.AutoSelect();
                        }
                        // Auto-generation replaces child rows entirely. This return skips them and
                        // the Confirm call below, and the finally block leaves the iterator where
                        // it was.
                        return;
                    }
                }

                // With no child rows, nothing is added or selected, and the adjustment is
                // confirmed as it stands.
                if (_iterator.HasChild(SAGE200_STK_ADJ_TRACEABLE_ITEM))
                {
                    if (_iterator.MoveChild(SAGE200_STK_ADJ_TRACEABLE_ITEM))
                    {
                        // For a write-off, Populate is called before matching, so
                        // AddAdjustOutTraceableItem has existing batches or serials to search and
                        // select.
                        if (!adjustInwards)
                            traceableAdjust.Populate();

                        // Set before reading, so even a failure partway through the child rows
                        // moves the iterator back to the header.
                        movedParent = true;
                        while (_iterator.Read())
                        {
                            Transaction trTransaction = _iterator.Item;

                            // Only the first child row of the run sets the field flags. Later
                            // rows, even under other adjustments, reuse them.
                            if (!_hasCachedTraceable) CacheTraceableEntry(trTransaction);

                            // Add traceable item
                            if (adjustInwards)
                            {
                                AddTraceableItem(traceableItems, traceableType, trTransaction, allowDuplicates);
                            }
                            else
                            {
                                AddAdjustOutTraceableItem(traceableAdjust.AdjustmentItems, traceableType, trTransaction);
                            }
                        }
                    }
                }
                // Confirm runs once, after all child rows are added or selected.
                traceableAdjust.Confirm();
            }
            finally
            {
                if (movedParent)
                    _iterator.MoveParent();
            }
        }

        /// <summary>
        /// Adds one new batch or serial number for goods in. A failure is logged, and rethrown only
        /// for Abort and RejectRecord.
        /// </summary>
        private void AddTraceableItem(TraceableAdjustmentItems traceableItems, TraceableTypeEnum traceableType, Transaction traceableTransaction, bool allowDuplicates)
        {
            TraceableAdjustmentItem traceableItem = null;
            bool hideWarnings = true;

            try
            {
                traceableItem = (TraceableAdjustmentItem)traceableItems.AddNew();

                // A new batch is created only when the field exists, is set and is true. Otherwise
                // this is false.
                bool createNewBatch = traceableTransaction.HasField(FIELD_CREATE_NEW_BATCH) && traceableTransaction.IsFieldSet(FIELD_CREATE_NEW_BATCH)
                                    ? traceableTransaction.GetFieldValues<bool>(FIELD_CREATE_NEW_BATCH) : false;


                // Allows the Ex20869Exception warning for this item only when duplicate numbers
                // are not allowed and no new batch is being created.
                if (!allowDuplicates && !createNewBatch)
                {
                    Sage.Accounting.Application.AllowableWarnings.Add(traceableItem, typeof(Sage.Accounting.Exceptions.Ex20869Exception));
                }

                _sageWrap.SetField(traceableItem, "IsSelected", true);
                _sageWrap.SetField(traceableItem, "IdentificationNo", traceableTransaction);

                // A batch takes the row's quantity as a positive value with 5 decimal places. A
                // serial-numbered item always has a quantity of 1, so -3 on a batch row becomes 3.
                if (traceableType == TraceableTypeEnum.Batch)
                {
                    // Sell-by is set only if the first traceable row had the field and this row
                    // sets it. The time part is dropped.
                    if (_hasTraceableSellByFld && traceableTransaction.IsFieldSet("SellByDate"))
                    {
                        DateTime sellBy = traceableTransaction.GetFieldValues<DateTime>("SellByDate").Date;
                        _sageWrap.SetField(traceableItem, "SellByDate", sellBy);
                    }

                    if (traceableType == TraceableTypeEnum.Batch)
                    {
                        decimal qty = traceableTransaction.GetFieldValues<decimal>("Quantity");
                        qty = Math.Abs(qty); // to handle quantities send from cloud.
                        _sageWrap.SetFieldDecimal(traceableItem, "Quantity", qty, 5);
                    }
                    else
                    {
                        _sageWrap.SetFieldDecimal(traceableItem, "Quantity", 1, 5);
                    }
                }
                else
                {
                    // Serial numbers are single units, so the row's quantity is ignored.
                    _sageWrap.SetFieldDecimal(traceableItem, "Quantity", 1, 5);
                }

                // Add to list
                traceableItem.AddGoodsInItem(true, createNewBatch, hideWarnings);
            }
            catch (Exception ex)
            {
                _sageWrap.LogError(traceableTransaction, ex, Sage200Rsrc.TRACE_ITEM_ERROR);
                // Unlike CreateEntry, Continue does not rethrow here. The failing item is logged
                // and skipped, and the rest of the adjustment continues.
                switch (_errAction)
                {
                    case eTransformErrorAction.eTransformErrorActionAbort:
                    case eTransformErrorAction.eTransformErrorActionRejectRecord:
                        throw;
                    default:
                        // Carry on
                        break;
                }
            }
            finally
            {
                // Clears this item's allowable warnings whether the add succeeded or failed, so
                // they do not carry over.
                Sage.Accounting.Application.AllowableWarnings.DeleteAll(traceableItem);
            }
        }

        /// <summary>
        /// Selects existing batches or serials for a write-off by matching the row's
        /// IdentificationNo and/or SellByDate against the populated items.
        /// </summary>
        private void AddAdjustOutTraceableItem(ITraceableItems traceableItems, TraceableTypeEnum traceableType, Transaction traceableTransaction)
        {
            try
            {
                string identificationNo = string.Empty;
                DateTime sellByDate = DateTime.MinValue;

                // A criterion is used only when the first traceable row had that field and this
                // row sets it. An unused criterion stays empty or MinValue, and is then ignored.
                if (_hasTraceableBatchSerialFld && traceableTransaction.IsFieldSet("IdentificationNo"))
                {
                    identificationNo = traceableTransaction.GetFieldValues<string>("IdentificationNo");
                }
                if (_hasTraceableSellByFld && traceableTransaction.IsFieldSet("SellByDate"))
                {
                    sellByDate = traceableTransaction.GetFieldValues<DateTime>("SellByDate").Date;
                }
                decimal qty = traceableTransaction.GetFieldValues<decimal>("Quantity");

                qty = Math.Abs(qty); // to handle quantities send from cloud.
                // An item is chosen only if every given criterion matches and at least one was
                // given. A row with neither criterion selects nothing.
                foreach (TraceableAdjustmentItem traceableItem in traceableItems)
                {
                    bool matches = true;
                    bool specified = false;

                    if (!string.IsNullOrEmpty(identificationNo))
                    {
                        matches = matches && traceableItem.IdentificationNo == identificationNo;
                        specified = true;
                    }
                    if (sellByDate != DateTime.MinValue)
                    {
                        matches = matches && traceableItem.SellByDate == sellByDate;
                        specified = true;
                    }

                    if (matches && specified)
                    {
                        traceableItem.IsSelected = true;

                        if (traceableType == TraceableTypeEnum.Batch)
                        {
                            // Takes the smaller of what is still needed and what the batch has,
                            // and adds it to the batch's quantity. For example, needing 10 from
                            // matching batches with 4 and 8 available gives 4, then 6, then stops.
                            decimal maxQty = qty > traceableItem.AvailableQuantity ? traceableItem.AvailableQuantity : qty;
                            qty -= maxQty;
                            traceableItem.Quantity += maxQty;
                            if (qty == 0) return;
                        }
                        else
                        {
                            // For serial items, the first match is selected and the search stops.
                            return; // Serial number is unique anyway, so no point processing any more.
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                _sageWrap.LogError(traceableTransaction, ex, Sage200Rsrc.TRACE_ITEM_ERROR);
                // Uses the same error policy as AddTraceableItem: only Abort and RejectRecord
                // rethrow.
                switch (_errAction)
                {
                    case eTransformErrorAction.eTransformErrorActionAbort:
                    case eTransformErrorAction.eTransformErrorActionRejectRecord:
                        throw;
                    default:
                        // Carry on
                        break;
                }
            }
        }

        /// <summary>
        /// Caches the transaction fields used by the connector.
        /// </summary>
        /// <param name="transaction">The transaction.</param>
        private void CacheTransactionFields(Transaction transaction)
        {
            // Builds the lookup collections used by CreateEntry. It must run before the first
            // CreateEntry call, which CreateTransactions ensures by calling it first.
            _stockItems = new StockItems();
            _writeOffCategories = new WriteOffCategories();
            _binItemWarehouseViews = new BinItemWarehouseViews();
        }

        /// <summary>
        /// Records which optional traceable fields the row layout carries. AddTraceableItem and
        /// AddAdjustOutTraceableItem read fields only when the flags allow.
        /// </summary>
        private void CacheTraceableEntry(Transaction transaction)
        {
            _hasTraceableBatchSerialFld = transaction.HasField("IdentificationNo");
            _hasTraceableSellByFld = transaction.HasField("SellByDate");
            _hasCachedTraceable = true;
        }

        /// <summary>
        /// Disposes a non-null object. It is shared by the per-row cleanup and Dispose.
        /// </summary>
        private void DisposeObj(IDisposable obj)
        {
            if (obj != null)
            {
                obj.Dispose();
                obj = null;
            }
        }

        /// <summary>
        /// Calls Dispose(false), which releases nothing, because only the disposing path touches
        /// the managed objects.
        /// </summary>
        ~SCAdjustment()
        {
            Dispose(false);
        }

        #endregion ISage200Code Members

        #region IDisposable Members

        /// <summary>
        /// Releases the cached collections and the wrapper, then suppresses the finalizer.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Disposes the last bin view collection, the lookups and the Sage wrapper received
                // in Initialise.
                DisposeObj(_binItemWarehouseViews);
                DisposeObj(_writeOffCategories);
                DisposeObj(_stockItems);
                DisposeObj(_sageWrap);
            }
        }

        #endregion IDisposable Members
    }
}
