/*
 * Imports sales documents (orders, returns, quotes and proformas) from a tree of source records
 * into the Sage SOP ledger, inserting new documents or updating, cancelling or synchronising
 * existing ones. Initialise stores the iterator, the wrapper and the requested operation modes.
 * CreateTransactions checks the first record, caches ledger settings, user permissions and
 * field-presence flags, then hands each header record to CreateEntry. CreateEntry moves the shared
 * iterator down to the line records and dispatches each by line type; item lines may move it down
 * again to allocation records, and every such walk ends with MoveParent. PostSalesOrderReturn then
 * confirms and posts lines and header in one persistent transaction and writes the saved line keys
 * back to the source records.
 */
using Sage.Accounting;
using Sage.Accounting.Common;
using Sage.Accounting.Exceptions;
using Sage.Accounting.OrderProcessing;
using Sage.Accounting.SalesLedger;
using Sage.Accounting.SOP;
using Sage.Accounting.SOP.Factories;
using Sage.Accounting.Stock;
using Sage.Accounting.Stock.Views;
using Sage.Common.Collections.Generic;
using Sage.Common.Data;
using Sage.ObjectStore;
using Sage.ObjectStore.Builder;
using Pelrobex.Resources;
using Pelrobex.Log;
using Pelrobex.Data.Transform;
using Pelrobex.Utils;
using Pelrobex.Utils.Reflection;
using System;
using System.Collections.Generic;
using System.Data;

namespace Pelrobex.Connectors.Sage200
{
    /// <summary>
    /// Handles header records with id SOPOrder, line records with id SOPOrderLine beneath them, and
    /// TraceableSOPOrderAllocation records beneath item lines. Instance state is shared across all
    /// headers in one run: cached flags are set from the first record seen at each level and reused
    /// for every later record at that level.
    /// </summary>
    internal class SOPSalesOrder : ISage200Import, IDisposable
    {
        /// <summary>
        /// Transaction ids for the three levels of the iterator tree. CreateTransactions rejects a
        /// run whose first record is not the header id, and the finally block in CreateEntry
        /// compares against it to tell whether the cursor was left below header level.
        /// </summary>
        private const string SAGE200_SOP_ORD_HDR = "SOPOrder";
        private const string SAGE200_SOP_ORD_DTL = "SOPOrderLine";
        private const string SAGE200_SOP_ORD_DTL_TRACEABLE_ALLOC = "TraceableSOPOrderAllocation";

        /// <summary>
        /// Source field names checked with HasField once per run and with IsFieldSet per record; a
        /// field that is absent from the layout is never read, even if a later record would carry
        /// it.
        /// </summary>
        private const string FIELD_LINE_TYPE = "SOPLineType";
        private const string FIELD_CARDPROCESS_START_DATE = "StartDate";
        private const string FIELD_CARDPROCESS_BILLADD2 = "BillingAddressLine2";
        private const string FIELD_CARDPROCESS_BILLPOST = "BillingPostCode";
        private const string FIELD_DETERMINE_BEST_DISC = "DetermineBestDiscount";
        private const string FIELD_DOCUMENT_TYPE = "DocumentType";
        private const string FIELD_GENERATE_PO = "GeneratePurchaseOrder";
        private const string FIELD_OVERRIDE_CRED_LIMIT = "OverrideCreditLimit";
        private const string FIELD_INV_POST_NAME = "InvoicePostalName";
        private const string FIELD_INV_ADD_1  = "InvoiceAddress1";
        private const string FIELD_INV_ADD_2 = "InvoiceAddress2";
        private const string FIELD_INV_ADD_3 = "InvoiceAddress3";
        private const string FIELD_INV_ADD_4 = "InvoiceAddress4";
        private const string FIELD_INV_CITY = "InvoiceCity";
        private const string FIELD_INV_POST_CODE = "InvoicePostCode";
        private const string FIELD_INV_COUNTY = "InvoiceCounty";
        private const string FIELD_INV_COUNTRY = "InvoiceCountry";
        /// <summary>
        /// The same delete flag name is read at header level, where a true value cancels the whole
        /// document, and at line level, where it removes one existing line.
        /// </summary>
        private const string FIELD_DELETE = "DeleteRecord";
        private const string FIELD_IGNORE_COMPLETED_LINE = "IgnoreFullyDespatchedLines";

        /// <summary>
        /// Criteria names shared by item line records and their allocation child records when
        /// picking traceable stock items to allocate.
        /// </summary>
        private const string ADJUSTMENT_ALLOCATION_BIN = "BinName";
        private const string ADJUSTMENT_ALLOCATION_IDENTIFICATION = "IdentificationNo";

        /// <summary>
        /// Used when the header has no DetermineBestDiscount field or leaves it unset; the chosen
        /// value is passed both to DetermineBestDiscount and to Confirm and Post.
        /// </summary>
        private const bool DETERMINE_BEST_DISCOUNT_DEFAULT = true;
        /// <summary>
        /// New documents become orders unless the header supplies a DocumentType value.
        /// </summary>
        private const SOPDocumentTypeEnum DOC_TYPE_DEFAULT = SOPDocumentTypeEnum.Order;

        /// <summary>
        /// Created on the first additional charge line and reused as the lookup collection for
        /// StoredCharge codes; disposed in Dispose.
        /// </summary>
        private SOPAdditionalCharges _additionalCharges;
        private bool _allowCashOrders;
        private bool _allowPaymentsWithOrder;
        private bool _amendAnalysisCodes;
        private Application _application;
        private bool _autoGenOrdNos;
        /// <summary>
        /// Set once by CacheDetailFields, so every line record in the run is assumed to share the
        /// first line record's field layout.
        /// </summary>
        private bool _cachedDetailFields;
        private bool _cachedTraceableFields;
        private string _cashCustAccountReference;
        private Customers _customers;
        private string _defaultWarehouse;
        /// <summary>
        /// Chosen by the caller; decides whether a failed header stops the run, is rejected and
        /// cancelled, or is saved as far as it got.
        /// </summary>
        private eTransformErrorAction _errAction;
        private bool _isDeleting;
        private bool _isInserting;
        private bool _isSynching;
        private bool _isUpdating;
        /// <summary>
        /// Shared cursor over the record tree. CreateEntry, CreateDetailEntry and
        /// SetTraceableLineProperties all move it, so its level must be restored before control
        /// returns to the header loop.
        /// </summary>
        private TransactionIterator _iterator;
        /// <summary>
        /// Maps the hash code of each line object built or amended for the current header to its
        /// source line record, so the saved line key can be written back after posting. Rebuilt at
        /// the start of every header.
        /// </summary>
        private Dictionary<int, Transaction> _lines;
        private bool _overrideCofirmation;
        private bool _overrideFulfilType;
        private bool _overridePricesDisc;
        private SOPPaymentMethods _paymentMethods;
        private bool _recordCancelledLines;
        private Sage200APIWrapper _sageWrap;
        private SOPLedger _sopLedger;
        /// <summary>
        /// Created per header when synchronising; it is told about the document's existing lines,
        /// marks the ones the source mentions, and removes the rest through DeleteLine.
        /// </summary>
        private TransactionSynchroniser _synchronisor;
        /// <summary>
        /// Field-presence flags taken from the first header record by CacheTransactionFields.
        /// </summary>
        private bool _tranHasDelAddCntryCodeFld;
        private bool _tranHasDeleteDocumentFld;
        private bool _tranHasDeleteLineFld;
        private bool _tranHasDetailTaxCode;
        private bool _tranHasDetermineBestDiscount;
        private bool _tranHasDocTypeFld;
        private bool _tranHasDocumentNoFld;
        private bool _tranHasGeneratePO;
        private bool _tranHasIgnoreCompleted;
        /// <summary>
        /// Field-presence flags taken from the first line record by CacheDetailFields.
        /// </summary>
        private bool _tranHasLineIdFld;
        private bool _tranHasLineType;
        private bool _tranHasOverrideCreditLimit;
        private bool _tranHasTaxCodeFld;
        private bool _tranHasTraceBinFld;
        private bool _tranHasTraceIdFld;
        private bool _tranHasTraceSellByDateFld;
        /// <summary>
        /// Flags for allocation child records, filled by CacheTraceableEntry from the first such
        /// record.
        /// </summary>
        private bool _hasCachedTraceable;
        private bool _hasTraceableBatchSerialFld;
        private bool _hasTraceableBinNameFld;
        private bool _hasTraceableSellByFld;
        private bool _tranHasWarehouse;
        private string _transformId;
        private eERPUpdateOperation _updateOperation;
        private bool _useCardProcessing;
        private Warehouses _warehouses;

        //*********************************************************************
        //
        // Initialise
        //
        // PURPOSE: Initialise class for import
        //
        //*********************************************************************
        void ISage200Import.Initialise(string transformId, TransactionIterator iterator, eERPUpdateOperation updateOperation, eTransformErrorAction errorAction, Sage200APIWrapper wrapper)
        {
            // Stores the run's collaborators and turns the operation bit flags into four mode
            // booleans read throughout CreateEntry and CreateDetailEntry.
            this._transformId = transformId;
            this._iterator = iterator;
            this._errAction = errorAction;
            this._sageWrap = wrapper;
            this._updateOperation = updateOperation;
            this._application = wrapper.Application;
            this._lines = new Dictionary<int, Transaction>();
            // The implicit-synchronise bit switches on all four modes, including line
            // synchronisation. The other bits add single modes, so eUpdate combined with eInsert
            // gives updating and inserting but no deleting and no synchronising.
            if ((this._updateOperation & Pelrobex.Resources.eERPUpdateOperation.eSynchroniseImplicit) == Pelrobex.Resources.eERPUpdateOperation.eSynchroniseImplicit)
            {
                this._isSynching = true;
                this._isUpdating = true;
                this._isInserting = true;
                this._isDeleting = true;
            }
            if ((this._updateOperation & Pelrobex.Resources.eERPUpdateOperation.eUpdate) == Pelrobex.Resources.eERPUpdateOperation.eUpdate)
                this._isUpdating = true;
            if ((this._updateOperation & Pelrobex.Resources.eERPUpdateOperation.eInsert) == Pelrobex.Resources.eERPUpdateOperation.eInsert)
                this._isInserting = true;
            if ((this._updateOperation & Pelrobex.Resources.eERPUpdateOperation.eDelete) == Pelrobex.Resources.eERPUpdateOperation.eDelete)
                this._isDeleting = true;
        }

        /// <summary>
        /// ISage200Connector
        /// </summary>
        bool ISage200Import.IsPrintJob
        {
            // Documents are saved while they are built, so no separate print stage is requested.
            get { return false; }
        }

        //*********************************************************************
        //
        // CreateTransactions
        //
        // PURPOSE: Create an entry in Sage 200
        //
        //*********************************************************************
        void ISage200Import.CreateTransactions()
        {
            string transactionId = string.Empty;
            // On a non-empty iterator the first record is read only to cache settings and field
            // flags and to check its id; an empty iterator skips both and the loop below reads
            // nothing.
            if (!this._iterator.EOF)
            {
                this._iterator.MoveFirst();
                Transaction tranFirst = this._iterator.Item();
                transactionId = tranFirst.TransactionId;
                // Caching runs before the id check, so ledger settings and user permissions are
                // loaded, and a missing permission record throws, even when the id check would
                // then fail.
                this.CacheTransactionFields(tranFirst);
                
                // Only header records may start the run; any other first id stops it before any
                // document is touched.
                if (transactionId != SAGE200_SOP_ORD_HDR)
                    throw new Exception(String.Format(Sage200Rsrc.INVALID_ENTRY_TRAN_ID, transactionId, SAGE200_SOP_ORD_HDR));
            }

            // The counter is passed by reference so the memory manager can act on it and reset it
            // between headers.
            int count = 0;
            while (this._iterator.Read())
            {
                Transaction transaction = this._iterator.Item();
                // Each header is reported to the audit controller before processing; its outcome
                // is reported later as insert, update, delete, warning or error.
                this._sageWrap.AuditController.OnProcess(this._transformId, transaction);
                this.CreateEntry(transaction);

                count++;
                MemoryManager.UpdateReleaseMemory(ref count);
            }
        }

        //*********************************************************************
        //
        // Post
        //
        // PURPOSE: Post transactions
        //
        //*********************************************************************
        void ISage200Import.Post()
        {
            // Documents are posted inside CreateEntry, so a separate posting pass is not
            // supported.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Processes one header record from lookup to posting. It finds any existing order by
        /// DocumentNo, then uses the mode flags to skip, cancel, update or insert; builds header
        /// fields and lines; posts; audits; and optionally raises back-to-back purchase orders.
        /// Failures are handled by the error action, and the finally block releases the lock,
        /// disposes the document and returns the cursor to header level.
        /// </summary>
        private void CreateEntry(Transaction transaction)
        {
            bool isUpdating = false;
            // overrideOnHold and confirmLines stay true for every document and are passed into
            // Confirm and the type-specific Post calls.
            bool determineBestDiscount = DETERMINE_BEST_DISCOUNT_DEFAULT;
            bool overrideOnHold = true;
            bool confirmLines = true;
            bool ignoreDespatchedCompleted = false;

            // Read before the try block, so an invalid DocumentType throws straight to the caller
            // without passing through the error-action switch below.
            SOPDocumentTypeEnum salesOrderType = this.GetSalesOrderType(transaction);
            SOPOrderReturn salesOrder = null;
            ActiveLock activeLock = null;
            // Reset per header so line keys from a previous document are not written into this
            // document's line records.
            this._lines = new Dictionary<int, Transaction>();

            if (this._isSynching)
            {
                // The synchroniser is given RetrieveLineId to key existing lines and DeleteLine to
                // remove the ones left unmatched.
                this._synchronisor = new TransactionSynchroniser(this.RetrieveLineId, this.DeleteLine);
            }

            try
            {
                string documentNo = string.Empty;
                // DocumentNo stays empty when the layout lacks the field or the record leaves it
                // unset; the lookup below still runs with that value.
                if (this._tranHasDocumentNoFld && transaction.IsFieldSet("DocumentNo"))
                {
                    documentNo = transaction.GetValue<string>("DocumentNo");
                }
                // The lookup searches the SOPOrders collection, and a match means this header
                // updates that document.
                salesOrder = this.GetDocumentIfExists(documentNo);
                isUpdating = salesOrder != null;
                if (isUpdating)
                {
                    // A matched document is treated as an order regardless of the source
                    // DocumentType, which makes posting take the SOPOrder path.
                    salesOrderType = SOPDocumentTypeEnum.Order;
                }
                // In an insert-only run an existing document is left alone with no audit entry.
                if(!(this._isUpdating || this._isDeleting) && isUpdating)
                {
                    return;
                }

                if (this._isUpdating || this._isDeleting)
                {
                    // Both the despatched-line tolerance and whole-document cancellation are only
                    // considered when the source supplied a document number.
                    if (!string.IsNullOrEmpty(documentNo))
                    {
                        ignoreDespatchedCompleted = this._tranHasIgnoreCompleted && this.IsBooleanFieldSetTrue(transaction, FIELD_IGNORE_COMPLETED_LINE);

                        // Cancellation needs delete mode, a DeleteRecord field in the layout and a
                        // value that parses as true. The listed warning types are registered as
                        // allowable for this document before Cancel, and the method returns
                        // whether or not a document was found; only a found document is audited as
                        // deleted.
                        if (this._isDeleting && this._tranHasDeleteDocumentFld && this.IsBooleanFieldSetTrue(transaction, FIELD_DELETE))
                        {
                            if (salesOrder != null)
                            {
                                Application.AllowableWarnings.Add(salesOrder, typeof(Ex20225Exception));
                                Application.AllowableWarnings.Add(salesOrder, typeof(Ex20446Exception));
                                Application.AllowableWarnings.Add(salesOrder, typeof(OrderHasBeenAllocatedException));
                                Application.AllowableWarnings.Add(salesOrder, typeof(Ex20223Exception));
                                Application.AllowableWarnings.Add(salesOrder, typeof(Ex20447Exception));

                                salesOrder.Cancel();

                                this._sageWrap.AuditController.OnDelete(this._transformId, transaction);
                            }
                            return;
                        }
                    }
                }

                // An update-only run skips headers that match no existing document.
                if (!this._isInserting && salesOrder == null)
                {
                    return;
                }
                
                if (salesOrder == null)
                {
                    // A new document of the requested type is created; the four cases match the
                    // four types accepted by PostSalesOrderReturn.
                    switch (salesOrderType)
                    {
                        case SOPDocumentTypeEnum.Order:
                            {
                                salesOrder = new SOPOrder();
                            }
                            break;
                        case SOPDocumentTypeEnum.Return:
                            {
                                salesOrder = new SOPReturn();
                            }
                            break;
                        case SOPDocumentTypeEnum.Quote:
                            {
                                salesOrder = new SOPQuote();
                            }
                            break;
                        case SOPDocumentTypeEnum.Proforma:
                            {
                                salesOrder = new SOPProforma();
                            }
                            break;

                    }
                    
                }
                

                // Validation results are routed to the wrapper's handler for every header, new or
                // existing.
                salesOrder.Validated += new ValidatedEventHandler(this._sageWrap.SageObjectSet_Validated);
                salesOrder.EntryType = SOPOrderEntryTypeEnum.Standard;

                // Customer, document number, credit override and dates must be in place before the
                // first Update, which saves the header.
                this.SelectCustomer(salesOrder, transaction, isUpdating);

                salesOrder.Update();
                // The lock taken on the saved header is held until the finally block, or released
                // early before purchase order generation.
                activeLock = Application.Lock(salesOrder);

                this._sageWrap.SetFieldDecimal(salesOrder, "ExchangeRate", transaction, 6);



                // This warning type stays allowable while the header and lines are built and is
                // removed again just before posting.
                Application.AllowableWarnings.Add(salesOrder, typeof(Ex21190Exception));

                // Only new documents get a warehouse: the named Warehouse is looked up by Name,
                // otherwise the user's default standard warehouse is used. Existing documents keep
                // theirs.
                if (!isUpdating)
                {
                    if (this._tranHasWarehouse && transaction.IsFieldSet("Warehouse"))
                    {
                        this._sageWrap.SetFieldForeignKeyObject(transaction, "Warehouse", salesOrder, this._warehouses, "Name", false);
                    }
                    else
                    {
                        salesOrder.Warehouse = this._warehouses[this._defaultWarehouse];
                    }
                }
                this._sageWrap.SetField(salesOrder, "ArePricesTaxInclusive", transaction);
                // The header warehouse name becomes the default passed to every line for its stock
                // view lookup.
                string salesOrderWarehouse = salesOrder.Warehouse.Name;

                if (this._isSynching)
                {
                    // Initialise the synchroniser
                    this._synchronisor.Initialise(salesOrder.Lines);
                }
                
                // If we have child transactions FTW, then add them
                if (this._iterator.HasChild(SAGE200_SOP_ORD_DTL))
                {
                    // MoveChild steps the shared cursor down to this header's line records, Read
                    // walks them, and MoveParent returns so the header loop in CreateTransactions
                    // can read the next header.
                    if (this._iterator.MoveChild(SAGE200_SOP_ORD_DTL))
                    {
                        while (this._iterator.Read())
                        {
                            Transaction itemTran = this._iterator.Item();
                            this._sageWrap.AuditController.OnProcess(this._transformId, itemTran);
                            // The record passed on is the same one just audited; a failing line is
                            // handled inside CreateDetailEntry and only rethrown when the error
                            // action is abort or reject.
                            this.CreateDetailEntry(salesOrder, this._iterator.Item(), salesOrderWarehouse, isUpdating, ignoreDespatchedCompleted);
                        }
                        this._iterator.MoveParent();
                    }
                }

                if (this._isSynching)
                {
                    // And delete any unprocessed lines
                    this._synchronisor.DeleteUnprocessedLines();
                }

                //If the UseInvoiceAddress has been set to false then create the delivery address
                this.AmendDeliveryAddress(salesOrder, transaction);
                // Runs after the lines so the invoice address is set on the document that is about
                // to be posted.
                this.AmendCashAccountInvoiceAddress(salesOrder, transaction);
                

                // i.e. pass across the non line level
                this._sageWrap.SetFieldDecimal(salesOrder, "SettlementDiscPercent", transaction, 2);
                // Header-level settlement, discount, creator and priority values are copied after
                // the lines, before best-discount handling.
                this._sageWrap.SetField(salesOrder, "SettlementDiscountDays", transaction);
                this._sageWrap.SetField(salesOrder, "DiscountOrSurchargeType", transaction);
                this._sageWrap.SetFieldDecimal(salesOrder, "DocumentDiscountPercent", transaction, 2);
                this._sageWrap.SetField(salesOrder, "DocumentCreatedBy", transaction);
                this._sageWrap.SetField(salesOrder, "Priority", transaction);
                
                // Get the analysis fields - if set 
                if (this._amendAnalysisCodes)
                {
                    // Analysis fields are only copied when the ledger setting allows amending
                    // analysis codes.
                    this._sageWrap.SetAnalysisFields(transaction, typeof(SOPOrderReturn), salesOrder);
                }

                this._sageWrap.SetSpareFields(salesOrder, transaction);

                // Determine best discount?
                determineBestDiscount = this._tranHasDetermineBestDiscount && transaction.IsFieldSet(FIELD_DETERMINE_BEST_DISC)
                    ? Converter.ConvertTo<bool>(transaction.GetValue(FIELD_DETERMINE_BEST_DISC).ToString())
                    : DETERMINE_BEST_DISCOUNT_DEFAULT;

                // Set temporary document number warnings to pass in automated mode
                Application.AllowableWarnings.Add(salesOrder, typeof(Ex20235Exception));

                // Applied with the field value when supplied, else the default of true; the same
                // value is later passed to Confirm and Post.
                salesOrder.DetermineBestDiscount(determineBestDiscount);
                
                // Payment handling is only applicable to order documents
                bool isPayment = false;
                // PaymentWithOrder is only read for order documents. It must parse with
                // bool.TryParse: "True" or "false" pass, while "yes" or "1" throw a
                // FormatException naming the field and value.
                string paymentWithOrderValue = transaction.GetValueNullReturn("PaymentWithOrder") as string;
                if (salesOrderType == SOPDocumentTypeEnum.Order && !string.IsNullOrEmpty(paymentWithOrderValue))
                {
                    if (bool.TryParse(paymentWithOrderValue, out isPayment))
                    {
                        // Any value that parses, including "false", throws when the ledger does
                        // not allow payments with orders.
                        if (this._allowPaymentsWithOrder)
                        {
                            this._sageWrap.SetField(salesOrder, "PaymentWithOrder", transaction);
                            // Payment details are copied only once the document's own
                            // PaymentWithOrder flag is true, and the payment method is matched by
                            // Name in the cached SOPPaymentMethods.
                            if (salesOrder.PaymentWithOrder == true)
                            {
                                this._sageWrap.SetField(salesOrder, "InvoicePaymentImmediately", transaction);
                                this._sageWrap.SetField(salesOrder, "PaymentType", transaction);
                                this._sageWrap.SetFieldDecimal(salesOrder, "PaymentValue", transaction, 2);
                                this._sageWrap.SetField(salesOrder, "PaymentReference", transaction);
                                this._sageWrap.SetFieldForeignKeyObject(transaction, "PaymentMethod", salesOrder, this._paymentMethods, "Name", false);
                            }
                        }
                        else
                        {
                            throw new Sage200ImportException(Sage200Rsrc.SOP_SO_PAYMENTS_NOT_ALLOWED);
                        }
                    }
                    else
                    {
                        throw new FormatException(String.Format(Sage200Rsrc.GENERIC_FIELD_REFERENCE_ERROR, "PaymentWithOrder", paymentWithOrderValue));
                    }
                }

                Application.AllowableWarnings.Delete(salesOrder, typeof(Ex21190Exception));

                // DocumentStatus is set last so the status applies to the fully built document
                // just before posting.
                this._sageWrap.SetField(salesOrder, "DocumentStatus", transaction);
                this.PostSalesOrderReturn(determineBestDiscount, overrideOnHold, confirmLines, isUpdating, salesOrderType, salesOrder);

                if(isUpdating)
                {
                    this._sageWrap.AuditController.OnUpdate(this._transformId, transaction);
                }
                else
                {
                    this._sageWrap.AuditController.OnInsert(this._transformId, transaction);
                }

                // The final document number, which may differ from a temporary one assigned on
                // insert, is written back to the source record.
                if (this._tranHasDocumentNoFld)
                {
                    transaction.SetFieldValue("DocumentNo", salesOrder.DocumentNo, true);
                }
                // Back-to-back purchase orders are only raised for orders whose
                // GeneratePurchaseOrder field is set and true. The header lock is released first
                // because the coordinator takes its own lock on the order.
                if (salesOrderType == SOPDocumentTypeEnum.Order && this._tranHasGeneratePO && transaction.IsFieldSet(FIELD_GENERATE_PO) && transaction.GetValue<bool>(FIELD_GENERATE_PO))
                {
                    if (activeLock != null) 
                    {
                        activeLock.Dispose(); 
                        activeLock = null; 
                    }
                    this.GeneratePurchaseOrder(salesOrder as SOPOrder);
                }
            }
            catch (Ex20579Exception) { }

            catch (System.Exception ex)
            {
                // The failure is logged under the error action. Abort logs, cancels a document
                // that was created by this header, and rethrows to stop the run; continue tries to
                // save what was built; reject logs and cancels the new document, then lets the run
                // move on.
                switch (this._errAction)
                {
                    case eTransformErrorAction.eTransformErrorActionAbort:
                        {
                            this._sageWrap.LogError(transaction, ex, Sage200Rsrc.SOP_SO_ORDER_ERR);

                            // Only documents created by this header are cancelled; updated
                            // documents are left as they stand. CancelOrder itself returns early
                            // for a document that was never saved.
                            if (!isUpdating && salesOrder != null)
                            {
                                this.CancelOrder(salesOrder);
                            }
                            throw;
                        }

                    case eTransformErrorAction.eTransformErrorActionContinue:
                        {
                            if (salesOrder != null)
                            {
                                this._sageWrap.LogError(transaction, ex, Sage200Rsrc.SOP_SO_ORDER_ERR_ATTEMPT_SAVE);

                                // The save attempt in the continue branch has no handler of its
                                // own, so an exception raised here leaves CreateEntry after the
                                // finally block runs.
                                PostSalesOrderReturn(determineBestDiscount, overrideOnHold, confirmLines, isUpdating, salesOrderType, salesOrder);

                                if (this._tranHasDocumentNoFld)
                                {
                                    transaction.SetFieldValue("DocumentNo", salesOrder.DocumentNo, true);
                                }

                                this._sageWrap.AuditController.OnInsert(this._transformId, transaction);

                            }

                        }
                        break;

                    case eTransformErrorAction.eTransformErrorActionRejectRecord:
                        {
                            this._sageWrap.LogError(transaction, ex, Sage200Rsrc.SOP_SO_ORDER_ERR);

                            if (!isUpdating && salesOrder != null)
                            {
                                this.CancelOrder(salesOrder);
                            }
                        }
                        break;
                }
            }

            finally
            {
                // Runs on every path, including the early returns above, so a lock or document
                // opened for this header is always released.
                if (activeLock != null)
                {
                    activeLock.Dispose();
                }
                if (salesOrder != null)
                {
                    salesOrder.Dispose();
                }
                // If a failure left the cursor on a line record, one MoveParent returns it to the
                // header level before the outer Read.
                if (this._iterator.Item().TransactionId != SAGE200_SOP_ORD_HDR)
                {
                    this._iterator.MoveParent();
                }
            }
        }

        /// <summary>
        /// Filters the order collection on DocumentNo and returns the first match, or null when the
        /// query finds nothing.
        /// </summary>
        private SOPOrder GetDocumentIfExists(string documentNo)
        {
            SOPOrders salesOrders = new SOPOrders();
            salesOrders.Query.Filters.Add(new Filter("DocumentNo", documentNo));
            salesOrders.Find();
            return salesOrders.Count > 0 ? salesOrders[0] : null;
        }

        private void CancelOrder(SOPOrderReturn salesOrder)
        {
            // A document that was never saved has nothing stored to cancel.
            if (salesOrder.IsNew)
            {
                return;
            }

            // The line count is taken once at the start, so the loop runs once per line present
            // when cancellation began. Item lines first have their pending changes discarded,
            // including traceable allocations, before each line is cancelled and then the
            // document.
            for (int i = 0, count = salesOrder.Lines.Count; i < count; i++)
            {
                SOPOrderReturnLine orderLine = salesOrder.Lines[0];
                SOPStandardItemLine standardItemLine = orderLine as SOPStandardItemLine;
                if (standardItemLine != null)
                {
                    this.CancelLine(standardItemLine);
                }

                orderLine.CancelLine();
            }

            salesOrder.Cancel();
        }

        /// <summary>
        /// Orders are confirmed first; then dirty lines are posted, line keys written back, and the
        /// header posted, all inside one PersistentObjectTransaction. If any step throws, Commit is
        /// skipped and the transaction is disposed without committing.
        /// </summary>
        private void PostSalesOrderReturn(bool determineBestDiscount, bool bOverrideOnHold, bool bConfirmLines, bool isUpdating, SOPDocumentTypeEnum documentType, SOPOrderReturn salesOrder)
        {
            if(documentType == SOPDocumentTypeEnum.Order)
            {
                (salesOrder as SOPOrder).Confirm(determineBestDiscount, bOverrideOnHold, bConfirmLines);
            }

            using(PersistentObjectTransaction transaction = new PersistentObjectTransaction())
            {
                // Must Post any lines that are Confirmed
                foreach(SOPOrderReturnLine oOrderReturnLine in salesOrder.Lines)
                {
                    // Only changed lines are posted. Item and free-text lines take the ledger's
                    // record-cancelled-lines setting; other line types use the plain Post.
                    if (oOrderReturnLine.IsDirty)
                    {
                        if (oOrderReturnLine is SOPStandardItemLine)
                        {
                            (oOrderReturnLine as SOPStandardItemLine).Post(this._recordCancelledLines);
                        }
                        else if (oOrderReturnLine is SOPFreeTextLine)
                        {
                            (oOrderReturnLine as SOPFreeTextLine).Post(this._recordCancelledLines);
                        }
                        else
                        {
                            oOrderReturnLine.Post();
                        }
                    }
         
                    // Lines are matched to their source records by object hash code. Adding the
                    // same line object twice for one header, such as two source lines naming the
                    // same existing line key, throws at Dictionary.Add because the key is already
                    // present.
                    if (this._lines.ContainsKey(oOrderReturnLine.GetHashCode()))
                    {
                        this.SetLineIdToTransaction(oOrderReturnLine, this._lines[oOrderReturnLine.GetHashCode()]);
                    }
                
                }

                // Each document type posts through its own overload: orders take both flags,
                // returns only the on-hold flag, quotes and proformas only the discount flag.
                switch(documentType)
                { 
                    case SOPDocumentTypeEnum.Order:
                        (salesOrder as SOPOrder).Post(determineBestDiscount, bOverrideOnHold);
                        break;
                    case SOPDocumentTypeEnum.Return:
                        (salesOrder as SOPReturn).Post(bOverrideOnHold);
                        break;
                    case SOPDocumentTypeEnum.Quote:
                        (salesOrder as SOPQuote).Post(determineBestDiscount);
                        break;

                    case SOPDocumentTypeEnum.Proforma:
                        (salesOrder as SOPProforma).Post(determineBestDiscount);
                        break;

                }
                transaction.Commit();
            }
        }

        /// <summary>
        /// Converts the DocumentType value through the shared converter; a missing field or unset
        /// value gives the order default.
        /// </summary>
        private SOPDocumentTypeEnum GetSalesOrderType(Transaction transaction)
        {
            try
            {
                SOPDocumentTypeEnum documentType = DOC_TYPE_DEFAULT;
                if (this._tranHasDocTypeFld && transaction.IsFieldSet(FIELD_DOCUMENT_TYPE))
                {
                    documentType = Converter.ConvertTo<SOPDocumentTypeEnum>(transaction.GetValue(FIELD_DOCUMENT_TYPE).ToString());
                }
                return documentType;
            }
            catch (Exception)
            {
                // Any conversion failure is reported as a field reference error carrying the field
                // name and the raw value.
                throw new Sage200ImportException(String.Format(Sage200Rsrc.GENERIC_FIELD_REFERENCE_ERROR, FIELD_DOCUMENT_TYPE, transaction.GetValue(FIELD_DOCUMENT_TYPE)));
            }

        }

        /// <summary>
        /// Applies customer, document number, credit override and dates before the header is first
        /// saved. Customer and number are only set on new documents, so an update cannot move an
        /// order to a different customer.
        /// </summary>
        private void SelectCustomer(SOPOrderReturn salesOrder, Transaction transaction, bool isUpdating)
        {
            // Set document refs and select customer
            if (!isUpdating)
            {
                string customerReference = transaction.GetValueNullReturn("Customer") as string;
                Customer customer = this._sageWrap.GetCustomerByRef(customerReference);
                // An unknown or missing customer reference stops this header with an import
                // exception naming the reference.
                if (customer == null)
                {
                    throw new Sage200ImportException(String.Format(Sage200Rsrc.SL_INVALID_CUSTOMER, customerReference));
                }

                this._sageWrap.SetField(salesOrder, "Customer", customer);

                // Auto generated OR manual document no
                if (!this._autoGenOrdNos)
                {
                    this._sageWrap.SetField(salesOrder, "DocumentNo", transaction);
                }
                else
                {
                    this._sageWrap.SetField(salesOrder, "DocumentNo", TemporaryDocumentNumberManager.GetNextTemporaryDocumentNumber());
                }
            }

            // Override credit limit?
            if (this._tranHasOverrideCreditLimit && transaction.IsFieldSet(FIELD_OVERRIDE_CRED_LIMIT) && transaction.GetValue<bool>(FIELD_OVERRIDE_CRED_LIMIT) == true)
            {
                Application.AllowableWarnings.Add(salesOrder, typeof(Ex20301Exception));  
            }

            // Set header dates
            this._sageWrap.SetField(salesOrder, "DocumentDate", transaction);
            this._sageWrap.SetField(salesOrder, "RequestedDeliveryDate", transaction); 
            this._sageWrap.SetField(salesOrder, "PromisedDeliveryDate", transaction); 
            this._sageWrap.SetField(salesOrder, "CustomerDocumentNo", transaction);
        }


        /// <summary>
        /// Re-reads the saved order by DocumentNo and passes that instance to the back-to-back
        /// coordinator. Orders are generated only when every lock entry could be taken; otherwise
        /// the method returns without generating anything.
        /// </summary>
        private void GeneratePurchaseOrder(SOPOrder salesOrder)
        {
            SOPBackToBackCoordinator backToBackCoordinator = new SOPBackToBackCoordinator();
            SOPOrders salesOrders = new SOPOrders();
            salesOrders.Query.Filters.Add(new Filter("DocumentNo", salesOrder.DocumentNo));
            salesOrders.Find();

            SOPOrder salesOrderForGeneration = salesOrders.First;

            try
            {
                backToBackCoordinator.SOPOrdersForGeneration.Add(salesOrderForGeneration);
                backToBackCoordinator.CreateOrderLocks();
                backToBackCoordinator.LockingCoordinator.Lock();
                if (backToBackCoordinator.LockingCoordinator.AllEntriesAreLocked)
                {
                    backToBackCoordinator.GenerateOrders();
                }
            }
            finally
            {
                // Runs even when locking or generation throws, so the coordinator's entries are
                // cleared and its locks released.
                backToBackCoordinator.LockingCoordinator.Clear();
                backToBackCoordinator.LockingCoordinator.Unlock();
            }
        }

        //*********************************************************************
        //
        // CreateDetailEntry
        //
        // PURPOSE: Create a sale detail entry
        //
        //*********************************************************************
        private void CreateDetailEntry(SOPOrderReturn salesOrder, Transaction dtlTransaction, string defaultWarehouse, bool isUpdating, bool ignoreDespatchedCompleted)
        {
            // Caches line field flags on the first line record of the run, finds the existing line
            // when updating, settles the line type, then deletes, updates or adds the line. Line
            // type errors are thrown before the try block and so go straight to CreateEntry's
            // error handling.
            if (!this._cachedDetailFields)
            {
                this.CacheDetailFields(dtlTransaction);
            }

            string lineTypeValue = string.Empty;
            int lineType = 0;
            SOPOrderReturnLine existingLine = null;

            // Existing lines are matched by comparing each line key with the source string cast to
            // DbKey, the same text form SetLineIdToTransaction writes back after posting.
            if (isUpdating && this._tranHasLineIdFld && dtlTransaction.IsFieldSet("SOPOrderReturnLine"))
            {
                string soplineValue = dtlTransaction.GetValue<string>("SOPOrderReturnLine");
                foreach (SOPOrderReturnLine itemLine in salesOrder.Lines)
                {
                    if (itemLine.SOPOrderReturnLine == (DbKey)soplineValue)
                    {
                        existingLine = itemLine;
                        lineType = (int)existingLine.LineType;
                        break;
                    }
                }
            }

            // For a new line SOPLineType must parse as an int that LineTypeEnum defines: "abc", ""
            // or an undefined number throws. When the field is absent or unset, lineType stays 0.
            if (existingLine == null && this._tranHasLineType && dtlTransaction.IsFieldSet(FIELD_LINE_TYPE))
            {
                lineTypeValue = dtlTransaction.GetValueNullReturn(FIELD_LINE_TYPE) as string;
                if (string.IsNullOrEmpty(lineTypeValue) || !int.TryParse(lineTypeValue, out lineType) || !Enum.IsDefined(typeof(LineTypeEnum), lineType))
                {
                    throw new Sage200ImportException(String.Format(Sage200Rsrc.ORDER_INVALID_LINETYPE, (lineTypeValue == null ? string.Empty : lineTypeValue)));
                }
            }

            try
            {
                // Removing a line requires update mode, a matched existing line, a DeleteRecord
                // field in the line layout and a value that parses as true.
                if (this._tranHasDeleteLineFld && isUpdating && existingLine != null && this.IsBooleanFieldSetTrue(dtlTransaction, FIELD_DELETE))
                {
                    this.DeleteLine(existingLine);
                    this._sageWrap.AuditController.OnDelete(this._transformId, dtlTransaction);
                    return;
                }
           
                // If we are synchronising then we need to do a pre-process for the line
                if (this._isSynching && existingLine != null)
                {
                    // Marks the existing line as seen so DeleteUnprocessedLines keeps it at the
                    // end of the header.
                    this._synchronisor.ProcessLine(existingLine);
                }

                switch ((LineTypeEnum)lineType)
                {
                    case LineTypeEnum.ItemLine:
                        {
                            this.AddItemLine(salesOrder, dtlTransaction, defaultWarehouse, existingLine);
                        }
                        break;

                    case LineTypeEnum.FreeText:
                        {
                            this.AddFreeTextLine(salesOrder, dtlTransaction, existingLine);
                        }
                        break;

                    case LineTypeEnum.AdditionalCharge:
                        {
                            this.AddAdditionalChargeLine(salesOrder, dtlTransaction, existingLine);
                        }
                        break;

                    case LineTypeEnum.CommentLine:
                        {
                            this.AddCommentLine(salesOrder, dtlTransaction, existingLine);
                        }
                        break;

                    default:
                        {
                            // A line type with no handler creates nothing and is only reported to
                            // the audit.
                            if(existingLine != null)
                            {
                                this._sageWrap.AuditController.OnUpdate(this._transformId, dtlTransaction);
                            }
                            else
                            {
                                this._sageWrap.AuditController.OnInsert(this._transformId, dtlTransaction);
                            }
                        }
                        break;

                }
            }
            catch (Exception ex)
            {
                // Despatch-related failures are turned into an audit warning when the header asked
                // to ignore fully despatched lines; the line is skipped and the header carries on.
                if ((ex is Ex20293Exception || ex is Ex20294Exception || ex is LineHasBeenPartiallyDespatchedException) && this._tranHasIgnoreCompleted && ignoreDespatchedCompleted)
                {
                    Pelrobex.Log.Model.ErrorEntry line = new Pelrobex.Log.Model.ErrorEntry();

                    line.ErrorReason = Sage200Rsrc.SOP_SO_ORDER_LINE_COULD_DESPATCH_COMPLETE;
                    line.ResultCode = ex.GetType().Name;

                    this._sageWrap.AuditController.OnWarning(this._transformId, new List<Pelrobex.Log.Model.ErrorEntry>(new Pelrobex.Log.Model.ErrorEntry[] { line }), dtlTransaction);
                }
                else
                {

                    this._sageWrap.LogError(dtlTransaction, ex, Sage200Rsrc.SOP_SO_ORDER_LINE_ERR);

                    // Abort and reject both rethrow so CreateEntry's own handler acts on the whole
                    // header; continue logs the line and moves on to the next one.
                    switch (this._errAction)
                    {
                        case eTransformErrorAction.eTransformErrorActionAbort:
                            {
                                throw;
                            }
                        case eTransformErrorAction.eTransformErrorActionRejectRecord:
                            throw;

                        case eTransformErrorAction.eTransformErrorActionContinue:
                        default:
                            break;

                    }
                }
            }
        }

        /// <summary>
        /// Builds or amends a stock item line. Updates keep the existing item code, new lines read
        /// Item. The line is attached to the document before any field is set, and the catch
        /// discards pending changes on failure.
        /// </summary>
        private void AddItemLine(SOPOrderReturn salesOrder, Transaction transaction, string defaultWarehouse, SOPOrderReturnLine existingLine)
        {
            bool isUpdating = existingLine != null;
            string itemCode = isUpdating ? existingLine.ItemCode : transaction.GetValueNullReturn("Item") as string;

            // Get stock item
            StockItem stockItem = this._sageWrap.GetStockItemByCode(itemCode);
            WarehouseStockItemView stockItemView = this._sageWrap.GetStockItemView(transaction, defaultWarehouse, stockItem);

            // Create a new line if this is not an update
            SOPStandardItemLine itemLine = null;
            if (isUpdating)
            {
                itemLine = (SOPStandardItemLine)existingLine;
            }
            else
            {
                // Add
                itemLine = new SOPStandardItemLine();
                itemLine.SOPOrderReturn = salesOrder;
                salesOrder.Lines.Add(itemLine);
            }

            // Force creation of delegate object
            for (int i = 0; i < itemLine.Fields.Count; i++)
            {
                System.Diagnostics.Debug.WriteLine(((Sage.ObjectStore.Builder.Field)itemLine.Fields[i]).Name + " - " + ((Sage.ObjectStore.Builder.Field)itemLine.Fields[i]).AddInTableName + " - " + itemLine.Fields[i].IsAddInField.ToString());
            }

            itemLine.Validated += new ValidatedEventHandler(_sageWrap.SageObjectSet_Validated);
            
            try
            {
                // Pass AllowableWarnings here because setting item code will establish if item is placed on hold
                Application.AllowableWarnings.Add(itemLine, typeof(Ex20701Exception));
                Application.AllowableWarnings.Add(itemLine, typeof(PriceAndDiscountHaveManualValuesException));
                Application.AllowableWarnings.Add(itemLine, typeof(Ex20284Exception));  

                if (!isUpdating)
                {
                    // The item is only set on new lines, so an update cannot change the stock
                    // item.
                    this._sageWrap.SetField(itemLine, "Item", stockItem);
                }

                // Set warehouse item
                if (stockItemView != null)
                {
                    this._sageWrap.SetField(itemLine, "WarehouseItem", stockItemView.WarehouseItem);
                }

                // Item
                this._sageWrap.SetField(itemLine, "ItemDescription", transaction);

                // Set fulfilment method
                if (this._overrideFulfilType)
                {
                    // Fulfilment method is only copied when the user's permissions allow
                    // overriding it.
                    this._sageWrap.SetField(itemLine, "FulfilmentMethod", transaction);
                }

                Application.AllowableWarnings.Add(itemLine, typeof(Ex21097Exception));
                Application.AllowableWarnings.Add(itemLine, typeof(Ex21098Exception));

                // Units are looked up by name for this item; when no unit matches, the line keeps
                // its current selling unit.
                StockItemUnit itemUnit = this.GetStockItemUnit(stockItem, transaction.GetValueNullReturn("SellingUnit") as string);
                if(itemUnit != null)
                    itemLine.SellingUnit = itemUnit;

                // Set pricing unit
                if (stockItem.ProductGroup.SellPricesUseMultUnits)
                {
                    itemUnit = this.GetStockItemUnit(stockItem, transaction.GetValueNullReturn("PricingUnit") as string);
                    if(itemUnit != null)
                        itemLine.PricingUnit = itemUnit;
                }

                this._sageWrap.SetFieldDecimal(itemLine, "LineQuantity", transaction, 5);

                // Do not permit allocation of backorders
                if (itemLine.FulfilmentMethod != SOPOrderFulfilmentMethodEnum.Backorder)
                { 
                    this._sageWrap.SetFieldDecimal(itemLine, "ToAllocateQuantity", transaction, 5);
                }

                // Unit price and discounts
                if (this._overridePricesDisc)
                {
                    Application.AllowableWarnings.Add(itemLine, typeof(Ex20319Exception));
                    this._sageWrap.SetFieldDecimal(itemLine, "UnitSellingPrice", transaction, 5);

                    Application.AllowableWarnings.Add(itemLine, typeof(Ex20320Exception));
                    this._sageWrap.SetFieldDecimal(itemLine, "UnitDiscountPercent", transaction, 2);
                    this._sageWrap.SetFieldDecimal(itemLine, "UnitDiscountValue", transaction, 5);
                }

                // If has a tax code set tax code
                if (this._tranHasDetailTaxCode)
                {
                    this._sageWrap.SetTaxCode(transaction, "TaxCode", itemLine, "TaxCode");
                }

                // Confirmation options?
                if (this._overrideCofirmation)
                {
                    // The confirmation intent is only copied for WIP and finished goods items.
                    if (stockItem.ItemType == StockItemTypeEnum.WIPItem ||  
                        stockItem.ItemType == StockItemTypeEnum.FGItem)
                    {
                        this._sageWrap.SetField(itemLine, "ConfirmationIntentType", transaction);
                    }
                }

                // Set delivery dates?
                this._sageWrap.SetField(itemLine, "RequestedDeliveryDate", transaction);
                this._sageWrap.SetField(itemLine, "PromisedDeliveryDate", transaction);

                // Set allocation details
                if (itemLine.TraceableType != TraceableTypeEnum.None)
                {
                    // Traceable items allocate against the to-allocate quantity set above, so the
                    // allocation sees that value.
                    this.SetTraceableLineProperties(itemLine, transaction, itemLine.ToAllocateQuantity);
                }  

                // Set cooments
                this.AddItemComments(itemLine, transaction);

                // Analysis codes
                if (this._amendAnalysisCodes)
                {
                    itemLine.ValidateAnalysisCodes();
                    this._sageWrap.SetAnalysisFields(transaction, typeof(SOPOrderReturn), itemLine);  
                }

                // Set the nominal code
                this.SetNominalAnlysis(itemLine, transaction);

                // Set spares
                this._sageWrap.SetSpareFields(itemLine, transaction);

                // Confirm line
                itemLine.Confirm();

                // Add to list of transactions to sync
                this._lines.Add(itemLine.GetHashCode(), transaction);
            }
            catch
            {
                // Pending changes on the line and its traceable allocation are discarded before
                // the error is rethrown to CreateDetailEntry.
                this.CancelLine(itemLine);
                throw;
            }
            finally
            {
                // Warnings registered for this line are cleared whether it succeeded or failed.
                Application.AllowableWarnings.DeleteAll(itemLine);
            }
        }

        /// <summary>
        /// Discards pending changes on the item line, and on its traceable allocation adjustment
        /// when the item is traceable and one exists.
        /// </summary>
        private void CancelLine(SOPStandardItemLine itemLine)
        {
            itemLine.DiscardChanges();
           
            if (itemLine.TraceableType != TraceableTypeEnum.None && itemLine.TraceableAllocationAdjustment != null)
            {
                itemLine.TraceableAllocationAdjustment.DiscardAllChanges();
            }
        }

        /// <summary>
        /// Allocates traceable stock for an item line. When child allocation records exist, each
        /// one picks an item and the line-level criteria are ignored. Otherwise every available
        /// item is compared with the line's identification number, bin and sell-by date. With no
        /// criteria and no children nothing is selected and the allocation is not confirmed.
        /// </summary>
        private void SetTraceableLineProperties(SOPStandardItemLine itemLine, Transaction transaction, decimal qty)
        {
            string identifierValue = string.Empty;
            string binValue = string.Empty;
            DateTime sellByValue = DateTime.MinValue;

            decimal qtyLeftToAllocate = qty;

            if (this._tranHasTraceIdFld && transaction.IsFieldSet(ADJUSTMENT_ALLOCATION_IDENTIFICATION))
            {
                identifierValue = transaction.GetValue<string>(ADJUSTMENT_ALLOCATION_IDENTIFICATION);
            }

            if (this._tranHasTraceBinFld && transaction.IsFieldSet(ADJUSTMENT_ALLOCATION_BIN))
            {
                binValue = transaction.GetValue<string>(ADJUSTMENT_ALLOCATION_BIN);
            }

            if (this._tranHasTraceSellByDateFld && transaction.IsFieldSet("SellByDate"))
            {
                sellByValue = transaction.GetValue<DateTime>("SellByDate");
            }

            bool hasChildren = this._iterator.HasChild(SAGE200_SOP_ORD_DTL_TRACEABLE_ALLOC);
            TraceableSOPAllocationAdjustment allocation = itemLine.TraceableAllocationAdjustment;
            // Failure to register this warning type is ignored, and allocation goes ahead without
            // it.
            try
            {
                Application.AllowableWarnings.Add(allocation, typeof(Ex20581Exception));
            }
            catch(Exception)
            {}

            if (!string.IsNullOrEmpty(identifierValue) || !string.IsNullOrEmpty(binValue) || sellByValue != DateTime.MinValue || hasChildren)
            {
                // This warning type is made allowable for allocations with criteria or children;
                // CreateEntry swallows it silently if it is still raised.
                Application.AllowableWarnings.Add(allocation, typeof(Ex20579Exception));

                TraceableAdjustmentItems adjustmentItems = (TraceableAdjustmentItems)allocation.AdjustmentItems;

                // Do any child traceable transactions exist? fro allocation
                if (hasChildren)
                {
                    if (this._iterator.MoveChild(SAGE200_SOP_ORD_DTL_TRACEABLE_ALLOC))
                    {
                        while (this._iterator.Read())
                        {
                            Transaction traceTran = this._iterator.Item();
                            this._sageWrap.AuditController.OnProcess(this._transformId, traceTran);
                            this.CreateTraceableEntry(adjustmentItems, itemLine.TraceableType, traceTran);
                        }
                        this._iterator.MoveParent();
                    }
                    // After the children are allocated the allocation is confirmed and the
                    // line-level criteria are skipped.
                    allocation.Confirm();
                    return;
                }

                foreach (TraceableAdjustmentItem adjustmentItem in adjustmentItems)
                {
                    // An item matches only when every supplied criterion is equal. Its IsSelected
                    // is set from the result, so items that do not match are deselected.
                    bool isMatch = true;
                    bool hasValues = false;

                    if (!string.IsNullOrEmpty(identifierValue))
                    {
                        isMatch = adjustmentItem.IdentificationNo == identifierValue && isMatch;
                        hasValues = true;
                    }

                    if (!string.IsNullOrEmpty(binValue))
                    {
                        isMatch = adjustmentItem.BinName == binValue && isMatch;
                        hasValues = true;
                    }

                    if (sellByValue != DateTime.MinValue)
                    {
                        isMatch = adjustmentItem.SellByDate == sellByValue && isMatch;
                        hasValues = true;
                    }

                    adjustmentItem.IsSelected = isMatch;

                    if (isMatch && hasValues)
                    {
                        // Batch items take the lesser of what is left and the item's available
                        // plus already allocated quantity. Example: 10 needed, first match has 4
                        // available and 0 allocated, so it takes 4 and leaves 6; a second match
                        // with 8 available takes 6 and leaves 0.
                        if (itemLine.TraceableType == TraceableTypeEnum.Batch)
                        {
                            // Get the amount of stock we need 
                            decimal allocQty = qtyLeftToAllocate;
                            decimal availQty = adjustmentItem.AvailableQuantity + adjustmentItem.Quantity;
                            if (availQty < qtyLeftToAllocate)
                            {
                                allocQty = availQty;
                            }

                            this._sageWrap.SetFieldDecimal(adjustmentItem, "Quantity", allocQty, 5);
                            qtyLeftToAllocate -= allocQty;
                        }
                        else
                        {
                            // Serial items each take exactly one unit from the remaining quantity.
                            this._sageWrap.SetFieldDecimal(adjustmentItem, "Quantity", 1m, 5);
                            qtyLeftToAllocate -= 1m;
                        }
                    }
                }
                // Stock still left unallocated after all items stops the line with an error that
                // reports the requested quantity, and the criteria names and values joined with "
                // - ".
                if (qtyLeftToAllocate > 0)
                {
                    string attemptIdentifiers = string.Empty;
                    string attemptJoiner = string.Empty;
                    if (!string.IsNullOrEmpty(identifierValue))
                    {
                        attemptIdentifiers = ADJUSTMENT_ALLOCATION_BIN;
                        attemptJoiner = identifierValue;
                    }
                    if (!string.IsNullOrEmpty(binValue))
                    {
                        if (!string.IsNullOrEmpty(attemptIdentifiers))
                        {
                            attemptIdentifiers += " - ";
                            attemptJoiner += " - ";
                        }
                        attemptIdentifiers += ADJUSTMENT_ALLOCATION_BIN;
                        attemptJoiner += binValue;
                    }
                    if (sellByValue != DateTime.MinValue)
                    {
                        if (!string.IsNullOrEmpty(attemptIdentifiers))
                        {
                            attemptIdentifiers += " - ";
                            attemptJoiner += " - ";
                        }
                        attemptIdentifiers += "SellByDate";
                        attemptJoiner += sellByValue.ToString();
                    }
                    throw new Sage200ImportException(String.Format(Sage200Rsrc.SOP_SO_ORDER_LINE_ADJ_NO_QTY_AVAILABLE, qty, attemptIdentifiers, attemptJoiner));      
                }
                allocation.Confirm();
            }
        }

        private void CreateTraceableEntry(TraceableAdjustmentItems adjustmentItems, TraceableTypeEnum traceableType, Transaction traceableTransaction)
        {
            // Handles one allocation child record: it selects the first stock item matching all of
            // the record's criteria and, for batch items, copies the record's Quantity onto it.
            // Serial items are only selected.
            if(!this._hasCachedTraceable)
            {
                this.CacheTraceableEntry(traceableTransaction);   
            }

            string identifierValue = string.Empty;
            string binValue = string.Empty;
            DateTime sellByValue = DateTime.MinValue;

            if (this._hasTraceableBatchSerialFld && traceableTransaction.IsFieldSet(ADJUSTMENT_ALLOCATION_IDENTIFICATION))
            {
                identifierValue = traceableTransaction.GetValue<string>(ADJUSTMENT_ALLOCATION_IDENTIFICATION);
            }

            if (this._hasTraceableBinNameFld && traceableTransaction.IsFieldSet(ADJUSTMENT_ALLOCATION_BIN))
            {
                binValue = traceableTransaction.GetValue<string>(ADJUSTMENT_ALLOCATION_BIN);
            }

            if (this._hasTraceableSellByFld && traceableTransaction.IsFieldSet("SellByDate"))
            {
                sellByValue = traceableTransaction.GetValue<DateTime>("SellByDate");
            }

            foreach (TraceableAdjustmentItem adjustmentItem in adjustmentItems)
            {
                bool isMatch = true;
                bool hasValues = false;

                if (!string.IsNullOrEmpty(identifierValue))
                {
                    isMatch = adjustmentItem.IdentificationNo == identifierValue && isMatch;
                    hasValues = true;
                }

                if (!string.IsNullOrEmpty(binValue))
                {
                    isMatch = adjustmentItem.BinName == binValue && isMatch;
                    hasValues = true;
                }

                if (sellByValue != DateTime.MinValue)
                {
                    isMatch = adjustmentItem.SellByDate == sellByValue && isMatch;
                    hasValues = true;
                }

                if (isMatch && hasValues)
                {
                    adjustmentItem.IsSelected = true;
                    if (traceableType == TraceableTypeEnum.Batch)
                    {
                        this._sageWrap.SetFieldDecimal(adjustmentItem, "Quantity", traceableTransaction, 5);
                    }
                    return;
                }
            }
            // Reached when no item matches, including when the record supplies no criteria at all,
            // because then no item counts as matching.
            throw new Sage200ImportException(String.Format(Sage200Rsrc.SOP_SO_ORDER_TRACE_COULD_NOT_ALLOCATE, identifierValue));
        }


        private void CacheTraceableEntry(Transaction transaction)
        {
            // Presence flags come from the first allocation record of the run and are reused for
            // every later allocation record.
            this._hasTraceableBatchSerialFld = transaction.HasField(ADJUSTMENT_ALLOCATION_IDENTIFICATION);
            this._hasTraceableBinNameFld = transaction.HasField(ADJUSTMENT_ALLOCATION_BIN);
            this._hasTraceableSellByFld = transaction.HasField("SellByDate");

            this._hasCachedTraceable = true;
        }

        /// <summary>
        /// Finds a unit view filtered on the item and the unit name, and returns its unit; returns
        /// null when the query returns nothing.
        /// </summary>
        private StockItemUnit GetStockItemUnit(StockItem stockItem, string stockItemUnitName)
        {
            StockItemUnit returnStockItem = null;
            
            StockItemUnitViews stockItemUnits = new StockItemUnitViews();
            Filters filters = stockItemUnits.Query.Filters;
            filters.Clear();
            filters.Add(new Filter("ItemID", stockItem.Item));
            filters.Add(new Filter("Name", stockItemUnitName));
            stockItemUnits.Find();
            if (stockItemUnits.First != null)
            {
                returnStockItem = stockItemUnits.First.StockItemUnit;
            }

            return returnStockItem;
        }

        //*********************************************************************
        //
        // AddFreeTextLine
        //
        // PURPOSE: Add a new free Text line
        //
        //*********************************************************************
        private void AddFreeTextLine(SOPOrderReturn salesOrder, Transaction transaction, SOPOrderReturnLine existingLine)
        {
            // Builds or amends a free-text line from description, quantity, prices, tax,
            // confirmation, dates, comments, analysis, nominal and spare fields. The line is not
            // confirmed here; it is posted later in PostSalesOrderReturn when dirty.
            bool isUpdating = existingLine != null;
            string itemCode = isUpdating ? existingLine.ItemCode : transaction.GetValueNullReturn("Item") as string;

            // Create a new line if this is not an update
            SOPFreeTextLine freeTextLine = null;
            if (isUpdating)
            {
                freeTextLine = (SOPFreeTextLine)existingLine;
            }
            else
            {
                freeTextLine = new SOPFreeTextLine();
                freeTextLine.SOPOrderReturn = salesOrder;
                salesOrder.Lines.Add(freeTextLine);
            }

            // Set the Free Text Line properties            
            this._sageWrap.SetField(freeTextLine, "ItemDescription", transaction);
            this._sageWrap.SetFieldDecimal(freeTextLine, "LineQuantity", transaction, 5);   
            this._sageWrap.SetFieldDecimal(freeTextLine, "UnitSellingPrice", transaction, 5);
            this._sageWrap.SetFieldDecimal(freeTextLine, "CostPrice", transaction, 5);

            // Unit price and discounts
            if (this._overridePricesDisc)
            {
                // Discounts are only copied when the user may override prices and discounts.
                Application.AllowableWarnings.Add(freeTextLine, typeof(Ex20320Exception));
                this._sageWrap.SetFieldDecimal(freeTextLine, "UnitDiscountPercent", transaction, 2);
                this._sageWrap.SetFieldDecimal(freeTextLine, "UnitDiscountValue", transaction, 5);
            }
            
            this._sageWrap.SetField(freeTextLine, "SellingUnitDescription", transaction);

            if (this._tranHasDetailTaxCode)
            {
                this._sageWrap.SetTaxCode(transaction, "TaxCode", freeTextLine, "TaxCode");
            }

            // Confirmation options?
            if (this._overrideCofirmation)
            {
                this._sageWrap.SetField(freeTextLine, "ConfirmationIntentType", transaction);
            }

            // Set delivery dates?
            this._sageWrap.SetField(freeTextLine, "RequestedDeliveryDate", transaction);
            this._sageWrap.SetField(freeTextLine, "PromisedDeliveryDate", transaction);

            //Set the comments CommentRequired
            this.AddItemComments(freeTextLine, transaction);

            // Analysis codes
            if (this._amendAnalysisCodes)
            {
                this._sageWrap.SetAnalysisFields(transaction, typeof(SOPOrderReturn), freeTextLine);
            }

            // Set the nominal code
            freeTextLine.ValidateNominalCode(false);
            this.SetNominalAnlysis(freeTextLine, transaction);

            // Set spares
            this._sageWrap.SetSpareFields(freeTextLine, transaction);
            
            // Add to list of transactions to sync
            this._lines.Add(freeTextLine.GetHashCode(), transaction);

        }

        //*********************************************************************
        //
        // AddAdditionalChargeLine
        //
        // PURPOSE: Add an additional charge line
        //
        //*********************************************************************
        private void AddAdditionalChargeLine(SOPOrderReturn salesOrder, Transaction transaction, SOPOrderReturnLine existingLine)
        {
            // Builds or amends an additional charge line. The stored charge is matched by Code
            // against a charge list created on first use and kept for the rest of the run.
            bool isUpdating = existingLine != null;
            string itemCode = isUpdating ? existingLine.ItemCode : transaction.GetValueNullReturn("Item") as string;
         
            // Create a new line if this is not an update
            SOPAdditionalChargeLine additionalChargeLine = null;
            if (isUpdating)
            {
                additionalChargeLine = (SOPAdditionalChargeLine)existingLine;
            }
            else
            {
                additionalChargeLine = new SOPAdditionalChargeLine();
                additionalChargeLine.SOPOrderReturn = salesOrder;
                salesOrder.Lines.Add(additionalChargeLine);
            }

            if (this._additionalCharges == null)
            {
                this._additionalCharges = new SOPAdditionalCharges();
            }

            this._sageWrap.SetFieldForeignKeyObject(transaction, "StoredCharge", additionalChargeLine, this._additionalCharges, "Code", false);
            this._sageWrap.SetField(additionalChargeLine, "ItemDescription", transaction);
            this._sageWrap.SetField(additionalChargeLine, "ChargeValue", transaction);
            this._sageWrap.SetField(additionalChargeLine, "CostPrice", transaction);

            if (this._tranHasDetailTaxCode)
            {
                this._sageWrap.SetTaxCode(transaction, "TaxCode", additionalChargeLine, "TaxCode");
            }

            // Analysis codes
            if (this._amendAnalysisCodes)
            {
                this._sageWrap.SetAnalysisFields(transaction, typeof(SOPOrderReturn), additionalChargeLine);
            }

            // Set the nominal code
            this.SetNominalAnlysis(additionalChargeLine, transaction);

            // Set spares
            this._sageWrap.SetSpareFields(additionalChargeLine, transaction);

            this._lines.Add(additionalChargeLine.GetHashCode(), transaction);
        }

        //*********************************************************************
        //
        // AddCommentLine
        //
        // PURPOSE: Add a comment line
        //
        //*********************************************************************
        private void AddCommentLine(SOPOrderReturn sopOrder, Transaction transaction, SOPOrderReturnLine existingLine)
        {
            // Builds or amends a comment line from its description, document visibility flags,
            // analysis and spare fields.
            bool isUpdating = existingLine != null;

            string itemCode = isUpdating ? existingLine.ItemCode : transaction.GetValueNullReturn("Item") as string;

            // Create a new line if this is not an update
            SOPCommentLine commentLine = null;
            if (isUpdating)
            {
                commentLine = (SOPCommentLine)existingLine;
            }
            else
            {
                commentLine = new SOPCommentLine();
                commentLine.SOPOrderReturn = sopOrder;
                sopOrder.Lines.Add(commentLine);
            }

            this._sageWrap.SetField(commentLine, "ItemDescription", transaction);

            this._sageWrap.SetField(commentLine, "ShowOnCustomerDocs", transaction);
            this._sageWrap.SetField(commentLine, "ShowOnPickingListType", transaction);
            
            // Analysis codes
            if (this._amendAnalysisCodes)
            {
                this._sageWrap.SetAnalysisFields(transaction, typeof(SOPOrderReturn), commentLine);
            }

            // Set spares
            this._sageWrap.SetSpareFields(commentLine, transaction);
            this._lines.Add(commentLine.GetHashCode(), transaction);
        }

        //*********************************************************************
        //
        // AddItemComments
        //
        // PURPOSE: Add comments to the line
        //
        //*********************************************************************
        private void AddItemComments(PersistentSOPOrderReturnLine itemLine, Transaction transaction)
        {     
            // Typed on the shared persistent line base so both item lines and free-text lines can
            // take picking list and despatch note comments.
            this._sageWrap.SetField(itemLine, "PickingListComment", transaction);
            this._sageWrap.SetField(itemLine, "DespatchNoteComment", transaction);
        }

        //*********************************************************************
        //
        // SetNominalAnlysis
        //
        // PURPOSE: Create a nominal specification
        //
        //*********************************************************************
        private void SetNominalAnlysis(SOPOrderReturnLine itemLine, Transaction transaction)
        {
            // The wrapper builds the nominal specification from the source text, and the result is
            // set on the line as its nominal specification.
            var nominalSpec = this._sageWrap.CreateNonimalSpec(transaction.GetValueNullReturn("NominalSpecification") as string);
            this._sageWrap.SetField(itemLine, "NominalSpecification", nominalSpec);
        }

        //*********************************************************************
        //
        // AmendDeliveryAddress
        //
        // PURPOSE: Create a delivery address if required
        //
        //********************************************************************* 
        private void AmendDeliveryAddress(SOPOrderReturn salesOrder, Transaction transaction)
        {
            // UseInvoiceAddress is applied first; the delivery address fields are only written
            // when the document then does not use the invoice address.
            this._sageWrap.SetField(salesOrder, "UseInvoiceAddress", transaction);

            // By default the delivery address is the same as the invoice address
            if (!salesOrder.UseInvoiceAddress)
            {
                
                SOPDocDelAddress deliveryAddress = salesOrder.SOPDocDelAddress;
                
                this._sageWrap.SetField(deliveryAddress, "PostalName", transaction);
                this._sageWrap.SetField(deliveryAddress, "AddressLine1", transaction);
                this._sageWrap.SetField(deliveryAddress, "AddressLine2", transaction);
                this._sageWrap.SetField(deliveryAddress, "AddressLine3", transaction);
                this._sageWrap.SetField(deliveryAddress, "AddressLine4", transaction);
                this._sageWrap.SetField(deliveryAddress, "City", transaction);
                this._sageWrap.SetField(deliveryAddress, "County", transaction);
                this._sageWrap.SetField(deliveryAddress, "PostCode", transaction);
                this._sageWrap.SetField(deliveryAddress, "Country", transaction);

                this._sageWrap.SetField(deliveryAddress, "Contact", transaction);
                this._sageWrap.SetField(deliveryAddress, "TelephoneNo", transaction);
                this._sageWrap.SetField(deliveryAddress, "FaxNo", transaction);
                this._sageWrap.SetField(deliveryAddress, "EmailAddress", transaction);

                //Tax number
                this.SetTaxRegistrationCode(deliveryAddress, transaction);

                if (this._tranHasTaxCodeFld)
                {
                    this._sageWrap.SetTaxCode(transaction, "TaxCode", deliveryAddress, "TaxCode");
                }

                // Country code is resolved through the wrapper's country lookup by code before
                // being set.
                if (this._tranHasDelAddCntryCodeFld)
                {
                    this._sageWrap.SetField(deliveryAddress, "CountryCode", this._sageWrap.GetCountryByCode(transaction.GetValueNullReturn("CountryCode") as string));
                }
            }
        }

        private void SetTaxRegistrationCode(SOPDocDelAddress docDelAddress, Transaction transaction)
        {
            // A failed TaxNo write is tried once more with any second failure ignored; the first
            // exception is logged, the header keeps going, and nothing is rethrown.
            try
            {
                this._sageWrap.SetField(docDelAddress, "TaxNo", transaction);
            }
            catch (Exception ex)
            { 
                try
                {
                    this._sageWrap.SetField(docDelAddress, "TaxNo", transaction);
                }
                catch (Exception)
                {}
                this._sageWrap.LogError(transaction, ex, Sage200Rsrc.SOP_SO_ORDER_ERR);
            }
        }

        /// <summary>
        /// If is cash order then add special cash customer address. This is to cater for the layouts for
        /// cash order documents permitting the address to be inserted in the documents
        /// </summary>
        /// <param name="salesOrder"></param>
        /// <param name="transaction"></param>
        private void AmendCashAccountInvoiceAddress(SOPOrderReturn salesOrder, Transaction transaction)
        {
            // Only applies when cash orders are allowed and the document's customer is the
            // ledger's cash account. The document is then marked as a cash customer and its cash
            // invoice address is filled from the Invoice fields.
            if (this._allowCashOrders && this._cashCustAccountReference == salesOrder.Customer.Reference)
            {
                // If the default cash account change the customer type otherwise treated as a credit account
                salesOrder.CustomerType = CustomerAccountTypeEnum.Cash;

                // Always create the cahs account address
                CashAcctInvoiceAddress cashOrderAddress = salesOrder.CashAcctInvoiceAddress;

                // Cash Account Address
                this._sageWrap.SetField(cashOrderAddress, "PostalName", transaction, FIELD_INV_POST_NAME);
                this._sageWrap.SetField(cashOrderAddress, "AddressLine1", transaction, FIELD_INV_ADD_1);
                this._sageWrap.SetField(cashOrderAddress, "AddressLine2", transaction, FIELD_INV_ADD_2);
                this._sageWrap.SetField(cashOrderAddress, "AddressLine3", transaction, FIELD_INV_ADD_3);
                this._sageWrap.SetField(cashOrderAddress, "AddressLine4", transaction, FIELD_INV_ADD_4);
                this._sageWrap.SetField(cashOrderAddress, "City", transaction, FIELD_INV_CITY);
                this._sageWrap.SetField(cashOrderAddress, "County", transaction, FIELD_INV_COUNTY);
                this._sageWrap.SetField(cashOrderAddress, "PostCode", transaction, FIELD_INV_POST_CODE);
                this._sageWrap.SetField(cashOrderAddress, "Country", transaction, FIELD_INV_COUNTRY);
            }
        }

        //*********************************************************************
        //
        // SetLineIdToTransaction
        //
        // PURPOSE: Set detail line SOP order line key backt o the transaction
        //
        //*********************************************************************
        private void SetLineIdToTransaction(PersistentSOPOrderReturnLine itemLine, Transaction detailLine)
        {
            // Writes the saved line key as text so a later update run can find the same line by
            // its SOPOrderReturnLine value.
            if (this._tranHasLineIdFld)
            {
                detailLine.SetFieldValue("SOPOrderReturnLine", itemLine.SOPOrderReturnLine.ToString(), true);
            }
        }

        private void PrintPaymentInvoice(SOPOrder oSOPOrder)
        {
        }

        private void AddOnlineCardPayment(SOPOrder salesOrder, Transaction transaction)
        {
            salesOrder.PaymentWithOrder = true;
            salesOrder.PaymentType = SOPOrderPaymentTypeEnum.Immediate;
            salesOrder.PaymentValue = 20.00m;

            SOPPaymentMethods paymentMethods = new SOPPaymentMethods(true);
            paymentMethods.Query.Filters.Add(new Filter("Name", "Online Card Payment"));
            SOPPaymentMethod paymentMethod = paymentMethods.First;

            salesOrder.PaymentDetails.PaymentMethod = paymentMethod;
            salesOrder.OnlinePrePost(true, true, true);

            SOPCardProcessingAdaptor cardProcessingAdaptor = SOPCardProcessingAdaptorFactory.Factory.CreateNew(salesOrder);

            this._sageWrap.SetField(cardProcessingAdaptor, "CardType", transaction);
            this._sageWrap.SetField(cardProcessingAdaptor, "CardNumber", transaction);
            this._sageWrap.SetField(cardProcessingAdaptor, "CardHolderName", transaction);
            this._sageWrap.SetField(cardProcessingAdaptor, "CV2", transaction);
            this._sageWrap.SetField(cardProcessingAdaptor, FIELD_CARDPROCESS_START_DATE, transaction);
            this._sageWrap.SetField(cardProcessingAdaptor, "ExpiryDate", transaction);
            this._sageWrap.SetField(cardProcessingAdaptor, "BillingAddressLine1", transaction);
            this._sageWrap.SetField(cardProcessingAdaptor, FIELD_CARDPROCESS_BILLADD2, transaction);
            cardProcessingAdaptor.CreatePayment();
        }

        /// <summary>
        /// Loads ledger settings, user permissions and header field flags once per run. A user with
        /// no SOP permission record stops the run before any header is processed.
        /// </summary>
        private void CacheTransactionFields(Transaction transaction)
        {
            // Cached update options
            this._sopLedger = SOPLedger.CreateNew();
            
            // Sales Order Options
            this._autoGenOrdNos = this._sopLedger.Setting.AutoGenOrderReturnNos;
            this._recordCancelledLines = this._sopLedger.Setting.RecordCancelledOrdLines;
            this._allowPaymentsWithOrder = this._sopLedger.Setting.AllowPaymentWithOrder;
            this._useCardProcessing = this._sopLedger.Setting.UseCardProcessing;
            this._tranHasDeleteDocumentFld = transaction.HasField(FIELD_DELETE);
            this._tranHasWarehouse = transaction.HasField("Warehouse");
            this._tranHasIgnoreCompleted = transaction.HasField(FIELD_IGNORE_COMPLETED_LINE);

            // Cache lookups
            if (this._allowPaymentsWithOrder)
            {
                this._useCardProcessing = this._sopLedger.Setting.UseCardProcessing;
                this._paymentMethods = new SOPPaymentMethods(this._useCardProcessing);
            }
 
            // Get the user permissions for the SOP order entry
            using (SOPUserPermissions sopUserPermissions = new SOPUserPermissions())
            {
                using (SOPUserPermission sopUserPermission = sopUserPermissions.FetchByNumber(this._sageWrap.ActiveUserNumber))
                {
                    if (sopUserPermission == null)
                    {
                        throw new Sage200ImportException(String.Format(Sage200Rsrc.SOP_SO_ORDER_NO_PERMISSIONS, this._sageWrap.ActiveUserName));
                    }

                    this._overridePricesDisc = sopUserPermission.OverridePricesDiscounts;
                    this._overrideFulfilType = sopUserPermission.OverrideFulfilmentMethod;
                    this._overrideCofirmation = sopUserPermission.OverrideConfirmationMethod;

                    // Of the user's default warehouses, the last one whose order type is Standard
                    // becomes the default for new documents.
                    for (int i = 0; i < sopUserPermission.DefaultWarehouses.Count; i++)
                    {
                        SOPUserDefaultWarehouse defaultWarehouse = sopUserPermission.DefaultWarehouses[i];
                        if (defaultWarehouse.OrderType == SOPOrderEntryTypeEnum.Standard)
                        {
                            this._defaultWarehouse = defaultWarehouse.Warehouse.Name;
                        }
                    }
                }
            }

            this._tranHasDocumentNoFld = transaction.HasField("DocumentNo");
            this._tranHasTaxCodeFld = transaction.HasField("TaxCode");
            this._tranHasGeneratePO = transaction.HasField(FIELD_GENERATE_PO);
            this._tranHasOverrideCreditLimit = transaction.HasField(FIELD_OVERRIDE_CRED_LIMIT);
            this._tranHasDelAddCntryCodeFld = transaction.HasField("CountryCode");
            
            // lookups
            this._allowCashOrders = this._sopLedger.Setting.AllowCashOrders;
            // The cash account reference is only read when cash orders are allowed.
            this._cashCustAccountReference = this._allowCashOrders ? this._sopLedger.Setting.CashOrderAccount.Reference : string.Empty;
            this._tranHasDocTypeFld = transaction.HasField(FIELD_DOCUMENT_TYPE);
            this._warehouses = new Warehouses();
            this._amendAnalysisCodes = this._sopLedger.Setting.AmendAnalysisCodes;

            this._tranHasDetermineBestDiscount = transaction.HasField(FIELD_DETERMINE_BEST_DISC);
        }

        /// <summary>
        /// Records which line fields exist in the first line record and marks the cache as filled
        /// for the rest of the run.
        /// </summary>
        private void CacheDetailFields(Transaction transaction)
        {
            this._tranHasLineType = transaction.HasField(FIELD_LINE_TYPE);
            this._tranHasDetailTaxCode = transaction.HasField("TaxCode");
            this._tranHasLineIdFld = transaction.HasField("SOPOrderReturnLine");
            this._tranHasTraceIdFld = transaction.HasField(ADJUSTMENT_ALLOCATION_IDENTIFICATION);
            this._tranHasTraceBinFld = transaction.HasField(ADJUSTMENT_ALLOCATION_BIN);
            this._tranHasTraceSellByDateFld = transaction.HasField("SellByDate");
            this._tranHasDeleteLineFld = transaction.HasField(FIELD_DELETE);
            this._cachedDetailFields = true;
        }

        /// <summary>
        /// Key used by the synchroniser to match existing lines with source records.
        /// </summary>
        private string RetrieveLineId(object lineItem)
        {
            return ((SOPOrderReturnLine)lineItem).SOPOrderReturnLine.ToString();
        }

        /// <summary>
        /// Removes an existing line, recording it as cancelled when the ledger setting asks for
        /// that. Used for explicit line deletes and by the synchroniser for lines the source no
        /// longer mentions.
        /// </summary>
        private void DeleteLine(object lineItem)
        {
            if (this._recordCancelledLines)
            {
                Application.AllowableWarnings.Add(lineItem, typeof(Ex20284Exception));
            }
            Application.AllowableWarnings.Add(lineItem, typeof(LineHasAllocatedStockException)); 
            ((SOPOrderReturnLine)lineItem).RemoveLine(this._recordCancelledLines);
        }

        /// <summary>
        /// True only when the field is set and its text parses with bool.TryParse to true: "True"
        /// and "true" qualify, while "1", "yes" or an empty value give false.
        /// </summary>
        private bool IsBooleanFieldSetTrue(Transaction dtlTransaction, string fieldId)
        {
            bool boolValue = false;
            return (dtlTransaction.IsFieldSet(fieldId) && bool.TryParse(dtlTransaction.GetValue(fieldId).ToString(), out boolValue) == true) && boolValue;
        }

        #region IDisposable Support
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
        ~SOPSalesOrder()
        {
            this.Dispose(false);
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// When called from Dispose this releases the cached ledger, lookup collections and the
        /// wrapper given to Initialise, so the wrapper is unusable for other work afterwards.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.DisposeObj(this._sopLedger);
                this.DisposeObj(this._customers);
                this.DisposeObj(this._additionalCharges);
                this.DisposeObj(this._paymentMethods);
                this.DisposeObj(this._warehouses);
                this.DisposeObj(_sageWrap);
            }

        }
        #endregion

    }
}
