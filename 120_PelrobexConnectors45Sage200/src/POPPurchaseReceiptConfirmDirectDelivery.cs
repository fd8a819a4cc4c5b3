/*
 * Imports direct-delivery purchase receipt adjustments into Sage 200, with each header record
 * linked to a sales order by its number. CreateTransactions checks the first record's type. Then,
 * for each header, CreateEntry finds the sales order, fills a POPDirectDeliveryReceiptAdjustment
 * from that order's linked receipt items, locks the purchase orders involved, applies quantities
 * from child detail rows and their traceable rows, and posts. Every method shares one
 * TransactionIterator, moving into child levels and back, so each step must return the cursor to
 * the level its caller expects. Initialise must run first; its error action decides at each level
 * whether a failure is rethrown.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using Pelrobex.Data.Transform;
using Pelrobex.Resources;
using Sage.Accounting.Common;
using Sage.Accounting.Exceptions.Common;
using Sage.Accounting.Exceptions.Financials;
using Sage.Accounting.POP;
using Sage.Accounting.POP.Reports;
using Sage.Accounting.Reporting;
using Sage.Accounting.SOP;
using Sage.Accounting.Stock;
using Sage.Common.Collections.Generic;
using Sage.Manufacturing.BusinessObjects;
using Sage.ObjectStore;
using Sage.Accounting.PurchaseLedger;


namespace Pelrobex.Connectors45.Sage200
{
    /// <summary>
    /// Imports only and never posts separately, since Post throws and posting happens inside
    /// CreateEntry for each header.
    /// </summary>
    internal class POPPurchaseReceiptConfirmDirectDelivery : ISage200Import, IDisposable
    {
        /// <summary>
        /// Transaction ids of the three levels the iterator walks: header, detail line, and
        /// traceable row under a detail line.
        /// </summary>
        private const string SAGE200_POP_RCP_RTN_DIR_DEL_HDR = "POPDirectDeliveryReceiptAdjustment";
        private const string SAGE200_POP_RCP_RTN_DIR_DEL_DTL = "POPReceiptReturnItem";
        private const string SAGE200_POP_RCP_RTN_DTL_DIR_DEL_TRACEABLE_ITEM = "TraceableAdjustmentItem";

        private const string FIELD_HDR_SALES_ORDER = "SalesOrderNo";
        private const string FIELD_HDR_LATEST_DEL_DATE = "LatestDeliveryDate";

        private const string FIELD_DTL_SOP_ORDER_RETURN_LINE_ID = "SOPOrderReturnLineID";

        private const string FIELD_DTL_POP_STOCK_ITEM = "StockItem";
        private const string FIELD_DTL_POP_AUTO_GEN_SERIALS = "AutoGenerateSerials";
        private const string FIELD_DTL_POP_AUTO_GEN_SERIAL_START = "AutoGenerateSerialStart";

        private Sage.Accounting.Application _application;
        /// <summary>
        /// Set after the first detail row is seen, so the match-method field is probed only once
        /// per instance and later rows are assumed to share that shape.
        /// </summary>
        private bool _cachedDetailFields;
        private eTransformErrorAction _errAction;
        private TransactionIterator _iterator;
        private POPLedger _popLedger;
        private Sage200APIWrapper _sageWrap;
        private Suppliers _suppliers;
        /// <summary>
        /// Decides whether the posted adjustment GRN number is written back onto each header
        /// record.
        /// </summary>
        private bool _tranHasDocumentNoFld;
        /// <summary>
        /// When false, detail lines are always matched by sales order line id.
        /// </summary>
        private bool _tranHasMatchMethodFld;
        private string _transformId;
        private Warehouses _warehouses;

        #region ISage200Import Members

        /// <summary>
        /// Must be called before CreateTransactions, which relies on every field stored here.
        /// </summary>
        void ISage200Import.Initialise(string transformId,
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

        bool ISage200Import.IsPrintJob { get { return false; } }

        void ISage200Import.CreateTransactions()
        {
            var transactionId = string.Empty;

            // An empty iterator skips the type check, and the read loop below then does nothing.
            if (!_iterator.EOF)
            {
                _iterator.MoveFirst();
                var tx = _iterator.Item();

                transactionId = tx.TransactionId;

                // Ledger, warehouse and supplier objects and the GRN write-back flag are set up
                // once from the first header and reused for every later header.
                CacheTransactionFields(tx);

                // A first record of any other type rejects the whole run before any header is
                // processed.
                if (transactionId != SAGE200_POP_RCP_RTN_DIR_DEL_HDR)
                {
                    throw new Exception(string.Format(Sage200Rsrc.INVALID_ENTRY_TRAN_ID,
                                                      transactionId,
                                                      SAGE200_POP_RCP_RTN_DIR_DEL_HDR));
                }
            }

            var iteratorCount = 0;

            while (_iterator.Read())
            {
                var headerTransaction = _iterator.Item();
                _sageWrap.AuditController.OnProcess(_transformId, headerTransaction);

                CreateEntry(headerTransaction);
                iteratorCount++;
                // The running count is passed by reference after each header is processed.
                MemoryManager.UpdateReleaseMemory(ref iteratorCount);
            }
        }

        void ISage200Import.Post()
        {
            throw new NotSupportedException();
        }

        #endregion

        //Transaction Specific Methods

        #region Create Transactions

        private void CreateEntry(Transaction transaction)
        {
            // Created outside the try block so that the finally block can always clear its locks
            // and dispose it, whether the entry posted or failed.
            var receiptReturn = new POPDirectDeliveryReceiptAdjustment();

            try
            {
                var sopOrder = RetrieveMatchingSalesOrder(transaction);

                // Fixed values set the confirm and goods-received flags, while the date, supplier
                // GRN number and latest delivery date are handed the source transaction.
                _sageWrap.SetField(receiptReturn, "DoConfirmOnReceipt", false);
                _sageWrap.SetField(receiptReturn, "AdjustmentDate", transaction);
                _sageWrap.SetField(receiptReturn, "DoGoodsReceived", true);
                _sageWrap.SetField(receiptReturn, "SupplierGRNNo", transaction);
                _sageWrap.SetField(receiptReturn, FIELD_HDR_LATEST_DEL_DATE, transaction);

                var searchCriteria = SalesOrderCriteria(sopOrder, transaction);


                // Loads the receipt items linked to the sales order; if none are found, nothing is
                // locked or posted and no audit or GRN write-back happens.
                receiptReturn.PopulateReceiptReturns(searchCriteria);

                if (!receiptReturn.ReceiptReturnItems.IsEmpty)
                {
                    foreach (POPReceiptReturnItem popReceiptReturnItem in receiptReturn.ReceiptReturnItems)
                    {
                        // Each receipt item adds a lock keyed on its purchase order id, with order
                        // number, date, account and value attached as the locked field values.
                        var key = new ConcurrencyLockKey("POPOrder",
                                                         popReceiptReturnItem.POPOrderReturnID.ToString());
                        var cLock = receiptReturn.LockingCoordinator.CreateConcurrencyLock(key);

                        cLock.AddFieldValue(popReceiptReturnItem.OrderReturnNo);
                        cLock.AddFieldValue(popReceiptReturnItem.DocumentDate.ToShortDateString());
                        cLock.AddFieldValue(popReceiptReturnItem.AccountNumber);
                        cLock.AddFieldValue(popReceiptReturnItem.AccountName);
                        cLock.AddFieldValue(popReceiptReturnItem.DocumentValue.ToString());
                    }

                    receiptReturn.LockingCoordinator.Lock();

                    // If any order could not be locked, the throw below is caught by this method's
                    // own catch, so the header is logged and handled by the error action like any
                    // other failure.
                    if (receiptReturn.LockingCoordinator.AllEntriesAreLocked)
                    {
                        if (!receiptReturn.ReceiptReturnItems.IsEmpty)
                        {
                            if (_iterator.HasChild(SAGE200_POP_RCP_RTN_DIR_DEL_DTL))
                            {
                                if (_iterator.MoveChild(SAGE200_POP_RCP_RTN_DIR_DEL_DTL))
                                {
                                    while (_iterator.Read())
                                        UpdateDetailEntry(receiptReturn,
                                                          sopOrder,
                                                          _iterator.Item());

                                    // Returns to header level so the outer read loop in
                                    // CreateTransactions continues with the next header.
                                    _iterator.MoveParent();
                                }
                            }
                            // Posting happens only after every detail row has been applied; an
                            // exception rethrown from a detail line skips this call, so the header
                            // is not posted.
                            receiptReturn.Post();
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

                    _sageWrap.AuditController.OnInsert(_transformId, transaction);

                    if (_tranHasDocumentNoFld)
                    {
                        // Only the GRN number is copied back onto the header record, and only when
                        // the record type defines that field.
                        transaction.SetFieldValue("AdjustmentGRNNo",
                                                  receiptReturn.AdjustmentGRNNo,
                                                  true);
                    }
                }
            }

            catch (Exception ex)
            {
                _sageWrap.LogError(transaction, ex, Sage200Rsrc.POP_PO_RCP_DD_CONF_ERR);

                // Continue and Skip both swallow the failure here, so the run moves on to the next
                // header; only Abort stops the import.
                switch (_errAction)
                {
                    case eTransformErrorAction.Abort:
                        throw;
                    case eTransformErrorAction.Continue:
                        break;
                    case eTransformErrorAction.Skip:
                        break;
                }
            }

            finally
            {
                receiptReturn.LockingCoordinator.Clear();
                receiptReturn.Dispose();

                // If a detail or traceable failure broke out of the child loop, the cursor is
                // still below header level; moving to the parent puts it back for the next header
                // read.
                if (_iterator.Item().TransactionId != SAGE200_POP_RCP_RTN_DIR_DEL_HDR)
                    _iterator.MoveParent();
            }
        }

        /// <summary>
        /// Builds the view used to populate receipt items, restricted to purchase lines linked to
        /// the given sales order; the transaction argument is not read.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        public IPOPReceiptReturnViewBuilder SalesOrderCriteria(SOPOrder sopOrder, Transaction transaction)
        {
            var criteria = new POPLinkedSalesOrderReceiptReturnViewbuilder
                {
                    SOPOrder = sopOrder
                };

            return criteria;
        }

        /// <summary>
        /// Finds the sales order whose document number equals the header's SalesOrderNo; if none
        /// exists it throws, and if several exist it takes the first.
        /// </summary>
        private static SOPOrder RetrieveMatchingSalesOrder(Transaction transaction)
        {
            var salesOrderNo = transaction.GetValue<string>(FIELD_HDR_SALES_ORDER);
            var searchString = new SOPOrders();
            searchString.Query.Filters.Add(new Filter("DocumentNo",
                                                      salesOrderNo));

            searchString.Find();

            if (searchString.Count == 0)
            {
                throw new Sage200ImportException(string.Format(Sage200Rsrc.POP_PUR_RCP_DIR_DEL_NO_SOP_ORDER,
                                                               salesOrderNo));
            }

            return searchString.First;
        }

        /// <summary>
        /// Finds the receipt item for one detail row, sets its line quantity, and for traceable
        /// stock fills in traceable data. Skip logs the bad line and keeps processing later lines,
        /// so the header still posts. Continue and Abort rethrow, so the whole header is abandoned.
        /// </summary>
        private void UpdateDetailEntry(POPReceiptReturnAdjustment receiptReturn,
                                       SOPOrder sopOrder,
                                       Transaction dtlTransaction)
        {

            if (!_cachedDetailFields)
                CacheDetailFields(dtlTransaction);

            POPReceiptReturnItem popReceiptReturnItem = null;

            try
            {
                popReceiptReturnItem = FindReceiptDetailLine(sopOrder.Lines,
                                                             receiptReturn.ReceiptReturnItems,
                                                             dtlTransaction);
                // Ex20655Exception is registered as an allowable warning for this item before its
                // quantity is set.
                Sage.Accounting.Application.AllowableWarnings.Add(popReceiptReturnItem,
                                                                  typeof(Sage.Accounting.Exceptions.Ex20655Exception));
                _sageWrap.SetField(popReceiptReturnItem, "LineUnitQuantity", dtlTransaction);
                
                if (popReceiptReturnItem.TraceableType != TraceableTypeEnum.NonTraceable)
                {
                    ProcessTraceableDetail(popReceiptReturnItem, dtlTransaction);
                }
            }
            catch (Exception ex)
            {
                _sageWrap.LogError(dtlTransaction, ex, Sage200Rsrc.POP_PO_RCP_DD_CONF_LINE_ERR);

                switch (_errAction)
                {
                    case eTransformErrorAction.Skip:
                        break;

                    case eTransformErrorAction.Abort:
                    case eTransformErrorAction.Continue:
                        throw;
                }
            }

        }

        #endregion //End Create Transactions

        /// <summary>
        /// Sets the stock quantity to the full outstanding amount, then either auto-generates
        /// serial numbers or adds one traceable item per child row before confirming.
        /// </summary>
        public void ProcessTraceableDetail(POPReceiptReturnItem popReceiptReturnItem,
                                           Transaction detailTransaction)
        {
            //Then we need to add the traceable items on to it...
            popReceiptReturnItem.StockUnitQuantity = popReceiptReturnItem.StockUnitOutstandingQuantity;

            // Ex20602Exception is registered as an allowable warning on the adjustment, which is
            // also where serial numbers are generated and confirmed.
            var adjustment = (TraceablePOPGoodsInAdjustment)popReceiptReturnItem.TraceableAdjustment;
            Sage.Accounting.Application.AllowableWarnings.Add(adjustment,
                                                              typeof(Sage.Accounting.Exceptions.Ex20602Exception));
            var traceableItems = (TraceableAdjustmentItems)popReceiptReturnItem.TraceableAdjustment.AdjustmentItems;
            var traceableType = popReceiptReturnItem.TraceableType;
            bool hasChildrenRows = false;
            try
            {
                //we only need to do this if the following criteria is met:
                if (traceableType == TraceableTypeEnum.SerialTFFE)
                {
                    var serialsAutoGen = false;
                    // Auto generation runs only when AutoGenerateSerials is present and parses as
                    // true; any other value falls through to reading child rows.
                    var serialAutoGenValue = detailTransaction.GetValueNullReturn(FIELD_DTL_POP_AUTO_GEN_SERIALS);

                    if (serialAutoGenValue != null &&
                        bool.TryParse(serialAutoGenValue.ToString(), out serialsAutoGen) &&
                        serialsAutoGen)
                    {
                        var startingNoAsDecimal = detailTransaction.GetValueNullReturn(FIELD_DTL_POP_AUTO_GEN_SERIAL_START);
                        // A missing or unparsable start number leaves the start at 0; for example,
                        // a start of 1000 with a line quantity of 3 asks for three numbers from
                        // 1000.
                        Decimal docSerialStart = 0;
                        if (startingNoAsDecimal != null)
                            Decimal.TryParse(startingNoAsDecimal.ToString(),
                                             out docSerialStart);


                        adjustment.AutoGenerateNumbers(docSerialStart, popReceiptReturnItem.LineUnitQuantity);


                        // Returns without reading child rows or calling Confirm, and
                        // hasChildrenRows is still false, so the finally block leaves the cursor
                        // where it is.
                        return;
                    }
                }


                if (_iterator.HasChild(SAGE200_POP_RCP_RTN_DTL_DIR_DEL_TRACEABLE_ITEM))
                {
                    if (_iterator.MoveChild(SAGE200_POP_RCP_RTN_DTL_DIR_DEL_TRACEABLE_ITEM))
                    {
                        // Marked only after MoveChild succeeds, so the finally block steps back up
                        // exactly once and only when the cursor actually went down.
                        hasChildrenRows = true;
                        while (_iterator.Read())
                        {
                            AddTraceableItem(traceableItems,
                                             traceableType,
                                             _iterator.Item());
                        }
                    }
                }

                adjustment.Confirm();
            }

            finally
            {
                if (hasChildrenRows)
                {
                    _iterator.MoveParent();
                }
            }
        }

        /// <summary>
        /// Adds one selected goods-in item per traceable row. Batch rows take their sell-by date
        /// and quantity from the row; all other types use a quantity of one per identification
        /// number. The error actions behave as in UpdateDetailEntry.
        /// </summary>
        private void AddTraceableItem(TraceableAdjustmentItems traceableItems,
                                      TraceableTypeEnum traceableType,
                                      Transaction traceableTransaction)
        {
            try
            {
                var traceableItem = (TraceableAdjustmentItem)traceableItems.AddNew();

                _sageWrap.SetField(traceableItem, "IsSelected", true);
                _sageWrap.SetField(traceableItem, "IdentificationNo", traceableTransaction);

                if (traceableType == TraceableTypeEnum.Batch)
                {
                    _sageWrap.SetField(traceableItem, "SellByDate", traceableTransaction);
                    // Both quantity branches pass the same last argument of 5 to SetFieldDecimal.
                    _sageWrap.SetFieldDecimal(traceableItem, "Quantity", traceableTransaction,5);
                }
                else
                {
                    _sageWrap.SetFieldDecimal(traceableItem,"Quantity", Decimal.One, 5);
                }

                traceableItem.AddGoodsInItem();
            }
            catch (Exception ex)
            {
                _sageWrap.LogError(traceableTransaction, ex, Sage200Rsrc.POP_PO_ORDER_LINE_ERR);

                switch (_errAction)
                {
                    case eTransformErrorAction.Skip:
                        break;

                    case eTransformErrorAction.Abort:
                    case eTransformErrorAction.Continue:
                        throw;
                }
            }
        }

        private POPReceiptReturnItem FindReceiptDetailLine(SOPOrderReturnLines sopOrderReturnLines,
                                                           POPReceiptReturnItems receiptReturnItems,
                                                           Transaction dtlTransaction)
        {
            // Matching is by sales order line id when the transaction type has no match-by field,
            // when that field is unset, or when it is 0; any other value matches by stock item
            // code.
            var useNominalCode = !_tranHasMatchMethodFld || !dtlTransaction.IsFieldSet(GlobalResources.SAGE_200_FLD_DTL_MATCH_BY_FLD) ||
                                 dtlTransaction.GetValue<int>(GlobalResources.SAGE_200_FLD_DTL_MATCH_BY_FLD) == 0;

            var lineFieldToMatch = useNominalCode ? FIELD_DTL_SOP_ORDER_RETURN_LINE_ID : FIELD_DTL_POP_STOCK_ITEM;

            var lineNoToFind = String.Empty;

            // The chosen match field must exist and be set, otherwise the line fails before any
            // search.
            if (dtlTransaction.HasField(lineFieldToMatch) && dtlTransaction.IsFieldSet(lineFieldToMatch))
                lineNoToFind = dtlTransaction.GetValue<String>(lineFieldToMatch);
            else
            {
                throw new Sage200ImportException(string.Format(Sage200Rsrc.MATCH_FLD_NOT_SET,
                                                      lineFieldToMatch));
            }

            POPOrderReturnLine sopLine = null;

            // The loop does not stop at a hit, so if several sales lines share the value (possible
            // with item codes) the last one wins.
            foreach (SOPOrderReturnLine soLine in sopOrderReturnLines)
            {
                if (useNominalCode)
                {
                    // The numeric line id is compared as text, so a row value of "1234" matches a
                    // line id of 1234 only if formatting gives exactly that string.
                    if (soLine.SOPOrderReturnLine.ToString() == lineNoToFind)
                    {
                        sopLine = soLine.POPOrderReturnLine;
                    }
                }
                else
                {
                    if (soLine.ItemCode == lineNoToFind)
                    {
                        sopLine = soLine.POPOrderReturnLine;
                    }
                }
            }

            if (sopLine == null)
                throw new Sage200ImportException(string.Format(Sage200Rsrc.NO_MATCHING_LINE,
                                                               lineFieldToMatch,
                                                               lineNoToFind));

            // The sales line is used only to reach its linked purchase order line; the receipt
            // item returned is the one built for that purchase line.
            foreach (POPReceiptReturnItem popReceiptReturnLineItem in receiptReturnItems)
            {
                if (popReceiptReturnLineItem.POPOrderReturnLineID == sopLine.POPOrderReturnLine)
                    return popReceiptReturnLineItem;
            }
            throw new Sage200ImportException(string.Format(Sage200Rsrc.NO_MATCHING_LINE,
                                                           lineFieldToMatch,
                                                           lineNoToFind));
        }

        /// <summary>
        /// Called once, from the first header, and the objects created here are reused for the
        /// whole run.
        /// </summary>
        private void CacheTransactionFields(Transaction transaction)
        {
            _popLedger = POPLedger.CreateNew();
            _tranHasDocumentNoFld = transaction.HasField("AdjustmentGRNNo");

            _warehouses = new Warehouses();
            _suppliers = SuppliersFactory.Factory.CreateNew();
        }

        private void CacheDetailFields(Transaction transaction)
        {
            _tranHasMatchMethodFld = transaction.HasField(GlobalResources.SAGE_200_FLD_DTL_MATCH_BY_FLD);

            _cachedDetailFields = true;
        }

        #region IDisposable Members

        //A disposable implementation and destructor.
        //Destructor only cleans up non-disposable objects.

        private void DisposeObj(IDisposable obj)
        {
            // Null fields are skipped, so disposing before CacheTransactionFields has run does not
            // fail.
            if (obj != null)
            {
                obj.Dispose();
                obj = null;
            }
        }

        /// <summary>
        /// Dispose(false) releases nothing, since only the disposing branch frees objects.
        /// </summary>
        ~POPPurchaseReceiptConfirmDirectDelivery()
        {
            // Do not re-create Dispose clean-up code here.
            // Calling Dispose(false) is optimal for readability and maintainability.
            Dispose(false);
        }

        public void Dispose()
        {
            // Since Dispose(bool disposing) takes a boolean
            // and this method is called by the public parameterless Dispose()
            // method, the boolean called must be true.
            Dispose(true);

            // Do not re-create Dispose clean-up code here.
            // Calling Dispose(true) is optimal for readability and maintainability.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Also disposes the wrapper handed in through Initialise, so the wrapper is disposed
        /// together with this object.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Release resources tagged as disposable.

                DisposeObj(_popLedger);
                DisposeObj(_warehouses);
                DisposeObj(_sageWrap);
            }
        }

        #endregion
    }
}
