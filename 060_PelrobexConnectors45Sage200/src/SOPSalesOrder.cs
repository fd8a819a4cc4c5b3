/*
 * Imports Sage 200 sales documents from a hierarchy of transform records: SOPOrder headers, their
 * SOPOrderLine children, and TraceableSOPOrderAllocation records under item lines. Initialise
 * stores the iterator, wrapper and update modes. CreateTransactions then hands each header to
 * CreateEntry, which finds or creates the document, fills it, walks its lines through
 * ProcessDetails and CreateDetailEntry, and commits through PostSalesOrderReturn. Ledger settings,
 * user permissions and the presence of optional fields are cached once from the first header,
 * detail and allocation record. Every step that moves the shared iterator down to a child level
 * moves it back up in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sage.ObjectStore;
using Sage.Accounting.Common;
using Sage.Accounting.SOP;
using Sage.Accounting.SOP.Factories;
using Sage.Accounting.Stock;
using Sage.Accounting.OrderProcessing;
using Sage.Accounting.Exceptions.Commercials;
using Sage.Accounting.SalesLedger;
using Sage.Accounting.Exceptions.SalesLedger;
using Pelrobex.Data.Transform.InteropThunk;
using Pelrobex.Utils;
using Pelrobex.Resources;
using Sage.Accounting.Exceptions;
using Sage.Accounting;
using Sage.Accounting.TimesheetAndExpenses;
using Sage.Accounting.Exceptions.TSE;

namespace Pelrobex.Connectors45.Sage200
{
    /// <summary>
    /// Keeps per-run state across all headers. This covers the cached settings and field flags, the
    /// mode flags, and per-document state that CreateEntry resets: _lines and the synchroniser.
    /// Initialise must be called before CreateTransactions, and Dispose releases the cached
    /// collections.
    /// </summary>
    class SOPSalesOrder : ISage200Import, IDisposable
    {
        #region Constants
        /// <summary>
        /// The three record ids name the iterator's levels. CreateTransactions rejects input whose
        /// first record is not the header id. CreateEntry's finally block uses the same id to tell
        /// whether the iterator was left on a child level.
        /// </summary>
        private const string SAGE200_SOP_ORD_HDR = "SOPOrder";
        private const string SAGE200_SOP_ORD_DTL = "SOPOrderLine";
        private const string SAGE200_SOP_ORD_DTL_TRACEABLE_ALLOC = "TraceableSOPOrderAllocation"; // Used for splitting up allocation entries on a line

        private const string FIELD_LINE_TYPE = "SOPLineType";
        private const string FIELD_CARDPROCESS_START_DATE = "StartDate";
        private const string FIELD_CARDPROCESS_BILLADD2 = "BillingAddressLine2";
        private const string FIELD_CARDPROCESS_BILLPOST = "BillingPostCode";
        private const string FIELD_DETERMINE_BEST_DISC = "DetermineBestDiscount";
        private const string FIELD_DOCUMENT_TYPE = "DocumentType";
        private const string FIELD_GENERATE_PO = "GeneratePurchaseOrder";
        private const string FIELD_OVERRIDE_CRED_LIMIT = "OverrideCreditLimit";
        private const string FIELD_INV_POST_NAME = "InvoicePostalName";
        private const string FIELD_INV_ADD_1 = "InvoiceAddress1";
        private const string FIELD_INV_ADD_2 = "InvoiceAddress2";
        private const string FIELD_INV_ADD_3 = "InvoiceAddress3";
        private const string FIELD_INV_ADD_4 = "InvoiceAddress4";
        private const string FIELD_INV_CITY = "InvoiceCity";
        private const string FIELD_INV_POST_CODE = "InvoicePostCode";
        private const string FIELD_INV_COUNTY = "InvoiceCounty";
        private const string FIELD_INV_COUNTRY = "InvoiceCountry";
        /// <summary>
        /// One field name serves both levels. On a header record it cancels the whole document; on
        /// a detail record it removes the matched existing line.
        /// </summary>
        private const string FIELD_DELETE = "DeleteRecord";
        private const string FIELD_IGNORE_COMPLETED_LINE = "IgnoreFullyDespatchedLines";

        /// <summary>
        /// These field names are shared by line-level and allocation-level records. They choose
        /// which traceable adjustment items a line draws from, and they also label the error raised
        /// when no matching stock is left.
        /// </summary>
        private const string ADJUSTMENT_ALLOCATION_BIN = "BinName";
        private const string ADJUSTMENT_ALLOCATION_IDENTIFICATION = "IdentificationNo";
        
        private const bool DETERMINE_BEST_DISCOUNT_DEFAULT = true;
        /// <summary>
        /// Used when the header layout has no DocumentType field or leaves it unset.
        /// </summary>
        private const SOPDocumentTypeEnum DOC_TYPE_DEFAULT = SOPDocumentTypeEnum.Order;
        #endregion

        #region Member Variables
        private Sage.Accounting.Application _application;
        private Sage200APIWrapper _sageWrap;
        private SOPLedger _sopLedger;
        private SOPAdditionalCharges _additionalCharges;
        private Customers _customers;
        private SOPPaymentMethods _paymentMethods;
        private bool _allowPaymentsWithOrder;
        private bool _useCardProcessing;
        private string _transformId;
        private eTransformErrorAction _errAction;
        private eERPUpdateOperation _updateOperation;
        private TransactionIterator _iterator;
        /// <summary>
        /// Maps each line object's hash code to the detail record that filled it, so that after
        /// posting the line's key can be written back into that record. It is rebuilt for every
        /// document. Dictionary.Add throws on a repeated key, so one line object can be mapped by
        /// only one detail record per document.
        /// </summary>
        private Dictionary<int, Transaction> _lines;
        private bool _recordCancelledLines;
        private bool _tranHasDeleteDocumentFld;
        private bool _tranHasWarehouse;
        private bool _overridePricesDisc;
        private bool _overrideFulfilType;
        private bool _overrideCofirmation;
        private string _defaultWarehouse;
        private bool _tranHasIgnoreCompleted;
        private bool _autoGenOrdNos;
        private Warehouses _warehouses;
        private bool _tranHasDocumentNoFld;
        private bool _tranHasTaxCodeFld;
        private bool _tranHasGeneratePO;
        private bool _tranHasOverrideCreditLimit;
        private bool _tranHasDelAddCntryCodeFld;
        private bool _allowCashOrders;
        private string _cashCustAccountReference;
        private bool _tranHasDocTypeFld;
        private bool _amendAnalysisCodes;
        private bool _tranHasDetermineBestDiscount;
        /// <summary>
        /// Set only by Initialise. CreateEntry and CreateDetailEntry test them to decide whether a
        /// document may be created, amended, cancelled or synchronised.
        /// </summary>
        private bool _isInserting;
        private bool _isSynching;
        private bool _isDeleting;
        private bool _isUpdating;

        /// <summary>
        /// Becomes true after the first detail record of the run. The _tranHas* flags below then
        /// stand for every later detail record, including those of other documents.
        /// </summary>
        private bool _cachedDetailFields;
        private bool _tranHasLineType;
        private bool _tranHasDetailTaxCode;
        private bool _tranHasLineIdFld;
        private bool _tranHasTraceIdFld;
        private bool _tranHasTraceBinFld;
        private bool _tranHasTraceSellByDateFld;
        private bool _tranHasDeleteLineFld;

        private bool _cachedTraceableFields;
        /// <summary>
        /// Set by CacheTraceableEntry on the first allocation record seen. The three flags after it
        /// describe that record's layout only.
        /// </summary>
        private bool _hasCachedTraceable;
        private bool _hasTraceableBatchSerialFld;
        private bool _hasTraceableBinNameFld;
        private bool _hasTraceableSellByFld;

        /// <summary>
        /// Created afresh per document when synchronising, with RetrieveLineId and DeleteLine as
        /// callbacks. It is initialised with the document's existing lines, told of each line a
        /// detail record matches, and asked afterwards to delete the unprocessed ones.
        /// </summary>
        TransactionSynchroniser _synchronisor;
        #endregion

        #region Implemented Code
        #region IDataAccess Members
        /// <summary>
        /// Flags only accumulate and are never cleared. The implicit synchronise flag turns on all
        /// four modes, and each of eUpdate, eInsert and eDelete adds its own. For example, eInsert
        /// combined with eUpdate creates and amends documents but never cancels or synchronises.
        /// </summary>
        void ISage200Import.Initialise(string transformId, TransactionIterator iterator, eERPUpdateOperation updateOperation,
            eTransformErrorAction errorAction, Sage200APIWrapper wrapper)
        {
            _transformId = transformId;
            _iterator = iterator;
            _errAction = errorAction;
            _sageWrap = wrapper;
            _updateOperation = updateOperation;
            _application = wrapper.Application;
            _lines = new Dictionary<int, Transaction>();
            if ((_updateOperation & eERPUpdateOperation.eSynchroniseImplicit) == eERPUpdateOperation.eSynchroniseImplicit)
            {
                _isSynching = true;
                _isUpdating = true;
                _isInserting = true;
                _isDeleting = true;
            }
            if ((_updateOperation & eERPUpdateOperation.eUpdate) == eERPUpdateOperation.eUpdate)
            {
                _isUpdating = true;
            }
            if ((_updateOperation & eERPUpdateOperation.eInsert) == eERPUpdateOperation.eInsert)
            {
                _isInserting = true;
            }
            if ((_updateOperation & eERPUpdateOperation.eDelete) == eERPUpdateOperation.eDelete)
            {
                _isDeleting = true;
            }
        }

        /// <summary>
        /// Always false; this importer posts documents and prints nothing.
        /// </summary>
        bool ISage200Import.IsPrintJob
        {
            get { return false; }
        }

        void ISage200Import.CreateTransactions()
        {
            string tranId = string.Empty;
            // The field-presence cache, ledger settings and user permissions are taken from the
            // first record before its id is checked. A first record that is not a header stops the
            // run with an exception.
            if (!_iterator.EOF)
            {
                _iterator.MoveFirst();
                Transaction headerTran = _iterator.Item;
                tranId = headerTran.TransactionId();
                CacheTransactionFields(headerTran);
                if (tranId != SAGE200_SOP_ORD_HDR)
                {
                    throw new Exception(string.Format(Sage200Rsrc.INVALID_ENTRY_TRAN_ID, tranId, SAGE200_SOP_ORD_HDR));
                }
            }
            int i = 0;
            while (_iterator.Read() == true)
            {
                Transaction tran = _iterator.Item;
                // Each header is audited as processed before CreateEntry runs. CreateEntry handles
                // its own errors by the configured action, so normally only Abort, or an error
                // raised before its try block, ends this loop.
                _sageWrap.AuditController.OnProcess(ref _transformId, ref tran);
                CreateEntry(tran);
                i++;
                MemoryManager.UpdateReleaseMemory(ref i);
            }
        }

        /// <summary>
        /// Each document is posted and committed inside CreateEntry, so nothing is left to do here.
        /// </summary>
        void ISage200Import.Post()
        {
        }
        #endregion
        #region Implementation

        #region Create Entries
        /// <summary>
        /// Handles one header and its children as one document. It looks the document up by number,
        /// skips or cancels according to the mode flags, creates it if needed, fills header fields,
        /// processes lines, synchronises, and fills address, discount, payment and status fields
        /// before posting. GetSalesOrderType runs before the try block, so an invalid DocumentType
        /// escapes whatever the error action is.
        /// </summary>
        private void CreateEntry(Transaction transaction)
        {
            bool updatingDeleting = false;
            // These are passed to Confirm and Post. Only determineBestDiscount can be changed by
            // the record; override-on-hold and confirm-lines stay true.
            bool determineBestDiscount = true;
            bool bOverrideOnHold = true;
            bool bConfirmLines = true;
            bool bIgnoreDespCompleted = false;
            SOPDocumentTypeEnum documentType = GetSalesOrderType(transaction);
            SOPOrderReturn salesOrder = null;
            ActiveLock activeLock = null;
            _lines = new Dictionary<int, Transaction>();
            if (_isSynching)
            {
                _synchronisor = new TransactionSynchroniser(RetrieveLineId, DeleteLine);
            }
            try
            {
                string documentNo = string.Empty;
                if (_tranHasDocumentNoFld == true && transaction.IsFieldSet("DocumentNo") == true) { documentNo = transaction.GetFieldValues<string>("DocumentNo"); }
                // GetDocumentIfExists searches orders only, so any document it finds is treated as
                // an Order from here on, whatever DocumentType says. From this point
                // updatingDeleting simply means that the document already exists.
                salesOrder = GetDocumentIfExists(documentNo);
                updatingDeleting = salesOrder != null ? true : false;
                if (updatingDeleting) { documentType = SOPDocumentTypeEnum.Order; }
                // An existing document is left alone unless update or delete mode is on. Further
                // down, a missing document is not created unless insert mode is on.
                if (_isUpdating == false && _isDeleting == false && updatingDeleting == true) { return; }
                if ((_isUpdating == true || _isDeleting == true) && string.IsNullOrEmpty(documentNo) == false)
                {
                    // The ignore-despatched flag is computed only in this branch. It stays false
                    // for records without a document number and when neither update nor delete
                    // mode is on.
                    bIgnoreDespCompleted = _tranHasIgnoreCompleted == true && IsBooleanFieldSetTrue(transaction, FIELD_IGNORE_COMPLETED_LINE);
                    // Cancelling needs delete mode, a DeleteRecord field in the header layout, and
                    // a value that parses as true. The listed warning types are allowed so Cancel
                    // can proceed past them. When no document exists, the record is dropped
                    // without an audit entry.
                    if (_isDeleting == true && _tranHasDeleteDocumentFld == true && IsBooleanFieldSetTrue(transaction, FIELD_DELETE) == true)
                    {
                        if (salesOrder != null) 
                        {
                            Sage.Accounting.Application.AllowableWarnings.Add(salesOrder, typeof(Ex20225Exception));
                            Sage.Accounting.Application.AllowableWarnings.Add(salesOrder, typeof(Ex20446Exception));
                            Sage.Accounting.Application.AllowableWarnings.Add(salesOrder, typeof(OrderHasBeenAllocatedException));
                            Sage.Accounting.Application.AllowableWarnings.Add(salesOrder, typeof(Ex20223Exception));
                            Sage.Accounting.Application.AllowableWarnings.Add(salesOrder, typeof(Ex20447Exception));
                            salesOrder.Cancel();
                            _sageWrap.AuditController.OnDelete(ref _transformId, ref transaction);
                        }
                        return;
                    }
                }
                if (_isInserting == false && salesOrder == null) { return; }
                // New documents get the class matching the requested type. Existing ones keep the
                // object loaded by GetDocumentIfExists.
                if (salesOrder == null)
                {
                    if (documentType == SOPDocumentTypeEnum.Order)
                    {
                        salesOrder = new SOPOrder();
                    }
                    else if (documentType == SOPDocumentTypeEnum.CreditReturn)
                    {
                        salesOrder = new SOPReturn();
                    }
                    else if (documentType == SOPDocumentTypeEnum.Quote)
                    {
                        salesOrder = new SOPQuote();
                    }
                    else if (documentType == SOPDocumentTypeEnum.Proforma)
                    {
                        salesOrder = new SOPProforma();
                    }
                }
                // Validation messages go to the wrapper's handler. The document is updated after
                // customer, number and dates are set and before it is locked, then the exchange
                // rate is written to six decimal places.
                salesOrder.Validated += new ValidatedEventHandler(_sageWrap.SageObjectSet_Validated);
                salesOrder.EntryType = SOPOrderEntryTypeEnum.Standard;
                SelectCustomer(salesOrder, transaction, updatingDeleting);
                salesOrder.Update();
                // The lock is held until the finally block. The exception is purchase order
                // generation, which releases it first.
                activeLock = Sage.Accounting.Application.Lock(salesOrder);
                _sageWrap.SetFieldDecimal(salesOrder, "ExchangeRate", transaction, 6);
                // This warning type stays allowed from here until just before DocumentStatus is
                // set. It therefore covers line, address, discount and payment processing, but not
                // the status change or posting.
                Sage.Accounting.Application.AllowableWarnings.Add(salesOrder, typeof(Ex21190Exception));

                // Only new documents get a warehouse; an existing one keeps its own. Without a
                // Warehouse value, the user's default standard-order warehouse from
                // CacheTransactionFields is used.
                if (updatingDeleting == false)
                {
                    if (_tranHasWarehouse && transaction.IsFieldSet("Warehouse"))
                    {
                        _sageWrap.SetFieldForeignKeyObject(transaction, "Warehouse", salesOrder, _warehouses, "Name");
                    }
                    else
                    {
                        salesOrder.Warehouse = _warehouses[_defaultWarehouse];
                    }
                }

                _sageWrap.SetField(salesOrder, "ArePricesTaxInclusive", transaction);
                // The header warehouse name becomes the default each item line uses to find its
                // warehouse stock.
                string salesOrderDefaultWarehouseName = salesOrder.Warehouse.Name;
                // The synchroniser must receive the existing lines before details run and delete
                // unmatched lines only afterwards. That way, an existing line that no detail
                // record refers to is removed from the document.
                if (_isSynching) { _synchronisor.Initialise(salesOrder.Lines); }
                // Details are processed only when MoveChild succeeds. ProcessDetails returns the
                // iterator to this header on every path.
                if (_iterator.HasChild(SAGE200_SOP_ORD_DTL) == true)
                {
                    if (_iterator.MoveChild(SAGE200_SOP_ORD_DTL) == true)
                    {
                        ProcessDetails(salesOrder, updatingDeleting, bIgnoreDespCompleted, salesOrderDefaultWarehouseName);
                    }
                }
                if (_isSynching) { _synchronisor.DeleteUnprocessedLines(); }
                AmendDeliveryAddress(salesOrder, transaction);
                AmendCashAccountInvoiceAddress(salesOrder, transaction);
                _sageWrap.SetFieldDecimal(salesOrder, "SettlementDiscPercent", transaction, 2);
                _sageWrap.SetField(salesOrder, "SettlementDiscountDays", transaction);
                _sageWrap.SetField(salesOrder, "DiscountOrSurchargeType", transaction);
                _sageWrap.SetFieldDecimal(salesOrder, "DocumentDiscountPercent", transaction, 2);
                _sageWrap.SetField(salesOrder, "DocumentCreatedBy", transaction);
                _sageWrap.SetField(salesOrder, "Priority", transaction);
                if (_amendAnalysisCodes == true) { _sageWrap.SetAnalysisFields(transaction, typeof(SOPOrderReturn), salesOrder); }
                _sageWrap.SetSpareFields(salesOrder, transaction);
                // Best discount defaults to true when the field is absent or unset. A set value is
                // converted to bool, and a value that cannot be converted throws into the catch
                // below.
                determineBestDiscount = _tranHasDetermineBestDiscount == true && transaction.IsFieldSet(FIELD_DETERMINE_BEST_DISC) == true ? Converter.ConvertTo<bool>(transaction.GetFieldValues(FIELD_DETERMINE_BEST_DISC).ToString()) : true;
                Sage.Accounting.Application.AllowableWarnings.Add(salesOrder, typeof(Ex20235Exception));
                salesOrder.DetermineBestDiscount(determineBestDiscount);
                ProcessPaymentWithOrder(transaction, documentType, salesOrder);
                Sage.Accounting.Application.AllowableWarnings.Delete(salesOrder, typeof(Ex21190Exception));
                _sageWrap.SetField(salesOrder, "DocumentStatus", transaction);
                // Writing DocumentNo back after posting hands the caller the number the saved
                // document carries. This matters when SelectCustomer only assigned a temporary
                // number.
                PostSalesOrderReturn(determineBestDiscount, bOverrideOnHold, bConfirmLines, updatingDeleting, documentType, salesOrder);
                if (updatingDeleting == true) { _sageWrap.AuditController.OnUpdate(ref _transformId, ref transaction); }
                else { _sageWrap.AuditController.OnInsert(ref _transformId, ref transaction); }
                if (_tranHasDocumentNoFld == true) { transaction.SetFieldValue("DocumentNo", salesOrder.DocumentNo); }
                // Applies only to Orders whose GeneratePurchaseOrder value is set and true. The
                // lock is disposed and nulled first, so the finally block does not dispose it a
                // second time.
                if (documentType == SOPDocumentTypeEnum.Order && _tranHasGeneratePO == true && transaction.IsFieldSet(FIELD_GENERATE_PO) == true && transaction.GetFieldValues<bool>(FIELD_GENERATE_PO) == true)
                {
                    if (activeLock != null)
                    {
                        activeLock.Dispose();
                        activeLock = null;
                    }
                    GeneratePurchaseOrder(salesOrder as SOPOrder);
                }
            }
            catch (Ex20579Exception)
            {
            }
            catch (Exception e)
            {
                // Abort and RejectRecord cancel only documents created in this call; existing
                // documents are never cancelled here. Continue posts whatever was
                // built before the failure and writes the document number back.
                switch (_errAction)
                {
                    case eTransformErrorAction.eTransformErrorActionAbort: _sageWrap.LogError(transaction, e, Sage200Rsrc.SOP_SO_ORDER_ERR); if (updatingDeleting == false && salesOrder != null) { CancelOrder(salesOrder); } throw;
                    case eTransformErrorAction.eTransformErrorActionContinue:
                        if (salesOrder != null)
                        {
                            _sageWrap.LogError(transaction, e, Sage200Rsrc.SOP_SO_ORDER_ERR_ATTEMPT_SAVE);
                            PostSalesOrderReturn(determineBestDiscount, bOverrideOnHold, bConfirmLines, updatingDeleting, documentType, salesOrder);
                            if (_tranHasDocumentNoFld == true) { transaction.SetFieldValue("DocumentNo", salesOrder.DocumentNo); }
                            _sageWrap.AuditController.OnInsert(ref _transformId, ref transaction);
                        }
                        break;
                    case eTransformErrorAction.eTransformErrorActionRejectRecord: _sageWrap.LogError(transaction, e, Sage200Rsrc.SOP_SO_ORDER_ERR); if (updatingDeleting == false && salesOrder != null) { CancelOrder(salesOrder); } break;
                }
            }
            finally
            {
                // Runs on every path, including the early returns. If an error left the iterator
                // below header level, it is moved up one level so the next Read continues with the
                // next header.
                if (activeLock != null) { activeLock.Dispose(); }
                if (salesOrder != null) { salesOrder.Dispose(); }
                if (_iterator.Item.TransactionId() != SAGE200_SOP_ORD_HDR) _iterator.MoveParent();
            }
        }
        /// <summary>
        /// Only Orders with a non-empty PaymentWithOrder value are considered. The text must parse
        /// with Boolean.TryParse, so "true" or "False" pass but "yes" or "1" raise a
        /// FormatException. When the ledger disallows payment with order, any parsed value, even
        /// false, is rejected. The payment fields are copied only if the order's PaymentWithOrder
        /// is true after being set.
        /// </summary>
        private void ProcessPaymentWithOrder(Transaction transaction, SOPDocumentTypeEnum documentType, SOPOrderReturn salesOrder)
        {
            try
            {
                bool paymentWithOrder = false;
                string PaymentWithOrder = transaction.GetValueNullReturn("PaymentWithOrder") as string;
                if (documentType == SOPDocumentTypeEnum.Order && !string.IsNullOrEmpty(PaymentWithOrder))
                {
                    if (Boolean.TryParse(PaymentWithOrder, out paymentWithOrder))
                    {
                        if (_allowPaymentsWithOrder)
                        {
                            _sageWrap.SetField(salesOrder, "PaymentWithOrder", transaction);
                            if (salesOrder.PaymentWithOrder)
                            {
                                _sageWrap.SetField(salesOrder, "InvoicePaymentImmediately", transaction);
                                _sageWrap.SetField(salesOrder, "PaymentType", transaction);
                                _sageWrap.SetFieldDecimal(salesOrder, "PaymentValue", transaction, 2);
                                _sageWrap.SetField(salesOrder, "PaymentReference", transaction);
                                _sageWrap.SetFieldForeignKeyObject(transaction, "PaymentMethod", salesOrder, _paymentMethods, "Name");
                            }
                        }
                        else
                        {
                            throw new Sage200ImportException(Sage200Rsrc.SOP_SO_PAYMENTS_NOT_ALLOWED);
                        }
                    }
                    else
                    {
                        throw new FormatException(string.Format(Sage200Rsrc.GENERIC_FIELD_REFERENCE_ERROR, "PaymentWithOrder", PaymentWithOrder));
                    }
                }
            }
            catch (Exception e)
            {
                throw;
            }
        }
        /// <summary>
        /// Searches orders only, not returns, quotes or proformas, filtering by exact DocumentNo.
        /// It returns the first match, or null when there is none.
        /// </summary>
        private SOPOrder GetDocumentIfExists(string documentNo)
        {
            SOPOrders docs = new SOPOrders();
            docs.Query.Filters.Add(new Filter("DocumentNo", documentNo));
            docs.Find();
            if (docs.Count > 0) { return docs[0]; }
            return null;
        }

        /// <summary>
        /// Returns at once for a document still marked new. The loop runs once per line counted at
        /// the start and each pass takes the line at index 0. Non-item lines reach CancelLine as
        /// null and are skipped there. Failures on single lines are swallowed so that the
        /// document-level Cancel still runs.
        /// </summary>
        private void CancelOrder(SOPOrderReturn salesOrder)
        {
            if (salesOrder.IsNew == true) { return; }
            int lineCount = salesOrder.Lines.Count;
            for (int i = 0; i < lineCount; i++)
            {
                SOPOrderReturnLine line = salesOrder.Lines[0];
                try
                {
                    CancelLine(line as SOPStandardItemLine);
                    line.CancelLine();
                }
                catch { }
            }
            salesOrder.Cancel();
        }

        /// <summary>
        /// Orders are confirmed before anything is posted. Inside one persistent object
        /// transaction, every changed line is posted, each mapped line's key is written back to its
        /// detail record, and the header is posted by type. The whole transaction is then
        /// committed. Item and free-text lines receive the ledger's record-cancelled-lines setting.
        /// isUpdating is not read here.
        /// </summary>
        private void PostSalesOrderReturn(bool determineBestDiscount, bool bOverrideOnHold, bool bConfirmLines, bool isUpdating,
            SOPDocumentTypeEnum documentType, SOPOrderReturn salesOrder)
        {
            if (documentType == SOPDocumentTypeEnum.Order)
            {
                (salesOrder as SOPOrder).Confirm(determineBestDiscount, bOverrideOnHold, bConfirmLines);
            }
            using (PersistentObjectTransaction trans = new PersistentObjectTransaction())
            {
                foreach (SOPOrderReturnLine line in salesOrder.Lines)
                {
                    if (line.IsDirty == true)
                    {
                        if ((line is SOPStandardItemLine) == true)
                        {
                            (line as SOPStandardItemLine).Post(_recordCancelledLines);
                        }
                        else if ((line is SOPFreeTextLine) == true)
                        {
                            (line as SOPFreeTextLine).Post(_recordCancelledLines);
                        }
                        else
                        {
                            line.Post();
                        }
                    }
                    // This runs for unchanged lines too. An existing line matched by a detail
                    // record gets its key written back even when none of its fields changed.
                    if (_lines.ContainsKey(line.GetHashCode()) == true) { SetLineIdToTransaction(line, _lines[line.GetHashCode()]); }
                }
                switch (documentType)
                {
                    case SOPDocumentTypeEnum.Order: (salesOrder as SOPOrder).Post(determineBestDiscount, bOverrideOnHold); break;
                    case SOPDocumentTypeEnum.CreditReturn: (salesOrder as SOPReturn).Post(bOverrideOnHold); break;
                    case SOPDocumentTypeEnum.Quote: (salesOrder as SOPQuote).Post(determineBestDiscount); break;
                    case SOPDocumentTypeEnum.Proforma: (salesOrder as SOPProforma).Post(determineBestDiscount); break;
                }
                trans.Commit();
            }
        }

        /// <summary>
        /// A missing or unset field gives Order. Otherwise the text is converted to the enum, and
        /// any conversion failure becomes an import error naming the field and its raw value.
        /// </summary>
        private SOPDocumentTypeEnum GetSalesOrderType(Transaction transaction)
        {
            try
            {
                if (_tranHasDocTypeFld == false || transaction.IsFieldSet(FIELD_DOCUMENT_TYPE) == false) { return DOC_TYPE_DEFAULT; }
                return Converter.ConvertTo<SOPDocumentTypeEnum>(transaction.GetFieldValues(FIELD_DOCUMENT_TYPE).ToString());
            }
            catch (Exception)
            {
                throw new Sage200ImportException(string.Format(Sage200Rsrc.GENERIC_FIELD_REFERENCE_ERROR, FIELD_DOCUMENT_TYPE, transaction.GetFieldValues(FIELD_DOCUMENT_TYPE)));
            }
        }
        /// <summary>
        /// For new documents only, the customer is looked up by its Customer reference, and an
        /// unknown reference throws. The document number then comes from the record, or from
        /// TemporaryDocumentNumberManager when the ledger auto-generates numbers. Existing
        /// documents keep their customer and number, while the credit-limit override, dates and
        /// customer document number apply either way.
        /// </summary>
        private void SelectCustomer(SOPOrderReturn salesOrder, Transaction transaction, bool isUpdating)
        {
            if (isUpdating == false)
            {

                string customerRef = transaction.GetValueNullReturn("Customer") as string;
                Customer customer = _sageWrap.GetCustomerByRef(customerRef);
                if (customer == null)
                {
                    throw new Sage200ImportException(string.Format(Sage200Rsrc.SL_INVALID_CUSTOMER, customerRef));
                }
                _sageWrap.SetField(salesOrder, "Customer", customer);
                if (_autoGenOrdNos == false)
                {
                    _sageWrap.SetField(salesOrder, "DocumentNo", transaction);
                }
                else
                {
                    _sageWrap.SetField(salesOrder, "DocumentNo", TemporaryDocumentNumberManager.GetNextTemporaryDocumentNumber());
                }
            }
            // The credit-limit warning type is allowed only when the field is in the layout, set,
            // and true. Absent or false leaves the warning in force.
            bool creditLimit = _tranHasOverrideCreditLimit == true && transaction.IsFieldSet(FIELD_OVERRIDE_CRED_LIMIT) == true ? transaction.GetFieldValues<bool>(FIELD_OVERRIDE_CRED_LIMIT) : false;
            if (creditLimit == true) { Sage.Accounting.Application.AllowableWarnings.Add(salesOrder, typeof(Ex20301Exception)); }
            _sageWrap.SetField(salesOrder, "DocumentDate", transaction);
            _sageWrap.SetField(salesOrder, "RequestedDeliveryDate", transaction);
            _sageWrap.SetField(salesOrder, "PromisedDeliveryDate", transaction);
            _sageWrap.SetField(salesOrder, "CustomerDocumentNo", transaction);
        }
        /// <summary>
        /// The order is fetched again by DocumentNo and that copy is handed to the back-to-back
        /// coordinator. Purchase orders are generated only when every lock is obtained. If any lock
        /// fails, nothing is generated and no error is raised.
        /// </summary>
        private void GeneratePurchaseOrder(SOPOrder salesOrder)
        {
            SOPBackToBackCoordinator coord = new SOPBackToBackCoordinator();
            SOPOrders ords = new SOPOrders();
            ords.Query.Filters.Add(new Filter("DocumentNo", salesOrder.DocumentNo));
            ords.Find();
            SOPOrder sord = ords.First;
            try
            {
                coord.SOPOrdersForGeneration.Add(sord);
                coord.CreateOrderLocks(); //Locking stuff.Add all entries to the collection of locks for group locking.
                                          //The Order Return Locks can be created in a loop specifying each SOP Order stored in the collection SOPOrderForGeneration
                coord.LockingCoordinator.Lock(); //Lock all the locks.
                if (coord.LockingCoordinator.AllEntriesAreLocked == true)
                {
                    coord.GenerateOrders();
                }
            }
            finally
            { //This has to be in a finally block so the locks are always cleared and released. This has no effect on the return value.
                coord.LockingCoordinator.Clear(); //Clear all the locks
                coord.LockingCoordinator.Unlock(); //Locks must be unlocked BEFORE the ledger commit happens. Sage constraint that cannot be avoided.
            }
        }
        #endregion
        #region Create Detail Entries
        /// <summary>
        /// Reads every detail record under the current header. The finally block returns the
        /// iterator to the header even when a line throws, and CreateEntry relies on that to carry
        /// on reading headers.
        /// </summary>
        private void ProcessDetails(SOPOrderReturn salesOrder, bool updatingDocument, bool ignoreDespatchedCompleted,
            string defaultWarehouse)
        {
            try
            {
                while (_iterator.Read() == true)
                {
                    Transaction tran = _iterator.Item;
                    _sageWrap.AuditController.OnProcess(ref _transformId, ref tran);
                    CreateDetailEntry(salesOrder, tran, defaultWarehouse, updatingDocument, ignoreDespatchedCompleted);
                }
            }
            finally
            {
                _iterator.MoveParent();
            }
        }

        /// <summary>
        /// Decides whether a detail record deletes, edits or adds a line, then dispatches on line
        /// type. A line is matched only on an existing document whose layout has the
        /// SOPOrderReturnLine field, by comparing that key with each line's key. A matched line
        /// keeps its own type, and LineType is read only when no line matched.
        /// </summary>
        private void CreateDetailEntry(SOPOrderReturn salesOrder, Transaction dtlTransaction, string defaultWarehouse,
            bool isUpdating, bool ignoreDespatchedCompleted)
        {
            if (_cachedDetailFields == false) { CacheDetailFields(dtlTransaction); }
            int lineType = (int)LineTypeEnum.Item;
            SOPOrderReturnLine existingLine = null;
            if (isUpdating == true && _tranHasLineIdFld == true && dtlTransaction.IsFieldSet("SOPOrderReturnLine") == true)
            {
                string lineId = dtlTransaction.GetFieldValues<string>("SOPOrderReturnLine");
                foreach (SOPOrderReturnLine line in salesOrder.Lines)
                {
                    if (line.SOPOrderReturnLine == (Sage.Common.Data.DbKey)lineId)
                    {
                        existingLine = line;
                        lineType = (int)existingLine.LineType;
                        break;
                    }
                }
            }
            if (existingLine == null && _tranHasLineType == true && dtlTransaction.IsFieldSet(FIELD_LINE_TYPE) == true)
            {
                string field = dtlTransaction.GetValueNullReturn(FIELD_LINE_TYPE) as string;
                // An empty LineType leaves the type as Item. A number that is not a defined
                // LineTypeEnum value is rejected before the document is touched.
                if (string.IsNullOrEmpty(field) == false && int.TryParse(field, out lineType) == true &&
                    Enum.IsDefined(typeof(LineTypeEnum), lineType) == false)
                {
                    throw new Sage200ImportException(string.Format(Sage200Rsrc.ORDER_INVALID_LINETYPE, (field == null ? string.Empty : field)));
                }
            }
            try
            {
                // Deleting needs the DeleteRecord field in the detail layout, a matched existing
                // line, and a true value. The line is removed and audited as a delete without any
                // other field being applied.
                if (_tranHasDeleteLineFld == true && isUpdating == true && existingLine != null)
                {
                    if (IsBooleanFieldSetTrue(dtlTransaction, FIELD_DELETE))
                    {
                        DeleteLine(existingLine);
                        _sageWrap.AuditController.OnDelete(ref _transformId, ref dtlTransaction);
                        return;
                    }
                }
                // Matched lines are reported to the synchroniser so they survive
                // DeleteUnprocessedLines. New lines were never among its initial lines, so they
                // need no report.
                if (_isSynching == true && existingLine != null)
                {
                    _synchronisor.ProcessLine(existingLine);
                }
                switch ((LineTypeEnum)lineType)
                {
                    case LineTypeEnum.Item: AddItemLine(salesOrder, dtlTransaction, defaultWarehouse, existingLine); break;
                    case LineTypeEnum.FreeText: AddFreeTextLine(salesOrder, dtlTransaction, existingLine); break;
                    case LineTypeEnum.AdditionalCharge: AddAdditionalChargeLine(salesOrder, dtlTransaction, existingLine); break;
                    case LineTypeEnum.Comment: AddCommentLine(salesOrder, dtlTransaction, existingLine); break;
                    // Line types without a handler are only audited: as an update when matched to
                    // an existing line, otherwise as an insert.
                    default:
                        if (existingLine != null) { _sageWrap.AuditController.OnUpdate(ref _transformId, ref dtlTransaction); }
                        else { _sageWrap.AuditController.OnInsert(ref _transformId, ref dtlTransaction); }
                        break;
                }
            }
            catch (Exception e)
            {
                // When the header asked to ignore fully despatched lines, these three exception
                // types become a warning carrying the exception's type name. The line is then
                // skipped and the document goes on.
                if ((e is Ex20293Exception || e is Ex20294Exception || e is LineHasBeenPartiallyDespatchedException) &&
                    _tranHasIgnoreCompleted == true && ignoreDespatchedCompleted == true)
                {
                    LogCollectionThunk log = _sageWrap.AuditController.CreateCollection();
                    LogEntryInterop logEnt = log.CreateNewLogEntry();
                    logEnt.ErrorReason = Sage200Rsrc.SOP_SO_ORDER_LINE_COULD_DESPATCH_COMPLETE;
                    logEnt.ResultCode = e.GetType().Name;
                    _sageWrap.AuditController.OnWarning(ref _transformId, ref log, ref dtlTransaction);
                    return;
                }
                _sageWrap.LogError(dtlTransaction, e, Sage200Rsrc.SOP_SO_ORDER_LINE_ERR);
                // Abort and RejectRecord both rethrow to CreateEntry, which then applies its
                // document-level action. Only Continue drops the failing line and carries
                // on with the next one.
                switch (_errAction)
                {
                    case eTransformErrorAction.eTransformErrorActionAbort: throw;
                    case eTransformErrorAction.eTransformErrorActionContinue: break;
                    case eTransformErrorAction.eTransformErrorActionRejectRecord: throw;
                }
            }
        }
        /// <summary>
        /// Builds or edits a stock item line. A new line is attached to the document and added to
        /// Lines before any field is set. An edited line keeps its item, so the record's Item value
        /// is ignored. The handler and allowed warnings are removed in finally, which works with a
        /// new delegate because delegates compare by target and method. On any error, the line's
        /// pending changes are discarded before rethrowing.
        /// </summary>
        private void AddItemLine(SOPOrderReturn salesOrder, Transaction transaction, string defaultWarehouse,
            SOPOrderReturnLine existingLine)
        {
            bool editingLine = existingLine != null ? true : false;
            string itemCode = editingLine == false ? transaction.GetValueNullReturn("Item") as string : existingLine.ItemCode;
            StockItem stockItem = _sageWrap.GetStockItemByCode(itemCode);
            // The warehouse stock view is resolved from the record and the header's warehouse
            // name. When none is found, WarehouseItem is left as it was.
            Sage.Accounting.Stock.Views.WarehouseStockItemView wareHouseItem = _sageWrap.GetStockItemView(transaction, defaultWarehouse, stockItem);
            SOPStandardItemLine itemLine = null;
            if (editingLine == true) { itemLine = existingLine as SOPStandardItemLine; }
            else
            {
                itemLine = new SOPStandardItemLine();
                itemLine.SOPOrderReturn = salesOrder;
                salesOrder.Lines.Add(itemLine);
            }
            itemLine.Validated += new ValidatedEventHandler(_sageWrap.SageObjectSet_Validated);
            try
            {
                Sage.Accounting.Application.AllowableWarnings.Add(itemLine, typeof(Ex20701Exception));
                Sage.Accounting.Application.AllowableWarnings.Add(itemLine, typeof(PriceAndDiscountHaveManualValuesException));
                Sage.Accounting.Application.AllowableWarnings.Add(itemLine, typeof(Ex20284Exception));
                if (editingLine == false)
                {
                    _sageWrap.SetField(itemLine, "Item", stockItem);
                }
                if (wareHouseItem != null)
                {
                    _sageWrap.SetField(itemLine, "WarehouseItem", wareHouseItem.WarehouseItem);
                }
                _sageWrap.SetField(itemLine, "ItemDescription", transaction);
                if (_overrideFulfilType == true) { _sageWrap.SetField(itemLine, "FulfilmentMethod", transaction); }

                Sage.Accounting.Application.AllowableWarnings.Add(itemLine, typeof(Ex21097Exception));
                Sage.Accounting.Application.AllowableWarnings.Add(itemLine, typeof(Ex21098Exception));
                // Units are matched by name within this stock item, and an unknown or missing name
                // keeps the line's current unit. A pricing unit is applied only when the item's
                // product group prices in multiple units.
                StockItemUnit unit = GetStockItemUnit(stockItem, transaction.GetValueNullReturn("SellingUnit") as string);
                if (unit != null)
                {
                    itemLine.SellingUnit = unit;
                }
                if (stockItem.ProductGroup.SellPricesUseMultUnits == true)
                {
                    unit = GetStockItemUnit(stockItem, transaction.GetValueNullReturn("PricingUnit") as string);
                    if (unit != null)
                    {
                        itemLine.PricingUnit = unit;
                    }
                }
                _sageWrap.SetFieldDecimal(itemLine, "LineQuantity", transaction, 5);
                // ToAllocateQuantity is skipped for drop-shipped lines. The check reads the
                // fulfilment method, which may have just been set from the record when the user
                // may override it.
                if (itemLine.FulfilmentMethod != SOPOrderFulfilmentMethodEnum.DropShipping)
                {
                    _sageWrap.SetFieldDecimal(itemLine, "ToAllocateQuantity", transaction, 5);
                }

                // Price and discount fields are written only when the user's permission allows
                // overriding them. Otherwise the line keeps the prices and discounts Sage
                // calculated.
                if (_overridePricesDisc == true)
                {
                    Sage.Accounting.Application.AllowableWarnings.Add(itemLine, typeof(Ex20319Exception));
                    _sageWrap.SetFieldDecimal(itemLine, "UnitSellingPrice", transaction, 5);
                    Sage.Accounting.Application.AllowableWarnings.Add(itemLine, typeof(Ex20320Exception));
                    _sageWrap.SetFieldDecimal(itemLine, "UnitDiscountPercent", transaction, 2);
                    _sageWrap.SetFieldDecimal(itemLine, "UnitDiscountValue", transaction, 5);
                }
                if (_tranHasDetailTaxCode == true) { _sageWrap.SetTaxCode(transaction, "TaxCode", itemLine, "TaxCode"); }
                _sageWrap.SetField(itemLine, "RequestedDeliveryDate", transaction);
                _sageWrap.SetField(itemLine, "PromisedDeliveryDate", transaction);
                // Traceable allocation runs after the quantities are set, because it draws exactly
                // ToAllocateQuantity from traceable stock.
                if (itemLine.TraceableType != TraceableTypeEnum.NonTraceable) { SetTraceableLineProperties(itemLine, transaction, itemLine.ToAllocateQuantity); }
                AddItemComments(itemLine, transaction);
                if (_amendAnalysisCodes == true)
                {
                    itemLine.ValidateAnalysisCodes();
                    _sageWrap.SetAnalysisFields(transaction, typeof(SOPOrderReturn), itemLine);
                }
                SetNominalAnlysis(itemLine, transaction);
                _sageWrap.SetSpareFields(itemLine, transaction);
                itemLine.Confirm();
                // The mapping is added only after Confirm succeeds. A line that failed is
                // therefore never written back by PostSalesOrderReturn.
                _lines.Add(itemLine.GetHashCode(), transaction);
            }
            catch
            {
                CancelLine(itemLine);
                throw;
            }
            finally
            {
                itemLine.Validated -= new ValidatedEventHandler(_sageWrap.SageObjectSet_Validated);
                Sage.Accounting.Application.AllowableWarnings.DeleteAll(itemLine);
            }
        }
        /// <summary>
        /// Accepts null so callers can pass any line cast with as. Pending edits are discarded on
        /// the line and, for a traceable item that has one, on its allocation adjustment too.
        /// </summary>
        private void CancelLine(SOPStandardItemLine itemLine)
        {
            if (itemLine == null) { return; }
            itemLine.DiscardChanges();
            if (itemLine.TraceableType != TraceableTypeEnum.NonTraceable && itemLine.TraceableAllocationAdjustment != null) { itemLine.TraceableAllocationAdjustment.DiscardAllChanges(); }
        }
        /// <summary>
        /// Criteria come either from IdentificationNo, BinName and SellByDate on the line, or, when
        /// allocation child records exist, from each child with its own quantity. With neither, the
        /// method returns before selections change and Sage's own allocation stands. Otherwise
        /// every current selection is cleared first, so only the imported criteria decide what is
        /// allocated, and the adjustment is confirmed at the end.
        /// </summary>
        private void SetTraceableLineProperties(SOPStandardItemLine itemLine, Transaction transaction, decimal lineQty)
        {
            string adjustmentIdentificationNo = string.Empty;
            string adjustmentBinName = string.Empty;
            DateTime sellByDate = DateTime.MinValue;
            if (_tranHasTraceIdFld == true && transaction.IsFieldSet(ADJUSTMENT_ALLOCATION_IDENTIFICATION)) { adjustmentIdentificationNo = transaction.GetFieldValues<string>(ADJUSTMENT_ALLOCATION_IDENTIFICATION); }
            if (_tranHasTraceBinFld == true && transaction.IsFieldSet(ADJUSTMENT_ALLOCATION_BIN)) { adjustmentBinName = transaction.GetFieldValues<string>(ADJUSTMENT_ALLOCATION_BIN); }
            if (_tranHasTraceSellByDateFld == true && transaction.IsFieldSet("SellByDate")) { sellByDate = transaction.GetFieldValues<DateTime>("SellByDate"); }
            bool hasTraceableDtlChild = _iterator.HasChild(SAGE200_SOP_ORD_DTL_TRACEABLE_ALLOC);
            TraceableSOPAllocationAdjustment adjustment = itemLine.TraceableAllocationAdjustment;
            // A failure to add this warning is ignored. The call is made even when no criteria
            // follow.
            try { Sage.Accounting.Application.AllowableWarnings.Add(adjustment, typeof(Ex20581Exception)); }
            catch (Exception) { }
            if (string.IsNullOrEmpty(adjustmentIdentificationNo) && string.IsNullOrEmpty(adjustmentBinName) && sellByDate == DateTime.MinValue && hasTraceableDtlChild == false) { return; }
            Sage.Accounting.Application.AllowableWarnings.Add(adjustment, typeof(Ex20579Exception));
            adjustment.Refresh();
            foreach (TraceableAdjustmentItem adjustmentItem in (TraceableAdjustmentItems)adjustment.AdjustmentItems) { adjustmentItem.IsSelected = false; }
            if (hasTraceableDtlChild == true)
            {
                if (_iterator.MoveChild(SAGE200_SOP_ORD_DTL_TRACEABLE_ALLOC) == true)
                {
                    CreateTraceableEntries(itemLine, adjustment);
                }
            }
            else
            {
                CreateTraceableEntry(adjustment, itemLine.TraceableType, adjustmentIdentificationNo, adjustmentBinName, sellByDate, lineQty);
            }
            adjustment.Confirm();
            _sageWrap.WriteTrace("CreateTraceableEntry - Confirm");
        }

        /// <summary>
        /// Each child supplies its own criteria and Quantity. Field presence is taken from the
        /// first allocation record of the run. The finally block returns the iterator to the detail
        /// level even when a child throws.
        /// </summary>
        private void CreateTraceableEntries(SOPStandardItemLine itemLine, TraceableSOPAllocationAdjustment adjustment)
        {
            try
            {
                while (_iterator.Read() == true)
                {
                    Transaction tran = _iterator.Item;
                    if (_hasCachedTraceable == false) { CacheTraceableEntry(tran); }
                    _sageWrap.AuditController.OnProcess(ref _transformId, ref tran);
                    decimal qty = tran.GetFieldValues<decimal>("Quantity");
                    CreateTraceableEntry(adjustment, itemLine.TraceableType, tran, qty);
                }
            }
            finally { _iterator.MoveParent(); }
        }

        /// <summary>
        /// Reads the criteria from an allocation record, trimming the sell-by date to its date part
        /// to match the comparison in the overload, and then delegates to it.
        /// </summary>
        private void CreateTraceableEntry(TraceableSOPAllocationAdjustment adjustment, TraceableTypeEnum traceableType, Transaction traceableTransaction, decimal qty)
        {
            string identificationNo = string.Empty;
            string binNo = string.Empty;
            DateTime sellByDate = DateTime.MinValue;
            if (_hasTraceableBatchSerialFld == true && traceableTransaction.IsFieldSet(ADJUSTMENT_ALLOCATION_IDENTIFICATION)) { identificationNo = traceableTransaction.GetFieldValues<string>(ADJUSTMENT_ALLOCATION_IDENTIFICATION); }
            if (_hasTraceableBinNameFld == true && traceableTransaction.IsFieldSet(ADJUSTMENT_ALLOCATION_BIN)) { binNo = traceableTransaction.GetFieldValues<string>(ADJUSTMENT_ALLOCATION_BIN); }
            if (_hasTraceableSellByFld == true && traceableTransaction.IsFieldSet("SellByDate")) { sellByDate = traceableTransaction.GetFieldValues<DateTime>("SellByDate").Date; }
            CreateTraceableEntry(adjustment, traceableType, identificationNo, binNo, sellByDate, qty);
        }

        /// <summary>
        /// Walks the adjustment items in order, skipping those with nothing available, and draws
        /// qty from items matching every given criterion. A batch gives up to its available plus
        /// already-assigned quantity, while a serial gives one unit each. Example: for batch qty 10
        /// where the first match holds 4 and the second holds 10, 4 is taken, then 6, and the
        /// method returns 0. Quantity left over at the end raises an error.
        /// </summary>
        private decimal CreateTraceableEntry(TraceableSOPAllocationAdjustment adjustment, TraceableTypeEnum traceableType, string identificationNo, string binNo, DateTime sellByDate, decimal qty)
        {
            decimal adjustedQty = qty;
            TraceableAdjustmentItems items = (TraceableAdjustmentItems)adjustment.AdjustmentItems;
            foreach (TraceableAdjustmentItem item in items)
            {
                bool isSelected = true;
                bool anyCriteriaMet = false;
                if (item.AvailableQuantity <= 0)
                {
                    // Item is not available skip this item
                    continue;
                }
                if (string.IsNullOrEmpty(identificationNo) == false)
                {
                    isSelected = item.IdentificationNo == identificationNo && isSelected;
                    anyCriteriaMet = true;
                }
                if (string.IsNullOrEmpty(binNo) == false)
                {
                    isSelected = item.BinName == binNo && isSelected;
                    anyCriteriaMet = true;
                }
                if (sellByDate != DateTime.MinValue)
                {
                    isSelected = item.SellByDate.Date == sellByDate && isSelected;
                    anyCriteriaMet = true;
                }
                if (isSelected == true) { item.IsSelected = isSelected; }
                _sageWrap.WriteTrace(string.Format("CreateTraceableEntry - IsSelected - {0} | IdentificationNo - Requested {1} - Item {2} | BinName - Requested {3} - Item {4} | SellByDate Requested {5} - Item {6}", isSelected, identificationNo, item.IdentificationNo, binNo, item.BinName, sellByDate, item.SellByDate));
                // Quantity is taken only when at least one criterion was given. With none,
                // matching items are only marked selected, the full qty remains, and the leftover
                // check below raises the error for any positive qty.
                if (isSelected == true && anyCriteriaMet == true)
                {
                    if (traceableType == TraceableTypeEnum.Batch)
                    {
                        // Consume quantity.
                        decimal consumeQty = adjustedQty;
                        // The quantity already on the item counts as available to it. An item
                        // showing 3 available with 2 already assigned can give 5.
                        decimal itemQty = item.AvailableQuantity + item.Quantity;
                        if (itemQty < adjustedQty) { consumeQty = itemQty; }
                        _sageWrap.SetFieldDecimal(item, "Quantity", consumeQty, 5);
                        adjustedQty -= consumeQty;
                        if (adjustedQty <= 0)
                        {
                            // No quantity left to consume
                            return 0;
                        }
                    }
                    else
                    {
                        // Serial
                        // Unit qty = 1
                        _sageWrap.SetFieldDecimal(item, "Quantity", 1m, 5);
                        adjustedQty -= 1m;
                        if (adjustedQty <= 0)
                        {
                            // No quantity left to consume
                            return 0;
                        }
                    }
                }
            }
            // Reached with quantity left only when the matches ran out. Criteria names and values
            // are joined with " - " in the same order; for example, identification plus bin gives
            // "IdentificationNo - BinName" with values such as "B1 - A3". The final return is
            // reached only when qty was zero or negative to begin with.
            if (adjustedQty > 0)
            {
                string field = string.Empty;
                string value = string.Empty;
                if (string.IsNullOrEmpty(identificationNo) == false)
                {
                    field = ADJUSTMENT_ALLOCATION_IDENTIFICATION;
                    value = identificationNo;
                }
                if (string.IsNullOrEmpty(binNo) == false)
                {
                    if (string.IsNullOrEmpty(field) == false) { field += " - "; value += " - "; }
                    field += ADJUSTMENT_ALLOCATION_BIN;
                    value += binNo;
                }
                if (sellByDate != DateTime.MinValue)
                {
                    if (string.IsNullOrEmpty(field) == false) { field += " - "; value += " - "; }
                    field += "SellByDate";
                    value += sellByDate.ToString();
                }
                throw new Sage200ImportException(string.Format(Sage200Rsrc.SOP_SO_ORDER_LINE_ADJ_NO_QTY_AVAILABLE, qty, field, value));
            }
            return adjustedQty;
        }
        /// <summary>
        /// Read once per importer. Later allocation records, even under other lines or documents,
        /// are assumed to share this layout.
        /// </summary>
        private void CacheTraceableEntry(Transaction transaction)
        {
            _hasTraceableBatchSerialFld = transaction.HasField(ADJUSTMENT_ALLOCATION_IDENTIFICATION);
            _hasTraceableBinNameFld = transaction.HasField(ADJUSTMENT_ALLOCATION_BIN);
            _hasTraceableSellByFld = transaction.HasField("SellByDate");
            _hasCachedTraceable = true;
        }
        /// <summary>
        /// Queries the stock unit views by item id and unit name and returns the first match's
        /// unit, or null when nothing matches.
        /// </summary>
        private StockItemUnit GetStockItemUnit(StockItem stockItem, string stockItemUnitName)
        {
            StockItemUnit unit = null;
            Sage.Accounting.Stock.Views.StockItemUnitViews units = new Sage.Accounting.Stock.Views.StockItemUnitViews();
            Filters filt = units.Query.Filters;
            filt.Clear();
            filt.Add(new Filter("ItemID", stockItem.Item));
            filt.Add(new Filter("Name", stockItemUnitName));
            units.Find();
            if (units.First != null)
            {
                unit = units.First.StockItemUnit;
            }
            return unit;
        }
        /// <summary>
        /// Free-text lines take code, description, quantity, price and cost straight from the
        /// record. Discounts and the confirmation intent are applied only with the matching user
        /// permissions. Nominal code validation is called with false before the nominal
        /// specification is set.
        /// </summary>
        private void AddFreeTextLine(SOPOrderReturn salesOrder, Transaction transaction, SOPOrderReturnLine existingLine)
        {
            bool editingLine = existingLine != null ? true : false;
            string freeText = editingLine == false ? transaction.GetValueNullReturn("Item") as string : existingLine.ItemCode;
            SOPFreeTextLine freeTextLine = null;
            if (editingLine == true) { freeTextLine = existingLine as SOPFreeTextLine; }
            else
            {
                freeTextLine = new SOPFreeTextLine();
                freeTextLine.SOPOrderReturn = salesOrder;
                salesOrder.Lines.Add(freeTextLine);
            }
            _sageWrap.SetField(freeTextLine, "ItemCode", transaction);
            _sageWrap.SetField(freeTextLine, "ItemDescription", transaction);
            _sageWrap.SetFieldDecimal(freeTextLine, "LineQuantity", transaction, 5);
            _sageWrap.SetFieldDecimal(freeTextLine, "UnitSellingPrice", transaction, 5);
            _sageWrap.SetFieldDecimal(freeTextLine, "CostPrice", transaction, 5);
            if (_overridePricesDisc == true)
            {
                Sage.Accounting.Application.AllowableWarnings.Add(freeTextLine, typeof(Ex20320Exception));
                _sageWrap.SetFieldDecimal(freeTextLine, "UnitDiscountPercent", transaction, 2);
                _sageWrap.SetFieldDecimal(freeTextLine, "UnitDiscountValue", transaction, 5);
            }
            _sageWrap.SetField(freeTextLine, "SellingUnitDescription", transaction);
            if (_tranHasDetailTaxCode == true) { _sageWrap.SetTaxCode(transaction, "TaxCode", freeTextLine, "TaxCode"); }
            if (_overrideCofirmation == true) { _sageWrap.SetField(freeTextLine, "ConfirmationIntentType", transaction); }
            _sageWrap.SetField(freeTextLine, "RequestedDeliveryDate", transaction);
            _sageWrap.SetField(freeTextLine, "PromisedDeliveryDate", transaction);
            AddItemComments(freeTextLine, transaction);
            if (_amendAnalysisCodes == true) { _sageWrap.SetAnalysisFields(transaction, typeof(SOPOrderReturn), freeTextLine); }
            freeTextLine.ValidateNominalCode(false);
            SetNominalAnlysis(freeTextLine, transaction);
            _sageWrap.SetSpareFields(freeTextLine, transaction);
            _lines.Add(freeTextLine.GetHashCode(), transaction);
        }
        /// <summary>
        /// The stored charge is matched by Code in a collection created on first use. That
        /// collection is kept for the whole run and disposed with the importer.
        /// </summary>
        private void AddAdditionalChargeLine(SOPOrderReturn salesOrder, Transaction transaction, SOPOrderReturnLine existingLine)
        {
            bool editingLine = existingLine != null ? true : false;
            string additionalCharge = editingLine == false ? transaction.GetValueNullReturn("Item") as string : existingLine.ItemCode;
            SOPAdditionalChargeLine additionalChargeLine = null;
            if (editingLine == true) { additionalChargeLine = existingLine as SOPAdditionalChargeLine; }
            else
            {
                additionalChargeLine = new SOPAdditionalChargeLine();
                additionalChargeLine.SOPOrderReturn = salesOrder;
                salesOrder.Lines.Add(additionalChargeLine);
            }
            if (_additionalCharges == null)
            {
                _additionalCharges = new SOPAdditionalCharges();
            }
            _sageWrap.SetFieldForeignKeyObject(transaction, "StoredCharge", additionalChargeLine, _additionalCharges, "Code");
            _sageWrap.SetField(additionalChargeLine, "ItemDescription", transaction);
            _sageWrap.SetField(additionalChargeLine, "ChargeValue", transaction);
            _sageWrap.SetField(additionalChargeLine, "CostPrice", transaction);
            if (_tranHasDetailTaxCode == true) { _sageWrap.SetTaxCode(transaction, "TaxCode", additionalChargeLine, "TaxCode"); }
            if (_amendAnalysisCodes == true) { _sageWrap.SetAnalysisFields(transaction, typeof(SOPOrderReturn), additionalChargeLine); }
            SetNominalAnlysis(additionalChargeLine, transaction);
            _sageWrap.SetSpareFields(additionalChargeLine, transaction);
            _lines.Add(additionalChargeLine.GetHashCode(), transaction);
        }
        /// <summary>
        /// Comment lines carry only a description, the two display flags, analysis codes and spare
        /// fields. They have no quantity, price, tax or nominal.
        /// </summary>
        private void AddCommentLine(SOPOrderReturn sopOrder, Transaction transaction, SOPOrderReturnLine existingLine)
        {
            bool editingLine = existingLine != null ? true : false;
            string comment = editingLine == false ? transaction.GetValueNullReturn("Item") as string : existingLine.ItemCode;
            SOPCommentLine commentLine = null;
            if (editingLine == true) { commentLine = existingLine as SOPCommentLine; }
            else
            {
                commentLine = new SOPCommentLine();
                commentLine.SOPOrderReturn = sopOrder;
                sopOrder.Lines.Add(commentLine);
            }
            _sageWrap.SetField(commentLine, "ItemDescription", transaction);
            _sageWrap.SetField(commentLine, "ShowOnCustomerDocs", transaction);
            _sageWrap.SetField(commentLine, "ShowOnPickingListType", transaction);
            if (_amendAnalysisCodes == true) { _sageWrap.SetAnalysisFields(transaction, typeof(SOPOrderReturn), commentLine); }
            _sageWrap.SetSpareFields(commentLine, transaction);
            _lines.Add(commentLine.GetHashCode(), transaction);
        }
        /// <summary>
        /// Takes the shared persistent line type, so both item and free-text lines use it.
        /// </summary>
        private void AddItemComments(PersistentSOPOrderReturnLine itemLine, Transaction transaction)
        {
            _sageWrap.SetField(itemLine, "PickingListComment", transaction);
            _sageWrap.SetField(itemLine, "DespatchNoteComment", transaction);
        }
        /// <summary>
        /// The wrapper turns the NominalSpecification text into a specification object that is set
        /// on the line. It is used for item, free-text and charge lines.
        /// </summary>
        private void SetNominalAnlysis(SOPOrderReturnLine itemLine, Transaction transaction)
        {
            _sageWrap.SetField(itemLine, "NominalSpecification", _sageWrap.CreateNonimalSpec(transaction.GetValueNullReturn("NominalSpecification") as string));
        }

        /// <summary>
        /// UseInvoiceAddress is applied first, and the delivery fields are written only when it
        /// ends up false. Tax code and country code follow only when the header layout carries
        /// those fields.
        /// </summary>
        private void AmendDeliveryAddress(SOPOrderReturn salesOrder, Transaction transaction)
        {
            _sageWrap.SetField(salesOrder, "UseInvoiceAddress", transaction);
            if (!salesOrder.UseInvoiceAddress)
            {
                SOPDocDelAddress docDelAddress = salesOrder.SOPDocDelAddress;
                _sageWrap.SetField(docDelAddress, "PostalName", transaction);
                _sageWrap.SetField(docDelAddress, "AddressLine1", transaction);
                _sageWrap.SetField(docDelAddress, "AddressLine2", transaction);
                _sageWrap.SetField(docDelAddress, "AddressLine3", transaction);
                _sageWrap.SetField(docDelAddress, "AddressLine4", transaction);
                _sageWrap.SetField(docDelAddress, "City", transaction);
                _sageWrap.SetField(docDelAddress, "County", transaction);
                _sageWrap.SetField(docDelAddress, "PostCode", transaction);
                _sageWrap.SetField(docDelAddress, "Country", transaction);
                _sageWrap.SetField(docDelAddress, "Contact", transaction);
                _sageWrap.SetField(docDelAddress, "TelephoneNo", transaction);
                _sageWrap.SetField(docDelAddress, "FaxNo", transaction);
                _sageWrap.SetField(docDelAddress, "EmailAddress", transaction);
                SetTaxRegistrationCode(docDelAddress, transaction);
                if (_tranHasTaxCodeFld == true) { _sageWrap.SetTaxCode(transaction, "TaxCode", docDelAddress, "TaxCode"); }
                if (_tranHasDelAddCntryCodeFld == true) { _sageWrap.SetField(docDelAddress, "CountryCode", _sageWrap.GetCountryByCode(transaction.GetValueNullReturn("CountryCode") as string)); }
            }
        }

        /// <summary>
        /// A failure on TaxNo is logged against the record and not rethrown. The remaining delivery
        /// address fields are still filled in.
        /// </summary>
        private void SetTaxRegistrationCode(SOPDocDelAddress docDelAddress, Transaction transaction)
        {
            try
            {
                _sageWrap.SetField(docDelAddress, "TaxNo", transaction);
            }
            catch (Exception e)
            {
                try
                {
                    _sageWrap.SetField(docDelAddress, "TaxNo", transaction);
                }
                catch (Exception)
                {

                }
                _sageWrap.LogError(transaction, e, Sage200Rsrc.SOP_SO_ORDER_ERR);
            }
        }

        private void AmendCashAccountInvoiceAddress(SOPOrderReturn salesOrder, Transaction transaction)
        {
            // BE WELL AWARE: We ignore the IsCashCustomer flag on the table which determines if the record is cash or standard
            // We are therefore gonna check the instance of the customer against the reference
            if ((_allowCashOrders == true) && (_cashCustAccountReference == salesOrder.Customer.Reference))
            {
                // When the order's customer is the ledger's cash account, the type is set to
                // Standard. The cash invoice address is then filled from the Invoice* record
                // fields, each named explicitly because they differ from the address property
                // names.
                salesOrder.CustomerType = CustomerAccountTypeEnum.Standard;
                CashAcctInvoiceAddress cashAcctInvAdd = salesOrder.CashAcctInvoiceAddress;

                // Set the Invoice Address objects
                _sageWrap.SetField(cashAcctInvAdd, "PostalName", transaction, FIELD_INV_POST_NAME);
                _sageWrap.SetField(cashAcctInvAdd, "AddressLine1", transaction, FIELD_INV_ADD_1);
                _sageWrap.SetField(cashAcctInvAdd, "AddressLine2", transaction, FIELD_INV_ADD_2);
                _sageWrap.SetField(cashAcctInvAdd, "AddressLine3", transaction, FIELD_INV_ADD_3);
                _sageWrap.SetField(cashAcctInvAdd, "AddressLine4", transaction, FIELD_INV_ADD_4);
                _sageWrap.SetField(cashAcctInvAdd, "City", transaction, FIELD_INV_CITY);
                _sageWrap.SetField(cashAcctInvAdd, "County", transaction, FIELD_INV_COUNTY);
                _sageWrap.SetField(cashAcctInvAdd, "PostCode", transaction, FIELD_INV_POST_CODE);
                _sageWrap.SetField(cashAcctInvAdd, "Country", transaction, FIELD_INV_COUNTRY);
            }
        }
        /// <summary>
        /// Writes the line's key as text into the detail record. When that record is sent again,
        /// CreateDetailEntry casts the text back to a key to match this line.
        /// </summary>
        private void SetLineIdToTransaction(PersistentSOPOrderReturnLine itemLine, Transaction detailLine)
        {
            if (_tranHasLineIdFld == true)
            {
                detailLine.SetFieldValue("SOPOrderReturnLine", itemLine.SOPOrderReturnLine.ToString());
            }
        }
        private void PrintPaymentInvoice(SOPOrder oSOPOrder)
        {
        }

        private void AddOnlineCardPayment(SOPOrder salesOrder, Transaction transaction)
        {
            salesOrder.PaymentWithOrder = true;
            salesOrder.PaymentType = SOPOrderPaymentTypeEnum.OnlineCardPayment;
            salesOrder.PaymentValue = 20.00m;
            SOPPaymentMethods methods = new SOPPaymentMethods(true);
            methods.Query.Filters.Add(new Filter("Name", "Online Card Payment"));
            SOPPaymentMethod method = methods.First;
            salesOrder.PaymentDetails.PaymentMethod = method;
            salesOrder.OnlinePrePost(true, true, true);
            SOPCardProcessingAdaptor adaptor = SOPCardProcessingAdaptorFactory.Factory.CreateNew(salesOrder);
            _sageWrap.SetField(adaptor, "CardType", transaction);
            _sageWrap.SetField(adaptor, "CardNumber", transaction);
            _sageWrap.SetField(adaptor, "CardHolderName", transaction);
            _sageWrap.SetField(adaptor, "CV2", transaction);
            _sageWrap.SetField(adaptor, FIELD_CARDPROCESS_START_DATE, transaction);
            _sageWrap.SetField(adaptor, "ExpiryDate", transaction);
            _sageWrap.SetField(adaptor, "BillingAddressLine1", transaction);
            _sageWrap.SetField(adaptor, FIELD_CARDPROCESS_BILLADD2, transaction);
            adaptor.CreatePayment();
        }
        #endregion Create Detail Entries
        #region Cache Fields
        /// <summary>
        /// Runs once, on the first header of the run. It reads ledger settings, resolves the active
        /// user's SOP permissions (a user without any stops the run), and records which optional
        /// fields the header layout carries. The default warehouse is the last Standard-type entry
        /// in the user's list, so with two such entries the second wins; with none it stays null.
        /// </summary>
        private void CacheTransactionFields(Transaction transaction)
        {
            _sopLedger = SOPLedger.CreateNew();
            _autoGenOrdNos = _sopLedger.Setting.AutoGenOrderReturnNos;
            _recordCancelledLines = _sopLedger.Setting.RecordCancelledOrdLines;
            _allowPaymentsWithOrder = _sopLedger.Setting.AllowPaymentWithOrder;
            _useCardProcessing = _sopLedger.Setting.UseCardProcessing;

            _tranHasDeleteDocumentFld = transaction.HasField(FIELD_DELETE);
            _tranHasWarehouse = transaction.HasField("Warehouse");
            _tranHasIgnoreCompleted = transaction.HasField(FIELD_IGNORE_COMPLETED_LINE);
            // The payment method collection is built only when the ledger allows payment with
            // order, using the card-processing setting. ProcessPaymentWithOrder rejects payments
            // in every other case.
            if (_allowPaymentsWithOrder == true)
            {
                _useCardProcessing = _sopLedger.Setting.UseCardProcessing;
                _paymentMethods = new SOPPaymentMethods(_useCardProcessing);
            }
            using (SOPUserPermissions perms = new SOPUserPermissions())
            using (SOPUserPermission userPerm = perms.FetchByNumber(_sageWrap.ActiveUserNumber))
            {
                if (userPerm == null)
                {
                    throw new Sage200ImportException(string.Format(Sage200Rsrc.SOP_SO_ORDER_NO_PERMISSIONS, _sageWrap.ActiveUserName));
                }
                _overridePricesDisc = userPerm.OverridePricesDiscounts;
                _overrideFulfilType = userPerm.OverrideFulfilmentMethod;
                _overrideCofirmation = userPerm.OverrideConfirmationMethod;
                for (int i = 0; i < userPerm.DefaultWarehouses.Count; i++)
                {
                    SOPUserDefaultWarehouse wareHouse = userPerm.DefaultWarehouses[i];
                    if (wareHouse.OrderType == SOPOrderEntryTypeEnum.Standard) { _defaultWarehouse = wareHouse.Warehouse.Name; }
                }
            }
            _tranHasDocumentNoFld = transaction.HasField("DocumentNo");
            _tranHasTaxCodeFld = transaction.HasField("TaxCode");
            _tranHasGeneratePO = transaction.HasField(FIELD_GENERATE_PO);
            _tranHasOverrideCreditLimit = transaction.HasField(FIELD_OVERRIDE_CRED_LIMIT);
            _tranHasDelAddCntryCodeFld = transaction.HasField("CountryCode");
            _allowCashOrders = _sopLedger.Setting.AllowCashOrders;
            // The cash account reference is read only when cash orders are allowed.
            // AmendCashAccountInvoiceAddress compares it with each order's customer reference.
            _cashCustAccountReference = _allowCashOrders == true ? _sopLedger.Setting.CashOrderAccount.Reference : string.Empty;
            _tranHasDocTypeFld = transaction.HasField(FIELD_DOCUMENT_TYPE);
            _warehouses = new Warehouses();
            _amendAnalysisCodes = _sopLedger.Setting.AmendAnalysisCodes;
            _tranHasDetermineBestDiscount = transaction.HasField(FIELD_DETERMINE_BEST_DISC);
        }

        /// <summary>
        /// Called once, from the first detail record. These flags then govern every detail record
        /// in the run.
        /// </summary>
        private void CacheDetailFields(Transaction transaction)
        {
            _tranHasLineType = transaction.HasField(FIELD_LINE_TYPE);
            _tranHasDetailTaxCode = transaction.HasField("TaxCode");
            _tranHasLineIdFld = transaction.HasField("SOPOrderReturnLine");
            _tranHasTraceIdFld = transaction.HasField(ADJUSTMENT_ALLOCATION_IDENTIFICATION);
            _tranHasTraceBinFld = transaction.HasField(ADJUSTMENT_ALLOCATION_BIN);
            _tranHasTraceSellByDateFld = transaction.HasField("SellByDate");
            _tranHasDeleteLineFld = transaction.HasField(FIELD_DELETE);
            _cachedDetailFields = true;
        }
        #endregion
        #region General
        /// <summary>
        /// Synchroniser callback: a line's identity is its key as text, the same form
        /// SetLineIdToTransaction writes out.
        /// </summary>
        private string RetrieveLineId(object lineItem)
        {
            return (lineItem as SOPOrderReturnLine).SOPOrderReturnLine.ToString();
        }
        /// <summary>
        /// Used both by the synchroniser and for explicit line deletes. The listed warnings are
        /// allowed, one of them only when the ledger records cancelled lines, and the line is
        /// removed with that same setting.
        /// </summary>
        private void DeleteLine(object lineItem)
        {
            if (_recordCancelledLines == true) { Sage.Accounting.Application.AllowableWarnings.Add(lineItem, typeof(Ex20284Exception)); }
            Sage.Accounting.Application.AllowableWarnings.Add(lineItem, typeof(LineHasAllocatedStockException));
            (lineItem as SOPOrderReturnLine).RemoveLine(_recordCancelledLines);
        }
        /// <summary>
        /// True only when the field is set and its text parses as true with Boolean.TryParse, which
        /// ignores case. "1", "yes" and an unset field all give false.
        /// </summary>
        private bool IsBooleanFieldSetTrue(Transaction dtlTransaction, string fieldId)
        {
            bool parseVal = false;
            return dtlTransaction.IsFieldSet(fieldId) && Boolean.TryParse(dtlTransaction.GetFieldValues(fieldId).ToString(), out parseVal) && parseVal;
        }

        private void DisposeObj(IDisposable obj)
        {
            if (obj != null)
            {
                obj.Dispose();
                obj = null;
            }
        }

        /// <summary>
        /// The finalizer passes false, which disposes nothing. Cached collections are released only
        /// through Dispose.
        /// </summary>
        ~SOPSalesOrder()
        {
            Dispose(false);
        }

        #region IDisposable Members
        public void Dispose()
        {
            Dispose(true);
            // Suppressing finalization stops the finalizer from running after an explicit Dispose.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases the ledger and cached collections, and also the wrapper passed to Initialise.
        /// Disposing the importer therefore ends the wrapper's life as well.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                DisposeObj(_sopLedger);
                DisposeObj(_customers);
                DisposeObj(_additionalCharges);
                DisposeObj(_paymentMethods);
                DisposeObj(_warehouses);
                DisposeObj(_sageWrap);
            }
        }
        #endregion
        #endregion
        #endregion
        #endregion
    }
}
