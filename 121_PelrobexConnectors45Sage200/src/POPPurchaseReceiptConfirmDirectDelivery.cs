/*
 * Imports direct-delivery goods-received confirmations into Sage 200 POP, reading rows from a
 * hierarchical transaction iterator. Initialise must run first. CreateTransactions checks that the
 * first row is a POPDirectDeliveryReceiptAdjustment header, caches header-level flags and Sage
 * collections, and then passes each row it reads to CreateEntry. For each header, CreateEntry
 * finds one sales order or purchase order and fills a direct-delivery receipt adjustment from it.
 * It then locks the linked purchase orders and walks the detail rows to set quantities on matched
 * lines. For traceable stock it also walks a further child level of batch or serial entries before
 * posting. The shared iterator is moved into child levels and back out by the nested methods, and
 * errors are logged and then rethrown or swallowed according to the stored error action.
 */
#region Using Directives

using System;
using System.Diagnostics;

using Sage.Accounting;
using Sage.Accounting.Common;
using Sage.Accounting.POP;
using Sage.Accounting.SOP;
using Sage.Accounting.Stock;
using Sage.ObjectStore;
using Sage.Accounting.PurchaseLedger;

using Pelrobex.Resources;
using Pelrobex.Data.Transform;
using Pelrobex.Connectors45.Sage200.Wrapper;

#endregion Using Directives

namespace Pelrobex.Connectors45.Sage200
{
    // Implement the Sage 200 import mechanism to be mostly consistent
    // with the .Connector Framework model.

    internal partial class POPPurchaseReceiptConfirmDirectDelivery : ISage200Import, IDisposable
    {
        #region Member Declarations

        /// <summary>
        /// Transaction ID that the first row must carry. CreateEntry's finally block treats this
        /// level as home: when the current row has any other ID, the iterator is still inside a
        /// child level and is moved back up.
        /// </summary>
        private const string SAGE200_POP_RCP_RTN_DIR_DEL_HDR = "POPDirectDeliveryReceiptAdjustment";
        /// <summary>
        /// Child level read under each header; each row identifies one receipt line and supplies
        /// its quantity.
        /// </summary>
        private const string SAGE200_POP_RCP_RTN_DIR_DEL_DTL = "POPReceiptReturnItem";

        /// <summary>
        /// Child level read under a detail row of a traceable line, one row per batch or serial
        /// entry.
        /// </summary>
        private const string SAGE200_POP_RCP_RTN_DTL_DIR_DEL_TRACEABLE_ITEM = "TraceableAdjustmentItem";

        /// <summary>
        /// Integer header field that is cast to POPDirectDeliverySelectBy; a missing or unset field
        /// gives 0.
        /// </summary>
        private const string FIELD_HDR_SELECT_BY         = "DirectDeliverySelectBy" ;
        /// <summary>
        /// Document numbers looked up by DocumentNo to find the single order whose lines are
        /// received, chosen by the select-by value.
        /// </summary>
        private const string FIELD_HDR_SALES_ORDER       = "SalesOrderNo" ;
        private const string FIELD_HDR_PURCHASE_ORDER    = "PurchaseOrderNo";
        private const string FIELD_HDR_LATEST_DEL_DATE   = "LatestDeliveryDate" ;

        /// <summary>
        /// Detail match keys: a sales or purchase order line ID compared as a string, or StockItem
        /// compared with a line's item code when the match-by field selects item matching.
        /// </summary>
        private const string FIELD_DTL_SOP_ORDER_RETURN_LINE_ID     = "SOPOrderReturnLineID";
        private const string FIELD_DTL_POP_ORDER_RETURN_LINE_ID     = "POPOrderReturnLineID" ;
        private const string FIELD_DTL_POP_STOCK_ITEM               = "StockItem";
        private const string FIELD_DTL_POP_AUTO_GEN_SERIALS         = "AutoGenerateSerials";
        private const string FIELD_DTL_POP_AUTO_GEN_SERIAL_START    = "AutoGenerateSerialStart";

        private Sage.Accounting.Application _application;
        /// <summary>
        /// Set once the first detail row has been inspected and never reset, so the match-by check
        /// from that row applies to every later header this instance handles.
        /// </summary>
        private bool _cachedDetailFields;
        /// <summary>
        /// Decides in each catch block whether a logged exception is rethrown. The header level
        /// rethrows only on Stop; the detail and traceable levels rethrow on Stop or Rollback.
        /// </summary>
        private Pelrobex.Resources.eTransformErrorAction _errAction;
        /// <summary>
        /// Shared cursor. Nested methods move it into child levels and must move it back, so that
        /// the caller's Read loop continues at the right level.
        /// </summary>
        private Pelrobex.Data.Transform.TransactionIterator _iterator;
        private POPLedger _popLedger;
        private Sage200APIWrapper _sage200ApiWrapper;
        private Suppliers _suppliers;
        /// <summary>
        /// True when the first header carries AdjustmentGRNNo; the posted GRN number is then
        /// written back into each header transaction.
        /// </summary>
        private bool _tranHasDocumentNoFld;
        private bool _tranHasMatchMethodFld;
        private string _transformId;
        private Sage.Accounting.Stock.Warehouses _warehouses;

        #endregion Member Declarations

        #region ISage200Import Interface

        /// <summary>
        /// Stores the iterator, the error action and the wrapper, and takes the Sage application
        /// from the wrapper. The update operation argument is not kept.
        /// </summary>
        void ISage200Import.Initialise(string transformId,
                                           Pelrobex.Data.Transform.TransactionIterator iterator,
                                           Pelrobex.Resources.eERPUpdateOperation updateOperation,
                                           Pelrobex.Resources.eTransformErrorAction errorAction,
                                           Sage200APIWrapper wrapper)
        {
            _transformId = transformId;
            _iterator = iterator;
            _errAction = errorAction;

            _sage200ApiWrapper = wrapper;
            _application = _sage200ApiWrapper.Application;
        }

        bool ISage200Import.IsPrintJob
        {
            get { return false; }
        }

        /// <summary>
        /// Only the first row's transaction ID is validated; later rows read by the loop go to
        /// CreateEntry without that check. An empty iterator skips both validation and caching.
        /// </summary>
        void ISage200Import.CreateTransactions()
        {
            string tranId = String.Empty;
            if (!_iterator.EOF)
            {
                _iterator.MoveFirst();

                var tran = _iterator.Item();
                tranId = tran.TransactionId;

                CacheTransactionFields(tran);

                // A mismatch throws before any row is processed, so an input of a different
                // transaction type fails as a whole rather than row by row.
                if (tranId != SAGE200_POP_RCP_RTN_DIR_DEL_HDR)
                {
                    string msg = String.Format(Sage200Rsrc.INVALID_ENTRY_TRAN_ID,
                                               tranId,
                                               SAGE200_POP_RCP_RTN_DIR_DEL_HDR);

                    throw new Exception(msg);
                }
            }

            int i = 0;
            while (_iterator.Read())
            {
                var tran = _iterator.Item();
                // Audited before CreateEntry, so a row is reported as processed even when
                // CreateEntry then logs an error and skips it.
                _sage200ApiWrapper.AuditController.OnProcess(_transformId, tran);

                this.CreateEntry(tran);

                ++i;
                MemoryManager.UpdateReleaseMemory(ref i);
            }
        }

        #endregion ISage200Import Interface

        #region SpecialistWorker POPPurchaseOrderConfirmLines

        /// <summary>
        /// Builds and posts one direct-delivery receipt for a header row. The order found through
        /// select-by decides which receipt lines PopulateReceiptReturns loads. Detail rows can only
        /// adjust lines already in that set, so a detail row for a line outside the selected order
        /// fails its match.
        /// </summary>
        private void CreateEntry (Pelrobex.Data.Transform.Transaction transaction)
        {
            var popDDRcptRetn = new POPDirectDeliveryReceiptAdjustment();
            IPOPReceiptReturnViewBuilder viewBuilder = null;

            // A field that is absent or unset gives 0 without calling GetValue. Any value other
            // than SalesOrder or PurchaseOrder leaves viewBuilder null, and the detail loop below
            // then calls neither updater.
            var selectBy =( POPDirectDeliverySelectBy )
                 ( transaction.HasField( FIELD_HDR_SELECT_BY ) && transaction.IsFieldSet( FIELD_HDR_SELECT_BY ) ?
                    transaction.GetValue<int>( FIELD_HDR_SELECT_BY ) : 0 ) ;

            try
            {
                // Header information only.
                _sage200ApiWrapper.SetField(popDDRcptRetn, "DoConfirmOnReceipt", false);
                // DoConfirmOnReceipt and DoGoodsReceived are fixed literals for every receipt; the
                // other header fields are set by passing the header transaction.
                _sage200ApiWrapper.SetField(popDDRcptRetn, "AdjustmentDate", transaction);
                _sage200ApiWrapper.SetField(popDDRcptRetn, "DoGoodsReceived", true);
                _sage200ApiWrapper.SetField(popDDRcptRetn, "SupplierGRNNo", transaction);
                _sage200ApiWrapper.SetField(popDDRcptRetn, FIELD_HDR_LATEST_DEL_DATE, transaction);

                SOPOrder sopOrder = null;
                POPOrderReturn popOrder = null;

                 // Each branch keeps the order it found in a local, so that the detail loop can
                 // search that order's lines later.
                 if( selectBy == POPDirectDeliverySelectBy.SalesOrder  )
                {
                    sopOrder = RetrieveMatchingSalesOrder(transaction);

                    viewBuilder = this.SalesOrderCriteria(sopOrder);
                }
                 else if (selectBy == POPDirectDeliverySelectBy.PurchaseOrder)
                {
                    popOrder = RetrieveMatchingPurchaseOrder(transaction);

                    viewBuilder = this.PurchaseOrderCriteria(popOrder);
                }

                popDDRcptRetn.PopulateReceiptReturns(viewBuilder);

                 // An empty set skips locking, posting, the insert audit and the GRN write-back,
                 // and raises no error.
                 if (!popDDRcptRetn.ReceiptReturnItems.IsEmpty)
                 {
                     // Need to lock the 'Purchase Receipt' BEFORE we attach detail
                     // information.
                     foreach (POPReceiptReturnItem entry in
                         popDDRcptRetn.ReceiptReturnItems)
                     {
                         // One lock is created per receipt item, keyed on POPOrder and the item's
                         // order ID; the order number, date, account and value are attached to
                         // each lock as field values.
                         var conLock = new ConcurrencyLockKey("POPOrder", entry.POPOrderReturnID.ToString());
                         ConcurrencyLock newLock = popDDRcptRetn.LockingCoordinator.CreateConcurrencyLock(conLock);

                         newLock.AddFieldValue(entry.OrderReturnNo);
                         newLock.AddFieldValue(entry.DocumentDate.ToShortDateString());
                         newLock.AddFieldValue(entry.AccountNumber);
                         newLock.AddFieldValue(entry.AccountName);
                         newLock.AddFieldValue(entry.DocumentValue.ToString());
                     }

                     // All registered locks are taken together. If any entry fails to lock, the
                     // exception below is thrown inside the try, logged, and handled by the error
                     // action like any other header failure.
                     popDDRcptRetn.LockingCoordinator.Lock();

                     if (popDDRcptRetn.LockingCoordinator.AllEntriesAreLocked)
                     {
                         if (!popDDRcptRetn.ReceiptReturnItems.IsEmpty)
                         {
                             // Move to Sage200OrderLines transaction and iterate over all.
                             if (_iterator.HasChild(SAGE200_POP_RCP_RTN_DIR_DEL_DTL) &&
                                 _iterator.MoveChild(SAGE200_POP_RCP_RTN_DIR_DEL_DTL))
                             {
                                 while (_iterator.Read())
                                 {
                                     // Each detail row is matched and updated in turn. With
                                     // Continue or Ignore, a failed row is logged and skipped, and
                                     // the remaining rows and the post still go ahead.
                                     if( selectBy == POPDirectDeliverySelectBy.SalesOrder  )
                                     {
                                         this.UpdateDetailEntryBySalesOrder(popDDRcptRetn, sopOrder, _iterator.Item());
                                     }
                                     else if ( selectBy == POPDirectDeliverySelectBy.PurchaseOrder )
                                     {
                                         this.UpdateDetailEntryByPurchaseOrder(popDDRcptRetn, popOrder, _iterator.Item());
                                     }

                                 }

                                 // Returns to the header level before posting, so the outer loop's
                                 // next Read advances to the next header.
                                 _iterator.MoveParent();
                             }

                             // Reached only after every detail row has been handled. An exception
                             // rethrown from a detail row jumps past this line to the catch, so
                             // that receipt is not posted.
                             popDDRcptRetn.Post();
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

                     // Audits the insert only after locking succeeded, whether or not Post ran.
                     _sage200ApiWrapper.AuditController.OnInsert(_transformId, transaction);

                     if (_tranHasDocumentNoFld)
                     {
                         // Written back after posting, so the generated GRN number travels with
                         // the header row.
                         transaction.SetFieldValue("AdjustmentGRNNo", popDDRcptRetn.AdjustmentGRNNo, true);
                     }
                 }
            }
            catch (Exception ex)
            {
                // Detail failures rethrown under Rollback arrive here, are logged a second time at
                // header level, and are then swallowed, because only Stop rethrows at this level.
                _sage200ApiWrapper.LogError(transaction, ex, Sage200Rsrc.POP_PO_RCP_DD_CONF_ERR);

                switch (_errAction)
                {
                    case eTransformErrorAction.Stop:
                        throw;

                    case eTransformErrorAction.Rollback:
                    case eTransformErrorAction.Continue:
                    case eTransformErrorAction.Ignore:
                    default:
                        break;
                }
            }
            finally
            {
                // Runs on success and on failure. It releases the locks, disposes the adjustment
                // and, if an exception left the iterator on a detail row, moves back to the
                // header. Example: a detail row fails under Rollback, so the exception skips the
                // MoveParent after the detail loop; the current row then carries
                // POPReceiptReturnItem, and this block moves up once.
                popDDRcptRetn.LockingCoordinator.Clear();

                popDDRcptRetn.Dispose();

                // Check to see if the current transaction is a child.
                // We do not want to move up if we are at the header of this record.
                if (_iterator.Item().TransactionId != SAGE200_POP_RCP_RTN_DIR_DEL_HDR)
                {
                    _iterator.MoveParent();
                }
            }
        }

        /// <summary>
        /// View builder that loads the receipt lines linked to this one sales order.
        /// </summary>
        public IPOPReceiptReturnViewBuilder SalesOrderCriteria(SOPOrder sopOrder)
        {
            return new POPLinkedSalesOrderReceiptReturnViewbuilder
            {
                SOPOrder = sopOrder
            };
        }

        public IPOPReceiptReturnViewBuilder PurchaseOrderCriteria(POPOrderReturn popOrder)
        {
            // To filter by a single order we need to have the 'OrderReturnFrom' and 'OrderReturnTo' 
            // set to the same value.
            return new POPOrderReturnReceiptReturnViewBuilder
            {
                OrderReturnFrom = popOrder,
                OrderReturnTo = popOrder
            };
        }

        #endregion SpecialistWorker POPPurchaseOrderConfirmLines

        #region SpecialistWorker Private Methods

        /// <summary>
        /// Finds the orders whose DocumentNo equals the header's SalesOrderNo. No match throws;
        /// when several match, the first one the collection yields is returned.
        /// </summary>
        private static SOPOrder RetrieveMatchingSalesOrder(Pelrobex.Data.Transform.Transaction transaction)
        {
            string refNumber = transaction.GetValue<string>(FIELD_HDR_SALES_ORDER);

            var orders = new SOPOrders();
            orders.Query.Filters.Add(new Filter("DocumentNo", refNumber));
            orders.Find();

            if (orders.Count == 0)
            {
                throw new Sage200ImportException(String.Format(Sage200Rsrc.POP_PUR_RCP_DIR_DEL_NO_SOP_ORDER, refNumber));
            }

            // Only get the first record from the View.
            return orders.First;
        }

        /// <summary>
        /// Same lookup for purchase orders. The filters are cleared first so that only the
        /// DocumentNo filter applies. An empty result throws a reference error naming
        /// PurchaseOrderNo and the value searched.
        /// </summary>
        private static POPOrderReturn RetrieveMatchingPurchaseOrder(Pelrobex.Data.Transform.Transaction transaction)
        {
            Filters selectFilters;

            var popOrders = new POPOrderReturns();
            string refNumber = transaction.GetValue<string>(FIELD_HDR_PURCHASE_ORDER);

            selectFilters = popOrders.Query.Filters;
            selectFilters.Clear();
            selectFilters.Add(new Filter("DocumentNo", refNumber));

            popOrders.Find();

           if (popOrders.Count == 0)
            {
                throw new Sage200ImportException(String.Format(Sage200Rsrc.GENERIC_FIELD_REFERENCE_ERROR, FIELD_HDR_PURCHASE_ORDER, refNumber));
            }

            // Only get the first record from the View.
            return popOrders.First;
        }

        /// <summary>
        /// The match-by flag is cached from the first detail row reached. On error, Stop or
        /// Rollback rethrow to CreateEntry, which then skips posting; Continue or Ignore log the
        /// row and let the next row proceed.
        /// </summary>
        private void UpdateDetailEntryBySalesOrder(
                POPReceiptReturnAdjustment receiptReturn,
                SOPOrder sopOrder,
                Pelrobex.Data.Transform.Transaction dtlTransaction)
        {
            if (!_cachedDetailFields)
            {
                CacheDetailFields(dtlTransaction);
            }

            POPReceiptReturnItem popLine = null;

            try
            {
                popLine = FindReceiptDetailLineBySalesOrder(sopOrder.Lines, receiptReturn.ReceiptReturnItems, dtlTransaction);

                // Registered for this line before its quantity is set, so this exception type
                // counts as an allowable warning for the line.
                Application.AllowableWarnings.Add(popLine, typeof(Sage.Accounting.Exceptions.Ex20655Exception));

                // Update Quantity
                _sage200ApiWrapper.SetField(popLine, "LineUnitQuantity", dtlTransaction);

                // Only traceable lines read the traceable child level under this detail row.
                if (popLine.TraceableType != TraceableTypeEnum.NotApplicable)
                {
                    ProcessTraceableDetail(popLine, dtlTransaction);
                }
            }
            catch (Exception ex)
            {
                _sage200ApiWrapper.LogError(dtlTransaction, ex, Sage200Rsrc.POP_PO_RCP_DD_CONF_LINE_ERR);

                switch (_errAction)
                {
                    case eTransformErrorAction.Stop:
                    case eTransformErrorAction.Rollback:
                        throw;

                    case eTransformErrorAction.Continue:
                    case eTransformErrorAction.Ignore:
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Same flow as the sales-order version, except that the line is found directly through the
        /// purchase order's own lines rather than through the sales lines.
        /// </summary>
        private void UpdateDetailEntryByPurchaseOrder(
                POPReceiptReturnAdjustment receiptReturn,
                POPOrderReturn popOrder,
                Pelrobex.Data.Transform.Transaction dtlTransaction)
        {
            if (!_cachedDetailFields)
            {
                CacheDetailFields(dtlTransaction);
            }

            POPReceiptReturnItem popLine = null;

            try
            {
                popLine = FindReceiptDetailLineByPurchaseOrder(popOrder.Lines, receiptReturn.ReceiptReturnItems, dtlTransaction);
                Application.AllowableWarnings.Add(popLine, typeof(Sage.Accounting.Exceptions.Ex20655Exception));

                // Update Quantity
                _sage200ApiWrapper.SetField(popLine, "LineUnitQuantity", dtlTransaction);

                if (popLine.TraceableType != TraceableTypeEnum.NotApplicable)
                {
                    ProcessTraceableDetail(popLine, dtlTransaction);
                }
            }
            catch (Exception ex)
            {
                _sage200ApiWrapper.LogError(dtlTransaction, ex, Sage200Rsrc.POP_PO_RCP_DD_CONF_LINE_ERR);

                switch (_errAction)
                {
                    case eTransformErrorAction.Stop:
                    case eTransformErrorAction.Rollback:
                        throw;

                    case eTransformErrorAction.Continue:
                    case eTransformErrorAction.Ignore:
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Either auto-generates serial numbers or adds one tracking entry per traceable child row,
        /// and then confirms. The auto-generate path returns before the child level is read and
        /// before Confirm runs; its finally block does not move the iterator, because the iterator
        /// never left the detail row.
        /// </summary>
        public void ProcessTraceableDetail(POPReceiptReturnItem popReceiptReturnItem, Pelrobex.Data.Transform.Transaction detailTransaction)
        {
            // Always we will receive the outstanding quantity of the line.
            popReceiptReturnItem.StockUnitQuantity = popReceiptReturnItem.StockUnitOutstandingQuantity;

            // The casts require the line's traceable adjustment to be a goods-in adjustment; the
            // warning registration applies to that adjustment object.
            TraceablePOPGoodsInAdjustment goodInsAdjustment = (TraceablePOPGoodsInAdjustment)popReceiptReturnItem.TraceableAdjustment;
            Application.AllowableWarnings.Add(goodInsAdjustment, typeof(Sage.Accounting.Exceptions.Ex20602Exception));

            TraceableAdjustmentItems traceableItems = (TraceableAdjustmentItems)popReceiptReturnItem.TraceableAdjustment.AdjustmentItems;

            TraceableTypeEnum traceableType = popReceiptReturnItem.TraceableType;

            bool isChildMovable = false;
            try
            {
                // Handle the Serial Tracked Items.
                if (traceableType == TraceableTypeEnum.Serial)
                {
                    bool genSerials = false;

                    object autoGenSerials = detailTransaction.GetValueNullReturn(FIELD_DTL_POP_AUTO_GEN_SERIALS);
                    // Boolean.TryParse accepts only true or false text, in any case, so a value
                    // such as 1 or Yes fails and falls through to reading child rows. Example:
                    // AutoGenerateSerials True, AutoGenerateSerialStart 1000 and LineUnitQuantity
                    // 5 lead to AutoGenerateNumbers(1000, 5).
                    if (autoGenSerials != null &&
                        Boolean.TryParse(autoGenSerials.ToString(), out genSerials)
                        && genSerials)
                    {
                        object genSerialStart = detailTransaction.GetValueNullReturn(FIELD_DTL_POP_AUTO_GEN_SERIAL_START);
                        // Stays 0 when the start field is missing or does not parse as a decimal.
                        decimal start = 0;

                        if (genSerialStart != null)
                        {
                            Decimal.TryParse(genSerialStart.ToString(), out start);
                        }

                        ((TraceableGoodsInAdjustment)goodInsAdjustment).AutoGenerateNumbers(start, popReceiptReturnItem.LineUnitQuantity);

                        return;
                        // The number of 'Stock Units' for the line will automatically
                        // be generated (create) the correct number of tracking entries.
                    }
                }

                // Can only get here if everything is OK and we need to process the Items normally.
                if (_iterator.HasChild(SAGE200_POP_RCP_RTN_DTL_DIR_DEL_TRACEABLE_ITEM) &&
                    _iterator.MoveChild(SAGE200_POP_RCP_RTN_DTL_DIR_DEL_TRACEABLE_ITEM))
                {
                    // Recorded so that the finally block moves back up only when the iterator
                    // actually entered the child level, including when AddTraceableItem rethrows.
                    isChildMovable = true;

                    while (_iterator.Read())
                    {
                        this.AddTraceableItem(traceableItems, traceableType, _iterator.Item());
                    }
                }

                goodInsAdjustment.Confirm();
            }
            finally
            {
                if (isChildMovable)
                {
                    _iterator.MoveParent();
                }
            }
        }

        /// <summary>
        /// Adds and selects one tracking entry. A batch entry takes its identification number,
        /// sell-by date and quantity from the row; any other type gets a quantity of 1. Stop or
        /// Rollback rethrow, which ends the child loop and skips Confirm; Continue or Ignore log
        /// the error and move on to the next row.
        /// </summary>
        private void AddTraceableItem(
                TraceableAdjustmentItems traceableItems,
                TraceableTypeEnum traceableType,
                Pelrobex.Data.Transform.Transaction traceableTransaction)
        {
            try
            {
                var newItem = (TraceableAdjustmentItem)traceableItems.AddNew();

                _sage200ApiWrapper.SetField(newItem, "IsSelected", true);
                _sage200ApiWrapper.SetField(newItem, "IdentificationNo", traceableTransaction);

                if (traceableType == TraceableTypeEnum.Batch)
                {
                    _sage200ApiWrapper.SetField(newItem, "SellByDate", traceableTransaction);
                    _sage200ApiWrapper.SetFieldDecimal(newItem, "Quantity", traceableTransaction, 5);
                }
                else
                {
                    // Set to 1, on the basis that we are a Serial.
                    _sage200ApiWrapper.SetFieldDecimal(newItem, "Quantity", Decimal.One, 5);
                }


                newItem.AddGoodsInItem();
            }
            catch (Exception ex)
            {
                _sage200ApiWrapper.LogError(traceableTransaction, ex, Sage200Rsrc.POP_PO_ORDER_LINE_ERR);

                switch (_errAction)
                {
                    case eTransformErrorAction.Stop:
                    case eTransformErrorAction.Rollback:
                        throw;

                    case eTransformErrorAction.Continue:
                    case eTransformErrorAction.Ignore:
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Resolves a detail row to a receipt item through the sales order: detail row to sales
        /// line, sales line to its linked purchase line, purchase line ID to the receipt item
        /// carrying that ID. Example: SOPOrderReturnLineID 1234 matches the sales line whose
        /// SOPOrderReturnLine prints as 1234, and that line's linked purchase line ID is then
        /// looked up among the populated receipt items.
        /// </summary>
        private POPReceiptReturnItem FindReceiptDetailLineBySalesOrder(
                SOPOrderReturnLines sopOrderReturnLines,
                POPReceiptReturnItems receiptReturnItems,
                Pelrobex.Data.Transform.Transaction detailTransaction)
        {
            // First look for the parent (sales order) line record.
            bool querySoLine =
                _tranHasMatchMethodFld && detailTransaction.IsFieldSet(GlobalResources.SAGE_200_FLD_DTL_MATCH_BY_FLD) ?
                detailTransaction.GetValue<int>(GlobalResources.SAGE_200_FLD_DTL_MATCH_BY_FLD) == (int)Sage200ItemsMatchBy.SalesOrderLineItems :
                true;

            string fieldToMatch = querySoLine ? FIELD_DTL_SOP_ORDER_RETURN_LINE_ID : FIELD_DTL_POP_STOCK_ITEM;

            string searchValue = String.Empty;

            if (detailTransaction.HasField(fieldToMatch) && detailTransaction.IsFieldSet(fieldToMatch))
            {
                searchValue = detailTransaction.GetValue<string>(fieldToMatch);
            }
            else
            {
                throw new Sage200ImportException(
                    String.Format(Sage200Rsrc.MATCH_FLD_NOT_SET, fieldToMatch));
            }

            POPOrderReturnLine popReturnLine = null;
            // The comparisons are exact string comparisons, so the ID text must equal the ID's
            // ToString form. For item codes, the first sales line with that code wins when several
            // share it.
            foreach (SOPOrderReturnLine entry in sopOrderReturnLines)
            {
                if (querySoLine)
                {
                    // Convert the Sales Order link to a string for comparison.
                    if (entry.SOPOrderReturnLine.ToString() != searchValue)
                    {
                        continue;
                    }

                    // We have a match, so set the 'popLine' so we can draw
                    // out the POReceiptReturnLine item from the SOP link.
                    popReturnLine = entry.POPOrderReturnLine;
                    break;
                }
                else if (entry.ItemCode == searchValue)
                {
                    popReturnLine = entry.POPOrderReturnLine;
                    break;
                }
            }

            // Make sure there is something to check...
            if (popReturnLine == null)
            {
                throw new Sage200ImportException(
                    String.Format(Sage200Rsrc.NO_MATCHING_LINE, fieldToMatch, searchValue));
            }

            // Now look for the child record.
            foreach (POPReceiptReturnItem entry in receiptReturnItems)
            {
                if (entry.POPOrderReturnLineID == popReturnLine.POPOrderReturnLine)
                {
                    return entry;
                }
            }

            throw new Sage200ImportException(
                String.Format(Sage200Rsrc.NO_MATCHING_LINE, fieldToMatch, searchValue));
        }

        /// <summary>
        /// Same resolution without the sales step: the detail row picks a purchase line directly.
        /// It matches by POPOrderReturnLineID, unless match-by is set to a value other than
        /// PurchaseOrderLineItems, in which case StockItem is compared with each line's item code.
        /// </summary>
        private POPReceiptReturnItem FindReceiptDetailLineByPurchaseOrder(
                POPOrderReturnLines popOrderReturnLines,
                POPReceiptReturnItems receiptReturnItems,
                Pelrobex.Data.Transform.Transaction detailTransaction)
        {
            // First look for the parent (purchase order) line record.
            bool queryPoLine =
                _tranHasMatchMethodFld && detailTransaction.IsFieldSet(GlobalResources.SAGE_200_FLD_DTL_MATCH_BY_FLD) ?
                detailTransaction.GetValue<int>(GlobalResources.SAGE_200_FLD_DTL_MATCH_BY_FLD) == (int)Sage200ItemsMatchBy.PurchaseOrderLineItems :
                true;

            string fieldToMatch = queryPoLine ? FIELD_DTL_POP_ORDER_RETURN_LINE_ID : FIELD_DTL_POP_STOCK_ITEM;

            string searchValue = String.Empty;

            if (detailTransaction.HasField(fieldToMatch) && detailTransaction.IsFieldSet(fieldToMatch))
            {
                searchValue = detailTransaction.GetValue<string>(fieldToMatch);
            }
            else
            {
                throw new Sage200ImportException(
                    String.Format(Sage200Rsrc.MATCH_FLD_NOT_SET, fieldToMatch));
            }

            POPOrderReturnLine popReturnLine = null;
            foreach (POPOrderReturnLine entry in popOrderReturnLines)
            {
                if (queryPoLine)
                {
                    // Convert the Purchase Order link to a string for comparison.
                    if (entry.POPOrderReturnLine.ToString() != searchValue)
                    {
                        continue;
                    }

                    popReturnLine = entry;
                    break;
                }
                else if (entry.ItemCode == searchValue)
                {
                    popReturnLine = entry;
                    break;
                }
            }

            // Make sure there is something to check...
            if (popReturnLine == null)
            {
                throw new Sage200ImportException(
                    String.Format(Sage200Rsrc.NO_MATCHING_LINE, fieldToMatch, searchValue));
            }

            // Now look for the child record.
            foreach (POPReceiptReturnItem entry in receiptReturnItems)
            {
                if (entry.POPOrderReturnLineID == popReturnLine.POPOrderReturnLine)
                {
                    return entry;
                }
            }

            throw new Sage200ImportException(
                String.Format(Sage200Rsrc.NO_MATCHING_LINE, fieldToMatch, searchValue));
        }
        
        /// <summary>
        /// Called once, from the first header and before its ID is validated. Of what it sets, only
        /// the AdjustmentGRNNo flag is read later in this class; the ledger and warehouses objects
        /// are released in Dispose(true).
        /// </summary>
        private void CacheTransactionFields(Pelrobex.Data.Transform.Transaction transaction)
        {
            _popLedger = POPLedger.CreateNew();
            _tranHasDocumentNoFld = transaction.HasField("AdjustmentGRNNo");
            _warehouses = new Warehouses();
            _suppliers = SuppliersFactory.Factory.CreateNew();
        }

        /// <summary>
        /// Checks a single detail row for the match-by field and marks the check as done. Later
        /// rows reuse the result, so a field present only on later rows is never detected.
        /// </summary>
        private void CacheDetailFields(Pelrobex.Data.Transform.Transaction transaction)
        {
            _tranHasMatchMethodFld = transaction.HasField(GlobalResources.SAGE_200_FLD_DTL_MATCH_BY_FLD);

            _cachedDetailFields = true;
        }

        /// <summary>
        /// Null-checked dispose helper used by Dispose(true).
        /// </summary>
        private void DisposeObj(IDisposable obj)
        {
            if (obj != null)
            {
                obj.Dispose();
                obj = null;
            }
        }

        #endregion SpecialistWorker Private Methods

        #region IDisposable Members

        /// <summary>
        /// The finalizer passes false, which releases nothing.
        /// </summary>
        ~POPPurchaseReceiptConfirmDirectDelivery()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposing also disposes the wrapper handed to Initialise, not only the objects this
        /// class created.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                DisposeObj(_popLedger);
                DisposeObj(_warehouses);
                DisposeObj(_sage200ApiWrapper);
            }
        }

        #endregion
    }
}
