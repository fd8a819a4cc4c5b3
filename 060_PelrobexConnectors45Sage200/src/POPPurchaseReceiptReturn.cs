/*
 * Builds one Sage 200 POP receipt return adjustment for each header record read from a transaction
 * iterator. For each header it resolves the supplier and, when mapped, the order return, then
 * loads the outstanding lines and locks them. It then matches each detail record to one of those
 * lines and sets its bin, quantity and traceable batch or serial data before posting. Initialise
 * must run first, because every later step uses the iterator, wrapper and error action it stores.
 * The header, detail and traceable levels share the iterator's position, and each level moves back
 * to its parent when it is done. Field-presence flags are taken from the first record seen at each
 * level.
 */
using System;
using System.Diagnostics;
using Pelrobex.Data.Transform.InteropThunk;
using Pelrobex.Resources;

namespace Pelrobex.Connectors45.Sage200
{
    /// <summary>
    /// Holds the run state stored by Initialise and the presence flags read from the first record
    /// at each level. Dispose releases the ledger, warehouse collection and wrapper objects held in
    /// fields.
    /// </summary>
    internal class POPPurchaseReceiptReturn : ISage200Import, IDisposable
    {
        /// <summary>
        /// Transaction ids for the header, detail and traceable levels of the iterator. The header
        /// id is checked against the first record, and in cleanup it shows whether the iterator was
        /// left below header level.
        /// </summary>
        private const string SAGE200_POP_RCP_RTN_HDR = "POPReceiptReturnAdjustment";
        private const string SAGE200_POP_RCP_RTN_DTL = "POPReceiptReturnItem";
        private const string SAGE200_POP_RCP_RTN_DTL_TRACEABLE_ITEM = "TraceableAdjustmentItem";
        /// <summary>
        /// Field names looked up on incoming records. For most of them only their presence is
        /// cached, which tells whether the transform maps that field.
        /// </summary>
        private const string FIELD_RECEIPT_SELECT_CRITERIA = "ReceiptRequestCriteria";
        private const string FIELD_DTL_POP_ORDER_RETURN_LINE_ID = "POPOrderReturnLineID";
        private const string FIELD_DTL_POP_STOCK_ITEM = "StockItem";
        private const string FIELD_DTL_POP_WAREHOUSE = "Warehouse";
        private const string FIELD_DTL_POP_AUTO_GEN_SERIALS = "AutoGenerateSerials";
        private const string FIELD_DTL_POP_AUTO_GEN_SERIAL_START = "AutoGenerateSerialStart";
        /// <summary>
        /// An unmapped or unset value, or a value of 0, matches detail lines by order return line
        /// id. Any other value matches them by stock item code.
        /// </summary>
        private const string FIELD_DTL_LINE_MATCH_METHOD = "LineMatchMethod";

        /// <summary>
        /// Only whether this field is set is tested and its value is never read, so any set value
        /// allows a missing bin to be created.
        /// </summary>
        private const string FIELD_DTL_CREATE_MISSING_BIN = "CreateNewBin";
        /// <summary>
        /// Bin name used when a detail record sets a warehouse or bin but leaves the bin name
        /// empty.
        /// </summary>
        private const string DEFAULT_UNSPECIFIED_BIN = "Unspecified";



        private Sage.Accounting.Application _application;
        /// <summary>
        /// Set after the first detail record is inspected and never reset, so the detail presence
        /// flags are computed once for the lifetime of this instance.
        /// </summary>
        private bool _cachedDetailFields;

        private Sage.Accounting.POP.POPLedger _popLedger;
        private Sage200APIWrapper _sageWrap;
        private Sage.Accounting.PurchaseLedger.Suppliers _suppliers;
        /// <summary>
        /// Each flag comes from the first record seen at its level, so every later record is
        /// treated as mapping the same fields.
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

        private eTransformErrorAction _errAction;
        private TransactionIterator _iterator;

        /// <summary>
        /// Must run before CreateTransactions, which reads the iterator, wrapper and error action
        /// stored here. The update operation argument is not kept.
        /// </summary>
        void ISage200Import.Initialise(string transformId, TransactionIterator iterator, eERPUpdateOperation updateOperation, eTransformErrorAction errorAction, Sage200APIWrapper wrapper)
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
        /// Checks the first record's id and caches header field presence from it, including the
        /// ledger, warehouse and supplier collections. It then creates one receipt return for each
        /// header read. When the iterator starts at EOF, both the id check and the caching are
        /// skipped.
        /// </summary>
        void ISage200Import.CreateTransactions()
        {
            string transactionId = string.Empty;
            if (!_iterator.EOF)
            {
                _iterator.MoveFirst();
                Transaction transaction = _iterator.Item;
                transactionId = transaction.TransactionId();
                // Caching runs before the id check, so the supplier collection that CreateEntry
                // needs exists whenever a header is processed.
                CacheTransactionFields(transaction);

                if (transactionId != SAGE200_POP_RCP_RTN_HDR)
                {
                    throw new Exception(string.Format(Sage200Rsrc.INVALID_ENTRY_TRAN_ID, transactionId, SAGE200_POP_RCP_RTN_HDR));
                }
            }

            int loopCount = 0;

            while (_iterator.Read())
            {
                Transaction tx = _iterator.Item;
                // The audit record is written before the entry is attempted, so headers that fail
                // are audited as processed too.
                _sageWrap.AuditController.OnProcess(_transformId, tx); //save audit

                this.CreateEntry(tx);

                loopCount++;
                // The running count is passed by reference to the memory manager, which decides
                // when memory is released.
                MemoryManager.UpdateReleaseMemory(ref loopCount);
            }
        }

        /// <summary>
        /// Each receipt return is posted inside CreateEntry as soon as it is built, so a separate
        /// post step is not supported.
        /// </summary>
        void ISage200Import.Post()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Resolves the header fields and loads the outstanding lines, then locks every line and
        /// applies the detail records. The adjustment is posted only when all lines are locked.
        /// Failures are logged, and the adjustment is discarded before the error action is applied.
        /// </summary>
        private void CreateEntry(Transaction transaction)
        {
            Sage.Accounting.POP.POPReceiptReturnAdjustment receiptReturn = new Sage.Accounting.POP.POPReceiptReturnAdjustment();
            try
            {
                // The supplier is found by matching the record's Supplier value against the
                // Reference field of the cached supplier collection.
                _sageWrap.SetFieldForeignKeyObject(transaction, "Supplier", receiptReturn, _suppliers, "Reference", true);
                _sageWrap.SetField(receiptReturn, "DoConfirmOnReceipt", true);
                _sageWrap.SetField(receiptReturn, "AdjustmentDate", transaction);
                _sageWrap.SetField(receiptReturn, "DoGoodsReceived", transaction);
                _sageWrap.SetField(receiptReturn, "SupplierGRNNo", transaction);
                _sageWrap.SetField(receiptReturn, "AdjustmentNarrative", transaction);

                // When OrderReturn is mapped, the receipt return is restricted to the first order
                // return whose DocumentNo equals the record's value. No match raises an error,
                // which the catch below handles according to the error action.
                if (_tranHasOrderReturnFld)
                {
                    Sage.Accounting.POP.POPOrderReturns popOrderReturns = new Sage.Accounting.POP.POPOrderReturns();
                    string orderReturnNumber = transaction.GetFieldValues<string>("OrderReturn");
                    Sage.ObjectStore.Filters filters = popOrderReturns.Query.Filters;
                    filters.Clear();
                    filters.Add(new Sage.ObjectStore.Filter("DocumentNo", orderReturnNumber));
                    popOrderReturns.Find();
                    if (popOrderReturns.Count == 0)
                    {
                        throw new Sage200ImportException(string.Format(Sage200Rsrc.GENERIC_FIELD_REFERENCE_ERROR, "OrderReturn", orderReturnNumber));
                    }
                    receiptReturn.OrderReturnDbKey = popOrderReturns.First.PrimaryKey.Value as Sage.Common.Data.DbKey;
                }
                receiptReturn.DoConfirmOnReceipt = true;
                // Loads the outstanding receipt return lines. Detail records are later matched
                // against these lines and are never added as new lines.
                receiptReturn.PopulateReceiptReturns();
                // When no lines are outstanding, nothing is locked, posted or audited as inserted,
                // and no error is raised.
                if (!receiptReturn.ReceiptReturnItems.IsEmpty)
                {
                    foreach (Sage.Accounting.POP.POPReceiptReturnItem popReceiptReturnItem in receiptReturn.ReceiptReturnItems)
                    {
                        // One concurrency lock is created for each line, keyed on its order return
                        // id and carrying the document values that identify it.
                        Sage.Accounting.Common.ConcurrencyLockKey lockKey = new Sage.Accounting.Common.ConcurrencyLockKey("POPOrder", popReceiptReturnItem.POPOrderReturnID.ToString());
                        Sage.Accounting.Common.ConcurrencyLock newLock = receiptReturn.LockingCoordinator.CreateConcurrencyLock(lockKey);
                        newLock.AddFieldValue(popReceiptReturnItem.OrderReturnNo);
                        newLock.AddFieldValue(popReceiptReturnItem.DocumentDate.ToShortDateString());
                        newLock.AddFieldValue(popReceiptReturnItem.AccountNumber);
                        newLock.AddFieldValue(popReceiptReturnItem.AccountName);
                        newLock.AddFieldValue(popReceiptReturnItem.DocumentValue.ToString());
                    }
                    // Every line must lock. Otherwise the header fails before any detail record is
                    // applied.
                    receiptReturn.LockingCoordinator.Lock();
                    if (receiptReturn.LockingCoordinator.AllEntriesAreLocked)
                    {
                        if (!receiptReturn.ReceiptReturnItems.IsEmpty)
                        {
                            // Detail records are read at the child level. The iterator then moves
                            // back to the header so the outer loop's Read continues with the next
                            // header.
                            if (_iterator.HasChild(SAGE200_POP_RCP_RTN_DTL))
                            {
                                if (_iterator.MoveChild(SAGE200_POP_RCP_RTN_DTL))
                                {
                                    while (_iterator.Read())
                                    {
                                        this.UpdateDetailEntry(receiptReturn, _iterator.Item);
                                    }
                                    _iterator.MoveParent();
                                }
                            }
                            // Posting follows all detail updates. A detail error rethrown under
                            // Abort or RejectRecord lands in the catch below, so the post is
                            // skipped.
                            receiptReturn.Post();
                            if (_tranHasDocumentNoFld)
                            {
                                // The posted GRN number is written back to the source record only
                                // when the transform maps AdjustmentGRNNo.
                                transaction.SetFieldValue("AdjustmentGRNNo", receiptReturn.AdjustmentGRNNo);
                            }
                            _sageWrap.AuditController.OnInsert(_transformId, transaction); //save audit
                        }
                        else
                        {
                            Debug.WriteLine("There are no items to receive.");
                        }
                    }
                    else
                    {
                        throw new Sage200ImportException(Sage200Rsrc.POP_RCP_COULD_NOT_LOCK);
                    }
                }
            }
            catch (Exception ex)
            {
                // Abort rethrows. RejectRecord and Continue log the error and
                // carry on with the next header. A detail error under RejectRecord is rethrown to
                // here, logged a second time and then swallowed.
                receiptReturn.DiscardChanges();
                _sageWrap.LogError(transaction, ex, Sage200Rsrc.POP_PO_RCP_DD_CONF_ERR);
                switch (_errAction)
                {
                    case eTransformErrorAction.eTransformErrorActionAbort:
                        throw;
                    case eTransformErrorAction.eTransformErrorActionRejectRecord:
                    case eTransformErrorAction.eTransformErrorActionContinue:
                        break;
                }
            }
            finally
            {
                // Locks are cleared and the adjustment disposed whether or not posting succeeded.
                receiptReturn.LockingCoordinator.Clear();
                receiptReturn.Dispose();

                // An exception can leave the iterator at detail level, so it is moved back up to
                // the header level before the next header is read. ProcessTraceableDetail restores
                // its own level, so one step up is enough.
                if (_iterator.Item.TransactionId() != SAGE200_POP_RCP_RTN_HDR) _iterator.MoveParent();
            }
        }

        /// <summary>
        /// Builds a direct delivery receipt return view restricted to the customer found by the
        /// record's Customer reference.
        /// </summary>
        private Sage.Accounting.POP.IPOPReceiptReturnViewBuilder CustomerCriteria(Transaction transaction)
        {
            Sage.Accounting.POP.POPDirectDeliveryCustomerReceiptReturnViewBuilder viewBuilder = new Sage.Accounting.POP.POPDirectDeliveryCustomerReceiptReturnViewBuilder();

            viewBuilder.Customer = _sageWrap.GetCustomerByRef(transaction.GetFieldValues<string>("Customer"));
            return viewBuilder;
        }

        /// <summary>
        /// Builds a direct delivery receipt return view restricted to the supplier found by the
        /// record's Supplier reference.
        /// </summary>
        private Sage.Accounting.POP.IPOPReceiptReturnViewBuilder SupplierCriteria(Transaction transaction)
        {
            Sage.Accounting.POP.POPDirectDeliverySupplierReceiptReturnViewBuilder viewBuilder = new Sage.Accounting.POP.POPDirectDeliverySupplierReceiptReturnViewBuilder();

            viewBuilder.Supplier = _sageWrap.GetSupplierByRef(transaction.GetFieldValues<string>("Supplier"));
            return viewBuilder;
        }

        /// <summary>
        /// Builds a receipt return view restricted to the stock item found by the record's
        /// StockItem code.
        /// </summary>
        private Sage.Accounting.POP.IPOPReceiptReturnViewBuilder StockItemCriteria(Transaction transaction)
        {
            Sage.Accounting.POP.POPStockItemReceiptReturnViewBuilder viewBuilder = new Sage.Accounting.POP.POPStockItemReceiptReturnViewBuilder();

            viewBuilder.StockItem = _sageWrap.GetStockItemByCode(transaction.GetFieldValues<string>(FIELD_DTL_POP_STOCK_ITEM));
            return viewBuilder;
        }

        /// <summary>
        /// Finds the order return whose DocumentNo equals PurchaseOrderNo, taking the first match,
        /// and throws when there is none. Setting it as both From and To limits the view to that
        /// single order return.
        /// </summary>
        private Sage.Accounting.POP.IPOPReceiptReturnViewBuilder PurchaseOrderCriteria(Transaction transaction)
        {
            Sage.Accounting.POP.POPOrderReturns popOrderReturnsCollection = new Sage.Accounting.POP.POPOrderReturns();
            popOrderReturnsCollection.Query.Filters.Add(new Sage.ObjectStore.Filter("DocumentNo", transaction.GetFieldValues<string>("PurchaseOrderNo")));
            popOrderReturnsCollection.Find();
            if (popOrderReturnsCollection.Count == 0)
            {
                throw new Exception("No PO");
            }
            Sage.Accounting.POP.POPOrderReturn popOrderReturn = popOrderReturnsCollection.First;

            Sage.Accounting.POP.POPOrderReturnReceiptReturnViewBuilder viewBuilder = new Sage.Accounting.POP.POPOrderReturnReceiptReturnViewBuilder();

            viewBuilder.OrderReturnFrom = popOrderReturn;
            viewBuilder.OrderReturnTo = popOrderReturn;
            return viewBuilder;
        }

        /// <summary>
        /// Finds the sales order whose DocumentNo equals SalesOrderNo, taking the first match, and
        /// throws when there is none. It then builds a linked sales order receipt return view for
        /// it.
        /// </summary>
        public Sage.Accounting.POP.IPOPReceiptReturnViewBuilder SalesOrderCriteria(Transaction transaction)
        {
            Sage.Accounting.SOP.SOPOrders sopOrdersCollection = new Sage.Accounting.SOP.SOPOrders();
            sopOrdersCollection.Query.Filters.Add(new Sage.ObjectStore.Filter("DocumentNo", transaction.GetFieldValues<string>("SalesOrderNo")));
            sopOrdersCollection.Find();
            if (sopOrdersCollection.Count == 0)
            {
                throw new Exception("No SO");
            }
            Sage.Accounting.SOP.SOPOrder sopOrder = sopOrdersCollection.First;

            Sage.Accounting.POP.POPLinkedSalesOrderReceiptReturnViewbuilder viewBuilder = new Sage.Accounting.POP.POPLinkedSalesOrderReceiptReturnViewbuilder();

            viewBuilder.SOPOrder = sopOrder;
            return viewBuilder;
        }

        /// <summary>
        /// Matches one detail record to an outstanding line and optionally reassigns its bin. It
        /// then sets the quantity and, for traceable stock, applies batch or serial records. Under
        /// Continue a failed line keeps whatever values were set before the error.
        /// </summary>
        private void UpdateDetailEntry(Sage.Accounting.POP.POPReceiptReturnAdjustment receiptReturn, Transaction dtlTransaction)
        {
            if (!_cachedDetailFields)
            {
                CacheDetailFields(dtlTransaction);
            }

            Sage.Accounting.POP.POPReceiptReturnItem popReceiptReturnItem = null;
            try
            {
                popReceiptReturnItem = FindReceiptDetailLine(receiptReturn.ReceiptReturnItems, dtlTransaction);
                // These warnings are registered as allowable on this line, so setting its fields
                // does not stop on them.
                Sage.Accounting.Application.AllowableWarnings.Add(popReceiptReturnItem, typeof(Sage.Accounting.Exceptions.Ex20655Exception));
                Sage.Accounting.Application.AllowableWarnings.Add(popReceiptReturnItem, typeof(Sage.Accounting.Exceptions.Ex20651Exception));

                // For updates - when the detail fields have not been mapped in the transform and are set,
                // the stock adjustment location should not be overwritten
                if ((_tranHasDetailWarehouseFld && dtlTransaction.IsFieldSet(FIELD_DTL_POP_WAREHOUSE)) ||
                    (_tranHasDetailBinFld && dtlTransaction.IsFieldSet("BinItem")))
                {
                    string warehouse = dtlTransaction.GetValueNullReturn(FIELD_DTL_POP_WAREHOUSE) as string;
                    // An empty warehouse falls back to the line's current warehouse name, and an
                    // empty bin to the default. For example, a record that sets only BinItem to B2
                    // looks up bin B2 in the line's existing warehouse.
                    warehouse = string.IsNullOrEmpty(warehouse) ? popReceiptReturnItem.WarehouseName : warehouse;

                    string binName = dtlTransaction.GetValueNullReturn("BinItem") as string;
                    binName = string.IsNullOrEmpty(binName) ? DEFAULT_UNSPECIFIED_BIN : binName;

                    // There is a potential for this query to return more than one result, but given that it is just used to 
                    // find the binItem that is then modified this shouldn't cause any problem.
                    Sage.ObjectStore.Query binItemWarehouseQuery = new Sage.ObjectStore.Query();
                    binItemWarehouseQuery.Filters.Add(new Sage.ObjectStore.Filter("ItemDbKey", popReceiptReturnItem.StockItem.PrimaryKey.GetDbKey()));
                    binItemWarehouseQuery.Filters.Add(new Sage.ObjectStore.Filter("Name", warehouse));
                    binItemWarehouseQuery.Filters.Add(new Sage.ObjectStore.Filter("BinName", binName));
                    Sage.Accounting.Stock.Views.BinItemWarehouseViews binsCollection = new Sage.Accounting.Stock.Views.BinItemWarehouseViews();
                    // The view is filtered by stock item key, warehouse name and bin name, and the
                    // first result is used.
                    binsCollection.Find(binItemWarehouseQuery);

                    Sage.Accounting.Stock.Views.BinItemWarehouseView selectedBin = binsCollection.First;
                    Sage.Accounting.Stock.BinItem binItem = null;
                    if (selectedBin != null)
                    {
                        binItem = selectedBin.BinItem as Sage.Accounting.Stock.BinItem;
                    }
                    else
                    {
                        // A missing bin is created in the named warehouse only when CreateNewBin
                        // is mapped and set. Otherwise the error names the warehouse, bin and
                        // stock item.
                        if (selectedBin == null && _tranHasCreateMissingBinFld && dtlTransaction.IsFieldSet(FIELD_DTL_CREATE_MISSING_BIN))
                        {
                            // Create a new Bin
                            Sage.Accounting.Stock.Warehouse location = new Sage.Accounting.Stock.Warehouses()[warehouse];
                            binItem = popReceiptReturnItem.StockItem.AddLocation(binName, location) as Sage.Accounting.Stock.BinItem;
                        }
                        else
                        {
                            throw new Sage200ImportException(string.Format(Sage200Rsrc.SC_INVALID_ADJ_LOCATION, warehouse, binName, ((Sage.Accounting.PersistentStockItem)popReceiptReturnItem.StockItem).Name));
                        }
                    }

                    // This warning is allowed only on the path where a bin is assigned.
                    Sage.Accounting.Application.AllowableWarnings.Add(popReceiptReturnItem, typeof(Sage.Accounting.Exceptions.Ex20416Exception));
                    _sageWrap.SetField(popReceiptReturnItem, "BinItem", binItem);
                }
                // The quantity is set before traceable processing, which passes LineUnitQuantity
                // to serial number generation.
                _sageWrap.SetField(popReceiptReturnItem, "LineUnitQuantity", dtlTransaction);

                if (popReceiptReturnItem.TraceableType != Sage.Accounting.Stock.TraceableTypeEnum.TraceableTypeNone)
                {
                    ProcessTraceableDetail(popReceiptReturnItem, dtlTransaction);
                }
            }
            catch (Exception ex)
            {
                // Abort and RejectRecord rethrow to CreateEntry, which discards the whole
                // adjustment. Continue logs the error and moves on to the next detail record.
                _sageWrap.LogError(dtlTransaction, ex, Sage200Rsrc.POP_PO_RCP_DD_CONF_LINE_ERR);
                switch (_errAction)
                {
                    case eTransformErrorAction.eTransformErrorActionAbort:
                    case eTransformErrorAction.eTransformErrorActionRejectRecord:
                        throw;
                    case eTransformErrorAction.eTransformErrorActionContinue:
                        break;
                }
            }
        }

        /// <summary>
        /// Applies the traceable data for one line in one of two ways. Serial numbers can be
        /// generated automatically, or the records at the traceable child level are matched to
        /// adjustment items. Either way, the iterator is returned to detail level when it was
        /// moved.
        /// </summary>
        public void ProcessTraceableDetail(Sage.Accounting.POP.POPReceiptReturnItem popReceiptReturnItem, Transaction detailTransaction)
        {
            // When no line quantity is supplied, the stock quantity is set to the full outstanding
            // quantity before the traceable adjustment is read from the item.
            if (!(detailTransaction.HasField("LineUnitQuantity") && detailTransaction.IsFieldSet("LineUnitQuantity")))
                popReceiptReturnItem.StockUnitQuantity = popReceiptReturnItem.StockUnitOutstandingQuantity;

            Sage.Accounting.Stock.TraceablePOPGoodsInAdjustment traceableAdjustment = (Sage.Accounting.Stock.TraceablePOPGoodsInAdjustment)popReceiptReturnItem.TraceableAdjustment;
            //Supressed warnings
            Sage.Accounting.Application.AllowableWarnings.Add(traceableAdjustment, typeof(Sage.Accounting.Exceptions.Ex20602Exception));
            Sage.Accounting.Application.AllowableWarnings.Add(traceableAdjustment, typeof(Sage.Accounting.Exceptions.Ex20864Exception));
            Sage.Accounting.Application.AllowableWarnings.Add(traceableAdjustment, typeof(Sage.Accounting.Exceptions.Ex20865Exception));

            Sage.Accounting.Stock.TraceableAdjustmentItems traceableItems = (Sage.Accounting.Stock.TraceableAdjustmentItems)popReceiptReturnItem.TraceableAdjustment.AdjustmentItems;
            Sage.Accounting.Stock.TraceableTypeEnum traceableType = popReceiptReturnItem.TraceableType;
            // Tracks whether the iterator moved to the traceable level, so the finally block steps
            // back up only in that case.
            bool hasChild = false;
            try
            {
                bool bAutoGenSeries;
                object outAutoGenSerial;
                // For a serial item whose AutoGenerateSerials parses as true, numbers are
                // generated and the method returns before Populate, the child records and Confirm.
                // A value such as "1" fails bool.TryParse and counts as false. For example, true
                // with start 1000 and quantity 3 passes 1000 and 3 to AutoGenerateNumbers. A
                // missing or unparseable start passes 0.
                if (traceableType == Sage.Accounting.Stock.TraceableTypeEnum.TraceableTypeSerial)
                {
                    bAutoGenSeries = false;
                    outAutoGenSerial = detailTransaction.GetValueNullReturn(FIELD_DTL_POP_AUTO_GEN_SERIALS);
                    if (outAutoGenSerial != null &&
                        bool.TryParse(outAutoGenSerial.ToString(), out bAutoGenSeries) &&
                        bAutoGenSeries)
                    {
                        decimal autoGenSerialStart = 0;
                        object outAutoGenSerialStart = detailTransaction.GetValueNullReturn(FIELD_DTL_POP_AUTO_GEN_SERIAL_START);
                        if (outAutoGenSerialStart != null)
                        {
                            decimal.TryParse(outAutoGenSerialStart.ToString(), out autoGenSerialStart);
                        }
                        traceableAdjustment.AutoGenerateNumbers(autoGenSerialStart, popReceiptReturnItem.LineUnitQuantity);
                        return;
                    }
                }

                // Without traceable child records, nothing is populated or selected before
                // Confirm.
                if (_iterator.HasChild(SAGE200_POP_RCP_RTN_DTL_TRACEABLE_ITEM))
                {
                    if (_iterator.MoveChild(SAGE200_POP_RCP_RTN_DTL_TRACEABLE_ITEM))
                    {
                        hasChild = true;
                        // Populate is called once, before the traceable records are matched.
                        traceableAdjustment.Populate();
                        while (_iterator.Read())
                        {
                            AddTraceableItem(traceableItems, traceableType, _iterator.Item);
                        }
                    }
                }
                // Confirm runs whether or not child records were found, but not after automatic
                // serial generation.
                traceableAdjustment.Confirm();
            }
            finally
            {
                if (hasChild)
                {
                    _iterator.MoveParent();
                }
            }
        }

        /// <summary>
        /// Selects an existing adjustment item that matches the record's identification number and
        /// sell-by date, or adds a new one. Batch quantities come from the record, and a new serial
        /// item always counts one unit.
        /// </summary>
        private void AddTraceableItem(Sage.Accounting.Stock.TraceableAdjustmentItems traceableItems, Sage.Accounting.Stock.TraceableTypeEnum traceableType, Transaction traceableTransaction)
        {
            try
            {
                // Presence of the traceable fields is read from the first traceable record only.
                if (!_hasCachedTraceable)
                {
                    CacheTraceableEntry(traceableTransaction);
                }

                string batchSerialNumber = string.Empty;
                string sellByDate = string.Empty;
                DateTime sellByDateDt = DateTime.MinValue;

                // Only values that are mapped and set become match criteria. The sell-by date is
                // compared as a date only, without time.
                if (_hasTraceableBatchSerialFld && traceableTransaction.IsFieldSet("IdentificationNo"))
                {
                    batchSerialNumber = traceableTransaction.GetFieldValues<string>("IdentificationNo");
                }

                if (_hasTraceableSellByFld && traceableTransaction.IsFieldSet("SellByDate"))
                {
                    sellByDateDt = traceableTransaction.GetFieldValues<DateTime>("SellByDate").Date;
                }

                // Each supplied criterion must match. For example, with IdentificationNo B1 and no
                // sell-by date, the first unselected item numbered B1 is taken.
                foreach (Sage.Accounting.Stock.TraceableAdjustmentItem traceableAdjustmentItem in traceableItems)
                {
                    bool matchFound = true;
                    bool fieldMapped = false;

                    // If the Identification number is populated, then check for a match.
                    if (!string.IsNullOrEmpty(batchSerialNumber))
                    {
                        matchFound = (traceableAdjustmentItem.IdentificationNo == batchSerialNumber) && matchFound;
                        fieldMapped = true;
                    }

                    if (sellByDateDt != DateTime.MinValue)
                    {
                        matchFound = (traceableAdjustmentItem.SellByDate == sellByDateDt) && matchFound;
                        fieldMapped = true;
                    }
                    // A record that supplies neither criterion matches nothing and adds a new
                    // item. An item that is already selected is passed over, so a repeated record
                    // picks the next match or adds one.
                    if (matchFound && fieldMapped)
                    {
                        if (traceableAdjustmentItem.IsSelected == false)
                        {
                            traceableAdjustmentItem.IsSelected = true;

                            // Due to Batch being a concrete number, it is possible that this value will overflow.  In that case, accept the value up to the Sage max.
                            if (traceableType == Sage.Accounting.Stock.TraceableTypeEnum.TraceableTypeBatch)
                            {
                                // A matched batch item takes its quantity from the record, while a
                                // matched serial item keeps its existing quantity.
                                _sageWrap.SetFieldDecimal(traceableAdjustmentItem, "Quantity", traceableTransaction);
                            }

                            return;
                        }
                    }
                }

                // If we have got this far, no matching record has been found so we need to add a new detail line.
                //	Add basic info
                Sage.Accounting.Stock.TraceableAdjustmentItem traceableItem = (Sage.Accounting.Stock.TraceableAdjustmentItem)traceableItems.AddNew();

                // A new item is selected and numbered from the record.
                _sageWrap.SetField(traceableItem, "IsSelected", true);
                _sageWrap.SetField(traceableItem, "IdentificationNo", traceableTransaction);

                if (traceableType == Sage.Accounting.Stock.TraceableTypeEnum.TraceableTypeBatch)
                {
                    _sageWrap.SetField(traceableItem, "SellByDate", sellByDateDt);
                    if (_hasTraceableUseByFld && traceableTransaction.IsFieldSet("UseByDate"))
                    {
                        // Use-by date is set on the item's adjustment rather than on the item.
                        _sageWrap.SetField(((Sage.Accounting.Stock.TraceableGoodsInAdjustment)traceableItem.TraceableAdjustment), "UseByDate", traceableTransaction.GetFieldValues<DateTime>("UseByDate").Date);
                    }
                    _sageWrap.SetFieldDecimal(traceableItem, "Quantity", traceableTransaction);
                }
                else
                {
                    // Each serial record adds one unit.
                    _sageWrap.SetFieldDecimal(traceableItem, "Quantity", 1m);
                }
                //	Add record
                traceableItem.AddGoodsInItem(true, false, true);
                //	Update Attributes
                BatchAttributeAssistant.SetBatchAttributes(traceableItem, traceableTransaction);
            }
            catch (Exception ex)
            {
                _sageWrap.LogError(traceableTransaction, ex, Sage200Rsrc.TRACE_ITEM_ERROR);
                switch (_errAction)
                {
                    // Continue logs the error and skips this traceable record. The other
                    // values rethrow into UpdateDetailEntry.
                    case eTransformErrorAction.eTransformErrorActionAbort:
                    case eTransformErrorAction.eTransformErrorActionRejectRecord:
                        throw;
                    case eTransformErrorAction.eTransformErrorActionContinue:
                        break;
                }
            }
        }

        /// <summary>
        /// Picks the outstanding line for a detail record, either by order return line id or by
        /// stock item code. It throws when the chosen match field is not set or no line matches.
        /// </summary>
        private Sage.Accounting.POP.POPReceiptReturnItem FindReceiptDetailLine(Sage.Accounting.POP.POPReceiptReturnItems popReceiptReturnItems, Transaction dtlTransaction)
        {
            // When the match method is not mapped, the short circuit avoids reading it and the
            // line id is used. For example, LineMatchMethod 1 compares StockItem codes, while 0 or
            // an unset value compares POPOrderReturnLineID values as strings.
            bool useOrderReturnLineId = !(_tranHasMatchMethodFld && dtlTransaction.IsFieldSet(FIELD_DTL_LINE_MATCH_METHOD)) || dtlTransaction.GetFieldValues<int>(FIELD_DTL_LINE_MATCH_METHOD) == 0;
            string fieldName = useOrderReturnLineId ? FIELD_DTL_POP_ORDER_RETURN_LINE_ID : FIELD_DTL_POP_STOCK_ITEM;
            string matchValue = string.Empty;
            if (dtlTransaction.HasField(fieldName) && dtlTransaction.IsFieldSet(fieldName))
            {
                matchValue = dtlTransaction.GetFieldValues<string>(fieldName);
            }
            else
            {
                throw new Sage200ImportException(string.Format(Sage200Rsrc.MATCH_FLD_NOT_SET, fieldName));
            }
            // The first matching line is returned. Two detail records with the same stock item
            // code both resolve to that same line.
            foreach (Sage.Accounting.POP.POPReceiptReturnItem popReceiptReturnItem in popReceiptReturnItems)
            {
                if (useOrderReturnLineId)
                {
                    if (popReceiptReturnItem.POPOrderReturnLineID.ToString() == matchValue)
                    {
                        return popReceiptReturnItem;
                    }
                }
                else
                {
                    if (popReceiptReturnItem.StockItem.Code == matchValue)
                    {
                        return popReceiptReturnItem;
                    }
                }
            }
            throw new Sage200ImportException(string.Format(Sage200Rsrc.NO_MATCHING_LINE, fieldName, matchValue));
        }

        /// <summary>
        /// Runs on the first header of each CreateTransactions call. It creates new ledger,
        /// warehouse and supplier objects each time it runs.
        /// </summary>
        private void CacheTransactionFields(Transaction transaction)
        {
            _popLedger = Sage.Accounting.POP.POPLedger.CreateNew();
            _tranHasReceiptSelectionCriteria = transaction.HasField(FIELD_RECEIPT_SELECT_CRITERIA);
            _tranHasDocumentNoFld = transaction.HasField("AdjustmentGRNNo");
            _tranHasOrderReturnFld = transaction.HasField("OrderReturn");
            _warehouses = new Sage.Accounting.Stock.Warehouses();
            _suppliers = Sage.Accounting.PurchaseLedger.SuppliersFactory.Factory.CreateNew();
        }

        /// <summary>
        /// Called for the first detail record only. The flags it sets decide the match method and
        /// the bin handling for every later detail.
        /// </summary>
        private void CacheDetailFields(Transaction transaction)
        {
            _tranHasMatchMethodFld = transaction.HasField(FIELD_DTL_LINE_MATCH_METHOD);
            _tranHasDetailWarehouseFld = transaction.HasField(FIELD_DTL_POP_WAREHOUSE);
            _tranHasDetailBinFld = transaction.HasField("BinItem");
            _tranHasCreateMissingBinFld = transaction.HasField(FIELD_DTL_CREATE_MISSING_BIN);
            _cachedDetailFields = true;
        }

        /// <summary>
        /// Called for the first traceable record only. Its flags decide which match criteria and
        /// dates are read.
        /// </summary>
        private void CacheTraceableEntry(Transaction transaction)
        {
            _hasTraceableBatchSerialFld = transaction.HasField("IdentificationNo");
            _hasTraceableSellByFld = transaction.HasField("SellByDate");
            _hasTraceableUseByFld = transaction.HasField("UseByDate");
            _hasCachedTraceable = true;
        }

        /// <summary>
        /// Disposes the object when it is not null, so fields that were never filled are skipped.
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
        /// the held objects.
        /// </summary>
        ~POPPurchaseReceiptReturn()
        {
            Dispose(false);
        }

        /// <summary>
        /// Releases the held objects and suppresses finalization, so the finalizer does not run for
        /// an instance that was disposed explicitly.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The wrapper received in Initialise is disposed here along with the ledger and the
        /// warehouse collection.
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
    }
}
