/*
 * Reads header transactions from a transform iterator and turns each one into a Sage 200 SOP
 * despatch/receipt adjustment. Each adjustment selects orders by order/return number or by
 * customer, loads the outstanding lines, locks the affected orders, applies quantities from child
 * detail rows and posts. CreateTransactions checks the first transaction's type and caches which
 * optional header fields exist, then calls CreateEntry for each header. CreateEntry steps the
 * iterator down into detail rows, where UpdateDetailEntry matches each row to a loaded line, and
 * ProcessTraceableDetail steps one level further into traceable-item rows. Field-presence flags
 * are shared instance state taken from the first header and the first detail row, so every row is
 * assumed to have the same layout. Errors are logged through the wrapper and then rethrown or
 * swallowed according to the configured error action.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Pelrobex.Resources;
using Sage.Accounting;
using Sage.Accounting.Common;
using Sage.Accounting.Exceptions;
using Sage.Accounting.SalesLedger;
using Sage.Accounting.SOP;
using Sage.Accounting.Stock;
using Sage.ObjectStore;
using Pelrobex.Data.Transform.InteropThunk;

namespace Pelrobex.Connectors45.Sage200
{
    /// <summary>
	/// Class to implement processing of goods adjustements in the Sage 200 SOP Module for Despatches and Returns
	/// </summary>
    internal class SOPOrderDespatchReturn : ISage200Import, IDisposable
    {
        #region Constants
        /// <summary>
        /// Transaction identifiers for the header, detail and traceable-item levels of the
        /// iterator. CreateTransactions rejects input whose first transaction is not the header
        /// identifier.
        /// </summary>
        private const string SAGE200_SOP_DSP_RCP_HDR = "SOPDespatchReceiptAdjustment";
        private const string SAGE200_SOP_DSP_RCP_DTL = "SOPDespatchReceiptItem";
        private const string SAGE200_SOP_DSP_RCP_DTL_TRACEABLE_ITEM = "TraceableAdjustmentItem";
        private const string FIELD_DTL_SOP_STOCK_ITEM = "StockItem"; //Holds the Stock Item Code 
        private const string FIELD_DTL_SOP_AUTO_SEL_SERIALS = "AutoSelectSerials"; //Boolean detailed traceable entry - Auto select serial numbers  
        private const string FIELD_DTL_SOP_AUTO_SEL_SERIAL_START = "AutoSelectSerialStart";
        /// <summary>
        /// FindDespatchDetailLine also treats an absent field or an unset value as 0.
        /// </summary>
        private const string FIELD_DTL_LINE_MATCH_METHOD = "LineMatchMethod"; //0 = Use SopOrderReturnLineID (Internal Primary Key) 1 = Use StockItem Field (Stock Code)
        private const string FIELD_HDR_DESPATCH_RECEIPT_NO = "DespatchReceiptNumber";
        private const string FIELD_HDR_DESPATCH_DATE = "DespatchReceiptDate";
        private const string FIELD_HDR_ORDER_RETURN_NO = "OrderReturnNo";
        private const string FIELD_HDR_CUSTOMER = "Customer"; //A single customer
        #endregion
        #region Constructors and Destructors
        #endregion
        #region Private Instance Fields
        private Sage.Accounting.Application _application;
        /// <summary>
        /// Set once the first detail row has been inspected, so CacheDetailFields runs only once
        /// per instance, across all headers.
        /// </summary>
        private bool _cachedDetailFields;
        private Pelrobex.Resources.eTransformErrorAction _errAction;
        private TransactionIterator _iterator; //Iterator containing collection of interop thunkers
        private Sage200APIWrapper _sageWrap; // Wrapper Class containing Sage 200 methods and other information
        private string _transformId;
        private Warehouses _warehouses;
        /// <summary>
        /// These header flags are filled by CacheTransactionFields from the first header only, and
        /// later headers are assumed to carry the same fields.
        /// </summary>
        private bool _tranHasCustomerFld;
        private bool _tranHasOrderReturnNoField;
        private bool _tranHasDespatchReceiptNoFld;
        private bool _tranHasWarehouseFld;
        private bool _tranHasDetailBinFld;
        private bool _tranHasDetailWarehouseFld;
        private bool _tranHasMatchMethodFld;
        private Customers _customers;
        /// <summary>
        /// Copied from the stock setting AllocateIndividualItems. When it is false, traceable rows
        /// are ignored and no serial or batch numbers are chosen here.
        /// </summary>
        private bool _allocateTraceableOnDespatch;
        #endregion
        #region Privates
        /// <summary>
        /// Sets up all of the startup parameters referenced by this class
        /// </summary>
        /// <param name="transformId">transform identifier</param>
        /// <param name="iterator">Collection of Iterators containing the transaction/transaction data pairs</param>
        /// <param name="updateOperation">update operatipo</param>
        /// <param name="errorAction">UI behaviour in the event of errors</param>
        /// <param name="wrapper">Sage 200 Wrapper Class</param>
        void ISage200Import.Initialise(string transformId, TransactionIterator iterator, eERPUpdateOperation updateOperation, eTransformErrorAction errorAction, Sage200APIWrapper wrapper)
        {
            // Initialise must run before CreateTransactions. The wrapper supplies the Sage
            // application, the audit controller and the field-setting helpers used throughout.
            _transformId = transformId;
            _iterator = iterator;
            _errAction = errorAction;
            _sageWrap = wrapper;
            _application = wrapper.Application;
        }

        bool ISage200Import.IsPrintJob => false;

        /// <summary>
        /// Creates the set of goods Despats/Returns transactions. 
        /// </summary>
        void ISage200Import.CreateTransactions()
        {
            // Only used for the header-type check below.
            string tranId = string.Empty;

            // On an empty iterator the check is skipped, and the read loop below processes
            // nothing.
            if (_iterator.EOF == false)
            {
                _iterator.MoveFirst();

                Transaction tran = _iterator.Item;
                tranId = tran.TransactionId();

                //Cache details relating to transaction header
                CacheTransactionFields(tran);

                // The type check runs after caching, so the warehouse and customer lists are
                // already created when this throws.
                if (tranId != SAGE200_SOP_DSP_RCP_HDR)
                {
                    throw new Exception(string.Format(Sage200Rsrc.INVALID_ENTRY_TRAN_ID, tranId, SAGE200_SOP_DSP_RCP_HDR));
                }
            }

            int cnt = 0;
            // Each header is audited and then processed. CreateEntry returns with the iterator
            // back at header level, so Read moves on to the next header.
            while (_iterator.Read())
            {
                Transaction tran = _iterator.Item;
                _sageWrap.AuditController.OnProcess(_transformId, tran);

                CreateEntry(tran);

                cnt++;
                // The running count is passed by reference to MemoryManager.UpdateReleaseMemory
                // after every entry.
                MemoryManager.UpdateReleaseMemory(ref cnt);
            }
        }

        /// <summary>
        /// Does nothing because each entry is already posted inside CreateEntry.
        /// </summary>
        void ISage200Import.Post()
        {
        }

        /// <summary>
        /// Creates the new entry and updates it in the database
        /// </summary>
        /// <param name="transaction">Current transaction</param>
        private void CreateEntry(Transaction transaction)
        {
            // Ends up holding the database key of the last loaded item, which is later used to
            // look up the despatch number.
            string orderReturnId = string.Empty;

            // Created before the try block so the finally block can clear its locks and dispose it
            // even when selection fails.
            SOPDespatchReceiptAdjustment receiptReturnEntry = new SOPDespatchReceiptAdjustment();
            try
            {
                string customerReference = string.Empty;
                //Either Order number or Customer Code

                if (_tranHasOrderReturnNoField && transaction.IsFieldSet(FIELD_HDR_ORDER_RETURN_NO))
                {
                    // The order/return number takes priority over the customer. The same value is
                    // used for both From and To, so the range covers a single number.
                    customerReference = transaction.GetFieldValues<string>(FIELD_HDR_ORDER_RETURN_NO);
                    _sageWrap.SetField(receiptReturnEntry, "OrderReturnNoFrom", customerReference);
                    _sageWrap.SetField(receiptReturnEntry, "OrderReturnNoTo", customerReference);
                }
                else if (_tranHasCustomerFld && transaction.IsFieldSet(FIELD_HDR_CUSTOMER))
                {
                    // The customer is looked up in _customers by Reference. customerReference then
                    // holds the customer's name for use in messages.
                    _sageWrap.SetFieldForeignKeyObject(transaction, FIELD_HDR_CUSTOMER, "SingleCustomer", receiptReturnEntry, _customers, string.Empty, "Reference", true);
                    customerReference = receiptReturnEntry.SingleCustomer.Name;
                }
                else
                {
                    // Without either selector there are no despatch criteria, so the header fails
                    // before anything is loaded.
                    throw new Sage200ImportException(Sage200Rsrc.SOP_DESPATCH_NO_SELECT_CRITERIA);
                }
                //
                _sageWrap.SetField(receiptReturnEntry, "DoConfirmationOnly", false);  // Always do despatch and not just confirm
                // The despatch date and the DoDespatches flag are copied directly from the fields
                // of the same names on the transaction.
                _sageWrap.SetField(receiptReturnEntry, FIELD_HDR_DESPATCH_DATE, transaction);

                _sageWrap.SetField(receiptReturnEntry, "DoDespatches", transaction);

                //Optional

                if (_tranHasWarehouseFld)
                {
                    // Optional single-warehouse restriction, looked up in _warehouses by Name.
                    _sageWrap.SetFieldForeignKeyObject(transaction, "SingleWarehouse", receiptReturnEntry, _warehouses, "Name", false);
                }

                //Loads order return header and line detail data and creates documents
                receiptReturnEntry.PopulateDespatchReceipts();

                // If population loads no items, the else branch throws SOP_DESPATCH_NO_DOCUMENT
                // with the customer reference.
                if (receiptReturnEntry.DespatchReceiptItems.IsEmpty == false)
                {
                    foreach (SOPDespatchReceiptItem sopDespatchReturnItem in receiptReturnEntry.DespatchReceiptItems)
                    {
                        // Overwritten on each pass, so after the loop it holds the last item's
                        // order key.
                        orderReturnId = sopDespatchReturnItem.SOPOrderReturnDbKey.ToString();

                        // One lock per loaded item, keyed on the order's database key. Order
                        // number, date, customer and value are added as field values on that lock.
                        ConcurrencyLockKey lockingKey = new ConcurrencyLockKey("SOPOrder", orderReturnId);

                        ConcurrencyLock concurrencyLock = receiptReturnEntry.LockingCoordinator.CreateConcurrencyLock(lockingKey);
                        concurrencyLock.AddFieldValue(sopDespatchReturnItem.OrderReturnNo);
                        concurrencyLock.AddFieldValue(sopDespatchReturnItem.DocumentDate.ToShortDateString());
                        concurrencyLock.AddFieldValue(sopDespatchReturnItem.CustomerReference);
                        concurrencyLock.AddFieldValue(sopDespatchReturnItem.CustomerName);
                        concurrencyLock.AddFieldValue(sopDespatchReturnItem.DocumentValue.ToString());
                    }

                    //No other distinctive unqiue identifiers
                    receiptReturnEntry.LockingCoordinator.Lock();

                    // If any order cannot be locked, the header fails with
                    // SOP_DESPATCH_COULD_NOT_LOCK and nothing is posted.
                    if (receiptReturnEntry.LockingCoordinator.AllEntriesAreLocked)
                    {
                        // Checked again after locking. If the list is empty here, a warning is
                        // logged instead of an error and Post is skipped.
                        if (receiptReturnEntry.DespatchReceiptItems.IsEmpty == false)
                        {
                            // Detail rows are optional. Without them, every loaded line is posted
                            // with the quantity set by population.
                            if (_iterator.HasChild(SAGE200_SOP_DSP_RCP_DTL))
                            {
                                // Collects the keys of lines that received a quantity, so
                                // ZeroDespatchQuantities leaves those lines untouched.
                                List<long> orderLineIdsProcessed = new List<long>();

                                if (_iterator.MoveChild(SAGE200_SOP_DSP_RCP_DTL))
                                {
                                    while (_iterator.Read())
                                    {
                                        //Find the Details Entry and update it
                                        UpdateDetailEntry(receiptReturnEntry, _iterator.Item, orderLineIdsProcessed);
                                    }

                                    // Returns to header level after the last detail row. If
                                    // UpdateDetailEntry throws, this step is skipped and the
                                    // finally block below restores the level.
                                    _iterator.MoveParent();
                                }

                                ZeroDespatchQuantities(receiptReturnEntry.DespatchReceiptItems, orderLineIdsProcessed);
                            }

                            // The elapsed time goes only to debug output, and only its Seconds
                            // component is printed.
                            DateTime startTime = DateTime.Now;
                            receiptReturnEntry.Post();
                            Debug.WriteLine("Time to Post - " + (DateTime.Now - startTime).Seconds);
                        }
                        else
                        {
                            var logCollection = _sageWrap.AuditController.CreateCollection();
                            var logEntryInterop = logCollection.CreateNewLogEntry();

                            logEntryInterop.ErrorReason =
                                string.Format(Sage200Rsrc.SOP_DESPATCH_NO_ITEMS_WARNING, customerReference);
                            // A result code of -1 marks this log entry as the no-items warning.
                            logEntryInterop.ResultCode = "-1";

                            _sageWrap.AuditController.OnWarning(_transformId, logCollection, transaction);
                        }
                    }
                    else
                    {
                        throw new Sage200ImportException(Sage200Rsrc.SOP_DESPATCH_COULD_NOT_LOCK);
                    }

                    // Reached after the warning path as well as after Post, so both outcomes are
                    // audited as inserts.
                    _sageWrap.AuditController.OnInsert(_transformId, transaction);

                    // The despatch number is written back onto the header only when the
                    // transaction has a field for it.
                    if (_tranHasDespatchReceiptNoFld)
                    {
                        transaction.SetFieldValue(FIELD_HDR_DESPATCH_RECEIPT_NO,
                                                  GetDespatchNumber(orderReturnId, customerReference));
                    }
                }
                else
                {
                    throw new Sage200ImportException(string.Format(Sage200Rsrc.SOP_DESPATCH_NO_DOCUMENT, customerReference));
                }
            }

            catch (Exception exc)
            {
                // For Abort the exception is rethrown to CreateTransactions, which stops the run.
                // Any other action only logs, and the loop continues with the next header.
                _sageWrap.LogError(transaction, exc, Sage200Rsrc.SOP_DESPATCH_ERR);

                switch (_errAction)
                {
                    case eTransformErrorAction.eTransformErrorActionAbort:
                        throw;
                    case eTransformErrorAction.eTransformErrorActionContinue:

                        break;
                }
            }
            finally
            {
                // Locks are cleared before disposal, so locks taken for this header are released
                // whatever the outcome.
                receiptReturnEntry.LockingCoordinator.Clear();
                receiptReturnEntry.Dispose();
                // If an exception left the iterator at detail level, this steps back to header
                // level so the next Read in CreateTransactions moves across headers.
                if (_iterator.Item.TransactionId() != SAGE200_SOP_DSP_RCP_HDR)
                    _iterator.MoveParent();
            }
        }

        /// <summary>
        /// Sets quantity 0 on every loaded line whose key is not in the processed list. Each lookup
        /// is a linear search of that list.
        /// </summary>
        private void ZeroDespatchQuantities(SOPDespatchReceiptItems sopDespatchReceiptItems, List<long> orderLineIdsProcessed)
        {
            foreach (SOPDespatchReceiptItem receiptitem in sopDespatchReceiptItems)
            {
                if (!orderLineIdsProcessed.Contains(receiptitem.SOPOrderReturnLineDbKey))
                    receiptitem.Quantity = 0m;
            }
        }

        /// <summary>
        /// Per detail row, finds the loaded line, sets its quantity and allocates traceable items.
        /// Errors are logged and rethrown only for Abort and RejectRecord.
        /// </summary>
        private void UpdateDetailEntry(SOPDespatchReceiptAdjustment receiptReturn, Transaction dtlTransaction, List<long> orderLineIdsProcessed)
        {
            // The first detail row decides whether LineMatchMethod exists, and that decision holds
            // for every later row under every header.
            if (_cachedDetailFields == false) { CacheDetailFields(dtlTransaction); }

            SOPDespatchReceiptItem sopDespatchItem = null;

            try
            {
                // Throws when no loaded line matches the row, which goes to the catch below.
                sopDespatchItem = FindDespatchDetailLine(receiptReturn.DespatchReceiptItems, dtlTransaction);

                //Allowable warning
                Application.AllowableWarnings.Add(sopDespatchItem, typeof(Ex20655Exception));

                // Quantity is copied from the detail row's Quantity field. Ex20655Exception was
                // just registered as an allowable warning for this item.
                _sageWrap.SetField(sopDespatchItem, "Quantity", dtlTransaction);

                // Traceable rows are handled only when stock settings allocate individual items
                // and the item is serial- or batch-tracked.
                if (_allocateTraceableOnDespatch && sopDespatchItem.TraceableType != TraceableTypeEnum.TraceableTypeNone)
                {
                    ProcessTraceableDetail(sopDespatchItem, dtlTransaction);
                }

                // Added only after the quantity and traceable steps succeed. A row that fails
                // under Continue is not recorded, so its line is zeroed afterwards.
                orderLineIdsProcessed.Add(sopDespatchItem.SOPOrderReturnLineDbKey);
            }
            catch (Exception exc)
            {
                _sageWrap.LogError(dtlTransaction, exc, Sage200Rsrc.SOP_DESPATCH_LINE_ERR);

                switch (_errAction)
                {
                    case eTransformErrorAction.eTransformErrorActionAbort:
                    // RejectRecord rethrows to CreateEntry. Its catch has no case for
                    // RejectRecord, so the error is logged, Post is skipped for the whole
                    // entry, and the next header is processed.
                    case eTransformErrorAction.eTransformErrorActionRejectRecord:
                        throw;
                    case eTransformErrorAction.eTransformErrorActionContinue:

                        break;
                }
            }
        }

        public void ProcessTraceableDetail(SOPDespatchReceiptItem sopDespatchReceiptItem, Transaction detailTransaction)
        {
            // The item's traceable adjustment holds the existing serial or batch entries that rows
            // select from. Ex20864Exception is registered as allowable for it.
            var tra = sopDespatchReceiptItem.TraceableAdjustment;
            
            Application.AllowableWarnings.Add(tra, typeof(Ex20864Exception));
            var traceableItems = sopDespatchReceiptItem.TraceableAdjustment.AdjustmentItems;

            var tt = sopDespatchReceiptItem.TraceableType;
            var moveParent = false;

            try
            {
                // Auto-select applies only to serial items whose AutoSelectSerials value parses to
                // true. Batch items, and false or unparseable values, fall through to explicit
                // rows.
                if (tt == TraceableTypeEnum.TraceableTypeSerial &&
                    (bool.TryParse(detailTransaction.GetValueNullReturn(FIELD_DTL_SOP_AUTO_SEL_SERIALS)?.ToString(), out var tmpb) && tmpb))
                {
                    tra.AutoSelect();
                    // Confirms the selection and returns. moveParent is still false, so the
                    // finally block leaves the iterator where it is.
                    tra.Confirm();
                    return;
                }

                // Explicit mode: each traceable child row selects one matching existing entry in
                // the adjustment's items.
                if (_iterator.HasChild(SAGE200_SOP_DSP_RCP_DTL_TRACEABLE_ITEM))
                {
                    if (_iterator.MoveChild(SAGE200_SOP_DSP_RCP_DTL_TRACEABLE_ITEM))
                    {
                        moveParent = true;

                        while (_iterator.Read())
                        {
                            //The identification numbers must exist in the original GoodsTransaction  
                            AddAdjustOutTraceableItem(traceableItems, tt, _iterator.Item);
                        }
                    }
                }

                // Confirm runs even when there are no child rows, leaving whatever selection the
                // adjustment already has.
                tra.Confirm();
            }
            catch (Exception)
            {
                // On failure, edits to the line and the traceable adjustment are discarded before
                // the exception is rethrown to UpdateDetailEntry.
                sopDespatchReceiptItem.DiscardChanges();

                if (tt != TraceableTypeEnum.TraceableTypeNone)
                {
                    if (sopDespatchReceiptItem.TraceableAdjustment != null) sopDespatchReceiptItem.TraceableAdjustment.DiscardAllChanges();
                }

                throw;
            }
            finally
            {
                // Moves back up only if the iterator moved down, so the caller's detail Read loop
                // continues at the right level.
                if (moveParent)
                {
                    _iterator.MoveParent();
                }
            }
        }

        /// <summary>
        /// This function adds the Identification number to the GoodTransaction header Itemcollection
        /// </summary>
        /// <param name="traceableItems">Collection of traceable (identification) numbers</param>
        /// <param name="traceableType">Serial or Batch</param>
        /// <param name="traceableTransaction">Current transaction</param>
        private void AddTraceableItem(TraceableAdjustmentItems traceableItems, TraceableTypeEnum traceableType, Transaction traceableTransaction)
        {
            try
            {
                // Adds a new selected entry rather than matching an existing one. Serial entries
                // get quantity 1, because each serial number stands for one unit, while batch
                // entries take the row's Quantity.
                var tra = (TraceableAdjustmentItem)traceableItems.AddNew();

                _sageWrap.SetField(tra, "IsSelected", true);
                _sageWrap.SetField(tra, "IdentificationNo", traceableTransaction);

                if (traceableType == TraceableTypeEnum.TraceableTypeBatch)
                {
                    _sageWrap.SetFieldDecimal(tra, "Quantity", traceableTransaction, 5);
                }
                else
                {
                    _sageWrap.SetFieldDecimal(tra, "Quantity", 1.0m, 5);
                }

                tra.AddGoodsInItem();
            }
            catch (Exception exc)
            {
                // Failures are logged with the POP_PO_ORDER_LINE_ERR resource text and rethrown
                // for Abort and RejectRecord.
                _sageWrap.LogError(traceableTransaction, exc, Sage200Rsrc.POP_PO_ORDER_LINE_ERR);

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

        private void AddAdjustOutTraceableItem(ITraceableItems traceableItems, TraceableTypeEnum traceableType, Transaction traceableTransaction)
        {
            try
            {
                // The identification number from the row is matched against entries already in the
                // adjustment. No new entries are created here.
                string identificationNo = traceableTransaction.GetFieldValues<string>("IdentificationNo");

                // The sign is dropped: a row quantity of -3 becomes 3.
                decimal qty = Math.Abs(traceableTransaction.GetFieldValues<decimal>("Quantity"));

                // The first entry with an equal identification number is selected. If none
                // matches, nothing is selected and no error is raised. Serial entries keep their
                // existing quantity.
                foreach (TraceableAdjustmentItem tr in traceableItems)
                {
                    if (tr.IdentificationNo == identificationNo)
                    {
                        tr.IsSelected = true;
                        if (traceableType == TraceableTypeEnum.TraceableTypeBatch)
                        {
                            tr.Quantity = qty;
                        }
                        break;
                    }
                }
            }
            catch (Exception exc)
            {
                _sageWrap.LogError(traceableTransaction, exc, Sage200Rsrc.TRACE_ITEM_ERROR);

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

        private SOPDespatchReceiptItem FindDespatchDetailLine(SOPDespatchReceiptItems sopDespatchReturnItems, Transaction dtlTransaction)
        {
            // Example: a LineMatchMethod of 1, or any other non-zero value, matches on stock code.
            // An absent field, an unset value or 0 matches on line key.
            bool useLineId = !_tranHasMatchMethodFld
                            || !dtlTransaction.IsFieldSet(FIELD_DTL_LINE_MATCH_METHOD)
                            || dtlTransaction.GetFieldValues<int>(FIELD_DTL_LINE_MATCH_METHOD) == 0;

            // Line-key mode reads the row's SOPOrderReturnLine field.
            string matchField = useLineId ? "SOPOrderReturnLine" : FIELD_DTL_SOP_STOCK_ITEM;
            string matchValue = string.Empty;

            if (dtlTransaction.HasField(matchField) && dtlTransaction.IsFieldSet(matchField))
            {
                matchValue = dtlTransaction.GetFieldValues<string>(matchField);
            }
            else
            {
                throw new Sage200ImportException(string.Format(Sage200Rsrc.MATCH_FLD_NOT_SET, matchField));
            }

            foreach (SOPDespatchReceiptItem sopDespatchReturnItem in sopDespatchReturnItems)
            {
                if (useLineId)
                {
                    // The line's database key is compared as text with the row's value.
                    if (sopDespatchReturnItem.SOPOrderReturnLineDbKey.ToString() == matchValue)
                    {
                        return sopDespatchReturnItem;
                    }
                }
                else
                {
                    // Stock-code mode returns the first line with that code, so repeated rows with
                    // the same code all land on that same line.
                    if (sopDespatchReturnItem.StockItem != null && sopDespatchReturnItem.StockItem.Code == matchValue)
                    {
                        return sopDespatchReturnItem;
                    }
                }
            }

            // A row with no matching line throws, naming the match field and value.
            throw new Sage200ImportException(string.Format(Sage200Rsrc.NO_MATCHING_LINE, matchField, matchValue));
        }

        private string GetDespatchNumber(string sopOrderReturnId, string orderReturnId)
        {
            // Receipts are filtered to the order key and the current Sage user, so another user's
            // despatch for the same order is not returned.
            int userId = _sageWrap.ActiveUserNumber;
            string userName = _sageWrap.ActiveUserName;

            SOPDespatchReceipts receipts = new SOPDespatchReceipts();
            receipts.Query.Filters.Add(new Filter("SOPOrderDbKey", sopOrderReturnId));
            receipts.Query.Filters.Add(new Filter("User", userId));
            receipts.Query.Filters.Add(new Filter("UserName", userName));
            // Sorted descending on SOPDespatchReceipt, so the first result has the highest value
            // of that field. An empty string is returned when nothing is found.
            receipts.Query.Sorts.Add(new Sort("SOPDespatchReceipt", false));
            receipts.Find();

            if (receipts.Count == 0)
            {
                return string.Empty;
            }

            return ((SOPDespatchReceipt)receipts.First).DocumentNo;
        }

        /// <summary>
        /// Identifies which fields exists for customer and main header and sets the flags
        /// </summary>
        /// <param name="transaction">transaction containing collection of transformation returned data</param>
        private void CacheTransactionFields(Transaction transaction)
        {
            // Header flags are set once from the first header, together with the shared lookup
            // objects below.
            _tranHasCustomerFld = transaction.HasField(FIELD_HDR_CUSTOMER);
            _tranHasOrderReturnNoField = transaction.HasField(FIELD_HDR_ORDER_RETURN_NO);
            _tranHasDespatchReceiptNoFld = transaction.HasField(FIELD_HDR_DESPATCH_RECEIPT_NO);
            _tranHasWarehouseFld = transaction.HasField("SingleWarehouse");

            // The stock setting is read once per run, not once per header.
            _allocateTraceableOnDespatch = new StockSetting().AllocateIndividualItems;
            // The warehouse and customer lists are created here and reused as lookup sources for
            // every header in the run.
            _warehouses = new Warehouses();
            _customers = CustomersFactory.Factory.CreateNew();
        }

        private void CacheDetailFields(Transaction transaction)
        {
            // Detail flag, set once per instance from whichever detail row is read first.
            _tranHasMatchMethodFld = transaction.HasField(FIELD_DTL_LINE_MATCH_METHOD);
            _cachedDetailFields = true;
        }

        /// <summary>
        /// Dispose the objects. 
        /// </summary>
        /// <param name="obj">object to be disposed</param>
        private void DisposeObj(IDisposable obj)
        {
            // Release the object
            if (obj != null)
            {
                // Null objects are skipped, so disposing before the caches exist is harmless.
                obj.Dispose();
                obj = null;
            }
        }
        #endregion
        #region Dispose Method and Finaliser
        /// <summary>
        /// Dispose of this class and all supporting child classes
        /// </summary>
        ~SOPOrderDespatchReturn()
        {
            // The finaliser passes false, so managed objects are not touched during finalisation.
            Dispose(false);
        }

        /// <summary>
        /// Disposes of any child objects
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // After an explicit Dispose the finaliser is no longer needed.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose of this class and all supporting child classes
        /// </summary>
        /// <param name="disposing">Set if source has been disposed</param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Disposes the warehouse list and also the wrapper passed in through Initialise,
                // so this instance treats the wrapper as its own.
                DisposeObj(_warehouses);
                DisposeObj(_sageWrap);
            }
        }
        #endregion
    }
}
