/*
 * Imports transform rows as Sage 200 POP receipt-return adjustments and posts each one as it is
 * built. CreateTransactions checks the first header row and caches which header fields exist. For
 * each header row, CreateEntry builds an adjustment, can narrow it to one order return, populates
 * and locks the return lines, applies the detail rows, and posts. Detail rows are matched to
 * populated lines by order return line ID or stock item code, and can change the bin, set the
 * quantity, and drive serial generation or traceable item selection from their own child rows. All
 * of this shares one iterator cursor, which each level moves into its children and back to the
 * parent, so the order of these moves matters.
 */
using System;
using System.Diagnostics;
using Pelrobex.Data.Transform;
using Pelrobex.Resources;
using Sage;
using Sage.Accounting;
using Sage.Accounting.Common;
using Sage.Accounting.Exceptions;
using Sage.Accounting.POP;
using Sage.Accounting.Stock;
using Sage.Accounting.Stock.Views;
using Sage.Common.Data;
using Sage.ObjectStore;

namespace Pelrobex.Connectors.Sage200
{
    internal class POPPurchaseReceiptReturn : ISage200Import, IDisposable
    {
        #region Private members

        /// <summary>
        /// Expected transaction IDs for the header row, the detail rows under it and the traceable
        /// rows under each detail row.
        /// </summary>
        private const string SAGE200_POP_RCP_RTN_HDR = "POPReceiptReturnAdjustment";
        private const string SAGE200_POP_RCP_RTN_DTL = "POPReceiptReturnItem";
        private const string SAGE200_POP_RCP_RTN_DTL_TRACEABLE_ITEM = "TraceableAdjustmentItem";
        /// <summary>
        /// Only used to record whether the header declares this field; no selection logic reads the
        /// flag.
        /// </summary>
        private const string FIELD_RECEIPT_SELECT_CRITERIA = "ReceiptRequestCriteria";
        private const string FIELD_DTL_POP_ORDER_RETURN_LINE_ID = "POPOrderReturnLineID";
        private const string FIELD_DTL_POP_STOCK_ITEM = "StockItem";
        private const string FIELD_DTL_POP_WAREHOUSE = "Warehouse";
        private const string FIELD_DTL_POP_AUTO_GEN_SERIALS = "AutoGenerateSerials";
        private const string FIELD_DTL_POP_AUTO_GEN_SERIAL_START = "AutoGenerateSerialStart";
        private const string FIELD_DTL_LINE_MATCH_METHOD = "LineMatchMethod";
        private const string FIELD_DTL_CREATE_MISSING_BIN = "CreateNewBin";

        private const string DEFAULT_UNSPECIFIED_BIN = "Unspecified";

        private Sage.Accounting.Application _application;
        /// <summary>
        /// Set by CacheDetailFields on the first detail row, so the detail-field flags are computed
        /// once and reused for every later detail row in the run.
        /// </summary>
        private bool _cachedDetailFields;
        private eTransformErrorAction _errAction;
        private TransactionIterator _iterator;
        private POPLedger _popLedger;
        private Sage200APIWrapper _sageWrap;
        private Sage.Accounting.PurchaseLedger.Suppliers _suppliers;
        /// <summary>
        /// These presence flags say whether the transform declares a field at all. Separate
        /// IsFieldSet checks decide whether a given row supplied a value.
        /// </summary>
        private bool _tranHasDetailBinFld, _tranHasCreateMissingBinFld, _tranHasDetailWarehouseFld;
        private bool _hasTraceableBatchSerialFld, _hasTraceableSellByFld, _hasTraceableUseByFld;
        /// <summary>
        /// Set by CacheTraceableEntry on the first traceable row. Later traceable rows are assumed
        /// to have the same field layout.
        /// </summary>
        private bool _hasCachedTraceable;
        private bool _tranHasDocumentNoFld, _tranHasMatchMethodFld, _tranHasOrderReturnFld, _tranHasReceiptSelectionCriteria;
        private string _transformId;
        private Sage.Accounting.Stock.Warehouses _warehouses;

        #endregion Private members

        #region ISage200Import Members

        /// <summary>
        /// Must run before CreateTransactions, which uses the iterator, wrapper and error action
        /// stored here; updateOperation is accepted but not kept.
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
            // Adjustments are created and posted directly; no print job is produced.
            get { return false; }
        }

        void ISage200Import.CreateTransactions()
        {
            string headerTransactionId = string.Empty;
            // Only the first row is checked. An empty iterator skips the check and the read loop
            // simply finds nothing.
            if (!_iterator.EOF)
            {
                _iterator.MoveFirst();
                Transaction header = _iterator.Item();
                headerTransactionId = header.TransactionId;
                // Field caching runs before the ID check, so the ledger, warehouse and supplier
                // lookups exist even when the check then throws.
                CacheTransactionFields(header);
                if (headerTransactionId != SAGE200_POP_RCP_RTN_HDR)
                {
                    // Thrown outside CreateEntry's handler, so a wrong header ID stops the whole
                    // import whatever the error action is.
                    throw new Exception(string.Format(Sage200Rsrc.INVALID_ENTRY_TRAN_ID,headerTransactionId,SAGE200_POP_RCP_RTN_HDR));
                }
            }
            int createCount = 0;
            while (_iterator.Read())
            {
                Transaction entry = _iterator.Item();
                // The audit controller sees every header row before it is attempted; OnInsert is
                // only called later if posting succeeds.
                _sageWrap.AuditController.OnProcess(_transformId,entry);
                CreateEntry(entry);
                ++createCount;
                // The running count is passed by reference so the memory manager can act on it,
                // and possibly reset it, every so many entries.
                MemoryManager.UpdateReleaseMemory(ref createCount);
            }
        }

        void ISage200Import.Post()
        {
            // Each adjustment is already posted inside CreateEntry, so a separate post step is
            // rejected.
            throw new NotSupportedException();
        }

        #endregion ISage200Import Members

        /// <summary>
        /// Builds, locks and posts one adjustment for the current header row. On failure it
        /// discards changes, logs, and rethrows only under Abort. Whatever happens, the finally
        /// block returns the cursor to header level so the outer loop can read the next header.
        /// </summary>
        private void CreateEntry(Transaction transaction)
        {
            POPReceiptReturnAdjustment receiptReturn = new POPReceiptReturnAdjustment();
            try
            {
                // The supplier is looked up by its Reference in the suppliers collection created
                // once in CacheTransactionFields.
                _sageWrap.SetFieldForeignKeyObject(transaction, "Supplier", receiptReturn, _suppliers, "Reference", true);
                _sageWrap.SetField(receiptReturn, "DoConfirmOnReceipt", true);
                _sageWrap.SetField(receiptReturn, "AdjustmentDate", transaction);
                _sageWrap.SetField(receiptReturn, "DoGoodsReceived", transaction);
                _sageWrap.SetField(receiptReturn, "SupplierGRNNo", transaction);
                _sageWrap.SetField(receiptReturn, "AdjustmentNarrative", transaction);

                // When the transform has an OrderReturn field, the adjustment is limited to the
                // single order return whose DocumentNo equals that value. An unknown number raises
                // an error instead of importing every outstanding return.
                if (_tranHasOrderReturnFld)
                {
                    POPOrderReturns popOrderReturns = new POPOrderReturns();
                    string orderReturn = transaction.GetValue<string>("OrderReturn");
                    Filters filters = popOrderReturns.Query.Filters;
                    filters.Clear();
                    filters.Add(new Filter("DocumentNo", orderReturn));
                    popOrderReturns.Find();
                    if (popOrderReturns.Count == 0)
                    {
                        throw new Sage200ImportException(string.Format(Sage200Rsrc.GENERIC_FIELD_REFERENCE_ERROR, "OrderReturn", orderReturn));
                    }
                    // If several order returns share the DocumentNo, the first one found is used.
                    receiptReturn.OrderReturnDbKey = popOrderReturns.First.PrimaryKey.Value as DbKey;
                }
                receiptReturn.DoConfirmOnReceipt = true;
                // Loads the outstanding return lines for the supplier and, if set, the order
                // return chosen above; detail rows can only update lines loaded here.
                receiptReturn.PopulateReceiptReturns();
                // When nothing is outstanding, the row produces no post, no error and no audit
                // insert.
                if (receiptReturn.ReceiptReturnItems.IsEmpty == false)
                {
                    // One concurrency lock is registered per line, keyed on the POPOrder table and
                    // the line's order return ID, and carrying the line's displayed values. Lock
                    // then tries to take all of them together.
                    foreach (POPReceiptReturnItem line in receiptReturn.ReceiptReturnItems)
                    {
                        ConcurrencyLockKey lockDataKey = new ConcurrencyLockKey("POPOrder", line.POPOrderReturnID.ToString());
                        ConcurrencyLock cLock = receiptReturn.LockingCoordinator.CreateConcurrencyLock(lockDataKey);
                        cLock.AddFieldValue(line.OrderReturnNo);
                        cLock.AddFieldValue(line.DocumentDate.ToShortDateString());
                        cLock.AddFieldValue(line.AccountNumber);
                        cLock.AddFieldValue(line.AccountName);
                        cLock.AddFieldValue(line.DocumentValue.ToString());
                    }
                    receiptReturn.LockingCoordinator.Lock();
                    // If any line cannot be locked, the exception below is logged and handled by
                    // the error action, so under Continue or RejectRecord the row is skipped.
                    if (receiptReturn.LockingCoordinator.AllEntriesAreLocked)
                    {
                        if (receiptReturn.ReceiptReturnItems.IsEmpty == false)
                        {
                            // Detail rows are children of the current header. MoveParent after
                            // reading them puts the cursor back on the header so the outer Read
                            // moves on to the next header.
                            if (_iterator.HasChild(SAGE200_POP_RCP_RTN_DTL))
                            {
                                if (_iterator.MoveChild(SAGE200_POP_RCP_RTN_DTL))
                                {
                                    while (_iterator.Read())
                                    {
                                        UpdateDetailEntry(receiptReturn, _iterator.Item());
                                    }
                                    _iterator.MoveParent();
                                }
                            }
                            // Posting happens once, after every detail row has been applied to the
                            // populated lines.
                            receiptReturn.Post();
                            if (_tranHasDocumentNoFld)
                            {
                                // When the transform declares AdjustmentGRNNo, the number assigned
                                // on posting is written back into the source header row.
                                transaction.SetFieldValue("AdjustmentGRNNo", receiptReturn.AdjustmentGRNNo, true);
                            }
                            _sageWrap.AuditController.OnInsert(_transformId, transaction);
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
                // Discarding first means a half-built adjustment is never saved. Under
                // RejectRecord and Continue the exception is swallowed and CreateTransactions goes
                // on with the next header.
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
                // Locks are released and the adjustment disposed on every path, including after a
                // rethrow under Abort.
                receiptReturn.LockingCoordinator.Clear();
                receiptReturn.Dispose();
                // If an exception left the cursor on a detail or traceable row, it is moved one
                // level up; on the normal path it is already on the header and nothing moves.
                if (_iterator.Item().TransactionId != SAGE200_POP_RCP_RTN_HDR)
                {
                    _iterator.MoveParent();
                }
            }
        }

        /// <summary>
        /// Builds a direct-delivery receipt-return view builder restricted to the customer whose
        /// reference is in the row's Customer field.
        /// </summary>
        private IPOPReceiptReturnViewBuilder CustomerCriteria(Transaction transaction)
        {
            POPDirectDeliveryCustomerReceiptReturnViewBuilder deliveryCriteria = new POPDirectDeliveryCustomerReceiptReturnViewBuilder();
            deliveryCriteria.Customer = _sageWrap.GetCustomerByRef(transaction.GetValue<string>("Customer"));
            
            return deliveryCriteria;
        }

        /// <summary>
        /// Same as the customer version but restricted to the supplier given by the row's Supplier
        /// reference.
        /// </summary>
        private IPOPReceiptReturnViewBuilder SupplierCriteria(Transaction transaction)
        {
            POPDirectDeliverySupplierReceiptReturnViewBuilder deliveryCriteria = new POPDirectDeliverySupplierReceiptReturnViewBuilder();
            deliveryCriteria.Supplier = _sageWrap.GetSupplierByRef(transaction.GetValue<string>("Supplier"));
            
            return deliveryCriteria;
        }

        /// <summary>
        /// Builds a view builder restricted to the stock item whose code is in the row's StockItem
        /// field.
        /// </summary>
        private IPOPReceiptReturnViewBuilder StockItemCriteria(Transaction transaction)
        {
            POPStockItemReceiptReturnViewBuilder StockItemReceiptCriteria = new POPStockItemReceiptReturnViewBuilder();
            StockItemReceiptCriteria.StockItem = _sageWrap.GetStockItemByCode(transaction.GetValue<string>(FIELD_DTL_POP_STOCK_ITEM));

            return StockItemReceiptCriteria;
        }

        /// <summary>
        /// Finds the order return whose DocumentNo equals the row's PurchaseOrderNo value and sets
        /// it as both the start and end of the range, so exactly one document is selected.
        /// </summary>
        private IPOPReceiptReturnViewBuilder PurchaseOrderCriteria(Transaction transaction)
        {
            POPOrderReturns orders = new POPOrderReturns();
            orders.Query.Filters.Add(new Filter("DocumentNo", transaction.GetValue<string>("PurchaseOrderNo")));
            orders.Find();
            if (orders.Count == 0)
            {
                throw new Exception("No PO");
            }
            POPOrderReturn order = orders.First;
            POPOrderReturnReceiptReturnViewBuilder poReceiptCriteria = new POPOrderReturnReceiptReturnViewBuilder();
            poReceiptCriteria.OrderReturnFrom = order;
            poReceiptCriteria.OrderReturnTo = order;
            return poReceiptCriteria;
        }

        /// <summary>
        /// Finds the sales order whose DocumentNo equals the row's SalesOrderNo and returns a
        /// builder restricted to that order; it throws when none is found.
        /// </summary>
        public IPOPReceiptReturnViewBuilder SalesOrderCriteria(Transaction transaction)
        {
            Sage.Accounting.SOP.SOPOrders soOrders = new Sage.Accounting.SOP.SOPOrders();
            soOrders.Query.Filters.Add(new Filter("DocumentNo", transaction.GetValue<string>("SalesOrderNo")));
            soOrders.Find();
            if(soOrders.Count == 0)
            {
                throw new Exception("No SO");
            }
            Sage.Accounting.SOP.SOPOrder soOrder = soOrders.First;
            POPLinkedSalesOrderReceiptReturnViewbuilder soReceiptCriteria = new POPLinkedSalesOrderReceiptReturnViewbuilder();
            soReceiptCriteria.SOPOrder = soOrder;
            return soReceiptCriteria;
        }

        /// <summary>
        /// Applies one detail row to its matching populated line: an optional warehouse and bin
        /// change, then the quantity, then traceable handling. The quantity is set before
        /// ProcessTraceableDetail because serial auto-generation reads the line's LineUnitQuantity.
        /// </summary>
        private void UpdateDetailEntry(POPReceiptReturnAdjustment receiptReturn, Transaction dtlTransaction)
        {
            if (!_cachedDetailFields)
            {
                CacheDetailFields(dtlTransaction);
            }

            POPReceiptReturnItem line = null;
            try
            {
                line = FindReceiptDetailLine(receiptReturn.ReceiptReturnItems, dtlTransaction);
                // These exception types are registered as allowable warnings for this line before
                // any of its fields are set.
                Application.AllowableWarnings.Add(line, typeof(Ex20655Exception));
                Application.AllowableWarnings.Add(line, typeof(Ex20651Exception));
                // -- Check if Warehouse has been set exist & if Warehouse transform field has been set
                // -- Check if BinItem has been set exist & if BinItem transform field has been set
                if (_tranHasDetailWarehouseFld && dtlTransaction.IsFieldSet(FIELD_DTL_POP_WAREHOUSE) || _tranHasDetailBinFld && dtlTransaction.IsFieldSet("BinItem"))
                {
                    // -- Check Warehouse & Bin combo is valid, by searching the first of the results
                    string warehouseName = dtlTransaction.GetValueNullReturn(FIELD_DTL_POP_WAREHOUSE) as string;                    
                    // A blank warehouse falls back to the line's current warehouse, and a blank
                    // bin falls back to the Unspecified bin. For example, Warehouse empty and
                    // BinItem "A1" looks up bin A1 in the line's existing warehouse.
                    warehouseName = string.IsNullOrEmpty(warehouseName) ? line.WarehouseName : warehouseName;

                    string binItemName = dtlTransaction.GetValueNullReturn("BinItem") as string;
                    binItemName = string.IsNullOrEmpty(binItemName) ? DEFAULT_UNSPECIFIED_BIN : binItemName;

                    Query query = new Query();
                    // The query filters on stock item, warehouse name and bin name, and only the
                    // first result is used.
                    query.Filters.Add(new Filter("ItemDbKey", line.StockItem.PrimaryKey.GetDbKey()));
                    query.Filters.Add(new Filter("Name", warehouseName));
                    query.Filters.Add(new Filter("BinName", binItemName));
                    BinItemWarehouseViews views = new BinItemWarehouseViews();
                    views.Find(query);

                    BinItemWarehouseView view = views.First;
                    BinItem binItem = null;
                    if (view != null)
                    {
                        binItem = view.BinItem;
                    }
                    else if (view == null && _tranHasCreateMissingBinFld && dtlTransaction.IsFieldSet(FIELD_DTL_CREATE_MISSING_BIN))
                    {
                        // The warehouse is taken by name from a fresh Warehouses collection, not
                        // from the cached _warehouses.
                        Warehouse warehouse = new Sage.Accounting.Stock.Warehouses()[warehouseName];
                        binItem = line.StockItem.AddLocation(binItemName, warehouse);
                    }
                    else
                    {
                        // With no existing bin and no permission to create one, the row fails and
                        // names the warehouse, bin and stock item.
                        throw new Sage200ImportException(string.Format(Sage200Rsrc.SC_INVALID_ADJ_LOCATION, warehouseName, binItemName, line.StockItem.Name));
                    }
                    Application.AllowableWarnings.Add(line, typeof(Ex20416Exception));
                    _sageWrap.SetField(line, "BinItem", binItem);
                }
                _sageWrap.SetField(line,"LineUnitQuantity", dtlTransaction);
                if (line.TraceableType != TraceableTypeEnum.Nontraceable)
                {
                    ProcessTraceableDetail(line, dtlTransaction);
                }
            }
            catch (Exception ex)
            {
                _sageWrap.LogError(dtlTransaction, ex, Sage200Rsrc.POP_PO_RCP_DD_CONF_LINE_ERR);
                // Abort and RejectRecord both rethrow into CreateEntry. There RejectRecord is
                // swallowed only after the whole adjustment is discarded, so one bad line rejects
                // the entire header record; under Continue only this line is skipped.
                switch (_errAction)
                {
                    case eTransformErrorAction.eTransformErrorActionAbort:
                    case eTransformErrorAction.eTransformErrorActionRejectRecord:
                        throw;
                    case eTransformErrorAction.eTransformErrorActionContinue:
                        break;
                    default:
                        break;
                }
            }
        }

        public void ProcessTraceableDetail(POPReceiptReturnItem popReceiptReturnItem, Transaction detailTransaction)
        {
            // For traceable lines with no line quantity supplied, the stock quantity starts as the
            // full outstanding quantity before numbers are generated or items are selected.
            if (!(detailTransaction.HasField("LineUnitQuantity") && detailTransaction.IsFieldSet("LineUnitQuantity")))
                popReceiptReturnItem.StockUnitQuantity = popReceiptReturnItem.StockUnitOutstandingQuantity;
            // The direct cast assumes this line's traceable adjustment is a POP goods-in
            // adjustment and throws InvalidCastException otherwise.
            TraceablePOPGoodsInAdjustment traceableAdjustment = (TraceablePOPGoodsInAdjustment)popReceiptReturnItem.TraceableAdjustment;
            // Allowable warnings are registered on the adjustment before Populate, Confirm or any
            // item selection can raise them.
            Application.AllowableWarnings.Add(traceableAdjustment, typeof(Ex20602Exception));
            Application.AllowableWarnings.Add(traceableAdjustment, typeof(Ex20864Exception));
            Application.AllowableWarnings.Add(traceableAdjustment, typeof(Ex20865Exception));
            TraceableAdjustmentItems traceableItems = (TraceableAdjustmentItems)popReceiptReturnItem.TraceableAdjustment.AdjustmentItems;
            TraceableTypeEnum traceableType = popReceiptReturnItem.TraceableType;
            bool hasItems = false;
            try
            {
                // When AutoGenerateSerials parses as true, serial numbers are generated and any
                // traceable child rows are ignored. Only text that bool.TryParse accepts counts,
                // so "True" enables it and "yes" or "1" does not.
                if (traceableType == TraceableTypeEnum.BatchSerial)
                { // Only valid for Serial Stock
                    bool autoGenerateSerialNumbers;
                    object autoNoFld = detailTransaction.GetValueNullReturn(FIELD_DTL_POP_AUTO_GEN_SERIALS);
                    if ((autoNoFld != null && bool.TryParse(autoNoFld.ToString(), out autoGenerateSerialNumbers)) && autoGenerateSerialNumbers)
                    {
                        object fromNoFld = detailTransaction.GetValueNullReturn(FIELD_DTL_POP_AUTO_GEN_SERIAL_START);
                        decimal fromNo;
                        fromNo = 0;
                        if (fromNoFld != null)
                        {
                            // If parsing fails, TryParse sets fromNo to 0, so an unreadable start
                            // value starts the numbers from 0.
                            decimal.TryParse(fromNoFld.ToString(), out fromNo);
                        }
                        // Generates LineUnitQuantity numbers from fromNo and returns before
                        // Confirm. The finally block runs with hasItems false, so the cursor is
                        // not moved.
                        traceableAdjustment.AutoGenerateNumbers(fromNo, popReceiptReturnItem.LineUnitQuantity);
                        return;
                    }
                }
                // hasItems records whether the cursor went down to the traceable rows, so the
                // finally block moves back up only in that case, even if an item fails.
                if (_iterator.HasChild(SAGE200_POP_RCP_RTN_DTL_TRACEABLE_ITEM))
                {
                    if (_iterator.MoveChild(SAGE200_POP_RCP_RTN_DTL_TRACEABLE_ITEM))
                    {
                        hasItems = true;
                        // Populate runs once, before the items are added, so existing traceable
                        // entries are available to match against.
                        traceableAdjustment.Populate();
                        while (_iterator.Read())
                        {
                            AddTraceableItem(traceableItems, traceableType, _iterator.Item());
                        }
                    }
                }
                // Confirm also runs when no traceable rows were supplied, using whatever the
                // adjustment already holds.
                traceableAdjustment.Confirm();
            }
            finally
            {
                if (hasItems)
                {
                    _iterator.MoveParent();
                }
            }

        }

        /// <summary>
        /// Selects an existing traceable item that matches the row or adds a new one. An exception
        /// here reaches UpdateDetailEntry, which treats Abort and RejectRecord the same way.
        /// </summary>
        private void AddTraceableItem(TraceableAdjustmentItems traceableItems, TraceableTypeEnum traceableType, Transaction traceableTransaction)
        {
            try
            {
                if (!_hasCachedTraceable)
                {
                    CacheTraceableEntry(traceableTransaction);
                }
                string identificationNo = string.Empty;
                // DateTime.MinValue and an empty string mean "not supplied", and those criteria
                // are left out of matching.
                DateTime sellByDate = DateTime.MinValue;

                // Batch & Serial
                if (_hasTraceableBatchSerialFld && traceableTransaction.IsFieldSet("IdentificationNo"))
                {
                    identificationNo = traceableTransaction.GetValue<string>("IdentificationNo");
                }

                // BestBefore
                if (_hasTraceableSellByFld && traceableTransaction.IsFieldSet("SellByDate"))
                {
                    sellByDate = traceableTransaction.GetValue<DateTime>("SellByDate").Date;
                }
                // Only supplied criteria are compared, and all of them must match. If neither
                // IdentificationNo nor SellByDate is supplied, checkMatch stays false and a new
                // item is always added. For example, IdentificationNo "B1" with no SellByDate
                // selects the first unselected item whose number is B1.
                foreach (TraceableAdjustmentItem traceableItem in traceableItems)
                {
                    //Criteria
                    bool matched = true;
                    bool checkMatch = false;
                    if (!string.IsNullOrEmpty(identificationNo))
                    {
                        matched = traceableItem.IdentificationNo == identificationNo && matched;
                        checkMatch = true;

                    }
                    if (sellByDate != DateTime.MinValue)
                    {
                        matched = traceableItem.SellByDate == sellByDate && matched;
                        checkMatch = true;
                    }

                    // Already selected items are skipped, so two rows with the same identification
                    // number select two different items, or add a new one once matches run out.
                    if (matched && checkMatch && !traceableItem.IsSelected)
                    {
                        traceableItem.IsSelected = true;

                        // If Bestbefore is qty is handled here
                        if (traceableType == TraceableTypeEnum.BestBefore)
                        {
                            // Only best-before items take their quantity from the row; a matched
                            // batch or serial item keeps its existing quantity.
                            _sageWrap.SetFieldDecimal(traceableItem, "Quantity", traceableTransaction, 5);
                        }
                        return;
                    }
                }
                // No unselected match was found, so a new selected item is added from the row.
                TraceableAdjustmentItem newTraceableItem = (TraceableAdjustmentItem)traceableItems.AddNew();
                _sageWrap.SetField(newTraceableItem, "IsSelected", true);
                _sageWrap.SetField(newTraceableItem, "IdentificationNo", traceableTransaction);
                if (traceableType == TraceableTypeEnum.BestBefore)
                {
                    
                    _sageWrap.SetField(newTraceableItem, "SellByDate", sellByDate);

                    if (_hasTraceableUseByFld && traceableTransaction.IsFieldSet("UseByDate"))
                    {
                        _sageWrap.SetField((TraceableGoodsInAdjustment)newTraceableItem.TraceableAdjustment, "UseByDate", traceableTransaction.GetValue<DateTime>("UseByDate").Date);
                    }
                    _sageWrap.SetFieldDecimal(newTraceableItem, "Quantity", traceableTransaction, 5);
                }
                else
                {
                    // Items that are not best-before are added one unit at a time.
                    _sageWrap.SetFieldDecimal(newTraceableItem, "Quantity", 1.0m, 5);
                }
                // The new item is registered as a goods-in item before its batch attributes are
                // copied from the row.
                newTraceableItem.AddGoodsInItem(true, false, true);
                BatchAttributeAssistant.SetBatchAttributes(newTraceableItem, traceableTransaction);
            }
            catch (Exception ex)
            {
                _sageWrap.LogError(traceableTransaction, ex, Sage200Rsrc.TRACE_ITEM_ERROR);
                switch (_errAction)
                {
                    case eTransformErrorAction.eTransformErrorActionAbort:
                    case eTransformErrorAction.eTransformErrorActionRejectRecord:
                        throw;
                    case eTransformErrorAction.eTransformErrorActionContinue:
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// A LineMatchMethod of 0, or a missing or unset field, matches on POPOrderReturnLineID;
        /// any other value matches on the StockItem code. For example, LineMatchMethod 1 with
        /// StockItem "WIDGET" returns the first populated line for WIDGET.
        /// </summary>
        private POPReceiptReturnItem FindReceiptDetailLine(POPReceiptReturnItems popReceiptReturnItems, Transaction dtlTransaction)
        {
            bool orderReturnLineMatching = (_tranHasMatchMethodFld && dtlTransaction.IsFieldSet(FIELD_DTL_LINE_MATCH_METHOD)) ? (dtlTransaction.GetValue<int>(FIELD_DTL_LINE_MATCH_METHOD) == 0) : true;
            string matchingFldName = orderReturnLineMatching ? FIELD_DTL_POP_ORDER_RETURN_LINE_ID : FIELD_DTL_POP_STOCK_ITEM;
            string matchingValue = string.Empty;
            // The chosen matching field must be declared and set on the row, otherwise the row
            // fails without searching.
            if (dtlTransaction.HasField(matchingFldName) && dtlTransaction.IsFieldSet(matchingFldName))
            {
                matchingValue = dtlTransaction.GetValue<string>(matchingFldName);
            }
            else
            {
                throw new Sage200ImportException(string.Format(Sage200Rsrc.MATCH_FLD_NOT_SET, matchingFldName));
            }

            // The first matching line wins, so under stock item matching, later lines for the same
            // item are never picked by code.
            foreach (POPReceiptReturnItem line in popReceiptReturnItems)
            {
                if (orderReturnLineMatching)
                {
                    if (line.POPOrderReturnLineID.ToString() == matchingValue)
                    {
                        return line;
                    }                 
                }
                else
                {
                    if (line.StockItem.Code == matchingValue)
                    {
                        return line;
                    }
                }
            }
            throw new Sage200ImportException(string.Format(Sage200Rsrc.NO_MATCHING_LINE, matchingFldName, matchingValue));
        }

        /// <summary>
        /// Called once, from the first header row. The ledger, warehouse and supplier objects
        /// created here are reused for every entry in the run.
        /// </summary>
        private void CacheTransactionFields(Transaction transaction)
        {
            _popLedger = POPLedger.CreateNew();
            _tranHasReceiptSelectionCriteria = transaction.HasField(FIELD_RECEIPT_SELECT_CRITERIA);
            _tranHasDocumentNoFld = transaction.HasField("AdjustmentGRNNo");
            _tranHasOrderReturnFld = transaction.HasField("OrderReturn");
            _warehouses = new Sage.Accounting.Stock.Warehouses();
            _suppliers = Sage.Accounting.PurchaseLedger.SuppliersFactory.Factory.CreateNew();
        }

        /// <summary>
        /// Called from the first detail row; later detail rows are assumed to declare the same
        /// fields.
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
        /// Called from the first traceable row and recorded in _hasCachedTraceable so it is not
        /// repeated.
        /// </summary>
        private void CacheTraceableEntry(Transaction transaction)
        {
            _hasTraceableBatchSerialFld = transaction.HasField("IdentificationNo");
            _hasTraceableSellByFld = transaction.HasField("SellByDate");
            _hasTraceableUseByFld = transaction.HasField("UseByDate");
            _hasCachedTraceable = true;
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

        ~POPPurchaseReceiptReturn()
        {
            this.Dispose(false);
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Explicit disposal releases the ledger, the warehouses and the wrapper given to
        /// Initialise. The wrapper therefore cannot be reused after this importer is disposed.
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

        #endregion IDisposable Members
    }
}
