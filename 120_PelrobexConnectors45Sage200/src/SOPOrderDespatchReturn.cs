/*
 * Posts Sage 200 sales-order despatch and receipt adjustments built from header records, with
 * optional detail and traceable-item child records below each header. For each header, CreateEntry
 * selects documents by order/return number or by customer and fills the candidate items. It
 * concurrency-locks each owning order and, when detail records exist, zeroes every quantity before
 * applying the quantities those records give. It then posts and writes the resulting despatch
 * number back to the transaction. Detail records are matched to lines by order-line key or by
 * stock item code. Traceable lines are either auto-selected or picked by identification number.
 * The iterator is shared across the three levels, so each successful MoveChild is paired with a
 * MoveParent. Field-presence flags are cached from the first header and the first detail record.
 */
using System;
using System.Collections.Generic;
using Pelrobex.Data.Transform;
using Pelrobex.Log;
using Pelrobex.Resources;
using Sage.Accounting.Common;
using Sage.Accounting.Exceptions;
using Sage.Accounting.Purchases;
using Sage.Accounting.SalesLedger;
using Sage.Accounting.Services;
using Sage.Accounting.SOP;
using Sage.Accounting.Stock;
using Sage.ObjectStore;
using System.Diagnostics;

namespace Pelrobex.Connectors45.Sage200
{
    class SOPOrderDespatchReturn : ISage200Import, IDisposable
    {
        /// <summary>
        /// Transaction ids for the three record levels: header, detail and traceable item.
        /// </summary>
        private const string SAGE200_SOP_DSP_RCP_HDR = "SOPDespatchReceiptAdjustment";
        private const string SAGE200_SOP_DSP_RCP_DTL = "SOPDespatchReceiptItem";

        private const string SAGE200_SOP_DSP_RCP_DTL_TRACEABLE_ITEM = "TraceableAdjustmentItem";

        // sop despatch return detail fields
        private const string FIELD_DTL_SOP_STOCK_ITEM = "StockItem";
        // SOP Auto Select stuff
        private const string FIELD_DTL_SOP_AUTO_SEL_SERIALS = "AutoSelectSerials";
        private const string FIELD_DTL_SOP_AUTO_SEL_SERIAL_START = "AutoSelectSerialStart";

        // fields in SOP details to determine matching details method
        private const string FIELD_DTL_LINE_MATCH_METHOD = "LineMatchMethod";

        // sop despatch return header field
        private const string FIELD_HDR_DESPATCH_RECEIPT_NO = "DespatchReceiptNumber";
        private const string FIELD_HDR_DESPATCH_DATE = "DespatchReceiptDate";
        private const string FIELD_HDR_ORDER_RETURN_NO = "OrderReturnNo";
        private const string FIELD_HDR_CUSTOMER = "Customer";

        private Sage.Accounting.Application _application;
        /// <summary>
        /// Set once the first detail record has been inspected, so CacheDetailFields runs only once
        /// for the whole import.
        /// </summary>
        private bool _cachedDetailFields;
        /// <summary>
        /// Lookup collections created in CacheTransactionFields. They resolve the Customer
        /// reference and the warehouse name through SetFieldForeignKeyObject.
        /// </summary>
        private Sage.Accounting.SalesLedger.Customers _customers;
        private eTransformErrorAction _errAction;
        private TransactionIterator _iterator;
        private Sage200APIWrapper _sageWrap;
        private bool _tranHasCustomerFld;
        private bool _tranHasDespatchReceiptNoFld;
        /// <summary>
        /// Mirrors the presence of the "SingleWarehouse" field in the header layout.
        /// </summary>
        private bool _tranHasWarehouseFld;
        private bool _tranHasDetailBinFld;
        private bool _tranHasDetailWarehouseFld;
        private bool _tranHasMatchMethodFld;
        private bool _tranHasOrderReturnNoField;
        private string _transformId;
        private Sage.Accounting.Stock.Warehouses _warehouses;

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
        /// The first record must be a despatch/receipt header. Its layout fixes the header flags
        /// for every later record.
        /// </summary>
        void ISage200Import.CreateTransactions()
        {
            string sopOrderReturnDbk = string.Empty;

            if (!_iterator.EOF)
            {
                _iterator.MoveFirst();
                Transaction transaction = _iterator.Item();
                sopOrderReturnDbk = transaction.TransactionId;

                CacheTransactionFields(transaction);

                if (sopOrderReturnDbk != SAGE200_SOP_DSP_RCP_HDR)
                {
                    throw new Exception(string.Format(Sage200Rsrc.INVALID_ENTRY_TRAN_ID,
                        sopOrderReturnDbk, SAGE200_SOP_DSP_RCP_HDR));
                }
            }

            int count = 0;

            while (_iterator.Read())
            {
                Transaction transaction = _iterator.Item();

                _sageWrap.AuditController.OnProcess(_transformId, transaction);
                CreateEntry(transaction);
                count++;
                MemoryManager.UpdateReleaseMemory(ref count);
            }
        }

        void ISage200Import.Post()
        {
            throw new NotImplementedException();
        }

        private void CreateEntry(Transaction transaction)
        {
            string sopOrderItemsDbk = string.Empty;
            // Created outside the try so the finally block can clear its locks and dispose it on
            // every path.
            SOPDespatchReceiptAdjustment despatchReceipt = new SOPDespatchReceiptAdjustment();

            try
            {
                string orderReturnNo = string.Empty;

                // An order/return number takes precedence over a customer. Setting From and To to
                // the same number narrows the selection to that one document. Without either
                // field, the record fails.
                if (_tranHasOrderReturnNoField &&
                    transaction.IsFieldSet(FIELD_HDR_ORDER_RETURN_NO))
                {
                    orderReturnNo = transaction.GetValue<string>(FIELD_HDR_ORDER_RETURN_NO);

                    _sageWrap.SetField(despatchReceipt, "OrderReturnNoFrom", orderReturnNo);
                    _sageWrap.SetField(despatchReceipt, "OrderReturnNoTo", orderReturnNo);
                }
                else if (_tranHasCustomerFld && transaction.IsFieldSet(FIELD_HDR_CUSTOMER))
                {
                    // The customer is resolved by its Reference in _customers. From here on,
                    // orderReturnNo holds the customer's name for use in messages.
                    _sageWrap.SetFieldForeignKeyObject(transaction, FIELD_HDR_CUSTOMER, "SingleCustomer",
                        despatchReceipt, _customers, string.Empty, "Reference", true);

                    orderReturnNo = despatchReceipt.SingleCustomer.Name;
                }
                else
                {
                    throw new Sage200ImportException(Sage200Rsrc.SOP_DESPATCH_NO_SELECT_CRITERIA);
                }

                _sageWrap.SetField(despatchReceipt, "DoConfirmationOnly", false);
                _sageWrap.SetField(despatchReceipt, FIELD_HDR_DESPATCH_DATE, transaction);
                _sageWrap.SetField(despatchReceipt, "DoDespatches", transaction);

                // Only the layout is checked here, not whether this record sets the field.
                if (_tranHasWarehouseFld)
                {
                    _sageWrap.SetFieldForeignKeyObject(transaction, "SingleWarehouse", despatchReceipt,
                        _warehouses, "Name", false);
                }

                // Fills DespatchReceiptItems from the selection criteria set above. Everything
                // that follows works on that list.
                despatchReceipt.PopulateDespatchReceipts();

                if (!despatchReceipt.DespatchReceiptItems.IsEmpty)
                {
                    // One lock per item, keyed by its owning order's db key, with the item's
                    // displayed values added to the lock. Once the loop ends, sopOrderItemsDbk
                    // holds the last item's key, and GetDespatchNumber relies on it.
                    foreach (SOPDespatchReceiptItem newReceiptItem in despatchReceipt.DespatchReceiptItems)
                    {
                        sopOrderItemsDbk = newReceiptItem.SOPOrderReturnDbKey.ToString();
                        var key = new ConcurrencyLockKey("SOPOrder", sopOrderItemsDbk);
                        var newLock = despatchReceipt.LockingCoordinator.CreateConcurrencyLock(key);
                        newLock.AddFieldValue(newReceiptItem.OrderReturnNo);
                        newLock.AddFieldValue(newReceiptItem.DocumentDate.ToShortDateString());
                        newLock.AddFieldValue(newReceiptItem.CustomerReference);
                        newLock.AddFieldValue(newReceiptItem.CustomerName);
                        newLock.AddFieldValue(newReceiptItem.DocumentValue.ToString());
                    }

                    // If any single lock fails, AllEntriesAreLocked is false and the record fails
                    // before anything is posted.
                    despatchReceipt.LockingCoordinator.Lock();

                    if (despatchReceipt.LockingCoordinator.AllEntriesAreLocked)
                    {
                        if (!despatchReceipt.DespatchReceiptItems.IsEmpty)
                        {
                            // When detail records exist, every quantity is first set to zero, so
                            // only lines named by a detail record are despatched. Without them,
                            // the quantities left by PopulateDespatchReceipts are posted.
                            if (_iterator.HasChild(SAGE200_SOP_DSP_RCP_DTL))
                            {
                                ZeroDespatchQuantities(despatchReceipt.DespatchReceiptItems);

                                if (_iterator.MoveChild(SAGE200_SOP_DSP_RCP_DTL))
                                {
                                    while (_iterator.Read())
                                    {
                                        UpdateDetailEntry(despatchReceipt, _iterator.Item());
                                    }

                                    // Returns from detail level to the header before posting.
                                    _iterator.MoveParent();
                                }
                            }

                            // The elapsed whole seconds of the post are written to debug output
                            // only.
                            DateTime start = DateTime.Now;
                            despatchReceipt.Post();
                            Debug.WriteLine("Time to Post - " + (DateTime.Now - start).Seconds);
                        }
                        else
                        {
                            var warnings = new List<ErrorEntry>
                            {
                                new ErrorEntry
                                {
                                    ErrorReason =
                                        string.Format(Sage200Rsrc.SOP_DESPATCH_NO_ITEMS_WARNING, orderReturnNo),
                                    ResultCode = "-1"
                                }
                            };

                            _sageWrap.AuditController.OnWarning(_transformId, warnings, transaction);
                        }
                    }
                    else
                    {
                        throw new Sage200ImportException(Sage200Rsrc.SOP_DESPATCH_COULD_NOT_LOCK);
                    }

                    // Audited as an insert once the post succeeds.
                    _sageWrap.AuditController.OnInsert(_transformId, transaction);

                    // The document number is written back onto the transaction. It is an empty
                    // string when no matching despatch record is found.
                    if (_tranHasDespatchReceiptNoFld)
                    {
                        transaction.SetFieldValue(FIELD_HDR_DESPATCH_RECEIPT_NO,
                             GetDespatchNumber(sopOrderItemsDbk, orderReturnNo), true);
                    }
                }
                else
                {
                    throw new Sage200ImportException(string.Format(Sage200Rsrc.SOP_DESPATCH_NO_DOCUMENT,
                        orderReturnNo));
                }
            }
            catch (Exception ex)
            {
                _sageWrap.LogError(transaction, ex, Sage200Rsrc.SOP_DESPATCH_ERR);

                switch (_errAction)
                {
                    case eTransformErrorAction.StopTransform: throw;
                    default: break;
                }
            }
            finally
            {
                // Locks are released and the adjustment disposed whether the record posted, failed
                // or was logged and skipped.
                despatchReceipt.LockingCoordinator.Clear();
                despatchReceipt.Dispose();

                // Returns to header level if an error left the iterator on a detail or traceable
                // record.
                if (_iterator.Item().TransactionId != SAGE200_SOP_DSP_RCP_HDR) _iterator.MoveParent();
            }
        }

        private void ZeroDespatchQuantities(SOPDespatchReceiptItems sopDespatchReceiptItems)
        {
            foreach (SOPDespatchReceiptItem despatchItem in sopDespatchReceiptItems)
            {
                despatchItem.Quantity = decimal.Zero;
            }
        }

        /// <summary>
        /// Errors in a line are swallowed only under RecordAndContinue. Under any other action the
        /// line error is rethrown to CreateEntry, which logs the record again. That record then
        /// ends without posting, and only StopTransform lets it escape further.
        /// </summary>
        private void UpdateDetailEntry(SOPDespatchReceiptAdjustment receiptReturn, Transaction dtlTransaction)
        {
            if (!_cachedDetailFields)
            {
                CacheDetailFields(dtlTransaction);
            }

            SOPDespatchReceiptItem receiptItem = null;

            try
            {
                receiptItem = FindDespatchDetailLine(receiptReturn.DespatchReceiptItems, dtlTransaction);

                // Adds Ex20655Exception to the allowable warnings for this item, so raising that
                // warning does not fail the quantity change.
                Sage.Accounting.Application.AllowableWarnings.Add(receiptItem, typeof(Ex20655Exception));

                // The detail quantity replaces the zero set by ZeroDespatchQuantities.
                _sageWrap.SetField(receiptItem, "Quantity", dtlTransaction);

                // Non-traceable items need nothing beyond the quantity. Every other traceable type
                // goes on to item selection.
                switch (receiptItem.TraceableType)
                {
                    case TraceableTypeEnum.NonTraceable: break;
                    default: ProcessTraceableDetail(receiptItem, dtlTransaction); break;
                }
            }
            catch (Exception ex)
            {
                _sageWrap.LogError(dtlTransaction, ex, Sage200Rsrc.SOP_DESPATCH_LINE_ERR);

                switch (_errAction)
                {
                    case eTransformErrorAction.RecordAndContinue: break;
                    default: throw;
                }
            }
        }

        /// <summary>
        /// The cast below throws if the item's adjustment is of another type, and that failure is
        /// handled by UpdateDetailEntry's catch. Confirm runs even when no traceable children were
        /// selected.
        /// </summary>
        public void ProcessTraceableDetail(SOPDespatchReceiptItem sopDespatchReceiptItem, Transaction detailTransaction)
        {
            TraceableSOPGoodsOutAtDespatchAdjustment traceableAdjustment = 
                (TraceableSOPGoodsOutAtDespatchAdjustment)sopDespatchReceiptItem.TraceableAdjustment;

            Sage.Accounting.Application.AllowableWarnings.Add(traceableAdjustment, typeof(Ex20864Exception));

            TraceableAdjustmentItems traceItems = (TraceableAdjustmentItems)sopDespatchReceiptItem.TraceableAdjustment.AdjustmentItems;

            TraceableTypeEnum traceableType = sopDespatchReceiptItem.TraceableType;

            // True only after a successful MoveChild, so the finally block moves back up exactly
            // when it went down.
            bool childFound = false;

            // SOP AutoSelect support
            try
            {
                // Auto-select applies only to serial items with quantity one, and only when
                // AutoSelectSerials parses as a boolean true. "True" or "true" qualify, "1" does
                // not. It returns before any child move, so the finally block does nothing.
                if (traceableType == TraceableTypeEnum.SerialWithQtyOne) 
                {
                    bool autoSelectTraceable = false;

                    // check if the despatch file says to auto-select the serials
                    object autoSelValue = detailTransaction.GetValueNullReturn(FIELD_DTL_SOP_AUTO_SEL_SERIALS);

                    if (autoSelValue != null && Boolean.TryParse(autoSelValue.ToString(), out autoSelectTraceable) && autoSelectTraceable) 
                    {
                        traceableAdjustment.AutoSelect();
                        traceableAdjustment.Confirm();
                        return;
                    }
                }

                // no auto-select have to specify traceable items
                if (_iterator.HasChild(SAGE200_SOP_DSP_RCP_DTL_TRACEABLE_ITEM))
                {
                    if (_iterator.MoveChild(SAGE200_SOP_DSP_RCP_DTL_TRACEABLE_ITEM))
                    {
                        childFound = true;

                        while (_iterator.Read())
                        {
                            AddAdjustOutTraceableItem(traceItems, traceableType, _iterator.Item());
                        }
                    }
                }

                traceableAdjustment.Confirm();
            }
            finally
            {
                if (childFound)
                {
                    _iterator.MoveParent();
                }
            }
        }

        /// <summary>
        /// Adds a new selected traceable item. A batch item takes the record's Quantity to 5
        /// decimal places, while any other type gets 1.
        /// </summary>
        private void AddTraceableItem(TraceableSOPDespatchViews traceableItems, TraceableTypeEnum traceableType, Transaction traceableTransaction)
        {
            try
            {
                TraceableAdjustmentItem traceableAdjustmentItem = (TraceableAdjustmentItem)traceableItems.AddNew();

                _sageWrap.SetField(traceableAdjustmentItem, "IsSelected", true);
                _sageWrap.SetField(traceableAdjustmentItem, "IdentificationNo", traceableTransaction);

                if (traceableType == TraceableTypeEnum.BatchTracking)
                {
                    _sageWrap.SetFieldDecimal(traceableAdjustmentItem, "Quantity", traceableTransaction, 5);
                }
                else
                {
                    _sageWrap.SetFieldDecimal(traceableAdjustmentItem, "Quantity", decimal.One, 5);
                }

                traceableAdjustmentItem.AddGoodsInItem();
            }
            catch (Exception ex)
            {
                _sageWrap.LogError(traceableTransaction, ex, Sage200Rsrc.POP_PO_ORDER_LINE_ERR);

                switch (_errAction)
                {
                    case eTransformErrorAction.RecordAndContinue: break;
                    default: throw;
                }
            }
        }


        /// <summary>
        /// Selects an existing traceable item rather than adding one. The first item with an equal
        /// IdentificationNo is marked selected, and a batch item also takes the quantity. When no
        /// item matches, nothing is selected and no error is raised.
        /// </summary>
        private void AddAdjustOutTraceableItem(ITraceableItems traceableItems, TraceableTypeEnum traceableType, Transaction traceableTransaction)
        {
            try
            {
                string identificationNo = traceableTransaction.GetValue<string>("IdentificationNo");

                // The absolute value is taken, so a Quantity of -3 sets 3.
                decimal quantity = Math.Abs(traceableTransaction.GetValue<decimal>("Quantity"));

                foreach (TraceableAdjustmentItem adjustmentItem in traceableItems)
                {
                    if (adjustmentItem.IdentificationNo == identificationNo)
                    {
                        adjustmentItem.IsSelected = true;

                        if (traceableType == TraceableTypeEnum.BatchTracking)
                        {
                            adjustmentItem.Quantity = quantity;
                        }

                        return;
                    }
                }

            }
            catch (Exception ex)
            {
                _sageWrap.LogError(traceableTransaction, ex, Sage200Rsrc.TRACE_ITEM_ERROR);

                switch (_errAction)
                {
                    case eTransformErrorAction.RecordAndContinue: break;
                    default: throw;
                }
            }
        }

        private SOPDespatchReceiptItem FindDespatchDetailLine(SOPDespatchReceiptItems popReceiptReturnItems, Transaction dtlTransaction)
        {
            // Matching defaults to the order-line db key when LineMatchMethod is missing or unset.
            // Any set value other than LineDbKey switches matching to the stock item code.
            bool matchByOrderLineDbKey = _tranHasMatchMethodFld && dtlTransaction.IsFieldSet(FIELD_DTL_LINE_MATCH_METHOD)
                ? dtlTransaction.GetValue<int>(FIELD_DTL_LINE_MATCH_METHOD) == (int)eSageLineMatchMethod.LineDbKey : true;

            string matchColumn = matchByOrderLineDbKey ? "SOPOrderReturnLine" : FIELD_DTL_SOP_STOCK_ITEM;

            string matchValue = string.Empty;

            // The chosen match field must exist and be set on the detail record, otherwise the
            // line fails.
            if (dtlTransaction.HasField(matchColumn) && dtlTransaction.IsFieldSet(matchColumn))
            {
                matchValue = dtlTransaction.GetValue<string>(matchColumn);
            }
            else
            {
                throw new Sage200ImportException(string.Format(Sage200Rsrc.MATCH_FLD_NOT_SET, matchColumn));
            }

            // Returns the first matching line. Under stock-code matching, two lines with the same
            // code always resolve to the earlier one. Db keys are compared as strings.
            foreach (SOPDespatchReceiptItem item in popReceiptReturnItems)
            {
                if (matchByOrderLineDbKey)
                {
                    if (item.SOPOrderReturnLineDbKey.ToString() == matchValue)
                    {
                        return item;
                    }
                }
                else
                {
                    if (item.StockItem != null && item.StockItem.Code == matchValue)
                    {
                        return item;
                    }
                }
            }

            // This is reached when no line matches. The record's match column and value go into
            // the message.
            throw new Sage200ImportException(string.Format(Sage200Rsrc.NO_MATCHING_LINE, matchColumn, matchValue));
        }

        /// <summary>
        /// Looks for despatch records of the order whose key was locked last, restricted to the
        /// active user's number and name. It sorts on SOPDespatchReceipt and takes the first
        /// document number.
        /// </summary>
        private string GetDespatchNumber(string sopOrderReturnId, string orderReturnId)
        {
            int userNumber = _sageWrap.ActiveUserNumber;
            string userName = _sageWrap.ActiveUserName;

            SOPDespatchReceipts despatchReceipts = new SOPDespatchReceipts();
            despatchReceipts.Query.Filters.Add(new Filter("SOPOrderDbKey", sopOrderReturnId));
            despatchReceipts.Query.Filters.Add(new Filter("User", userNumber));
            despatchReceipts.Query.Filters.Add(new Filter("UserName", userName));
            despatchReceipts.Query.Sorts.Add(new Sort("SOPDespatchReceipt", false));
            despatchReceipts.Find();

            if (despatchReceipts.Count == 0)
            {
                return string.Empty;
            }

            return despatchReceipts.First.DocumentNo;
        }

        /// <summary>
        /// Runs once, from the first header. The lookup collections it creates are reused for every
        /// record.
        /// </summary>
        private void CacheTransactionFields(Transaction transaction)
        {
            _tranHasCustomerFld = transaction.HasField(FIELD_HDR_CUSTOMER);
            _tranHasOrderReturnNoField = transaction.HasField(FIELD_HDR_ORDER_RETURN_NO);
            _tranHasDespatchReceiptNoFld = transaction.HasField(FIELD_HDR_DESPATCH_RECEIPT_NO);
            _tranHasWarehouseFld = transaction.HasField("SingleWarehouse");

            _warehouses = new Warehouses();

            _customers = Sage.Accounting.SalesLedger.CustomersFactory.Factory.CreateNew();
        }

        private void CacheDetailFields(Transaction transaction)
        {
            // The detail layout is taken from the first detail record only.
            _tranHasMatchMethodFld = transaction.HasField(FIELD_DTL_LINE_MATCH_METHOD);

            _cachedDetailFields = true;
        }

        private void DisposeObj(IDisposable obj)
        {
            if (obj != null)
            {
                obj.Dispose();
                obj = null;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only an explicit Dispose releases the warehouses and the wrapper.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                DisposeObj(_warehouses);
                DisposeObj(_sageWrap);
            }
        }

        ~SOPOrderDespatchReturn()
        {
            Dispose(false);
        }
    }
}
