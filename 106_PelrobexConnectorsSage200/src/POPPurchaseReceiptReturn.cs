/*
 * Imports purchase receipt-return adjustments into Sage 200 from transformed transactions.
 * CreateTransactions checks the first header's transaction id and caches which optional fields it
 * carries. It then reads each header and builds a POPReceiptReturnAdjustment for its supplier and
 * optional order return, populates the returnable lines, locks their orders, applies the detail
 * rows to matching lines and posts. Detail rows and traceable batch or serial rows are reached by
 * moving the shared iterator into child collections and back to the parent, and field-presence
 * flags are cached from the first row seen at each level. Initialise must run first, and the error
 * action it stores decides whether failures are logged and skipped or rethrown.
 */
using System;
using System.Collections;
using Pelrobex.Connectors.Sage200;
using Pelrobex.Data.Transform;
using Pelrobex.Log;
using Pelrobex.Resources;
using Sage.Accounting;
using Sage.Accounting.Common;
using Sage.Accounting.POP;
using Sage.Accounting.PurchaseLedger;
using Sage.Accounting.SOP;
using Sage.Accounting.Stock;
using Sage.Accounting.Exceptions;
using Sage.Common;
using Sage.ObjectStore;

namespace Pelrobex.Connectors.Sage200
{
    /// <summary>
    /// One instance holds the iterator, the error action and the cached lookups for the whole run,
    /// so every header is processed with the field flags cached from the first rows seen.
    /// </summary>
    class POPPurchaseReceiptReturn : ISage200Import, IDisposable
    {
        #region CONSTANTS
        /// <summary>
        /// Expected id of header transactions; CreateEntry's finally block also compares against it
        /// to tell whether the iterator was left on a child row.
        /// </summary>
        private const string SAGE200_POP_RCP_RTN_HDR = "POPReceiptReturnAdjustment";
        /// <summary>
        /// Child collection names passed to HasChild and MoveChild to step from a header to its
        /// detail rows, and from a detail row to its traceable rows.
        /// </summary>
        private const string SAGE200_POP_RCP_RTN_DTL = "POPReceiptReturnItem";
        private const string SAGE200_POP_RCP_RTN_DTL_TRACEABLE_ITEM = "TraceableAdjustmentItem";
        private const string FIELD_RECEIPT_SELECT_CRITERIA = "ReceiptRequestCriteria";
        private const string FIELD_DTL_POP_ORDER_RETURN_LINE_ID = "POPOrderReturnLineID";
        private const string FIELD_DTL_POP_STOCK_ITEM = "StockItem";
        private const string FIELD_DTL_POP_WAREHOUSE = "Warehouse";
        private const string FIELD_DTL_POP_AUTO_GEN_SERIALS = "AutoGenerateSerials";
        private const string FIELD_DTL_POP_AUTO_GEN_SERIAL_START = "AutoGenerateSerialStart";
        #endregion

        #region PRIVATE_FIELDS
        private Application _application;

        /// <summary>
        /// Set after the first detail row is inspected; the flags cached from that row then apply
        /// to the detail rows of all later headers too.
        /// </summary>
        private bool _cachedDetailFields;

        /// <summary>
        /// Stored at Initialise and read by every catch block to choose between rethrowing and
        /// carrying on.
        /// </summary>
        private eTransformErrorAction _errAction;
        private TransactionIterator _iterator;
        private POPLedger _popLedger;
        private Sage200APIWrapper _sageWrap;
        private Suppliers _suppliers;
        private bool _tranHasDetailBinFld;
        private bool _tranHasDetailWarehouseFld;
        private bool _tranHasDocumentNoFld;
        private bool _tranHasMatchMethodFld;
        private bool _tranHasOrderReturnFld;
        private bool _tranHasReceiptSelectionCriteria;
        private string _transformId;
        private Warehouses _warehouses;
        private bool _hasTraceableBatchSerialFld;
        private bool _hasTraceableSellByFld;
        /// <summary>
        /// Set once the first traceable row is inspected, after which the IdentificationNo and
        /// SellByDate presence flags are reused for every traceable row.
        /// </summary>
        private bool _hasCachedTraceable;
        #endregion

        #region INTERFACE_METHODS
        /// <summary>
        /// Only stores its arguments; the iterator, wrapper and Application must be set here before
        /// CreateTransactions uses them.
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

        bool ISage200Import.IsPrintJob => false;

        void ISage200Import.CreateTransactions()
        {
            string tranId = string.Empty;
            int objCount;
            if (!_iterator.EOF)
            {
                // The first transaction is inspected before the read loop so that its fields can
                // be cached and a wrong transaction id rejected before any entry is created. On an
                // empty iterator nothing is cached and the loop below does nothing.
                _iterator.MoveFirst();
                Transaction transaction = _iterator.Item();
                tranId = transaction.TransactionId;
                CacheTransactionFields(transaction);

                // Only the first transaction is checked; a mismatch stops the whole run regardless
                // of the error action.
                if (tranId != SAGE200_POP_RCP_RTN_HDR)
                {
                    throw new Exception(string.Format(Sage200Rsrc.INVALID_ENTRY_TRAN_ID, tranId, SAGE200_POP_RCP_RTN_HDR));
                }
            }

            objCount = 0;
            while (_iterator.Read())
            {
                Transaction transaction = _iterator.Item();
                // The audit controller is told about each header before it is created, and again
                // through OnInsert in CreateEntry only once it has posted.
                _sageWrap.AuditController.OnProcess(_transformId, transaction);
                CreateEntry(transaction);
                objCount++;
                // objCount is passed by reference, so UpdateReleaseMemory can read and change the
                // running count of processed headers.
                MemoryManager.UpdateReleaseMemory(ref objCount);
            }
        }

        void ISage200Import.Post()
        {
            // Posting is not a separate step: CreateEntry posts each adjustment as soon as its
            // lines are applied.
            throw new NotSupportedException();
        }
        #endregion

        #region PRIVATE_METHODS

        /// <summary>
        /// Builds, locks, fills and posts one adjustment for the current header, leaving the
        /// iterator back on the header so the outer read loop can continue.
        /// </summary>
        private void CreateEntry(Transaction transaction)
        {
            POPReceiptReturnAdjustment popReceiptReturn = new POPReceiptReturnAdjustment();
            try
            {
                // The supplier is resolved by its Reference in the Suppliers collection cached
                // from the active company.
                _sageWrap.SetFieldForeignKeyObject(transaction, "Supplier", popReceiptReturn, _suppliers, "Reference", true);

                // DoConfirmOnReceipt stays false while the header fields are assigned and is set
                // to true before PopulateReceiptReturns runs.
                _sageWrap.SetField(popReceiptReturn, "DoConfirmOnReceipt", false);
                _sageWrap.SetField(popReceiptReturn, "AdjustmentDate", transaction);
                _sageWrap.SetField(popReceiptReturn, "DoGoodsReceived", transaction);
                _sageWrap.SetField(popReceiptReturn, "SupplierGRNNo", transaction);
                _sageWrap.SetField(popReceiptReturn, "AdjustmentNarrative", transaction);

                // The order return is only looked up, by DocumentNo, when the first header carried
                // an OrderReturn field.
                if (_tranHasOrderReturnFld)
                {
                    POPOrderReturns popOrderReturns = new POPOrderReturns();

                    _sageWrap.SetFieldForeignKeyObject(transaction, "OrderReturn", popReceiptReturn, popOrderReturns, "DocumentNo", false);
                }

                popReceiptReturn.DoConfirmOnReceipt = true;

                // Fills ReceiptReturnItems from the criteria set above. When no lines come back,
                // nothing is locked or posted, no error is raised and no insert is audited.
                popReceiptReturn.PopulateReceiptReturns();

                if (!popReceiptReturn.ReceiptReturnItems.IsEmpty)
                {
                    foreach (POPReceiptReturnItem line in popReceiptReturn.ReceiptReturnItems)
                    {
                        // One lock is requested per line, keyed on the line's order return id and
                        // carrying the order's number, date, account and value.
                        ConcurrencyLockKey key = new ConcurrencyLockKey("POPOrder", line.POPOrderReturnID.ToString());
                        ConcurrencyLock cLock = popReceiptReturn.LockingCoordinator.CreateConcurrencyLock(key);

                        cLock.AddFieldValue(line.OrderReturnNo);
                        cLock.AddFieldValue(line.DocumentDate.ToShortDateString());
                        cLock.AddFieldValue(line.AccountNumber);
                        cLock.AddFieldValue(line.AccountName);
                        cLock.AddFieldValue(line.DocumentValue.ToString());
                    }

                    // All requested locks are taken together; if any fails, the
                    // Sage200ImportException below is handled by this method's own catch like any
                    // other failure.
                    popReceiptReturn.LockingCoordinator.Lock();

                    if (popReceiptReturn.LockingCoordinator.AllEntriesAreLocked)
                    {
                        if (!popReceiptReturn.ReceiptReturnItems.IsEmpty)
                        {
                            // Each detail row is applied to a populated line. MoveParent then
                            // returns to the header so the outer Read continues with the next
                            // header rather than the next detail row.
                            if (_iterator.HasChild(SAGE200_POP_RCP_RTN_DTL) && _iterator.MoveChild(SAGE200_POP_RCP_RTN_DTL))
                            {
                                while (_iterator.Read())
                                {
                                    UpdateDetailEntry(popReceiptReturn, _iterator.Item());
                                }
                                _iterator.MoveParent();
                            }
                            // The adjustment is posted even when the header has no detail rows,
                            // leaving its lines as PopulateReceiptReturns produced them.
                            popReceiptReturn.Post();

                            if (_tranHasDocumentNoFld)
                            {
                                // The GRN number assigned on posting is written back to the source
                                // transaction when that field exists.
                                transaction.SetFieldValue("AdjustmentGRNNo", popReceiptReturn.AdjustmentGRNNo, true);
                            }

                            _sageWrap.AuditController.OnInsert(_transformId, transaction);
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
                // Only STOP_ON_ERROR rethrows here. With ERROR_HOLDING, a failed line is rethrown
                // by UpdateDetailEntry, reaches this block and abandons the whole adjustment
                // unposted, but the run moves on to the next header.
                _sageWrap.LogError(transaction, ex, Sage200Rsrc.POP_PO_RCP_DD_CONF_ERR);

                switch (_errAction)
                {
                    case eTransformErrorAction.STOP_ON_ERROR:
                        {
                            throw;
                        }
                    case eTransformErrorAction.ERROR_HOLDING:
                    case eTransformErrorAction.CONTINUE_ON_ERROR:
                    default:
                        {
                            // Carry on
                            break;
                        }
                }
            }
            finally
            {
                // Locks are released and the adjustment disposed whether or not it posted.
                popReceiptReturn.LockingCoordinator.Clear();
                popReceiptReturn.Dispose();

                // If an exception left the iterator on a detail row, its id differs from the
                // header id, so MoveParent returns it to the header before the outer loop reads
                // again.
                if (_iterator.Item().TransactionId != SAGE200_POP_RCP_RTN_HDR)
                {
                    _iterator.MoveParent();
                }
            }
        }

        /// <summary>
        /// Builds a direct-delivery view filter for the customer whose reference is in the Customer
        /// field.
        /// </summary>
        private IPOPReceiptReturnViewBuilder CustomerCriteria(Transaction transaction)
        {
            return new POPDirectDeliveryCustomerReceiptReturnViewBuilder
            {
                Customer = _sageWrap.GetCustomerByRef(transaction.GetValue<string>("Customer"))
            };
        }

        /// <summary>
        /// Builds a direct-delivery view filter for the supplier whose reference is in the Supplier
        /// field.
        /// </summary>
        private IPOPReceiptReturnViewBuilder SupplierCriteria(Transaction transaction)
        {
            return new POPDirectDeliverySupplierReceiptReturnViewBuilder
            {
                Supplier = _sageWrap.GetSupplierByRef(transaction.GetValue<string>("Supplier"))
            };
        }

        /// <summary>
        /// Builds a view filter for the stock item whose code is in the StockItem field.
        /// </summary>
        private IPOPReceiptReturnViewBuilder StockItemCriteria(Transaction transaction)
        {
            return new POPStockItemReceiptReturnViewBuilder
            {
                StockItem = _sageWrap.GetStockItemByCode(transaction.GetValue<string>(FIELD_DTL_POP_STOCK_ITEM))
            };
        }

        /// <summary>
        /// Finds the order return whose DocumentNo equals the PurchaseOrderNo field. The first
        /// match is used as both ends of the range, so the view covers that single order, and a
        /// plain Exception is thrown when none is found.
        /// </summary>
        private IPOPReceiptReturnViewBuilder PurchaseOrderCriteria(Transaction transaction)
        {
            POPOrderReturns popOrderReturns = new POPOrderReturns();
            popOrderReturns.Query.Filters.Add(new Filter("DocumentNo", transaction.GetValue<string>("PurchaseOrderNo")));
            popOrderReturns.Find();

            if (popOrderReturns.Count == 0)
            {
                throw new Exception("No PO"); 
            }

            POPOrderReturn order = popOrderReturns.First;

            return new POPOrderReturnReceiptReturnViewBuilder
            {
                OrderReturnFrom = order,
                OrderReturnTo = order
            };
        }

        /// <summary>
        /// Finds the sales order whose DocumentNo equals SalesOrderNo, throwing when none exists,
        /// and builds a linked-sales-order view from the first match.
        /// </summary>
        public IPOPReceiptReturnViewBuilder SalesOrderCriteria(Transaction transaction)
        {
            SOPOrders sopOrders = new SOPOrders();
            sopOrders.Query.Filters.Add(new Filter("DocumentNo", transaction.GetValue<string>("SalesOrderNo")));
            sopOrders.Find();

            if (sopOrders.Count == 0)
            {
                throw new Exception("No SO");
            }

            SOPOrder so = sopOrders.First;

            return new POPLinkedSalesOrderReceiptReturnViewbuilder()
            {
                SOPOrder = so
            };
        }

        /// <summary>
        /// Applies one detail row to the populated line it matches, setting the quantity and
        /// handing traceable lines on to ProcessTraceableDetail.
        /// </summary>
        private void UpdateDetailEntry(POPReceiptReturnAdjustment receiptReturn, Transaction dtlTransaction)
        {
            if (!_cachedDetailFields)
            {
                CacheDetailFields(dtlTransaction);
            }

            POPReceiptReturnItem popReceiptReturnItem = null;

            try
            {
                // Throws when the match field is missing or no line matches, so the catch below
                // decides what happens to that row.
                popReceiptReturnItem = FindReceiptDetailLine(receiptReturn.ReceiptReturnItems, dtlTransaction);

                // Two exception types are registered as allowable warnings for this particular
                // line before its fields are changed.
                Application.AllowableWarnings.Add(popReceiptReturnItem, typeof(Ex20655Exception));
                Application.AllowableWarnings.Add(popReceiptReturnItem, typeof(Ex20651Exception));

                if (_tranHasDetailWarehouseFld)
                {
                    dtlTransaction.IsFieldSet(FIELD_DTL_POP_WAREHOUSE);
                }

                _sageWrap.SetField(popReceiptReturnItem, "LineUnitQuantity", dtlTransaction);

                // Process Traceable Items if present
                if (popReceiptReturnItem.TraceableType != TraceableTypeEnum.TraceableTypeNone)
                {
                    ProcessTraceableDetail(popReceiptReturnItem, dtlTransaction);
                }
            }
            catch (Exception ex)
            {
                // CONTINUE_ON_ERROR swallows the error and leaves the line unchanged, as does any
                // value not listed here. ERROR_HOLDING and STOP_ON_ERROR rethrow to CreateEntry,
                // which then handles the failure for the whole adjustment.
                _sageWrap.LogError(dtlTransaction, ex, Sage200Rsrc.POP_PO_RCP_DD_CONF_LINE_ERR);

                switch (_errAction)
                {
                    case eTransformErrorAction.CONTINUE_ON_ERROR:
                        {
                            // Don't adjust this line
                            break;
                        }
                    case eTransformErrorAction.ERROR_HOLDING:
                    case eTransformErrorAction.STOP_ON_ERROR:
                        {
                            throw;
                        }
                }
            }
        }

        /// <summary>
        /// Fills the line's traceable adjustment either by auto-generating serial numbers or by
        /// matching child traceable rows, then confirms it.
        /// </summary>
        public void ProcessTraceableDetail(POPReceiptReturnItem popReceiptReturnItem, Transaction detailTransaction)
        {
            // When no LineUnitQuantity is supplied, the whole outstanding stock quantity is set on
            // traceable lines before the adjustment is read.
            if (!(detailTransaction.HasField("LineUnitQuantity") && detailTransaction.IsFieldSet("LineUnitQuantity")))
            {
                popReceiptReturnItem.StockUnitQuantity = popReceiptReturnItem.StockUnitOutstandingQuantity;
            }

            // The line's traceable adjustment is cast to the goods-in type so it can auto-generate
            // numbers, populate and confirm.
            TraceablePOPGoodsInAdjustment adjustment = (TraceablePOPGoodsInAdjustment)popReceiptReturnItem.TraceableAdjustment;

            Application.AllowableWarnings.Add(adjustment, typeof(Ex20602Exception));
            Application.AllowableWarnings.Add(adjustment, typeof(Ex20864Exception));
            Application.AllowableWarnings.Add(adjustment, typeof(Ex20865Exception));

            TraceableAdjustmentItems adjustmentItems = (TraceableAdjustmentItems)popReceiptReturnItem.TraceableAdjustment.AdjustmentItems;

            TraceableTypeEnum traceableType = popReceiptReturnItem.TraceableType;
            bool hasTraceableAdjustmentItems = false;

            try
            {
                // For serial lines whose AutoGenerateSerials parses as true, numbers are generated
                // and the method returns before Confirm. With AutoGenerateSerialStart "1000" and
                // LineUnitQuantity 3, this calls AutoGenerateNumbers(1000, 3). An absent or
                // unparsable start leaves it at 0.
                if (traceableType == TraceableTypeEnum.TraceableTypeSerial)
                {
                    bool autoSerials = false;
                    object autoSerialsObj = detailTransaction.GetValueNullReturn(FIELD_DTL_POP_AUTO_GEN_SERIALS);

                    if (autoSerialsObj != null && bool.TryParse(autoSerialsObj.ToString(), out autoSerials) && autoSerials)
                    {
                        object autoSerialStart = detailTransaction.GetValueNullReturn(FIELD_DTL_POP_AUTO_GEN_SERIAL_START);
                        decimal autoSerialStartNumber = 0;
                        if (autoSerialStart != null)
                        {
                            decimal.TryParse(autoSerialStart.ToString(), out autoSerialStartNumber);
                        }

                        adjustment.AutoGenerateNumbers(autoSerialStartNumber, popReceiptReturnItem.LineUnitQuantity);

                        return;
                    }
                }

                // The flag is set as soon as the iterator enters the traceable rows, so the
                // finally block returns it to the detail level even if a row throws.
                if (_iterator.HasChild(SAGE200_POP_RCP_RTN_DTL_TRACEABLE_ITEM) && _iterator.MoveChild(SAGE200_POP_RCP_RTN_DTL_TRACEABLE_ITEM))
                {
                    hasTraceableAdjustmentItems = true;
                    // Populate is called once before the traceable records are matched against the
                    // adjustment items.
                    adjustment.Populate();
                    while (_iterator.Read())
                    {
                        AddTraceableItem(adjustmentItems, traceableType, _iterator.Item());
                    }
                }

                // Confirm runs whether or not any traceable rows were supplied.
                adjustment.Confirm();
            }
            finally
            {
                if (hasTraceableAdjustmentItems)
                {
                    _iterator.MoveParent();
                }
            }
        }

        /// <summary>
        /// Selects the existing traceable item matching this row or adds a new one. Quantities are
        /// set from the row for batch items, and each serial item counts as one.
        /// </summary>
        private void AddTraceableItem(
            TraceableAdjustmentItems traceableItems,
            TraceableTypeEnum traceableType,
            Transaction traceableTransaction)
        {
            try
            {
                if (!_hasCachedTraceable)
                {
                    CacheTraceableEntry(traceableTransaction);
                }

                string identificationNo = string.Empty;
                DateTime composedSellByDate = DateTime.MinValue;

                if (_hasTraceableBatchSerialFld)
                {
                    if (traceableTransaction.IsFieldSet("IdentificationNo"))
                    {
                        identificationNo = traceableTransaction.GetValue<string>("IdentificationNo");
                    }
                }

                if (_hasTraceableSellByFld)
                {
                    if (traceableTransaction.IsFieldSet("SellByDate"))
                    {
                        // Only the date part is kept so it can be compared with the item's
                        // SellByDate.
                        composedSellByDate = traceableTransaction.GetValue<DateTime>("SellByDate").Date;
                    }
                }

                // Each criterion present is ANDed into the match. A row giving only
                // IdentificationNo "B1" matches the first unselected item whose IdentificationNo
                // is "B1", whatever its date. A row giving neither criterion matches nothing and
                // adds a new item.
                foreach (TraceableAdjustmentItem itemCollection in (ArrayList)traceableItems)
                {
                    bool match = true;
                    bool criteria = false;

                    // Check that the Identification No is populated and does match
                    if (!string.IsNullOrEmpty(identificationNo))
                    {
                        match = itemCollection.IdentificationNo == identificationNo && match;
                        criteria = true;
                    }

                    if (composedSellByDate != DateTime.MinValue)
                    {
                        match = itemCollection.SellByDate == composedSellByDate && match;
                        criteria = true;
                    }

                    // Items that are already selected are skipped, so two rows with the same
                    // IdentificationNo select two different existing items.
                    if (match && criteria && !itemCollection.IsSelected)
                    {
                        itemCollection.IsSelected = true;
                        if (traceableType == TraceableTypeEnum.TraceableTypeBatch)
                        {
                            _sageWrap.SetFieldDecimal(itemCollection, "Quantity", traceableTransaction, 5);
                        }
                        return;
                    }
                }

                // If we get to here then no existing traceable item matched,
                // so we add a new TraceableAdjustmentItem object to the
                // collection, and then populate the object's data from the DataTransaction.
                TraceableAdjustmentItem item = (TraceableAdjustmentItem)traceableItems.AddNew();

                _sageWrap.SetField(item, "IsSelected", true);
                _sageWrap.SetField(item, "IdentificationNo", traceableTransaction);

                if (traceableType == TraceableTypeEnum.TraceableTypeBatch)
                {
                    _sageWrap.SetField(item, "SellByDate", composedSellByDate);
                    _sageWrap.SetFieldDecimal(item, "Quantity", traceableTransaction, 5);
                }
                else
                {
                    _sageWrap.SetFieldDecimal(item, "Quantity", 1m, 5);
                }

                item.AddGoodsInItem(true, false, true);
            }
            catch (Exception ex)
            {
                // The same policy as for detail lines applies: CONTINUE_ON_ERROR skips this
                // traceable row, while ERROR_HOLDING and STOP_ON_ERROR rethrow to the caller.
                _sageWrap.LogError(traceableTransaction, ex, Sage200Rsrc.TRACE_ITEM_ERROR);

                switch (_errAction)
                {
                    case eTransformErrorAction.CONTINUE_ON_ERROR:
                        {
                            // Don't adjust this line
                            break;
                        }
                    case eTransformErrorAction.ERROR_HOLDING:
                    case eTransformErrorAction.STOP_ON_ERROR:
                        {
                            throw;
                        }
                }
            }
        }

        /// <summary>
        /// Returns the first populated line matching the detail row, by order return line id or by
        /// stock code, and throws when the match field is unset or nothing matches.
        /// </summary>
        private POPReceiptReturnItem FindReceiptDetailLine(
            POPReceiptReturnItems popReceiptReturnItems,
            Transaction dtlTransaction)
        {
            // Matches by line unless the match-by field exists and is set to something other than
            // ORDER_LINE. If the field is absent, POPOrderReturnLineID is used; if it holds
            // another value, StockItem is used.
            bool matchByLine = (_tranHasMatchMethodFld && dtlTransaction.IsFieldSet(GlobalResources.SAGE_200_FLD_DTL_MATCH_BY_FLD)) ?
                (dtlTransaction.GetValue<int>(GlobalResources.SAGE_200_FLD_DTL_MATCH_BY_FLD) == (int)MatchByEnum.ORDER_LINE) : true;

            string matchByFld = (matchByLine) ? FIELD_DTL_POP_ORDER_RETURN_LINE_ID : FIELD_DTL_POP_STOCK_ITEM;
            string matchValue = string.Empty;

            if (dtlTransaction.HasField(matchByFld) && dtlTransaction.IsFieldSet(matchByFld))
            {
                matchValue = dtlTransaction.GetValue<string>(matchByFld);
            }
            else
            {
                throw new Sage200ImportException(string.Format(Sage200Rsrc.MATCH_FLD_NOT_SET, matchByFld));
            }

            // Values are compared as strings, and each call scans from the start. Two detail rows
            // giving the same stock code therefore both resolve to the first line with that code.
            foreach (POPReceiptReturnItem item in (ArrayList)popReceiptReturnItems)
            {
                if (matchByLine)
                {
                    if (item.POPOrderReturnLineID.ToString() == matchValue)
                    {
                        return item;
                    }
                }
                else
                {
                    if (item.StockItem.Code == matchValue)
                    {
                        return item;
                    }
                }
            }

            throw new Sage200ImportException(string.Format(Sage200Rsrc.NO_MATCHING_LINE, matchByFld, matchValue));
        }

        /// <summary>
        /// Called once, from the first header. Its field flags and the supplier and warehouse
        /// lookups are reused for every later header.
        /// </summary>
        private void CacheTransactionFields(Transaction transaction)
        {
            _popLedger = POPLedger.CreateNew();
            _tranHasReceiptSelectionCriteria = transaction.HasField(FIELD_RECEIPT_SELECT_CRITERIA);
            _tranHasDocumentNoFld = transaction.HasField("AdjustmentGRNNo");
            _tranHasOrderReturnFld = transaction.HasField("OrderReturn");
            _warehouses = new Warehouses();
            _suppliers = _application.ActiveCompany.PurchaseModule.Suppliers;
        }

        /// <summary>
        /// Called on the first detail row only; the flags apply to every detail row that follows.
        /// </summary>
        private void CacheDetailFields(Transaction transaction)
        {
            _tranHasMatchMethodFld = transaction.HasField(GlobalResources.SAGE_200_FLD_DTL_MATCH_BY_FLD);
            _tranHasDetailWarehouseFld = transaction.HasField(FIELD_DTL_POP_WAREHOUSE);
            _tranHasDetailBinFld = transaction.HasField("BinItem");
            _cachedDetailFields = true;
        }

        /// <summary>
        /// Called on the first traceable row only; the flags decide which match criteria are read
        /// from every traceable row.
        /// </summary>
        private void CacheTraceableEntry(Transaction transaction)
        {
            _hasTraceableBatchSerialFld = transaction.HasField("IdentificationNo");
            _hasTraceableSellByFld = transaction.HasField("SellByDate");
            _hasCachedTraceable = true;
        }


        /// <summary>
        /// Disposes the object when it is not null.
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
        /// The finalizer calls Dispose(false), which releases nothing.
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
        /// Disposing releases the ledger, the warehouses and also the wrapper passed to Initialise,
        /// so that wrapper is no longer usable once this importer is disposed.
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
