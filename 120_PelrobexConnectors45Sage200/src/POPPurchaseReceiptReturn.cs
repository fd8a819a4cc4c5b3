/*
 * Imports purchase receipt-return adjustments into Sage 200 from a transform whose rows form three
 * levels: header, detail and traceable item. CreateTransactions checks the first row's transaction
 * id and records which optional header fields exist. For each header, CreateEntry builds an
 * adjustment, fills its return items, locks the related orders and applies each detail row through
 * UpdateDetailEntry. UpdateDetailEntry hands batch or serial detail to ProcessTraceableDetail and
 * AddTraceableItem. All of these share one iterator, so each method that steps into a child level
 * must step back to the parent on success and on failure.
 */
using System;
using System.Linq;
using Pelrobex.Resources;
using Pelrobex.Data.Transform;
using Pelrobex.Log;
using Sage.Accounting.POP;
using Sage.Accounting.Stock;
using Sage.ObjectStore;
using Sage.Accounting.PurchaseLedger;
using Sage.Accounting.Stock.Views;

namespace Pelrobex.Connectors45.Sage200
{
    /// <summary>
    /// The adjustment, ledger and warehouse objects, and the wrapper given to Initialise, are
    /// released through Dispose.
    /// </summary>
    class POPPurchaseReceiptReturn : ISage200Import, IDisposable
    {
        /// <summary>
        /// Transaction ids of the three row levels. The header id is checked on the first row, and
        /// the other two select child levels on the iterator.
        /// </summary>
        private const string SAGE200_POP_RCP_RTN_HDR        = "POPReceiptReturnAdjustment";
        private const string SAGE200_POP_RCP_RTN_DTL        = "POPReceiptReturnItem";
        private const string SAGE200_POP_RCP_RTN_DTL_TRACEABLE_ITEM = "TraceableAdjustmentItem";

        /// <summary>
        /// Transform field names. The code tests whether each one exists and is set before reading
        /// it.
        /// </summary>
        private const string FIELD_RECEIPT_SELECT_CRITERIA  = "ReceiptRequestCriteria";
        private const string FIELD_DTL_POP_ORDER_RETURN_LINE_ID  = "POPOrderReturnLineID";
        private const string FIELD_DTL_POP_STOCK_ITEM       = "StockItem";
        private const string FIELD_DTL_POP_WAREHOUSE        = "Warehouse";
        private const string FIELD_DTL_POP_AUTO_GEN_SERIALS = "AutoGenerateSerials";
        private const string FIELD_DTL_POP_AUTO_GEN_SERIAL_START = "AutoGenerateSerialStart";
        private const string FIELD_DTL_LINE_MATCH_METHOD    = "LineMatchMethod";
        private const string FIELD_DTL_CREATE_MISSING_BIN   = "CreateNewBin";
        /// <summary>
        /// Bin name used when a detail row has a warehouse or bin field but leaves the bin empty.
        /// </summary>
        private const string DEFAULT_UNSPECIFIED_BIN        = "Unspecified";

        private Sage.Accounting.Application _application = null;
        /// <summary>
        /// Set after CacheDetailFields runs on the first detail row. The presence flags it records
        /// are then reused for every later detail row of every header.
        /// </summary>
        private bool _cachedDetailFields;
        private Pelrobex.Resources.eTransformErrorAction _errAction;
        private Pelrobex.Data.Transform.TransactionIterator _iterator;
        private Sage.Accounting.POP.POPLedger _popLedger;
        private Sage200APIWrapper _sageWrap;
        private Sage.Accounting.PurchaseLedger.Suppliers _suppliers;
        /// <summary>
        /// These field-presence flags are each filled once, from the first row of their level, and
        /// are never refreshed for later rows.
        /// </summary>
        private bool _tranHasDetailBinFld;
        private bool _tranHasCreateMissingBinFld;
        private bool _tranHasDetailWarehouseFld;
        private bool _hasTraceableBatchSerialFld;
        private bool _hasTraceableSellByFld;
        private bool _hasTraceableUseByFld;
        private bool _hasCachedTraceable;
        private bool _tranHasDocumentNoFld;
        private bool _tranHasMatchMethodFld;
        private bool _tranHasOrderReturnFld;
        private bool _tranHasReceiptSelectionCriteria;
        private string _transformId;
        private Sage.Accounting.Stock.Warehouses _warehouses;

        #region ISage200Import Members

        /// <summary>
        /// Stores the iterator, error policy and wrapper for CreateTransactions. The Sage
        /// application object is taken from the wrapper.
        /// </summary>
        void ISage200Import.Initialise(string transformId, Pelrobex.Data.Transform.TransactionIterator iterator, 
                        Pelrobex.Resources.eERPUpdateOperation updateOperation,
                        Pelrobex.Resources.eTransformErrorAction errorAction,
                        Sage200APIWrapper wrapper)
        {
            _transformId = transformId;
            _iterator = iterator;
            _errAction = errorAction;
            _sageWrap = wrapper;
            _application = wrapper.Application;
        }

        bool ISage200Import.IsPrintJob
        {
            get { return false; }
        }

        /// <summary>
        /// Runs every header row through CreateEntry. Under HaltOnAllErrors, a failing header ends
        /// the run because CreateEntry rethrows the exception.
        /// </summary>
        void ISage200Import.CreateTransactions()
        {
            string firstTransaction = string.Empty;
            int transCount = 0;

            // The first row is inspected before the loop so that header field flags and shared
            // lookup collections exist before any entry is built.
            if (!_iterator.EOF)
            {
                _iterator.MoveFirst();
                Pelrobex.Data.Transform.Transaction transaction = _iterator.Item();

                firstTransaction = transaction.TransactionId;

                CacheTransactionFields(transaction);

                // Only the first row is checked, so the whole transform is refused if it does not
                // start with a receipt-return header.
                if (firstTransaction != SAGE200_POP_RCP_RTN_HDR)
                {
                    throw new Exception(string.Format(Sage200Rsrc.INVALID_ENTRY_TRAN_ID, firstTransaction, SAGE200_POP_RCP_RTN_HDR));
                }
            }

            while (_iterator.Read())
            {
                Pelrobex.Data.Transform.Transaction transaction = _iterator.Item();

                _sageWrap.AuditController.OnProcess(_transformId, transaction);

                CreateEntry(transaction);
                transCount++;

                // The running count is passed by reference so the memory manager can act on it and
                // change it.
                MemoryManager.UpdateReleaseMemory(ref transCount);
            }          
        }

        /// <summary>
        /// Posting is done per adjustment inside CreateEntry, so a separate post step is not
        /// supported.
        /// </summary>
        void ISage200Import.Post()
        {
            throw new NotSupportedException();
        }

        #endregion

        /// <summary>
        /// Builds and posts one adjustment from a header row and its detail children. Any failure
        /// discards the adjustment and is logged. The error is then rethrown only under
        /// HaltOnAllErrors, so under the other two policies the next header still runs. The finally
        /// block releases locks and returns the iterator to header level.
        /// </summary>
        private void CreateEntry(Pelrobex.Data.Transform.Transaction transaction)
        {         
            Sage.Accounting.POP.POPReceiptReturnAdjustment rcpReturn = new POPReceiptReturnAdjustment();

            try
            {
                // Looks up the supplier by its Reference in the supplier collection created in
                // CacheTransactionFields. The final true is passed on to the wrapper.
                _sageWrap.SetFieldForeignKeyObject(transaction, "Supplier", rcpReturn, _suppliers, "Reference", true);
                _sageWrap.SetField(rcpReturn, "DoConfirmOnReceipt", true);
                _sageWrap.SetField(rcpReturn, "AdjustmentDate", transaction);
                _sageWrap.SetField(rcpReturn, "DoGoodsReceived", transaction);
                _sageWrap.SetField(rcpReturn, "SupplierGRNNo", transaction);
                _sageWrap.SetField(rcpReturn, "AdjustmentNarrative", transaction);

                // When the header carries an OrderReturn number, the matching order return is
                // found by DocumentNo and its key is set on the adjustment before
                // PopulateReceiptReturns runs.
                if (_tranHasOrderReturnFld)
                {
                    Sage.Accounting.POP.POPOrderReturns ordReturns = new Sage.Accounting.POP.POPOrderReturns();
                    string ordRetNoStr = transaction.GetValue<string>("OrderReturn");
                    Sage.ObjectStore.Filters filters = ordReturns.Query.Filters;

                    filters.Clear();
                    filters.Add(new Filter("DocumentNo", ordRetNoStr));
                    ordReturns.Find();

                    // An unknown order return number stops this header with a field-reference
                    // error, which is then handled by the catch below.
                    if (ordReturns.Count == 0)
                    {
                        throw new Sage200ImportException(string.Format(Sage200Rsrc.GENERIC_FIELD_REFERENCE_ERROR, "OrderReturn", ordRetNoStr));
                    }

                    // If several order returns share the number, the first one found is used.
                    rcpReturn.OrderReturnDbKey = ordReturns.First.PrimaryKey.Value as Sage.Common.Data.DbKey;
                }

                rcpReturn.DoConfirmOnReceipt = true;
                // Fills ReceiptReturnItems from Sage. Detail rows can only update these lines,
                // never add new ones.
                rcpReturn.PopulateReceiptReturns();

                // If Sage finds no items, nothing is locked, read, posted or audited, and no error
                // is raised. In that case the detail rows are also left unread.
                if (!rcpReturn.ReceiptReturnItems.IsEmpty)
                {
                    // Lock all of the purchase orders
                    foreach (POPReceiptReturnItem rcpReturnLine in rcpReturn.ReceiptReturnItems)
                    {
                        // One lock is built per return item, keyed on "POPOrder" plus the item's
                        // order-return id. The order number, date, account and value are added as
                        // the lock's field values.
                        Sage.Accounting.Common.ConcurrencyLockKey lockKey =
                            new Sage.Accounting.Common.ConcurrencyLockKey("POPOrder", rcpReturnLine.POPOrderReturnID.ToString());
                        Sage.Accounting.Common.ConcurrencyLock aLock = rcpReturn.LockingCoordinator.CreateConcurrencyLock(lockKey);

                        aLock.AddFieldValue(rcpReturnLine.OrderReturnNo);
                        aLock.AddFieldValue(rcpReturnLine.DocumentDate.ToShortDateString());
                        aLock.AddFieldValue(rcpReturnLine.AccountNumber);
                        aLock.AddFieldValue(rcpReturnLine.AccountName);
                        aLock.AddFieldValue(rcpReturnLine.DocumentValue.ToString());
                    }

                    // Lock those POs now.
                    rcpReturn.LockingCoordinator.Lock();
                    // If any lock could not be taken, the header fails with
                    // POP_RCP_COULD_NOT_LOCK. The catch then discards the adjustment.
                    if (rcpReturn.LockingCoordinator.AllEntriesAreLocked)
                    {
                        if (!rcpReturn.ReceiptReturnItems.IsEmpty)
                        {
                            // Detail rows are optional. Without them, the populated items are
                            // posted as Sage filled them.
                            if (_iterator.HasChild(SAGE200_POP_RCP_RTN_DTL))
                            {
                                if (_iterator.MoveChild(SAGE200_POP_RCP_RTN_DTL))
                                {
                                    while (_iterator.Read())
                                    {
                                        UpdateDetailEntry(rcpReturn, _iterator.Item());
                                    }
                                    _iterator.MoveParent();
                                }
                            }

                            // Posting happens after all detail rows are applied. A detail error
                            // that UpdateDetailEntry rethrows skips this step, and the whole
                            // adjustment is discarded.
                            rcpReturn.Post();

                            // The GRN number Sage assigned is written back only when the header
                            // row has an AdjustmentGRNNo field.
                            if (_tranHasDocumentNoFld)
                            {
                                transaction.SetFieldValue("AdjustmentGRNNo", rcpReturn.AdjustmentGRNNo, true);
                            }

                            _sageWrap.AuditController.OnInsert(_transformId, transaction);
                        }
                        else
                        {
                            System.Diagnostics.Debug.WriteLine("There are no items to receive.");
                        }
                    }
                    else
                    {
                        throw new Sage200ImportException(Sage200Rsrc.POP_RCP_COULD_NOT_LOCK);
                    }
                }
            }
            catch (Exception e)
            {
                // Discarding runs before logging, so a failed header leaves no partial adjustment
                // whatever the error policy is.
                rcpReturn.DiscardChanges();

                _sageWrap.LogError(transaction, e, Sage200Rsrc.POP_PO_RCP_DD_CONF_ERR);
                // HaltOnAllErrors rethrows and ends CreateTransactions. CommitOnAllErrors and
                // ContinueOnAllErrors both log the error and carry on with the next header.
                switch (_errAction)
                {
                    case eTransformErrorAction.HaltOnAllErrors:
                        throw;
                    case eTransformErrorAction.CommitOnAllErrors:
                        break;
                    case eTransformErrorAction.ContinueOnAllErrors:
                        break;
                }
            }
            finally
            {
                // Locks are cleared and the adjustment is disposed on every path, including after
                // a rethrow.
                rcpReturn.LockingCoordinator.Clear();
                rcpReturn.Dispose();

                // If an exception left the iterator inside the detail level, it is moved back up
                // one level so the header loop can continue.
                if (_iterator.Item().TransactionId != SAGE200_POP_RCP_RTN_HDR)
                    _iterator.MoveParent();
            }            
        }

        /// <summary>
        /// Builds a direct-delivery customer view filter from the row's Customer reference through
        /// the wrapper lookup.
        /// </summary>
        private IPOPReceiptReturnViewBuilder CustomerCriteria(Pelrobex.Data.Transform.Transaction transaction)
        {
            POPDirectDeliveryCustomerReceiptReturnViewBuilder builder = new POPDirectDeliveryCustomerReceiptReturnViewBuilder();

            builder.Customer = _sageWrap.GetCustomerByRef(transaction.GetValue<string>("Customer"));
            return builder;
        }

        /// <summary>
        /// Builds a direct-delivery supplier view filter from the row's Supplier reference.
        /// </summary>
        private IPOPReceiptReturnViewBuilder SupplierCriteria(Pelrobex.Data.Transform.Transaction transaction)
        {
            POPDirectDeliverySupplierReceiptReturnViewBuilder builder = new POPDirectDeliverySupplierReceiptReturnViewBuilder();

            builder.Supplier = _sageWrap.GetSupplierByRef(transaction.GetValue<string>("Supplier"));
            return builder;
        }

        /// <summary>
        /// Builds a stock-item view filter from the row's StockItem code.
        /// </summary>
        private IPOPReceiptReturnViewBuilder StockItemCriteria(Pelrobex.Data.Transform.Transaction transaction)
        {
            POPStockItemReceiptReturnViewBuilder builder = new POPStockItemReceiptReturnViewBuilder();
            builder.StockItem = _sageWrap.GetStockItemByCode(transaction.GetValue<string>(FIELD_DTL_POP_STOCK_ITEM));
            return builder;
        }

        /// <summary>
        /// Finds an order return by the row's PurchaseOrderNo and uses it as both ends of an order
        /// range, so the view covers that single order.
        /// </summary>
        private IPOPReceiptReturnViewBuilder PurchaseOrderCriteria(Pelrobex.Data.Transform.Transaction transaction)
        {            
            Sage.Accounting.POP.POPOrderReturns orders = new POPOrderReturns();

            orders.Query.Filters.Add(new Filter("DocumentNo", transaction.GetValue<string>("PurchaseOrderNo")));                                      
            orders.Find();

            // No match raises a plain exception. When several order returns match, the first one
            // is used.
            if (orders.Count == 0) throw new Exception("No PO");

            POPOrderReturn order = orders.First;
            POPOrderReturnReceiptReturnViewBuilder builder = new POPOrderReturnReceiptReturnViewBuilder();

            builder.OrderReturnFrom = order;
            builder.OrderReturnTo = order;

            return builder;
        }

        /// <summary>
        /// Finds a sales order by SalesOrderNo and builds a linked-sales-order view filter from the
        /// first match. It throws a plain exception if none is found.
        /// </summary>
        public IPOPReceiptReturnViewBuilder SalesOrderCriteria(Pelrobex.Data.Transform.Transaction transaction)
        {
            Sage.Accounting.SOP.SOPOrders orders = new Sage.Accounting.SOP.SOPOrders();

            orders.Query.Filters.Add(new Filter("DocumentNo", transaction.GetValue<string>("SalesOrderNo")));
            orders.Find();

            if (orders.Count == 0) throw new Exception("No SO");

            Sage.Accounting.SOP.SOPOrder order = orders.First;
            POPLinkedSalesOrderReceiptReturnViewbuilder builder = new POPLinkedSalesOrderReceiptReturnViewbuilder();

            builder.SOPOrder = order;

            return builder;
        }

        /// <summary>
        /// Applies one detail row to its matching return line: an optional bin, then
        /// LineUnitQuantity, then traceable detail. Under ContinueOnAllErrors a failing row is only
        /// logged and the adjustment still posts. Under the other two policies the exception
        /// reaches CreateEntry, which discards the whole adjustment.
        /// </summary>
        private void UpdateDetailEntry(Sage.Accounting.POP.POPReceiptReturnAdjustment receiptReturn, Pelrobex.Data.Transform.Transaction dtlTransaction)
        {
            if (!_cachedDetailFields)
            {
                CacheDetailFields(dtlTransaction);
            }

            POPReceiptReturnItem popLine = null;

            try
            {
                // An exception here, such as no key set or no line matched, falls to the catch
                // like any other row error.
                popLine = FindReceiptDetailLine(receiptReturn.ReceiptReturnItems, dtlTransaction);

                // These warnings are registered on the line before any of its fields are set
                // below.
                Sage.Accounting.Application.AllowableWarnings.Add(popLine, typeof(Sage.Accounting.Exceptions.Ex20655Exception)); // Invalid UOM
                Sage.Accounting.Application.AllowableWarnings.Add(popLine, typeof(Sage.Accounting.Exceptions.Ex20651Exception)); // Warning: Exceeding order quantity

                #region Bins
                // The bin block runs only when the row has a Warehouse or BinItem value actually
                // set. Otherwise the line keeps the bin Sage gave it.
                if ((_tranHasDetailWarehouseFld && dtlTransaction.IsFieldSet(FIELD_DTL_POP_WAREHOUSE)) ||
                    (_tranHasDetailBinFld && dtlTransaction.IsFieldSet("BinItem")))
                {
                    // A missing warehouse falls back to the line's own warehouse name. For
                    // example, a row with BinItem "A1" and no Warehouse searches the line's
                    // warehouse for bin "A1".
                    string warehouseStr = dtlTransaction.GetValueNullReturn(FIELD_DTL_POP_WAREHOUSE) as string;            
                           warehouseStr = string.IsNullOrEmpty(warehouseStr) ? popLine.WarehouseName : warehouseStr;

                    // A missing bin becomes "Unspecified". For example, a row with only a
                    // Warehouse value looks up the "Unspecified" bin for this item in that
                    // warehouse.
                    string binStr = dtlTransaction.GetValueNullReturn("BinItem") as string;
                           binStr = string.IsNullOrEmpty(binStr) ? DEFAULT_UNSPECIFIED_BIN : binStr;

                    // The query matches this stock item, the warehouse name and the bin name
                    // together, and the first view found supplies the bin.
                    Query binQuery = new Query();
                    binQuery.Filters.Add(new Filter("ItemDbKey", popLine.StockItem.PrimaryKey.GetDbKey()));
                    binQuery.Filters.Add(new Filter("Name", warehouseStr)); // Name => Warehouse Name
                    binQuery.Filters.Add(new Filter("BinName", binStr));    // BinName => BinName

                    BinItemWarehouseViews binViews = new BinItemWarehouseViews();

                    binViews.Find(binQuery);

                    BinItemWarehouseView binView = binViews.First;
                    BinItem bin = null;

                    // When no bin matches, a new location is created only if the row has the
                    // CreateNewBin field and it is set. Its value is not read here.
                    if (binView != null)
                    {
                        bin = binView.BinItem;
                    }
                    else if (binView == null && _tranHasCreateMissingBinFld && dtlTransaction.IsFieldSet(FIELD_DTL_CREATE_MISSING_BIN))
                    {
                        // The warehouse is looked up by name. The new location is added to the
                        // stock item for that warehouse and then used as the line's bin.
                        Warehouse warehouse = new Sage.Accounting.Stock.Warehouses()[warehouseStr];
                        bin = popLine.StockItem.AddLocation(binStr, warehouse);
                    }
                    else
                    {
                        // When no bin matches and creation was not requested, the row fails,
                        // naming the warehouse, the bin and the item.
                        throw new Sage200ImportException(string.Format(Sage200Rsrc.SC_INVALID_ADJ_LOCATION, warehouseStr, binStr, popLine.StockItem.Name));
                    }

                    Sage.Accounting.Application.AllowableWarnings.Add(popLine, typeof(Sage.Accounting.Exceptions.Ex20416Exception)); // Invalid warehouse for bin or BinEx
                    _sageWrap.SetField(popLine, "BinItem", bin);
                } 
                #endregion

                // The quantity is set after the bin, so the bin is already on the line when the
                // quantity is applied.
                _sageWrap.SetField(popLine, "LineUnitQuantity", dtlTransaction);

                // Only batch- or serial-traceable lines need traceable detail. Non-traceable lines
                // are complete at this point.
                if (popLine.TraceableType != TraceableTypeEnum.NotTraceable)
                {
                    ProcessTraceableDetail(popLine, dtlTransaction);
                }
            }
            catch (Exception e)
            {
                _sageWrap.LogError(dtlTransaction, e, Sage200Rsrc.POP_PO_RCP_DD_CONF_LINE_ERR);
                switch (_errAction)
                {
                    case eTransformErrorAction.ContinueOnAllErrors:
                        break;
                    case eTransformErrorAction.HaltOnAllErrors:
                    case eTransformErrorAction.CommitOnAllErrors:
                        throw;
                }
            }
        }

        /// <summary>
        /// Fills the traceable adjustment of one return line. It either auto-generates serial
        /// numbers or selects and adds batch or serial items from traceable child rows, then
        /// confirms. The finally block returns the iterator to detail level only if it was moved
        /// into the traceable level.
        /// </summary>
        public void ProcessTraceableDetail(POPReceiptReturnItem popReceiptReturnItem, Pelrobex.Data.Transform.Transaction detailTransaction)
        {
            // When no LineUnitQuantity is supplied, the stock-unit quantity is set to the full
            // outstanding quantity before traceable details are applied.
            if (!(detailTransaction.HasField("LineUnitQuantity") && detailTransaction.IsFieldSet("LineUnitQuantity")))
            {
                popReceiptReturnItem.StockUnitQuantity = popReceiptReturnItem.StockUnitOutstandingQuantity;
            }
                     
            // This is going to add a traceable record to receipt items which are traceable and just allow the saving of the total receipt
            TraceablePOPGoodsInAdjustment traceableAdjustment = (TraceablePOPGoodsInAdjustment)popReceiptReturnItem.TraceableAdjustment;
            Sage.Accounting.Application.AllowableWarnings.Add(traceableAdjustment, typeof(Sage.Accounting.Exceptions.Ex20602Exception)); // tr. cost amount is different from stock unit price.                                                                                               
            Sage.Accounting.Application.AllowableWarnings.Add(traceableAdjustment, typeof(Sage.Accounting.Exceptions.Ex20864Exception)); // The total quantity of selected subledger items must add up to the received quantity.
            Sage.Accounting.Application.AllowableWarnings.Add(traceableAdjustment, typeof(Sage.Accounting.Exceptions.Ex20865Exception)); // The total quantity of selected subledger items must add up to the stock unit return quantity...

            // This collection is what AddTraceableItem searches and adds to for each traceable
            // child row.
            TraceableAdjustmentItems adjustmentItems = (TraceableAdjustmentItems)popReceiptReturnItem.TraceableAdjustment.AdjustmentItems;
            TraceableTypeEnum tableableType = popReceiptReturnItem.TraceableType;

            bool adjItemsReplaced = false;

            try
            {
                // Auto-generation applies only to serial-tracked lines. Batch lines always go on
                // to the child-row handling below.
                if (tableableType == TraceableTypeEnum.Serial)
                {
                    // Ability to do auto generate serial numbers.
                    bool autoGenSerials = false;
                    object ftObj = detailTransaction.GetValueNullReturn(FIELD_DTL_POP_AUTO_GEN_SERIALS);
                    // The flag must parse as a boolean. "True" or "true" enables auto-generation,
                    // while "1" or "yes" fails to parse and falls through to the child-row
                    // handling.
                    if (ftObj != null && bool.TryParse(ftObj.ToString(), out  autoGenSerials) && autoGenSerials)
                    {
                        object startOverrideObj = detailTransaction.GetValueNullReturn(FIELD_DTL_POP_AUTO_GEN_SERIAL_START);
                        decimal startingNumberOverride = decimal.Zero;

                        // A start value that is missing or does not parse leaves the start at
                        // zero. For example, "1000" gives 1000, and "abc" gives 0.
                        if (startOverrideObj != null)
                        {
                            decimal.TryParse(startOverrideObj.ToString(), out startingNumberOverride);
                        }

                        // The line's unit quantity is passed along with the start value. For
                        // example, a start of 1000 and a quantity of 3 are both handed to
                        // AutoGenerateNumbers.
                        traceableAdjustment.AutoGenerateNumbers(startingNumberOverride, popReceiptReturnItem.LineUnitQuantity);

                        // Returns before reading traceable children and before the Confirm call.
                        // The finally block still runs, but it does not move the iterator because
                        // the traceable level was never entered.
                        return;
                    }
                }

                // When there are no traceable child rows, Populate is skipped and Confirm runs on
                // the adjustment as it stands.
                if (_iterator.HasChild(SAGE200_POP_RCP_RTN_DTL_TRACEABLE_ITEM))
                {
                    if (_iterator.MoveChild(SAGE200_POP_RCP_RTN_DTL_TRACEABLE_ITEM))
                    {
                        // The flag is set as soon as the iterator enters the child level, so the
                        // finally block moves back up even if a later call throws.
                        adjItemsReplaced = true;
                        // Populate runs before any child row is read, so AddTraceableItem can
                        // search the items it loads before adding new ones.
                        traceableAdjustment.Populate();
                        while (_iterator.Read())
                        {
                            AddTraceableItem(adjustmentItems, tableableType, _iterator.Item());
                        }
                    }
                }

                traceableAdjustment.Confirm();
            }
            finally
            {
                if(adjItemsReplaced)
                    _iterator.MoveParent();
            }
        }

        /// <summary>
        /// Applies one traceable child row. It first tries to select an existing unselected item
        /// that matches the row's identification number and sell-by date. If none matches, it adds
        /// a new selected item. Errors follow the same policy as detail rows: they are only logged
        /// under ContinueOnAllErrors, and rethrown otherwise.
        /// </summary>
        private void AddTraceableItem(TraceableAdjustmentItems traceableItems, TraceableTypeEnum traceableType, 
                                       Pelrobex.Data.Transform.Transaction traceableTransaction)
        {
            try
            {
                // Field-presence flags come from the first traceable row seen and are then used
                // for every later traceable row across all lines.
                if (!_hasCachedTraceable)
                {
                    CacheTraceableEntry(traceableTransaction);
                }

                string batchSerialNo = string.Empty;
                string traceableCode = string.Empty;
                // DateTime.MinValue marks that no sell-by date was given, and it is skipped when
                // matching below.
                DateTime sellByDate = DateTime.MinValue; 

                if (_hasTraceableBatchSerialFld && traceableTransaction.IsFieldSet("IdentificationNo"))
                {
                    batchSerialNo = traceableTransaction.GetValue<string>("IdentificationNo");
                }

                if (_hasTraceableSellByFld && traceableTransaction.IsFieldSet("SellByDate"))
                {
                    // The time part is dropped, so the date alone is compared with the item's
                    // sell-by date.
                    sellByDate = traceableTransaction.GetValue<DateTime>("SellByDate").Date;
                }

                // An item matches only if at least one criterion was supplied and every supplied
                // criterion is equal. Items already selected are skipped, so two rows with the
                // same batch number pick two different items.
                foreach (TraceableAdjustmentItem item in traceableItems)
                {
                    bool foundItem = true;
                    bool foundIndicator = false;

                    // For example, with "B1" and no date, the first unselected item whose
                    // IdentificationNo is "B1" is chosen.
                    if (!string.IsNullOrEmpty(batchSerialNo))
                    {
                        foundItem = (item.IdentificationNo == batchSerialNo) && foundItem;
                        foundIndicator = true;
                    }

                    if(sellByDate != DateTime.MinValue)
                    {
                        foundItem = (item.SellByDate == sellByDate) && foundItem;
                        foundIndicator = true;
                    }

                    if (foundItem && foundIndicator && !item.IsSelected)
                    {
                        item.IsSelected = true;
                        // Only batches take a quantity from the row. A matched serial item is just
                        // marked selected.
                        if(traceableType == TraceableTypeEnum.Batch)
                            _sageWrap.SetFieldDecimal(item, "Quantity", traceableTransaction, 5);

                        return;
                    }
                }

                // Reached when no existing item matched, or when the row gave neither an
                // identification number nor a sell-by date.
                TraceableAdjustmentItem traceableItem = (TraceableAdjustmentItem)traceableItems.AddNew();

                _sageWrap.SetField(traceableItem, "IsSelected", true);
                _sageWrap.SetField(traceableItem, "IdentificationNo", traceableTransaction);
                if (traceableType == TraceableTypeEnum.Batch)
                {
                    // For a batch the sell-by date is always written. It is DateTime.MinValue when
                    // the row gave none.
                    _sageWrap.SetField(traceableItem, "SellByDate", sellByDate);
                    
                    // The use-by date is set on the parent traceable adjustment, not on the item,
                    // and only when the row supplies it.
                    if(_hasTraceableUseByFld && traceableTransaction.IsFieldSet("UseByDate"))
                    {
                        _sageWrap.SetField((TraceableGoodsInAdjustment)traceableItem.TraceableAdjustment, 
                                          "UseByDate", traceableTransaction.GetValue<DateTime>("UseByDate").Date);
                    }

                    _sageWrap.SetFieldDecimal(traceableItem, "Quantity", traceableTransaction, 5);
                }
                else
                {
                    // A serial item always counts as a quantity of one, whatever the row says.
                    _sageWrap.SetFieldDecimal(traceableItem, "Quantity", decimal.One, 5);
                }

                // The new item is registered as goods in, and batch attributes are then copied
                // from the row.
                traceableItem.AddGoodsInItem(true, false, true);
                BatchAttributeAssistant.SetBatchAttributes(traceableItem, traceableTransaction);
            }
            catch (Exception e)
            {
                _sageWrap.LogError(traceableTransaction, e, Sage200Rsrc.TRACE_ITEM_ERROR);
                switch (_errAction)
                {
                    case eTransformErrorAction.ContinueOnAllErrors:
                        break;
                    case eTransformErrorAction.HaltOnAllErrors:
                    case eTransformErrorAction.CommitOnAllErrors:
                        throw;
                }
            }
        }

        /// <summary>
        /// Returns the first populated return line whose key equals the row's key value. If the key
        /// is not set, or no line matches, it throws.
        /// </summary>
        private POPReceiptReturnItem FindReceiptDetailLine(POPReceiptReturnItems popReceiptReturnItems, Pelrobex.Data.Transform.Transaction dtlTransaction)
        {
            // Go through the detail lines, find one that matches lines against our keys.           
            bool poLineNoKey = _tranHasMatchMethodFld && dtlTransaction.IsFieldSet(FIELD_DTL_LINE_MATCH_METHOD) ?
                               dtlTransaction.GetValue<int>(FIELD_DTL_LINE_MATCH_METHOD) == 0 : true;                        

            // LineMatchMethod 0, or a missing or unset LineMatchMethod, matches on
            // POPOrderReturnLineID. Any other value, for example 1, matches on the StockItem code.
            string keyToSearchOn = poLineNoKey ? FIELD_DTL_POP_ORDER_RETURN_LINE_ID : FIELD_DTL_POP_STOCK_ITEM;
            string keyValue = string.Empty;

            if (dtlTransaction.HasField(keyToSearchOn) && dtlTransaction.IsFieldSet(keyToSearchOn))
            {
                keyValue = dtlTransaction.GetValue<string>(keyToSearchOn);
            }
            else
            {
                throw new Sage200ImportException(string.Format(Sage200Rsrc.MATCH_FLD_NOT_SET, keyToSearchOn));
            }                     

            // Line ids are compared as strings. With the stock-code key, the first line carrying
            // that code wins when several lines hold the same item.
            foreach (POPReceiptReturnItem returnItem in popReceiptReturnItems)
            {
                if (poLineNoKey)
                {                    
                    if (returnItem.POPOrderReturnLineID.ToString() == keyValue) return returnItem;                    
                }
                else
                {
                    if (returnItem.StockItem.Code == keyValue) return returnItem;                    
                }
            }

            // The error names both the key field and the value that was searched for.
            throw new Sage200ImportException(string.Format(Sage200Rsrc.NO_MATCHING_LINE, keyToSearchOn, keyValue));            
        }

        /// <summary>
        /// Runs once, on the first header row. It creates the ledger, warehouse and supplier
        /// objects that CreateEntry uses for every header.
        /// </summary>
        private void CacheTransactionFields(Pelrobex.Data.Transform.Transaction transaction)
        {
            _popLedger = Sage.Accounting.POP.POPLedger.CreateNew();

            _tranHasReceiptSelectionCriteria = transaction.HasField(FIELD_RECEIPT_SELECT_CRITERIA);
            _tranHasDocumentNoFld = transaction.HasField("AdjustmentGRNNo");
            _tranHasOrderReturnFld = transaction.HasField("OrderReturn");

            _warehouses = new Sage.Accounting.Stock.Warehouses();

            // The supplier collection is what SetFieldForeignKeyObject searches by Reference in
            // CreateEntry.
            _suppliers = SuppliersFactory.Factory.CreateNew();
        }

        /// <summary>
        /// Records which optional detail fields exist, using the first detail row.
        /// UpdateDetailEntry and FindReceiptDetailLine then rely on these flags.
        /// </summary>
        private void CacheDetailFields(Pelrobex.Data.Transform.Transaction transaction)
        {       
            _tranHasMatchMethodFld = transaction.HasField(FIELD_DTL_LINE_MATCH_METHOD);
            _tranHasDetailWarehouseFld = transaction.HasField(FIELD_DTL_POP_WAREHOUSE);
            _tranHasDetailBinFld = transaction.HasField("BinItem");
            _tranHasCreateMissingBinFld = transaction.HasField(FIELD_DTL_CREATE_MISSING_BIN);
            _cachedDetailFields = true;
        }

        /// <summary>
        /// Records which optional traceable fields exist, using the first traceable row.
        /// AddTraceableItem then relies on these flags.
        /// </summary>
        private void CacheTraceableEntry(Pelrobex.Data.Transform.Transaction transaction)
        {
            _hasTraceableBatchSerialFld = transaction.HasField("IdentificationNo");
            _hasTraceableSellByFld = transaction.HasField("SellByDate");
            _hasTraceableUseByFld = transaction.HasField("UseByDate");
            _hasCachedTraceable = true;
        }

        /// <summary>
        /// The finalizer passes false, so Dispose(bool) releases nothing on this path.
        /// </summary>
        ~POPPurchaseReceiptReturn()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only an explicit Dispose releases the ledger, the warehouses and the wrapper given to
        /// Initialise.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                DisposeObj(_popLedger);
                DisposeObj(_warehouses);
                DisposeObj(_sageWrap);
            }
        }

        /// <summary>
        /// A null object is skipped, so an instance that never ran CreateTransactions can still be
        /// disposed.
        /// </summary>
        private void DisposeObj(IDisposable obj)
        {
            if (obj != null)
            {
                obj.Dispose();
                obj = null;
            }
        }
    }
}
