/*
 * Imports transform records as direct-delivery receipt adjustments, one adjustment per header
 * record. CreateTransactions checks the first record's transaction id and caches header flags. It
 * then hands each header to CreateEntry, which finds the sales or purchase order named by the
 * select-by field, fills receivable items from it, locks the related purchase orders, applies each
 * detail child record to its matching item and posts. Detail and serial or batch child records are
 * reached through the one shared iterator with MoveChild, Read and MoveParent, so each helper must
 * leave the iterator at the level it found. The error action given to Initialise decides at each
 * level whether a failure is logged and skipped or rethrown.
 */
using Pelrobex.Connectors;
using Pelrobex.Connectors45;
using Pelrobex.Resources;
using System;
using Pelrobex.Data.Transform.InteropThunk;
using System.Data;
using System.Diagnostics;

namespace Pelrobex.Connectors45.Sage200
{
    /// <summary>
    /// Keeps per-run state: the iterator, error action and API wrapper set in Initialise, plus
    /// flags cached once from the first header record and the first detail record. Those flags
    /// steer the write-back and line matching for every later record of the run.
    /// </summary>
    class POPPurchaseReceiptConfirmDirectDelivery : ISage200Import, IDisposable
    {
        /// <summary>
        /// Transaction id every header record must carry. CreateTransactions checks it against the
        /// first record only, and the finally block in CreateEntry compares against it to tell
        /// whether the iterator is still at header level.
        /// </summary>
        private const string SAGE200_POP_RCP_RTN_DIR_DEL_HDR = "POPDirectDeliveryReceiptAdjustment";
        /// <summary>
        /// Child collection name for the detail records under each header; each one is applied to a
        /// single receivable item.
        /// </summary>
        private const string SAGE200_POP_RCP_RTN_DIR_DEL_DTL = "POPReceiptReturnItem";
        /// <summary>
        /// Child collection name under a detail record; each record becomes one serial or batch
        /// adjustment item.
        /// </summary>
        private const string SAGE200_POP_RCP_RTN_DTL_DIR_DEL_TRACEABLE_ITEM = "TraceableAdjustmentItem";
        
        /// <summary>
        /// Read as an int and cast to POPDirectDeliverySelectBy. When the field is absent or unset,
        /// CreateEntry uses the enum value 0.
        /// </summary>
        private const string FIELD_HDR_SELECT_BY = "DirectDeliverySelectBy";
        /// <summary>
        /// Document number used to find the sales order when selecting by sales order.
        /// </summary>
        private const string FIELD_HDR_SALES_ORDER = "SalesOrderNo";
        /// <summary>
        /// Document number used to find the purchase order when selecting by purchase order.
        /// </summary>
        private const string FIELD_HDR_PURCHASE_ORDER = "PurchaseOrderNo";
        private const string FIELD_HDR_LATEST_DEL_DATE = "LatestDeliveryDate";

        /// <summary>
        /// Match-by-ID field for sales order selection; its string is compared with each sales
        /// order line's id as text.
        /// </summary>
        private const string FIELD_DTL_SOP_ORDER_RETURN_LINE_ID = "SOPOrderReturnLineID";
        /// <summary>
        /// Match-by-ID field for purchase order selection; compared as text with each purchase
        /// order line's id.
        /// </summary>
        private const string FIELD_DTL_POP_ORDER_RETURN_LINE_ID = "POPOrderReturnLineID";
        /// <summary>
        /// Match field used when the detail record asks for matching by item code; compared with
        /// the order line's ItemCode.
        /// </summary>
        private const string FIELD_DTL_POP_STOCK_ITEM = "StockItem";
        /// <summary>
        /// Parsed with bool.TryParse, so only "true" in any letter case turns on generation. Values
        /// such as "1" fall back to reading traceable child records.
        /// </summary>
        private const string FIELD_DTL_POP_AUTO_GEN_SERIALS = "AutoGenerateSerials";
        /// <summary>
        /// Starting number for generated serials; an absent or unparsable value leaves the start at
        /// 0.
        /// </summary>
        private const string FIELD_DTL_POP_AUTO_GEN_SERIAL_START = "AutoGenerateSerialStart";
        
        private Sage.Accounting.Application _application;
        /// <summary>
        /// Set on the first detail record of the run and never reset, so _tranHasMatchMethodFld
        /// reflects only that first record.
        /// </summary>
        private bool _cachedDetailFields;
        /// <summary>
        /// Error action checked in every catch block. Header, detail and traceable levels each
        /// treat RejectRecord differently.
        /// </summary>
        private eTransformErrorAction _errAction;
        /// <summary>
        /// Cursor shared by all methods. Header, detail and traceable levels are entered with
        /// MoveChild and left with MoveParent, so a missed MoveParent makes the next Read run at
        /// the wrong level.
        /// </summary>
        private Pelrobex.Data.Transform.InteropThunk.TransactionIterator _iterator;
        private Sage.Accounting.POP.POPLedger _popLedger;
        private Sage200APIWrapper _sageWrap;
        private Sage.Accounting.PurchaseLedger.Suppliers _suppliers;
        /// <summary>
        /// True when header records carry AdjustmentGRNNo. The GRN number produced by posting is
        /// then written back into the record.
        /// </summary>
        private bool _tranHasDocumentNoFld;
        /// <summary>
        /// When false, every detail line is matched by ID regardless of any other field.
        /// </summary>
        private bool _tranHasMatchMethodFld;
        private string _transformId;
        private Sage.Accounting.Stock.Warehouses _warehouses;


        /// <summary>
        /// Must run before CreateTransactions, because every other method relies on the iterator,
        /// error action and wrapper stored here.
        /// </summary>
        void ISage200Import.Initialise(string transformId, Pelrobex.Data.Transform.InteropThunk.TransactionIterator iterator, eERPUpdateOperation updateOperation, eTransformErrorAction errorAction, Sage200APIWrapper wrapper)
        {
            _transformId = transformId;
            _iterator = iterator;
            _errAction = errorAction;
            _sageWrap = wrapper;
            _application = wrapper.Application;
        }

        /// <summary>
        /// Tells the caller this import produces no print job.
        /// </summary>
        bool ISage200Import.IsPrintJob => false;

        /// <summary>
        /// Walks the header records of the iterator, auditing each one and building one adjustment
        /// per record through CreateEntry.
        /// </summary>
        void ISage200Import.CreateTransactions()
        {
            string transactionId = string.Empty;
            // Skips validation when the iterator is already at its end.
            if (_iterator.EOF == false)
            {
                // Positions on the first record only to inspect it. The Read loop below then
                // starts the actual walk.
                _iterator.MoveFirst();
                Pelrobex.Data.Transform.InteropThunk.Transaction transaction = _iterator.Item;
                transactionId = transaction.TransactionId();

                // Header flags are cached from this first record and reused for every later
                // header.
                CacheTransactionFields(transaction);
                if (transactionId != SAGE200_POP_RCP_RTN_DIR_DEL_HDR)
                    throw new Exception(string.Format(Sage200Rsrc.INVALID_ENTRY_TRAN_ID, transactionId, SAGE200_POP_RCP_RTN_DIR_DEL_HDR));

            }

            // Running count of processed records, passed by reference to MemoryManager after each
            // one.
            int memoryCount = 0;
            while (_iterator.Read() == true)
            {                
                Pelrobex.Data.Transform.InteropThunk.Transaction transaction = _iterator.Item;
                // Local copies are passed by ref, so the audit controller cannot replace
                // _transformId or the record handed to CreateEntry.
                string transformId = _transformId;
                Pelrobex.Data.Transform.InteropThunk.Transaction auditTransaction = transaction;
                _sageWrap.AuditController.OnProcess(ref transformId, ref auditTransaction);
                CreateEntry(transaction);
                
                ++memoryCount;
                MemoryManager.UpdateReleaseMemory(ref memoryCount);
            }
        }

        void ISage200Import.Post()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Builds, locks, fills and posts one adjustment for a header record. Failures are logged
        /// against the header, and only Abort lets them escape. The finally block always releases
        /// locks and the adjustment and puts the iterator back at header level.
        /// </summary>
        private void CreateEntry(Pelrobex.Data.Transform.InteropThunk.Transaction transaction)
        {
            // One adjustment object per header record, disposed in the finally block.
            Sage.Accounting.POP.POPDirectDeliveryReceiptAdjustment popReceiptReturn = new Sage.Accounting.POP.POPDirectDeliveryReceiptAdjustment();
            Sage.Accounting.POP.IPOPReceiptReturnViewBuilder popReceiptReturnViewBuilder = null;
            string fieldName = FIELD_HDR_SELECT_BY;
            // Example: a set field holding the SalesOrder enum value takes the sales order path. A
            // missing field casts 0 to the enum.
            POPDirectDeliverySelectBy selectBy = (POPDirectDeliverySelectBy)((transaction.HasField(ref fieldName) && transaction.IsFieldSet(ref fieldName))
                                                                            ? transaction.GetFieldValues<int>(FIELD_HDR_SELECT_BY) : 0);
            try
            {
                // Confirm-on-receipt and goods-received are fixed values. Date, GRN number and
                // latest delivery date come from the record through the wrapper.
                _sageWrap.SetField(popReceiptReturn, "DoConfirmOnReceipt", false);
                _sageWrap.SetField(popReceiptReturn, "AdjustmentDate", transaction);
                _sageWrap.SetField(popReceiptReturn, "DoGoodsReceived", true);
                _sageWrap.SetField(popReceiptReturn, "SupplierGRNNo", transaction);
                _sageWrap.SetField(popReceiptReturn, FIELD_HDR_LATEST_DEL_DATE, transaction);

                Sage.Accounting.SOP.SOPOrder sopOrder = null;
                Sage.Accounting.POP.POPOrderReturn popOrder = null;
                // For any other select-by value, no order is looked up and the view builder stays
                // null when PopulateReceiptReturns runs.
                if (selectBy == POPDirectDeliverySelectBy.SalesOrder)
                {
                    sopOrder = RetrieveMatchingSalesOrder(transaction);
                    popReceiptReturnViewBuilder = SalesOrderCriteria(sopOrder);
                }
                else if (selectBy == POPDirectDeliverySelectBy.PurchaseOrder)
                {
                   // A missing purchase order throws here, so nothing is populated, locked or
                   // posted for this record.
                   popOrder = RetrieveMatchingPurchaseOrder(transaction);
                   popReceiptReturnViewBuilder = PurchaseOrderCriteria(popOrder);
                }

                //populate the receipt items
                popReceiptReturn.PopulateReceiptReturns(popReceiptReturnViewBuilder);
                // With no receivable items, the record is skipped with no lock, post, insert audit
                // or GRN write-back.
                if (popReceiptReturn.ReceiptReturnItems.IsEmpty == false)
                {
                    // Builds one concurrency lock for each receivable item, keyed on its purchase
                    // order id and carrying the order number, date, account and value.
                    foreach (Sage.Accounting.POP.POPReceiptReturnItem item in popReceiptReturn.ReceiptReturnItems)
                    {
                        Sage.Accounting.Common.ConcurrencyLockKey itemLock = new Sage.Accounting.Common.ConcurrencyLockKey("POPOrder", item.POPOrderReturnID.ToString());
                        Sage.Accounting.Common.ConcurrencyLock locking = popReceiptReturn.LockingCoordinator.CreateConcurrencyLock(itemLock);
                        locking.AddFieldValue(item.OrderReturnNo);
                        locking.AddFieldValue(item.DocumentDate.ToShortDateString());
                        locking.AddFieldValue(item.AccountNumber);
                        locking.AddFieldValue(item.AccountName);
                        locking.AddFieldValue(item.DocumentValue.ToString());
                    }

                    // Every lock is requested together. If any lock is missing, the exception
                    // below goes to the catch block, which logs it and rethrows only under Abort.
                    popReceiptReturn.LockingCoordinator.Lock();

                    if (popReceiptReturn.LockingCoordinator.AllEntriesAreLocked == true)
                    {
                        if (popReceiptReturn.ReceiptReturnItems.IsEmpty == false)
                        {
                            string childName = SAGE200_POP_RCP_RTN_DIR_DEL_DTL;
                            // Without a detail child collection, the adjustment is posted with the
                            // items exactly as PopulateReceiptReturns left them.
                            if (_iterator.HasChild(ref childName) == true && _iterator.MoveChild(ref childName) == true)
                            {
                                // Each detail record is routed by the same selectBy value that
                                // picked the order, so sopOrder or popOrder is set here.
                                while (_iterator.Read() == true)
                                {
                                    if (selectBy == POPDirectDeliverySelectBy.SalesOrder)
                                    {                                   
                                        UpdateDetailEntryBySalesOrder(popReceiptReturn, sopOrder, _iterator.Item);
                                    }
                                    else if (selectBy == POPDirectDeliverySelectBy.PurchaseOrder)
                                    {
                                        UpdateDetailEntryByPurchaseOrder(popReceiptReturn, popOrder, _iterator.Item);
                                    }
                                }

                                // Returns the iterator to the header so the Read loop in
                                // CreateTransactions moves on to the next header.
                                _iterator.MoveParent();
                            }
                            
                            // Posted only after every detail record has been applied, so with
                            // Abort or RejectRecord a failing line prevents the post.
                            popReceiptReturn.Post();
                        }
                        else
                            Debug.WriteLine("There are no items to receive.");
                    }
                    else
                        throw new Sage200ImportException(Sage200Rsrc.POP_RCP_COULD_NOT_LOCK);


                    // Insert auditing runs only after a successful post; a post failure jumps to
                    // the catch block instead.
                    string transformId = _transformId;
                    Pelrobex.Data.Transform.InteropThunk.Transaction auditTransaction = transaction;
                    _sageWrap.AuditController.OnInsert(ref transformId, ref auditTransaction);

                    // Writes the GRN number of the posted adjustment back into the header record.
                    if (_tranHasDocumentNoFld == true)
                    {
                        string grnFieldName = "AdjustmentGRNNo";
                        object grnNo = popReceiptReturn.AdjustmentGRNNo;
                        transaction.SetFieldValue(ref grnFieldName, ref grnNo);
                    }
                }
            }
            catch (System.Exception err)
            {
                // Logged against the header record, including errors a detail line has already
                // logged and rethrown.
                _sageWrap.LogError(transaction, err, Sage200Rsrc.POP_PO_RCP_DD_CONF_ERR);
                // At header level only Abort propagates. RejectRecord and Continue both swallow the
                // error and move on to the next receipt.
                switch (_errAction)
                {
                    case eTransformErrorAction.eTransformErrorActionAbort:
                        throw;
                    case eTransformErrorAction.eTransformErrorActionRejectRecord:
                        break;
                    case eTransformErrorAction.eTransformErrorActionContinue:
                        break;
                    default:
                        break;
                }
            }
            finally
            {
                // Locks are cleared even after a failure, so the purchase orders are not left
                // locked.
                popReceiptReturn.LockingCoordinator.Clear();
                popReceiptReturn.Dispose();
                // After an exception thrown inside the detail loop, the iterator is still on a
                // detail record. This moves it up one level so CreateTransactions reads headers
                // again.
                if(_iterator.Item.TransactionId() != SAGE200_POP_RCP_RTN_DIR_DEL_HDR)
                    _iterator.MoveParent();
            }
        }
        /// <summary>
        /// criteria to filter the receipt items by the SOP order
        /// </summary>
        public Sage.Accounting.POP.IPOPReceiptReturnViewBuilder SalesOrderCriteria(Sage.Accounting.SOP.SOPOrder sopOrder)
        {
            // The view builder limits populated receipt items to those linked to the given sales
            // order.
            Sage.Accounting.POP.IPOPReceiptReturnViewBuilder returnViewBuilder =
                new Sage.Accounting.POP.POPLinkedSalesOrderReceiptReturnViewbuilder() { SOPOrder = sopOrder };

            return returnViewBuilder;
        }
        /// <summary>
        /// criteria to filter the receipt items by the POP order
        /// </summary>
        public Sage.Accounting.POP.IPOPReceiptReturnViewBuilder PurchaseOrderCriteria(Sage.Accounting.POP.POPOrderReturn popOrder)
        {
            // Setting the From and To bounds to the same order limits the range to that single
            // purchase order.
            Sage.Accounting.POP.IPOPReceiptReturnViewBuilder returnViewBuilder =
                new Sage.Accounting.POP.POPOrderReturnReceiptReturnViewBuilder() { OrderReturnFrom = popOrder, OrderReturnTo = popOrder };

            return returnViewBuilder;
        }

        /// <summary>
        /// Finds the sales order whose DocumentNo equals the header's SalesOrderNo. Zero hits
        /// throw, and several hits return the first.
        /// </summary>
        static private Sage.Accounting.SOP.SOPOrder RetrieveMatchingSalesOrder(Pelrobex.Data.Transform.InteropThunk.Transaction transaction)
        {
            string salesOrderNo = transaction.GetFieldValues<String>(FIELD_HDR_SALES_ORDER);

            Sage.Accounting.SOP.SOPOrders sopOrders = new Sage.Accounting.SOP.SOPOrders();
            sopOrders.Query.Filters.Add(new Sage.ObjectStore.Filter("DocumentNo", salesOrderNo));
            sopOrders.Find();

            if (sopOrders.Count == 0)
            {
                throw new Sage200ImportException(string.Format(Sage200Rsrc.POP_PUR_RCP_DIR_DEL_NO_SOP_ORDER
                                                               , salesOrderNo));
            }

            return sopOrders.First;
        }

        /// <summary>
        /// Finds the purchase order by DocumentNo. Existing query filters are cleared first so only
        /// this filter applies. Zero hits throw, and several hits return the first.
        /// </summary>
        static private Sage.Accounting.POP.POPOrderReturn RetrieveMatchingPurchaseOrder(Pelrobex.Data.Transform.InteropThunk.Transaction transaction)
        {
            Sage.Accounting.POP.POPOrderReturns popOrderReturns = new Sage.Accounting.POP.POPOrderReturns();
            string orderPOP_DocNo = transaction.GetFieldValues<String>(FIELD_HDR_PURCHASE_ORDER);
            Sage.ObjectStore.Filters popOrderFilter = popOrderReturns.Query.Filters;
            popOrderFilter.Clear();
            popOrderFilter.Add(new Sage.ObjectStore.Filter("DocumentNo", orderPOP_DocNo));
            popOrderReturns.Find();
            if (popOrderReturns.Count == 0)
                throw new Sage200ImportException(string.Format(Sage200Rsrc.GENERIC_FIELD_REFERENCE_ERROR, FIELD_HDR_PURCHASE_ORDER, orderPOP_DocNo));

            return popOrderReturns.First;
        }

        /// <summary>
        /// Applies one detail record to the receivable item it matches through the sales order's
        /// lines. It sets the quantity and adds serial or batch data when the item is traceable.
        /// </summary>
        private void UpdateDetailEntryBySalesOrder(Sage.Accounting.POP.POPReceiptReturnAdjustment receiptReturn, Sage.Accounting.SOP.SOPOrder sopOrder,
                                                   Pelrobex.Data.Transform.InteropThunk.Transaction dtlTransaction)
        {
            // The match-method flag is cached from the first detail record the run meets.
            if (_cachedDetailFields == false)
                CacheDetailFields(dtlTransaction);

            Sage.Accounting.POP.POPReceiptReturnItem popReceiptReturnItem = null;
            try
            {
                popReceiptReturnItem = FindReceiptDetailLineBySalesOrder(sopOrder.Lines, receiptReturn.ReceiptReturnItems, dtlTransaction);

                // Registers this warning type as allowable for the item before its quantity is
                // set.
                Sage.Accounting.Application.AllowableWarnings.Add(popReceiptReturnItem, typeof(Sage.Accounting.Exceptions.Ex20655Exception));
                _sageWrap.SetField(popReceiptReturnItem, "LineUnitQuantity", dtlTransaction);

                // Traceable items also need their serial or batch detail, which is read from the
                // detail record's own children.
                if (popReceiptReturnItem.TraceableType != Sage.Accounting.Stock.TraceableTypeEnum.None)
                {
                    ProcessTraceableDetail(popReceiptReturnItem, dtlTransaction);
                }
            }
            //communicate failures at the verification stage.
            catch (System.Exception err)
            {
                _sageWrap.LogError(dtlTransaction, err, Sage200Rsrc.POP_PO_RCP_DD_CONF_LINE_ERR);
                // At line level RejectRecord also rethrows, so one bad line stops the whole receipt.
                // The header catch then logs the error a second time against the header and skips
                // to the next record. Only Continue lets the remaining lines be applied and the
                // receipt posted.
                switch (_errAction)
                {
                    case eTransformErrorAction.eTransformErrorActionAbort:
                        throw;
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
        /// Same as UpdateDetailEntryBySalesOrder, but matches the detail record directly against
        /// the purchase order's lines.
        /// </summary>
        private void UpdateDetailEntryByPurchaseOrder(Sage.Accounting.POP.POPReceiptReturnAdjustment receiptReturn, Sage.Accounting.POP.POPOrderReturn popOrder,
                                                   Pelrobex.Data.Transform.InteropThunk.Transaction dtlTransaction)
        {
            if (_cachedDetailFields == false)
                CacheDetailFields(dtlTransaction);

            Sage.Accounting.POP.POPReceiptReturnItem popReceiptReturnItem = null;
            try
            {
                popReceiptReturnItem = FindReceiptDetailLineByPurchaseOrder(popOrder.Lines, receiptReturn.ReceiptReturnItems, dtlTransaction);

                // Registers the same allowable warning as the sales order path before the quantity
                // is set.
                Sage.Accounting.Application.AllowableWarnings.Add(popReceiptReturnItem, typeof(Sage.Accounting.Exceptions.Ex20655Exception));
                _sageWrap.SetField(popReceiptReturnItem, "LineUnitQuantity", dtlTransaction);

                if (popReceiptReturnItem.TraceableType != Sage.Accounting.Stock.TraceableTypeEnum.None)
                {
                    ProcessTraceableDetail(popReceiptReturnItem, dtlTransaction);
                }
            }
            //communicate failures at the verification stage.
            catch (System.Exception err)
            {
                _sageWrap.LogError(dtlTransaction, err, Sage200Rsrc.POP_PO_RCP_DD_CONF_LINE_ERR);
                // At line level RejectRecord also rethrows, so one bad line stops the whole receipt.
                // The header catch then logs it again against the header. Only Continue lets the
                // other lines proceed.
                switch (_errAction)
                {
                    case eTransformErrorAction.eTransformErrorActionAbort:
                        throw;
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
        /// Fills the traceable adjustment of one receipt item. It either auto-generates serial
        /// numbers or reads serial or batch child records, then confirms the adjustment.
        /// </summary>
        public void ProcessTraceableDetail(Sage.Accounting.POP.POPReceiptReturnItem popReceiptReturnItem, Pelrobex.Data.Transform.InteropThunk.Transaction detailTransaction)
        {
            // When no line quantity is imported, the stock quantity is set to the whole outstanding
            // stock quantity before any serial or batch numbers are attached.
            string quantityField = "LineUnitQuantity";
            if (detailTransaction.HasField(ref quantityField) == false || detailTransaction.IsFieldSet(ref quantityField) == false)
                popReceiptReturnItem.StockUnitQuantity = popReceiptReturnItem.StockUnitOutstandingQuantity;
            // The cast assumes the item's traceable adjustment is a goods-in adjustment; any other
            // type throws InvalidCastException.
            Sage.Accounting.Stock.TraceablePOPGoodsInAdjustment adjustment = (Sage.Accounting.Stock.TraceablePOPGoodsInAdjustment)popReceiptReturnItem.TraceableAdjustment;
            Sage.Accounting.Application.AllowableWarnings.Add(adjustment, typeof(Sage.Accounting.Exceptions.Ex20602Exception));
            Sage.Accounting.Stock.TraceableAdjustmentItems traceableItems = (Sage.Accounting.Stock.TraceableAdjustmentItems)popReceiptReturnItem.TraceableAdjustment.AdjustmentItems;
            Sage.Accounting.Stock.TraceableTypeEnum traceableType = popReceiptReturnItem.TraceableType;

            bool traceableChildFound = false;

            try
            {
                // Auto-generation is offered only for serial-numbered items; batch items always
                // take the child record path.
                if (traceableType == Sage.Accounting.Stock.TraceableTypeEnum.SerialNumber)
                {
                    bool autoGenerateSerials = false;
                    string fieldName = FIELD_DTL_POP_AUTO_GEN_SERIALS;
                    object autoGenerateSerialsObj = detailTransaction.GetValueNullReturn(ref fieldName);
                    if (   autoGenerateSerialsObj != null 
                        && bool.TryParse(autoGenerateSerialsObj.ToString(), out autoGenerateSerials) 
                        && autoGenerateSerials == true)
                    {
                        fieldName = FIELD_DTL_POP_AUTO_GEN_SERIAL_START;
                        object autoGenerateSerialStartObj = detailTransaction.GetValueNullReturn(ref fieldName);
                        decimal startNo = 0;
                        if (autoGenerateSerialStartObj != null)
                            decimal.TryParse(autoGenerateSerialStartObj.ToString(), out startNo);

                        // Example: start "1000" and line quantity 5 call AutoGenerateNumbers(1000,
                        // 5). This path returns before Confirm and without reading any traceable
                        // child records.
                        adjustment.AutoGenerateNumbers(startNo, popReceiptReturnItem.LineUnitQuantity);

                        return;
                    }
                }

                string childName = SAGE200_POP_RCP_RTN_DTL_DIR_DEL_TRACEABLE_ITEM;
                // With no traceable child collection, Confirm still runs on an adjustment that has
                // no items added.
                if (_iterator.HasChild(ref childName) == true &&
                    _iterator.MoveChild(ref childName) == true)
                {
                    traceableChildFound = true;
                    while (_iterator.Read() == true)
                    {
                        AddTraceableItem(traceableItems, traceableType, _iterator.Item);
                    }
                }

                adjustment.Confirm();
            }
            finally
            {
                // MoveParent runs only if MoveChild succeeded, so a failure here still leaves the
                // iterator back at detail level.
                if (traceableChildFound == true)
                {
                    _iterator.MoveParent();
                }
            }
        }

        /// <summary>
        /// Adds one selected serial or batch item from a traceable record and books it in as goods
        /// received.
        /// </summary>
        private void AddTraceableItem(Sage.Accounting.Stock.TraceableAdjustmentItems traceableItems, Sage.Accounting.Stock.TraceableTypeEnum traceableType,
                                      Pelrobex.Data.Transform.InteropThunk.Transaction traceableTransaction)
        {
            try
            {
                Sage.Accounting.Stock.TraceableAdjustmentItem item = (Sage.Accounting.Stock.TraceableAdjustmentItem)traceableItems.AddNew();
                _sageWrap.SetField(item, "IsSelected", true);
                _sageWrap.SetField(item, "IdentificationNo", traceableTransaction);

                // A batch item takes its sell-by date and quantity from the record, with 5 passed
                // to the wrapper's decimal setter.
                if (traceableType == Sage.Accounting.Stock.TraceableTypeEnum.BatchNumber)
                {
                    _sageWrap.SetField(item, "SellByDate", traceableTransaction);
                    _sageWrap.SetFieldDecimal(item, "Quantity", traceableTransaction, 5);
                }
                else
                {
                    // Each serial record counts as one unit. Example: three serial records add
                    // three items of quantity 1.
                    _sageWrap.SetFieldDecimal(item, "Quantity", decimal.One, 5);
                }

                // Items added before a failing record keep their goods-in entries when Continue
                // lets the loop carry on.
                item.AddGoodsInItem();
            }
            //communicate failures at the verification stage.
            catch (System.Exception err)
            {
                _sageWrap.LogError(traceableTransaction, err, Sage200Rsrc.POP_PO_ORDER_LINE_ERR);
                // RejectRecord rethrows here too, so a bad serial or batch record aborts the detail
                // line and, through it, the receipt. Only Continue skips just this record.
                switch (_errAction)
                {
                    case eTransformErrorAction.eTransformErrorActionAbort:
                        throw;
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
        /// Resolves a detail record to a receivable item in two steps. It finds the sales order
        /// line by line id or item code, takes its linked purchase order line, then finds the
        /// receipt item for that purchase line.
        /// </summary>
        private Sage.Accounting.POP.POPReceiptReturnItem FindReceiptDetailLineBySalesOrder(Sage.Accounting.SOP.SOPOrderReturnLines sopOrderReturnLines, Sage.Accounting.POP.POPReceiptReturnItems receiptReturnItems,
                                                                                           Pelrobex.Data.Transform.InteropThunk.Transaction dtlTransaction)
        {
            string matchByFieldName = Pelrobex.Resources.GlobalResources.SAGE_200_FLD_DTL_MATCH_BY_FLD;
            // Matches by ID when detail records lack the match-by field, when it is unset, or when
            // it holds 0. Any other value matches by item code.
            bool matchById = _tranHasMatchMethodFld == false ||
                                dtlTransaction.IsFieldSet(ref matchByFieldName) == false ||
                                dtlTransaction.GetFieldValues<int>(Pelrobex.Resources.GlobalResources.SAGE_200_FLD_DTL_MATCH_BY_FLD) == 0;
            string matchBy = matchById == true ? FIELD_DTL_SOP_ORDER_RETURN_LINE_ID : FIELD_DTL_POP_STOCK_ITEM;
            string matchByValue = string.Empty;

            // The chosen match field must be present and set, otherwise the line fails before any
            // search.
            if (dtlTransaction.HasField(ref matchBy) == true && dtlTransaction.IsFieldSet(ref matchBy) == true)
                matchByValue = dtlTransaction.GetFieldValues<String>(matchBy);
            else
            {
                throw new Sage200ImportException(string.Format(Sage200Rsrc.MATCH_FLD_NOT_SET, matchBy));
            }

            Sage.Accounting.POP.POPOrderReturnLine matchingOrderLine = null;
            foreach (Sage.Accounting.SOP.Factories.SOPOrderReturnLine orderLine in sopOrderReturnLines)
            {
                if (matchById == true)
                {
                    // Compared as text. Example: a line id 1234 matches "1234" but not "01234".
                    if (orderLine.SOPOrderReturnLine.ToString() == matchByValue)
                    {
                        matchingOrderLine = orderLine.POPOrderReturnLine;
                        break;
                    }
                }
                else
                {
                    // With item code matching, the first line carrying the code wins when several
                    // lines share it.
                    if (orderLine.ItemCode == matchByValue)
                    {
                        matchingOrderLine = orderLine.POPOrderReturnLine;
                        break;
                    }
                }
            }

            if (matchingOrderLine == null)
                throw new Sage200ImportException(string.Format(Sage200Rsrc.NO_MATCHING_LINE, matchBy, matchByValue));

            //check for a receipt return item for this line
            foreach (Sage.Accounting.POP.POPReceiptReturnItem receiptReturnItem in receiptReturnItems)
            {
                // Finds the receivable item built for the linked purchase order line.
                if (receiptReturnItem.POPOrderReturnLineID == matchingOrderLine.POPOrderReturnLine)
                    return receiptReturnItem;
            }

            // Reached when the order line exists but has no receivable item, and reports the same
            // message as a missing line.
            throw new Sage200ImportException(string.Format(Sage200Rsrc.NO_MATCHING_LINE, matchBy, matchByValue));
        }

        /// <summary>
        /// Same two-step lookup as the sales order version, but the purchase order lines are
        /// searched directly with no linked line.
        /// </summary>
        private Sage.Accounting.POP.POPReceiptReturnItem FindReceiptDetailLineByPurchaseOrder(Sage.Accounting.POP.POPOrderReturnLines popOrderReturnLines, Sage.Accounting.POP.POPReceiptReturnItems receiptReturnItems,
                                                                                              Pelrobex.Data.Transform.InteropThunk.Transaction dtlTransaction)
        {
            string matchByFieldName = Pelrobex.Resources.GlobalResources.SAGE_200_FLD_DTL_MATCH_BY_FLD;
            // Same rule: ID matching unless the match-by field exists, is set and is non-zero.
            bool matchById = _tranHasMatchMethodFld == false ||
                                    dtlTransaction.IsFieldSet(ref matchByFieldName) == false ||
                                    dtlTransaction.GetFieldValues<int>(Pelrobex.Resources.GlobalResources.SAGE_200_FLD_DTL_MATCH_BY_FLD) == 0;
            string matchBy = matchById == true ? FIELD_DTL_POP_ORDER_RETURN_LINE_ID : FIELD_DTL_POP_STOCK_ITEM;
            string matchByValue = string.Empty;

            if (dtlTransaction.HasField(ref matchBy) == true && dtlTransaction.IsFieldSet(ref matchBy) == true)
                matchByValue = dtlTransaction.GetFieldValues<String>(matchBy);
            else
            {
                throw new Sage200ImportException(string.Format(Sage200Rsrc.MATCH_FLD_NOT_SET, matchBy));
            }

            Sage.Accounting.POP.POPOrderReturnLine matchingOrderLine = null;
            foreach (Sage.Accounting.POP.POPOrderReturnLine orderLine in popOrderReturnLines)
            {
                if (matchById == true)
                {
                    // Text comparison of the purchase order line id with the imported value.
                    if (orderLine.POPOrderReturnLine.ToString() == matchByValue)
                    {
                        matchingOrderLine = orderLine;
                        break;
                    }
                }
                else
                {
                    if (orderLine.ItemCode == matchByValue)
                    {
                        matchingOrderLine = orderLine;
                        break;
                    }
                }
            }

            if (matchingOrderLine == null)
                throw new Sage200ImportException(string.Format(Sage200Rsrc.NO_MATCHING_LINE, matchBy, matchByValue));

            //check for a receipt return item for this line
            foreach (Sage.Accounting.POP.POPReceiptReturnItem receiptReturnItem in receiptReturnItems)
            {
                // The receipt item's POPOrderReturnLineID must equal the matched line's id.
                if (receiptReturnItem.POPOrderReturnLineID == matchingOrderLine.POPOrderReturnLine)
                    return receiptReturnItem;
            }

            // The line exists but has no receivable item in this adjustment.
            throw new Sage200ImportException(string.Format(Sage200Rsrc.NO_MATCHING_LINE, matchBy, matchByValue));
        }

        /// <summary>
        /// Runs once per run, from the first header record. It creates the ledger, warehouse and
        /// supplier objects and records whether headers carry the GRN write-back field.
        /// </summary>
        private void CacheTransactionFields(Pelrobex.Data.Transform.InteropThunk.Transaction transaction)
        {
            _popLedger = Sage.Accounting.POP.POPLedger.CreateNew();

            string fieldName = "AdjustmentGRNNo";
            _tranHasDocumentNoFld = transaction.HasField(ref fieldName);

            _warehouses = new Sage.Accounting.Stock.Warehouses();
            _suppliers = Sage.Accounting.PurchaseLedger.SuppliersFactory.Factory.CreateNew();
        }

        /// <summary>
        /// Runs on the first detail record and marks the cache done, so later detail records are
        /// not inspected again.
        /// </summary>
        private void CacheDetailFields(Pelrobex.Data.Transform.InteropThunk.Transaction transaction)
        {
            string fieldName = Pelrobex.Resources.GlobalResources.SAGE_200_FLD_DTL_MATCH_BY_FLD;
            _tranHasMatchMethodFld = transaction.HasField(ref fieldName);

            _cachedDetailFields = true;
        }


        #region dispose
        /// <summary>
        /// Disposes the object when it is not null.
        /// </summary>
        private void DisposeObj(System.IDisposable obj) 
        {
            if (obj != null)
            {
                obj.Dispose();
                obj = null;
            }
        }

        // Finalizer / Destructor    
        ~POPPurchaseReceiptConfirmDirectDelivery()
        {
            // The finalizer path passes false, so no managed objects are released here; they are
            // freed only by an explicit Dispose.
            Dispose(false);
        }

        /// <summary>
        /// Disposes managed members and suppresses the finalizer.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The disposing path also releases the wrapper passed to Initialise, so the caller must
        /// not use it after this import is disposed.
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
        #endregion

    }
}
