/*
 * Imports sales documents into Sage 200. Each root row of the transaction iterator becomes an
 * order, return, quote or proforma; its child rows become item, free-text, additional-charge or
 * comment lines, and item lines may carry traceable allocation rows beneath them. Initialise must
 * run first to store the iterator, the wrapper and the insert, update, delete and synch modes.
 * CreateTransactions then checks the first header, caches ledger settings and field layout, and
 * hands each header to CreateEntry. CreateEntry finds or creates the document, saves and locks it,
 * builds lines through CreateDetailEntry and the Add*Line methods, and posts everything in
 * PostSalesOrderReturn. The field-presence flags, the per-order _lines map and the shared iterator
 * position are state these methods all depend on, so any method that moves the iterator to a child
 * level must move it back up.
 */
namespace Pelrobex.Connectors45.Sage200
{
    using System;
    using System.Diagnostics;
    using System.Collections.Generic;
    using Sage.Accounting;
    using Sage.Accounting.Common;
    using Sage.Accounting.Contracts.TimesheetsAndExpenses.DTOs;
    using Sage.Accounting.Contracts.TimesheetsAndExpenses.Factories;
    using Sage.Accounting.Contracts.TimesheetsAndExpenses.Persistence.DAL;
    using Sage.Accounting.Contracts.TimesheetsAndExpenses.Services;
    using Sage.Accounting.Contracts.TimesheetsAndExpenses.ValueObjects;
    using Sage.Accounting.Exceptions;
    using Sage.Accounting.Exceptions.Financials;
    using Sage.Accounting.OrderProcessing;
    using Sage.Accounting.Projectcosting;
    using Sage.Accounting.Projectcosting.Factories;
    using Sage.Accounting.Projectcosting.ValueObjects;
    using Sage.Accounting.SalesLedger;
    using Sage.Accounting.SOP;
    using Sage.Accounting.SOP.Factories;
    using Sage.Accounting.Stock;
    using Sage.Accounting.Stock.Views;
    using Sage.Accounting.TimesheetAndExpenses;
    using Sage.Common.Data;
    using Sage.Common.Messaging;
    using Sage.ObjectStore;
    using Sage.ObjectStore.Builder;
    using Sage.Common.Serialisation;
    using Sage.MMS.SAA.Client;
    using Sage.Common.Collections.Generic;

    using Pelrobex.Resources;
    using Pelrobex.Utils;
    using Pelrobex.Utils.EventHandlers;
    using Pelrobex.Utils.Reflection;
    using Pelrobex.Data.Transform;

    /// <summary>
    /// This class facilititates the import of sales order transactions into Sage 200.
    /// </summary>
    internal class SOPSalesOrder : ISage200Import, IDisposable
    {
        #region Constants

        // Transaction identifiers.
        private const string SAGE200_SOP_ORD_HDR = "SOPOrder";
        /// <summary>
        /// Transaction ids expected from the iterator: SOPOrder for the root row, SOPOrderLine for
        /// the detail child rows of a header, and TraceableSOPOrderAllocation for allocation child
        /// rows under a detail row.
        /// </summary>
        private const string SAGE200_SOP_ORD_DTL = "SOPOrderLine";
        private const string SAGE200_SOP_ORD_DTL_TRACEABLE_ALLOC = "TraceableSOPOrderAllocation";

        // ---------------------------
        // Transaction field identifiers.
        // ---------------------------

        // Detail fields.
        private const string FIELD_LINE_TYPE = "SOPLineType";

        // Payment with order fields.
        private const string FIELD_CARDPROCESS_START_DATE = "StartDate";
        private const string FIELD_CARDPROCESS_BILLADD2 = "BillingAddressLine2";
        private const string FIELD_CARDPROCESS_BILLPOST = "BillingPostCode";
        
        // Header fields
        private const string FIELD_DETERMINE_BEST_DISC = "DetermineBestDiscount";
        private const string FIELD_DOCUMENT_TYPE = "DocumentType";
        private const string FIELD_GENERATE_PO = "GeneratePurchaseOrder";
        private const string FIELD_OVERRIDE_CRED_LIMIT = "OverrideCreditLimit";

        // Different sales order invoice address fields.
        private const string FIELD_INV_POST_NAME = "InvoicePostalName";
        private const string FIELD_INV_ADD_1 = "InvoiceAddress1";
        private const string FIELD_INV_ADD_2 = "InvoiceAddress2";
        private const string FIELD_INV_ADD_3 = "InvoiceAddress3";
        private const string FIELD_INV_ADD_4 = "InvoiceAddress4";
        private const string FIELD_INV_CITY = "InvoiceCity";
        private const string FIELD_INV_POST_CODE = "InvoicePostCode";
        private const string FIELD_INV_COUNTY = "InvoiceCounty";
        private const string FIELD_INV_COUNTRY = "InvoiceCountry";

        // Deletion fields.
        private const string FIELD_DELETE = "DeleteRecord";
        /// <summary>
        /// When this flag is true on a header, Sage exceptions about despatched, completed or
        /// partly despatched lines are recorded as warnings and the line is skipped, instead of
        /// being logged as errors.
        /// </summary>
        private const string FIELD_IGNORE_COMPLETED_LINE = "IgnoreFullyDespatchedLines";

        // Traceable selling adjustment fields.
        private const string ADJUSTMENT_ALLOCATION_BIN = "BinName";
        /// <summary>
        /// These two names are the filter field ids on detail and allocation rows, and they also
        /// serve as labels in the message raised when a quantity cannot be allocated.
        /// </summary>
        private const string ADJUSTMENT_ALLOCATION_IDENTIFICATION = "IdentificationNo";

        // Defaults.
        private const bool DETERMINE_BEST_DISCOUNT_DEFAULT = true; // as defined in Sage.Accounting.SOP.SOPLedger
        /// <summary>
        /// Used when the header has no DocumentType field or leaves it unset.
        /// </summary>
        private const SOPDocumentTypeEnum DOC_TYPE_DEFAULT = SOPDocumentTypeEnum.Order;

        #endregion

        #region Fields

        /// <summary>
        /// Created on the first additional-charge line and then reused for every later order in the
        /// run; Dispose releases it.
        /// </summary>
        private SOPAdditionalCharges _additionalCharges = null;
        private bool _allowCashOrders;
        private bool _allowPaymentsWithOrder;
        private bool _amendAnalysisCodes;
        private Application _application;
        private bool _autoGenOrdNos;
        /// <summary>
        /// Set once the first detail row's layout has been read. The flags taken from that row then
        /// apply to every later detail row of every order.
        /// </summary>
        private bool _cachedDetailFields;
        private bool _cachedTraceableFields;
        private string _cashCustAccountReference;
        private Customers _customers;
        private string _defaultWarehouse;
        private eTransformErrorAction _errAction;
        private bool _isDeleting;
        private bool _isInserting;
        private bool _isSynching;
        private bool _isUpdating;
        private TransactionIterator _iterator;
        /// <summary>
        /// Maps a line object's hash code to the detail row that built it, so PostSalesOrderReturn
        /// can write the saved line id back into that row. It is replaced with an empty map at the
        /// start of each order.
        /// </summary>
        private Dictionary<int, Transaction> _lines;
        private bool _overrideCofirmation;
        private bool _overrideFulfilType;
        private bool _overridePricesDisc;
        private SOPPaymentMethods _paymentMethods = null;
        private bool _recordCancelledLines;
        private Sage200APIWrapper _sageWrap;
        private SOPLedger _sopLedger;
        /// <summary>
        /// Created per order in synch mode with RetrieveLineId and DeleteLine as callbacks; it
        /// removes existing lines that no detail row matched.
        /// </summary>
        private TransactionSynchroniser _synchronisor;

        // Transaction fields.
        private bool _tranHasDelAddCntryCodeFld;
        private bool _tranHasDeleteDocumentFld;
        private bool _tranHasDeleteLineFld;
        private bool _tranHasDetailTaxCode;
        private bool _tranHasDetermineBestDiscount;
        private bool _tranHasDocTypeFld;
        private bool _tranHasDocumentNoFld;
        private bool _tranHasGeneratePO;
        private bool _tranHasIgnoreCompleted;
        private bool _tranHasLineIdFld;
        private bool _tranHasLineType;
        private bool _tranHasOverrideCreditLimit;
        private bool _tranHasTaxCodeFld;
        private bool _tranHasTraceBinFld;
        private bool _tranHasTraceIdFld;
        private bool _tranHasTraceSellByDateFld;
        
        // Cached traceable fields
        private bool _hasCachedTraceable;
        /// <summary>
        /// These flags describe the allocation child rows, not the detail rows, and are filled by
        /// CacheTraceableEntry from the first allocation row seen in the run.
        /// </summary>
        private bool _hasTraceableBatchSerialFld;
        private bool _hasTraceableBinNameFld;
        private bool _hasTraceableSellByFld;
        private bool _tranHasWarehouse;
        private string _transformId;
        private eERPUpdateOperation _updateOperation;
        private bool _useCardProcessing;
        private Warehouses _warehouses;

        #endregion

        #region ISage200Import Implmentation

        /// <summary>
        /// Must run before CreateTransactions. The update operation is tested as a set of flags:
        /// Synch switches on all four modes, and each of Update, Insert and Delete adds only its
        /// own mode. For example, Update combined with Insert gives updating and inserting but
        /// leaves deleting and synching off.
        /// </summary>
        void ISage200Import.Initialise(string transformId, Pelrobex.Data.Transform.TransactionIterator iterator, eERPUpdateOperation updateOperation, eTransformErrorAction errorAction, Sage200APIWrapper wrapper)
        {
            _transformId = transformId;
            _iterator = iterator;
            _errAction = errorAction;
            _sageWrap = wrapper;
            _updateOperation = updateOperation;
            // The wrapper's Application is kept for use elsewhere; AllowableWarnings and Lock in
            // this class are reached through the Application type itself.
            _application = wrapper.Application;
            _lines = new Dictionary<int, Transaction>();

            if ((this._updateOperation & eERPUpdateOperation.Synch) == eERPUpdateOperation.Synch)
            {
                this._isSynching = true;
                this._isUpdating = true;
                this._isInserting = true;
                this._isDeleting = true;
            }

            if ((this._updateOperation & eERPUpdateOperation.Update) == eERPUpdateOperation.Update)
            {
                this._isUpdating = true;
            }

            if ((this._updateOperation & eERPUpdateOperation.Insert) == eERPUpdateOperation.Insert)
            {
                this._isInserting = true;
            }

            if ((this._updateOperation & eERPUpdateOperation.Delete) == eERPUpdateOperation.Delete)
            {
                _isDeleting = true;
            }
        }

        /// <summary>
        /// Always false, because this import creates and posts documents and never prints them.
        /// </summary>
        bool ISage200Import.IsPrintJob
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Checks the first root row and caches its field layout together with the ledger settings
        /// before any row is processed. An empty iterator skips both steps, and the read loop then
        /// does nothing.
        /// </summary>
        void ISage200Import.CreateTransactions()
        {
            var tranId = string.Empty;

            // Verify the root transaction
            if (!this._iterator.EOF)
            {
                this._iterator.MoveFirst();

                var transaction = this._iterator.Item();
                tranId = transaction.TransactionId;
                // Caching runs on the first header only, so every later header is assumed to have
                // the same optional fields.
                this.CacheTransactionFields(transaction);

                // Any other root id stops the whole import with an exception before a single
                // document is written.
                if (tranId != SAGE200_SOP_ORD_HDR)
                {
                    throw new Exception(string.Format(Sage200Rsrc.INVALID_ENTRY_TRAN_ID, tranId, SAGE200_SOP_ORD_HDR));
                }
            }

            // Counter passed by reference to the memory helper after each header, so the helper
            // can both read it and reset it.
            var memIterator = 0;
            while (this._iterator.Read())
            {
                var transaction = this._iterator.Item();
                // Each header is reported to the audit as processed before it is built, whatever
                // the later outcome.
                this._sageWrap.AuditController.OnProcess(this._transformId, transaction);
                this.CreateEntry(transaction);
                memIterator++;
                MemoryManager.UpdateReleaseMemory(ref memIterator);
            }
        }

        /// <summary>
        /// Documents are posted inside CreateEntry as each one is built, so there is no separate
        /// post step.
        /// </summary>
        void ISage200Import.Post()
        {
            throw new NotSupportedException();
        }

        #endregion

        #region Private Members

        /// <summary>
        /// Builds and posts one document from a header row and its children. What happens depends
        /// on the modes and on whether DocumentNo matches an existing order: an existing order with
        /// neither update nor delete mode is skipped; a true DeleteRecord in delete mode cancels
        /// it; with insert mode off, a missing document is skipped; otherwise the header is saved,
        /// locked, filled with lines and posted. Failures are then handled according to _errAction.
        /// </summary>
        private void CreateEntry(Transaction transaction)
        {
            var documentExists = false;
            var determineBestDiscount = true;
            var bOverrideOnHold = true;
            var bConfirmLines = true;
            var ignoreComplete = false;
            // The type is read before the lookup because a row may create any of the four document
            // kinds; a match on an existing order overrides it.
            var documentType = GetSalesOrderType(transaction);
            SOPOrderReturn salesOrder = null;
            Sage.Accounting.Common.ActiveLock docLock = null;

            // A fresh map per order, so line ids are written back only to this order's detail
            // rows.
            this._lines = new Dictionary<int, Transaction>();
            if (this._isSynching)
            {
                // The synchroniser gets this class's line-key and line-removal methods as
                // callbacks, so it can match and delete lines without knowing their concrete type.
                this._synchronisor = new TransactionSynchroniser(new LineIdRetriever(RetrieveLineId), new LineDeleter(DeleteLine));
            }
            try
            {
                // Create sales order
                var documentNo = string.Empty;
                if (this._tranHasDocumentNoFld && transaction.IsFieldSet("DocumentNo"))
                {
                    documentNo = transaction.GetValue<string>("DocumentNo");
                }
                // Only SOPOrders is searched, which is why a match forces the type to Order just
                // below, whatever the DocumentType field says.
                salesOrder = this.GetDocumentIfExists(documentNo);
                documentExists = (salesOrder != null);
                if (documentExists)
                {
                    documentType = SOPDocumentTypeEnum.Order;
                }

                // Check if we should skip this record
                if (!this._isUpdating && !this._isDeleting && documentExists)
                {
                    // Existing document in insert-only mode: the document is left untouched and no
                    // audit entry is written.
                    return;
                }

                // Deletion and the ignore-completed option are honoured only when the row names a
                // document number.
                if ((this._isUpdating || this._isDeleting) && !string.IsNullOrEmpty(documentNo))
                {
                    ignoreComplete = this._tranHasIgnoreCompleted && this.IsBooleanFieldSetTrue(transaction, FIELD_IGNORE_COMPLETED_LINE);

                    // Check if we should delete the record, if we haven't already.
                    if (this._isDeleting && this._tranHasDeleteDocumentFld && this.IsBooleanFieldSetTrue(transaction, FIELD_DELETE))
                    {
                        // A delete request whose number matches nothing returns with no action and
                        // no audit entry.
                        if (salesOrder != null)
                        {
                            // These confirmations are accepted in advance so that Cancel is not
                            // stopped by questions about restoring stock, traceable items,
                            // allocated stock, dependent documents or changed status.
                            Application.AllowableWarnings.Add(salesOrder, typeof(Ex20225Exception)); // Do you want to restore the stock?
                            Application.AllowableWarnings.Add(salesOrder, typeof(Ex20446Exception)); // There are traceable items on this document
                            Application.AllowableWarnings.Add(salesOrder, typeof(OrderHasBeenAllocatedException)); // There is allocated stock on this document.
                            Application.AllowableWarnings.Add(salesOrder, typeof(Ex20223Exception)); // Order has documents dependent upon it.
                            Application.AllowableWarnings.Add(salesOrder, typeof(Ex20447Exception)); // OPEN/CLOSED status has been changed on this document
                            salesOrder.Cancel();
                            this._sageWrap.AuditController.OnDelete(this._transformId, transaction);
                        }
                        return;
                    }
                }

                // Check there is an existing record to update
                if(!this._isInserting && salesOrder == null)
                {
                    // With insert mode off, a row whose number is not found is skipped, so update
                    // and synch rows only ever act on existing orders.
                    return;
                }

                if (salesOrder == null)
                {
                    // A new document is created with the concrete class for its type, and
                    // PostSalesOrderReturn later casts it back by that same type to call the
                    // matching Post.
                    switch (documentType)
                    {
                        case SOPDocumentTypeEnum.Order:
                            salesOrder = new SOPOrder();
                            break;
                        case SOPDocumentTypeEnum.Return:
                            salesOrder = new SOPReturn();
                            break;
                        case SOPDocumentTypeEnum.Quote:
                            salesOrder = new SOPQuote();
                            break;
                        case SOPDocumentTypeEnum.Proforma:
                            salesOrder = new SOPProforma();
                            break;
                    }
                }
                ((MetaDataObject) salesOrder).Validated += new ValidatedEventHandler(this._sageWrap.SageObjectSet_Validated);
                salesOrder.EntryType = SOPOrderEntryTypeEnum.Normal;

                // The third argument is documentExists, so the customer and document number are
                // set only on new documents, while dates, the customer's document number and the
                // credit-limit override apply to both. The header is then saved once before the
                // lock is taken and lines are added.
                this.SelectCustomer(salesOrder, transaction, documentExists);
                ((PersistentObject) salesOrder).Update();

                // Lock order to ensure no concurrency issues.
                docLock = Application.Lock(salesOrder);

                // Non editable fields
                this._sageWrap.SetFieldDecimal(salesOrder, "ExchangeRate", transaction, 6);
                // The invalid exchange rate warning is accepted only while the document is being
                // built; it is removed again before status is set and the document is posted.
                Application.AllowableWarnings.Add(salesOrder, typeof(Ex21190Exception)); // Invalid exchange rate.

                // A warehouse is chosen only for new documents: the row's Warehouse name looked up
                // in the warehouse list, or otherwise the user's default warehouse for normal
                // order entry cached from permissions.
                if (!documentExists)
                {
                    if (this._tranHasWarehouse && transaction.IsFieldSet("Warehouse"))
                    {
                        this._sageWrap.SetFieldForeignKeyObject(transaction, "Warehouse", salesOrder, this._warehouses, "Name" , false);
                    }
                    else
                    {
                        salesOrder.Warehouse = this._warehouses[this._defaultWarehouse];
                    }
                }

                this._sageWrap.SetField(salesOrder, "ArePricesTaxInclusive", transaction);

                // Passed to every item line as the warehouse to use when looking up its stock item
                // view.
                var warehouseName = salesOrder.Warehouse.Name;

                if (this._isSynching)
                {
                    // Registers the document's current lines, so any line not matched by a detail
                    // row can be deleted once the loop ends.
                    this._synchronisor.Initialise(salesOrder.Lines);
                }

                // Add line items
                if (this._iterator.HasChild(SAGE200_SOP_ORD_DTL))
                {
                    // MoveChild places the iterator on the line rows, and MoveParent afterwards
                    // returns it to the header, so the outer Read continues with the next header.
                    if (this._iterator.MoveChild(SAGE200_SOP_ORD_DTL))
                    {
                        while (this._iterator.Read())
                        {
                            var childTransaction = this._iterator.Item();
                            this._sageWrap.AuditController.OnProcess(this._transformId, childTransaction);
                            // documentExists is what the detail method receives as its isUpdating
                            // argument, so line ids are matched against existing lines only on
                            // existing documents.
                            this.CreateDetailEntry(salesOrder, this._iterator.Item(), warehouseName, documentExists, ignoreComplete);
                        }
                        this._iterator.MoveParent();
                    }
                }

                // Runs after every detail row has been handled, so lines marked through
                // ProcessLine survive and the rest are removed through DeleteLine.
                if (this._isSynching)
                    this._synchronisor.DeleteUnprocessedLines();

                // Address values are applied after the lines and before the discount, payment and
                // status values.
                this.AmendDeliveryAddress(salesOrder, transaction);

                this.AmendCashAccountInvoiceAddress(salesOrder, transaction);

                // Editable fields
                this._sageWrap.SetFieldDecimal(salesOrder, "SettlementDiscPercent", transaction, 2);
                this._sageWrap.SetField(salesOrder, "SettlementDiscountDays", transaction);
                this._sageWrap.SetField(salesOrder, "DiscountOrSurchargeType", transaction);
                this._sageWrap.SetFieldDecimal(salesOrder, "DocumentDiscountPercent", transaction, 2);
                this._sageWrap.SetField(salesOrder, "DocumentCreatedBy", transaction);
                this._sageWrap.SetField(salesOrder, "Priority", transaction);
                
                if (this._amendAnalysisCodes)
                {
                    // Header analysis codes are changed only when the ledger setting allows
                    // amending them.
                    this._sageWrap.SetAnalysisFields(transaction, typeof(SOPOrderReturn), salesOrder);
                }

                // Set spare fields
                this._sageWrap.SetSpareFields(salesOrder, transaction);

                // Overall discount for transaction
                determineBestDiscount = (this._tranHasDetermineBestDiscount && transaction.IsFieldSet(FIELD_DETERMINE_BEST_DISC)) ?
                    Converter.ConvertTo<bool>(transaction.GetValue(FIELD_DETERMINE_BEST_DISC).ToString()) : true;

                // determineBestDiscount falls back to true when the field is missing or unset, and
                // the same value is later passed to Confirm and to Post for orders, quotes and
                // proformas. The quantity level-break warning is accepted before the discount is
                // recalculated.
                Application.AllowableWarnings.Add(salesOrder, typeof(Ex20235Exception)); // Order qty above SO level break.
                salesOrder.DetermineBestDiscount(determineBestDiscount);

                var paymentWithOrder = false;
                var paymentWithOrderStr = transaction.GetValueNullReturn("PaymentWithOrder") as string;
                // Payment with order is considered only for Order documents whose PaymentWithOrder
                // text is non-empty. Text that is not a boolean raises FormatException; valid
                // text, even "false", raises an import error when the ledger disallows payments
                // with order. Payment details are copied only when the order's flag ends up true.
                if (documentType == SOPDocumentTypeEnum.Order && !string.IsNullOrEmpty(paymentWithOrderStr))
                {
                    if (bool.TryParse(paymentWithOrderStr, out paymentWithOrder))
                    {
                        if (this._allowPaymentsWithOrder)
                        {
                            this._sageWrap.SetField(salesOrder, "PaymentWithOrder", transaction);
                            if (((SOPOrderReturn) salesOrder).PaymentWithOrder)
                            {
                                this._sageWrap.SetField(salesOrder, "InvoicePaymentImmediately", transaction);
                                this._sageWrap.SetField(salesOrder, "PaymentType", transaction);
                                this._sageWrap.SetFieldDecimal(salesOrder, "PaymentValue", transaction, 2);
                                this._sageWrap.SetField(salesOrder, "PaymentReference", transaction);
                                // The payment method is resolved by Name against the list cached
                                // in CacheTransactionFields, which exists only when the ledger
                                // allows payments with order.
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
                        throw new FormatException(string.Format(Sage200Rsrc.GENERIC_FIELD_REFERENCE_ERROR, "PaymentWithOrder", paymentWithOrderStr));
                    }
                }

                Application.AllowableWarnings.Delete(salesOrder, typeof(Ex21190Exception)); // Invalid exchange rate.

                // Status is set last, after all lines and header values, just before posting.
                this._sageWrap.SetField(salesOrder, "DocumentStatus", transaction);

                // Post Order
                this.PostSalesOrderReturn(determineBestDiscount, bOverrideOnHold, bConfirmLines, documentExists, documentType, salesOrder);

                // The audit records an update for an existing order and an insert for a new one,
                // and only after posting has returned.
                if (documentExists)
                    this._sageWrap.AuditController.OnUpdate(this._transformId, transaction);
                else
                    this._sageWrap.AuditController.OnInsert(this._transformId, transaction);

                // Write current no. back to transaction
                if (this._tranHasDocumentNoFld)
                {
                    // Writes the document's number, as it stands after posting, back into the row,
                    // replacing whatever the row held.
                    transaction.SetFieldValue("DocumentNo", salesOrder.DocumentNo, true);
                }

                // Generate a purchase order if necessary
                if (documentType == SOPDocumentTypeEnum.Order && this._tranHasGeneratePO && transaction.IsFieldSet(FIELD_GENERATE_PO) && transaction.GetValue<bool>(FIELD_GENERATE_PO))
                {
                    // The import's own lock on the order is released before purchase order
                    // generation, which locks the order again through its coordinator; setting it
                    // to null makes the finally block skip a second dispose.
                    if (docLock != null)
                    {
                        docLock.Dispose();
                        docLock = null;
                    }

                    // Reached only for Order documents whose GeneratePurchaseOrder field is
                    // present, set and true.
                    this.GeneratePurchaseOrder(salesOrder as SOPOrder);
                }
            }
            catch (Ex20579Exception)
            {
                // Ignore requirement to create an adjustment.
            }
            catch (Exception ex)
            {
                // Error handling by action: Terminate logs, cancels a new document and rethrows to
                // stop the run; AbortTransform logs and tries to post what was built so far;
                // LogAndContinue logs, cancels a new document and moves on to the next header.
                // Existing documents are not cancelled in any of these branches.
                switch (this._errAction)
                {
                    // Error Scenario 1.
                    case eTransformErrorAction.Terminate:
                        this._sageWrap.LogError(transaction, ex, Sage200Rsrc.SOP_SO_ORDER_ERR);
                        if (!documentExists && salesOrder != null)
                        {
                            this.CancelOrder(salesOrder);
                        }
                        throw;

                    // Error Scenario 2.
                    case eTransformErrorAction.AbortTransform:
                        if (salesOrder != null)
                        {
                            this._sageWrap.LogError(transaction, ex, Sage200Rsrc.SOP_SO_ORDER_ERR_ATTEMPT_SAVE);
                            // This second post runs inside the catch, so if it throws, that
                            // exception leaves CreateEntry. The audit here records an insert even
                            // when the document already existed.
                            this.PostSalesOrderReturn(determineBestDiscount, bOverrideOnHold, bConfirmLines, documentExists, documentType, salesOrder);

                            // Write current no. back to transaction
                            if (this._tranHasDocumentNoFld)
                            {
                                transaction.SetFieldValue("DocumentNo", salesOrder.DocumentNo, true);
                            }
                            this._sageWrap.AuditController.OnInsert(this._transformId, transaction);
                        }
                        break;

                    // Error Scenario 3.
                    case eTransformErrorAction.LogAndContinue:
                        // After logging, control falls through to the finally block and
                        // CreateTransactions reads the next header.
                        this._sageWrap.LogError(transaction, ex, Sage200Rsrc.SOP_SO_ORDER_ERR);
                        if (!documentExists && salesOrder != null)
                        {
                            this.CancelOrder(salesOrder);
                        }
                        break;
                }
            }
            finally
            {
                // The finally block runs on every path, including the early returns, so the lock
                // and the document object are released even when nothing was written.
                if (docLock != null)
                    docLock.Dispose();

                if (salesOrder != null)
                    salesOrder.Dispose();
                // If a failure left the iterator on a child row, one MoveParent takes it up a
                // level so the outer Read continues among headers.
                if (this._iterator.Item().TransactionId != SAGE200_SOP_ORD_HDR)
                    this._iterator.MoveParent();
            }
        }

        /// <summary>
        /// Returns the first SOPOrders match for the given number, or null when nothing matches.
        /// </summary>
        private SOPOrder GetDocumentIfExists(string documentNo)
        {
            var salesOrders = new SOPOrders();
            salesOrders.Query.Filters.Add(new Filter("DocumentNo", documentNo));
            salesOrders.Find();

            if (salesOrders.Count > 0)
            {
                return salesOrders[0];
            }

            return null;
        }

        /// <summary>
        /// Cancels a new document after a failure. The loop runs once for each line present at the
        /// start and always works on index 0, discarding an item line's changes and traceable
        /// allocations before cancelling that line, then cancels the document itself.
        /// </summary>
        private void CancelOrder(SOPOrderReturn salesOrder)
        {
            var lineCount = salesOrder.Lines.Count;
            for (int i = 0; i < lineCount; i++)
            {
                var itemLine = salesOrder.Lines[0] as SOPStandardItemLine;
                if (itemLine != null)
                    this.CancelLine(itemLine);
                salesOrder.Lines[0].CancelLine();
            }
            salesOrder.Cancel();
        }

        /// <summary>
        /// Orders are confirmed first. Then, inside one PersistentObjectTransaction, every changed
        /// line is posted, line ids are written back, and the header is posted by type; Commit is
        /// reached only when all of these return.
        /// </summary>
        private void PostSalesOrderReturn(bool determineBestDiscount, bool bOverrideOnHold, bool bConfirmLines, bool isUpdating, SOPDocumentTypeEnum documentType, SOPOrderReturn salesOrder)
        {
            if (documentType == SOPDocumentTypeEnum.Order)
            {
                var order = salesOrder as SOPOrder;
                order.Confirm(determineBestDiscount, bOverrideOnHold, bConfirmLines);
            }

            using (var trans = new PersistentObjectTransaction())
            {
                var memIterator = 0;
                foreach (SOPOrderReturnLine detailLine in salesOrder.Lines)
                {
                    // Only changed lines are posted; item and free-text lines are also given the
                    // ledger's record-cancelled-lines setting.
                    if (detailLine.IsDirty)
                    {
                        if (detailLine is SOPStandardItemLine)
                            (detailLine as SOPStandardItemLine).Post(this._recordCancelledLines);
                        else if (detailLine is SOPFreeTextLine)
                            (detailLine as SOPFreeTextLine).Post(this._recordCancelledLines);
                        else
                            detailLine.Post();
                    }

                    // Retrieve line GUIDS back into transactions for writeback
                    if (this._lines.ContainsKey(detailLine.GetHashCode()))
                    {
                        // Lines built in this run are found by hash code and have their key
                        // written into their detail row after they are posted; lines this run did
                        // not touch are skipped.
                        SetLineIdToTransaction(detailLine, this._lines[detailLine.GetHashCode()]);
                    }
                }

                // Each type has its own Post overload: orders take both the discount and on-hold
                // flags, returns only the on-hold flag, and quotes and proformas only the discount
                // flag.
                switch (documentType)
                {
                    case SOPDocumentTypeEnum.Order:
                        var order = salesOrder as SOPOrder;
                        order.Post(determineBestDiscount, bOverrideOnHold);
                        break;
                    case SOPDocumentTypeEnum.Return:
                        var oSOPReturn = salesOrder as SOPReturn;
                        oSOPReturn.Post(bOverrideOnHold);
                        break;
                    case SOPDocumentTypeEnum.Quote:
                        var oSOPQuote = salesOrder as SOPQuote;
                        oSOPQuote.Post(determineBestDiscount);
                        break;
                    case SOPDocumentTypeEnum.Proforma:
                        var oSOPProforma = salesOrder as SOPProforma;
                        oSOPProforma.Post(determineBestDiscount);
                        break;
                }

                trans.Commit();
            }
        }

        /// <summary>
        /// Reads DocumentType through the converter and defaults to Order; any conversion failure
        /// is rethrown as an import error quoting the raw field value.
        /// </summary>
        private SOPDocumentTypeEnum GetSalesOrderType(Transaction transaction)
        {
            try
            {
                var docType = SOPDocumentTypeEnum.Order;
                if (this._tranHasDocTypeFld && transaction.IsFieldSet(FIELD_DOCUMENT_TYPE))
                {
                    docType = Converter.ConvertTo<SOPDocumentTypeEnum>(transaction.GetValue(FIELD_DOCUMENT_TYPE).ToString());
                }
                return docType;
            }
            catch (System.Exception)
            {
                throw new Sage200ImportException(string.Format(Sage200Rsrc.GENERIC_FIELD_REFERENCE_ERROR, FIELD_DOCUMENT_TYPE, transaction.GetValue(FIELD_DOCUMENT_TYPE)));
            }
        }

        /// <summary>
        /// isUpdating receives documentExists from CreateEntry. For a new document the customer
        /// must resolve from its account reference, or an import error is raised, and the number
        /// comes from the row or, when the ledger auto-generates numbers, from the next temporary
        /// number.
        /// </summary>
        private void SelectCustomer(SOPOrderReturn salesOrder, Transaction transaction, bool isUpdating)
        {
            if (!isUpdating)
            {
                var accRef = transaction.GetValueNullReturn("Customer") as string;
                var customer = this._sageWrap.GetCustomerByRef(accRef);
                if (customer == null)
                {
                    throw new Sage200ImportException(string.Format(Sage200Rsrc.SL_INVALID_CUSTOMER, accRef));
                }

                this._sageWrap.SetField(salesOrder, "Customer", customer);

                if (!this._autoGenOrdNos)
                {
                    this._sageWrap.SetField(salesOrder, "DocumentNo", transaction);
                }
                else
                {
                    this._sageWrap.SetField(salesOrder, "DocumentNo", TemporaryDocumentNumberManager.GetNextTemporaryDocumentNumber());
                }
            }

            // The credit-limit warning is accepted only when OverrideCreditLimit is present, set
            // and true.
            if (this._tranHasOverrideCreditLimit && transaction.IsFieldSet(FIELD_OVERRIDE_CRED_LIMIT) && transaction.GetValue<bool>(FIELD_OVERRIDE_CRED_LIMIT))
            {
                Application.AllowableWarnings.Add(salesOrder, typeof(Ex20301Exception)); //  Exceeds customer credit limit
            }

            //  document date, requested delivery date and promised delivery date
            this._sageWrap.SetField(salesOrder, "DocumentDate", transaction);
            this._sageWrap.SetField(salesOrder, "RequestedDeliveryDate", transaction);
            this._sageWrap.SetField(salesOrder, "PromisedDeliveryDate", transaction);
            this._sageWrap.SetField(salesOrder, "CustomerDocumentNo", transaction);
        }

        /// <summary>
        /// Re-fetches the saved order by its number, adds it to a back-to-back coordinator and
        /// locks it. Orders are generated only when every lock is held; the finally block clears
        /// and unlocks whatever the coordinator took.
        /// </summary>
        private void GeneratePurchaseOrder(SOPOrder salesOrder)
        {
            var oSOPBackToBackCoordinator = new SOPBackToBackCoordinator();

            // Fetch the Sales Order using the DocNo the Sales Order/edit business layer service provides
            var oSOPOrders = new SOPOrders();
            oSOPOrders.Query.Filters.Add(new Filter("DocumentNo", salesOrder.DocumentNo));
            oSOPOrders.Find();
            var oSalesOrderToLock = oSOPOrders.First;

            try
            {
                oSOPBackToBackCoordinator.SOPOrdersForGeneration.Add(oSalesOrderToLock);

                // Help ensure integrity of generation by locking SOP Orders involved
                oSOPBackToBackCoordinator.CreateOrderLocks();
                oSOPBackToBackCoordinator.LockingCoordinator.Lock();

                if (oSOPBackToBackCoordinator.LockingCoordinator.AllEntriesAreLocked)
                {
                    oSOPBackToBackCoordinator.GenerateOrders();
                }
            }
            finally
            {
                oSOPBackToBackCoordinator.LockingCoordinator.Clear();
                oSOPBackToBackCoordinator.LockingCoordinator.Unlock();
            }
        }

        /// <summary>
        /// Builds or updates one line from a detail row; isUpdating is documentExists from
        /// CreateEntry. An existing line is found by its SOPOrderReturnLine id and keeps its own
        /// line type; otherwise the type comes from SOPLineType. Deletion and synch marking are
        /// handled before dispatching by type.
        /// </summary>
        private void CreateDetailEntry(SOPOrderReturn salesOrder, Transaction dtlTransaction, string defaultWarehouse, bool isUpdating, bool ignoreDespatchedCompleted)
        {
            // Cache Detail fields if not already done so
            if (!this._cachedDetailFields)
                this.CacheDetailFields(dtlTransaction);

            // The detail field flags used below come from the first detail row ever seen and are
            // held for the whole run.
            var lineType = string.Empty;
            var lineTypeNum = 0;
            SOPOrderReturnLine dtlRecord = null;

            // Validate LineType is set in transaction.
            if (isUpdating && this._tranHasLineIdFld && dtlTransaction.IsFieldSet("SOPOrderReturnLine"))
            {
                // The id text is compared with each line's key through a DbKey conversion; no
                // match leaves dtlRecord null, so the row is treated as a new line.
                var detailId = dtlTransaction.GetValue<string>("SOPOrderReturnLine");
                foreach (SOPOrderReturnLine line in salesOrder.Lines)
                {
                    if (line.SOPOrderReturnLine == (DbKey)detailId)
                    {
                        dtlRecord = line;
                        lineTypeNum = (int)dtlRecord.LineType;
                        break;
                    }
                }
            }

            if (dtlRecord == null && this._tranHasLineType && dtlTransaction.IsFieldSet(FIELD_LINE_TYPE))
            {
                lineType = dtlTransaction.GetValueNullReturn(FIELD_LINE_TYPE) as string;
                // The type must be an integer defined in LineTypeEnum: "abc" fails the parse and
                // "99" fails IsDefined, and both raise ORDER_INVALID_LINETYPE. When neither a
                // matched line nor a type field supplies a type, lineTypeNum stays 0.
                if (string.IsNullOrEmpty(lineType) || !int.TryParse(lineType, out lineTypeNum) || !Enum.IsDefined(typeof(LineTypeEnum), lineTypeNum))
                {
                    throw new Sage200ImportException(string.Format(Sage200Rsrc.ORDER_INVALID_LINETYPE, (lineType == null ? string.Empty : lineType)));
                }
            }
            

            try
            {
                // Deleting the line 
                if (this._tranHasDeleteLineFld & isUpdating && dtlRecord != null)
                {
                    // A matched line whose DeleteRecord is true is removed and audited as deleted,
                    // and none of the row's other values are applied.
                    if (this.IsBooleanFieldSetTrue(dtlTransaction, FIELD_DELETE))
                    {
                        this.DeleteLine(dtlRecord);
                        this._sageWrap.AuditController.OnDelete(this._transformId, dtlTransaction);
                        return;
                    }
                }

                // Synch so remove existing lines not in the transfer.
                if (this._isSynching && dtlRecord != null)
                {
                    // Marks the matched line as seen, so DeleteUnprocessedLines keeps it.
                    this._synchronisor.ProcessLine(dtlRecord);
                }

                switch ((LineTypeEnum)lineTypeNum)
                {
                    case LineTypeEnum.Item:
                        this.AddItemLine(salesOrder, dtlTransaction, defaultWarehouse, dtlRecord);
                        break;
                    case LineTypeEnum.FreeText:
                        this.AddFreeTextLine(salesOrder, dtlTransaction, dtlRecord);
                        break;
                    case LineTypeEnum.AdditionalCharge:
                        this.AddAdditionalChargeLine(salesOrder, dtlTransaction, dtlRecord);
                        break;
                    case LineTypeEnum.Comment:
                        this.AddCommentLine(salesOrder, dtlTransaction, dtlRecord);
                        break;
                    default:
                        // A type outside the four handled cases changes nothing but is still
                        // audited as an update or an insert.
                        if (dtlRecord != null)
                            this._sageWrap.AuditController.OnUpdate(this._transformId, dtlTransaction);
                        else
                            this._sageWrap.AuditController.OnInsert(this._transformId, dtlTransaction);
                        break;
                }
            }
            catch (Exception ex)
            {
                // This checks that this is one of the exceptions triggered by the user
                // wishing to ignore a completed and/ or despatched line.
                if (ex is Ex20293Exception || ex is Ex20294Exception || ex is LineHasBeenPartiallyDespatchedException)
                {
                    // Despatched or completed-line exceptions become a warning only when the
                    // header asked to ignore them; the row is then skipped and the order carries
                    // on with its remaining lines.
                    if (this._tranHasIgnoreCompleted && ignoreDespatchedCompleted)
                    {
                        var details = new Pelrobex.Log.ErrorEntry();
                        details.ErrorReason = Sage200Rsrc.SOP_SO_ORDER_LINE_COULD_DESPATCH_COMPLETE;
                        details.ResultCode = ex.GetType().Name;

                        this._sageWrap.AuditController.OnWarning(this._transformId, new List<Pelrobex.Log.ErrorEntry> { details }, dtlTransaction);
                        return;
                    }
                }

                this._sageWrap.LogError(dtlTransaction, ex, Sage200Rsrc.SOP_SO_ORDER_LINE_ERR);

                // Terminate and LogAndContinue rethrow to CreateEntry, whose handler then deals
                // with the whole document; AbortTransform keeps the error at line level and goes
                // on to the next line.
                switch (this._errAction)
                {
                    case eTransformErrorAction.Terminate:
                        throw;
                    case eTransformErrorAction.AbortTransform:
                        break;
                    case eTransformErrorAction.LogAndContinue:
                        throw;
                }
            }
        }

        /// <summary>
        /// Builds a standard item line. An existing line keeps its item code and only its other
        /// values are overwritten; a new line is attached to the order before its fields are set.
        /// Units are set before quantities so unit conversion applies, prices after quantity, and
        /// traceable allocation uses ToAllocateQuantity. Confirm runs before the line is registered
        /// in _lines.
        /// </summary>
        private void AddItemLine(SOPOrderReturn salesOrder, Transaction transaction, string defaultWarehouse, SOPOrderReturnLine existingLine)
        {
            var exists = existingLine != null;

            var stockCode = exists ? existingLine.ItemCode : transaction.GetValueNullReturn("Item") as string;
            var stockItem = this._sageWrap.GetStockItemByCode(stockCode);
            // The stock item view is looked up for the row's warehouse or the order's warehouse
            // name; when it is null, the line's warehouse item is left unchanged.
            var stockItemView = this._sageWrap.GetStockItemView(transaction, defaultWarehouse, stockItem);

            SOPStandardItemLine dtlRecord = null;
            if (exists)
            {
                dtlRecord = (SOPStandardItemLine)existingLine;
            }
            else
            {
                dtlRecord = new SOPStandardItemLine();
                dtlRecord.SOPOrderReturn = salesOrder;
                salesOrder.Lines.Add(dtlRecord);
            }

            for (int i = 0; i < dtlRecord.Fields.Count; i++)
            {
                Debug.WriteLine(dtlRecord.Fields[i].Name + " - " + dtlRecord.Fields[i].AddInTableName + " - " + dtlRecord.Fields[i].IsAddInField);
            }

            ((MetaDataObject) dtlRecord).Validated += new ValidatedEventHandler(this._sageWrap.SageObjectSet_Validated);

            try
            {
                // These warnings are accepted for this line only; DeleteAll in the finally block
                // removes them whatever the outcome.
                Application.AllowableWarnings.Add(dtlRecord, typeof(Ex20701Exception)); //  item being sold as serialised
                Application.AllowableWarnings.Add(dtlRecord, typeof(PriceAndDiscountHaveManualValuesException)); //  you have changed the stock item
                Application.AllowableWarnings.Add(dtlRecord, typeof(Ex20284Exception)); // stock item not found

                if (!exists)
                {
                    this._sageWrap.SetField(dtlRecord, "Item", stockItem);
                }

                if (stockItemView != null)
                {
                    this._sageWrap.SetField(dtlRecord, "WarehouseItem", stockItemView.WarehouseItem);
                }

                this._sageWrap.SetField(dtlRecord, "ItemDescription", transaction);

                if (this._overrideFulfilType)
                {
                    this._sageWrap.SetField(dtlRecord, "FulfilmentMethod", transaction);
                    // Back-to-back fulfilment accepts the extra warning, and further down the
                    // allocation quantity is then left unset.
                    if (dtlRecord.FulfilmentMethod == SOPOrderFulfilmentMethodEnum.Back2Back)
                    {
                        Application.AllowableWarnings.Add(dtlRecord, typeof(Ex21097Exception)); // will be created by back to back
                    }
                }
                Application.AllowableWarnings.Add(dtlRecord, typeof(Ex21098Exception)); // Manual supplier specified for back to back line

                // An unknown or missing unit name leaves the line's default selling unit in place.
                var stockItemUnit = this.GetStockItemUnit(stockItem, transaction.GetValueNullReturn("SellingUnit") as string);
                if (stockItemUnit != null)
                {
                    dtlRecord.SellingUnit = stockItemUnit;
                }

                // The units of measure are retrieved here as to ensure that when quantities are set the conversion is derived correctly.
                if (stockItem.ProductGroup.SellPricesUseMultUnits)
                {
                    // A pricing unit is read only when the product group prices in multiple units.
                    var stockPricingUnit = this.GetStockItemUnit(stockItem, transaction.GetValueNullReturn("PricingUnit") as string);
                    if (stockPricingUnit != null)
                    {
                        dtlRecord.PricingUnit = stockPricingUnit;
                    }
                }

                this._sageWrap.SetFieldDecimal(dtlRecord, "LineQuantity", transaction, 5);

                if (dtlRecord.FulfilmentMethod != SOPOrderFulfilmentMethodEnum.Back2Back)
                {
                    // Allocation quantity is skipped for back-to-back lines.
                    this._sageWrap.SetFieldDecimal(dtlRecord, "ToAllocateQuantity", transaction, 5);
                }

                //  Prices - must be set after quantity
                if (this._overridePricesDisc)
                {
                    // Price and discount values from the row are applied only when the user's
                    // permissions allow overriding them; otherwise the line keeps the prices Sage
                    // derived.
                    Application.AllowableWarnings.Add(dtlRecord, typeof(Ex20319Exception)); // manual price overrides are no longer used.
                    this._sageWrap.SetFieldDecimal(dtlRecord, "UnitSellingPrice", transaction, 5);

                    Application.AllowableWarnings.Add(dtlRecord, typeof(Ex20320Exception)); // manual discount overrides are no longer used.
                    this._sageWrap.SetFieldDecimal(dtlRecord, "UnitDiscountPercent", transaction, 2);
                    this._sageWrap.SetFieldDecimal(dtlRecord, "UnitDiscountValue", transaction, 5);
                }

                if (this._tranHasDetailTaxCode)
                {
                    this._sageWrap.SetTaxCode(transaction, "TaxCode", dtlRecord, "TaxCode");
                }

                //  Requested and Promised Dates
                this._sageWrap.SetField(dtlRecord, "RequestedDeliveryDate", transaction);
                this._sageWrap.SetField(dtlRecord, "PromisedDeliveryDate", transaction);

                //  Stock Located fields
                if (dtlRecord.TraceableType != TraceableTypeEnum.None)
                    this.SetTraceableLineProperties(dtlRecord, transaction, dtlRecord.ToAllocateQuantity);
                AddItemComments(dtlRecord, transaction);

                if (this._amendAnalysisCodes)
                {
                    // Analysis codes are validated on the line before the row's values are
                    // applied.
                    dtlRecord.ValidateAnalysisCodes();
                    this._sageWrap.SetAnalysisFields(transaction, typeof(SOPOrderReturn), dtlRecord);
                }

                this.SetNominalAnlysis(dtlRecord, transaction);

                // Set spare fields
                this._sageWrap.SetSpareFields(dtlRecord, transaction);

                // The line is added to _lines only once Confirm succeeds, so failed lines never
                // have an id written back.
                dtlRecord.Confirm();
                this._lines.Add(dtlRecord.GetHashCode(), transaction);
            }
            catch
            {
                // Discards the line's changes and any traceable allocation changes, then rethrows
                // to CreateDetailEntry.
                this.CancelLine(dtlRecord);
                throw;
            }
            finally
            {
                // The validation handler is unhooked and this line's accepted warnings are dropped
                // on every path.
                dtlRecord.Validated -= new ValidatedEventHandler(this._sageWrap.SageObjectSet_Validated);
                Application.AllowableWarnings.DeleteAll(dtlRecord);
            }
        }

        /// <summary>
        /// Traceable allocation changes are discarded only for items with a traceable type.
        /// </summary>
        private void CancelLine(SOPStandardItemLine itemLine)
        {
            itemLine.DiscardChanges();

            if (itemLine.TraceableType != TraceableTypeEnum.None)
            {
                itemLine.TraceableAllocationAdjustment.DiscardAllChanges();
            }
        }

        /// <summary>
        /// Allocates traceable stock for an item line. With allocation child rows, each row picks
        /// one adjustment item through CreateTraceableEntry. Otherwise the line's own
        /// IdentificationNo, BinName and SellByDate act as filters over the adjustment items,
        /// quantities are spread over the matches, and an error is raised if qty cannot be covered.
        /// With neither, the adjustment is confirmed unchanged.
        /// </summary>
        private void SetTraceableLineProperties(SOPStandardItemLine itemLine, Transaction transaction, decimal qty)
        {
            var batchSerialId = string.Empty;
            var binName = string.Empty;
            var sellByDate = DateTime.MinValue;
            var remQty = qty;

            if (this._tranHasTraceIdFld && transaction.IsFieldSet(ADJUSTMENT_ALLOCATION_IDENTIFICATION))
            {
                batchSerialId = transaction.GetValue<string>(ADJUSTMENT_ALLOCATION_IDENTIFICATION);
            }
            if (this._tranHasTraceBinFld && transaction.IsFieldSet(ADJUSTMENT_ALLOCATION_BIN))
            {
                binName = transaction.GetValue<string>(ADJUSTMENT_ALLOCATION_BIN);
            }
            if (this._tranHasTraceSellByDateFld && transaction.IsFieldSet("SellByDate"))
            {
                sellByDate = transaction.GetValue<DateTime>("SellByDate");
            }

            // Check is there is a child transaction before disabling warning
            var hasDetailChildren = this._iterator.HasChild(SAGE200_SOP_ORD_DTL_TRACEABLE_ALLOC);
            // With child allocation rows present, each row selects its own adjustment item and the
            // method confirms and returns early.
            var adjustment = (TraceableSOPAllocationAdjustment)itemLine.TraceableAllocationAdjustment;
            
            // Ex20581 is accepted on every path; Ex20579 is accepted only when allocation details
            // are given, and if it still reaches CreateEntry it is caught there and the document
            // ends without logging.
            Application.AllowableWarnings.Add(adjustment, typeof(Ex20581Exception));
            
            // DateTime.MinValue marks an absent sell-by date, so the filter branch is entered when
            // any of the three values is present or allocation rows exist.
            if ((!string.IsNullOrEmpty(batchSerialId) || !string.IsNullOrEmpty(binName) || sellByDate != DateTime.MinValue) || hasDetailChildren)
            {
                Application.AllowableWarnings.Add(adjustment, typeof(Ex20579Exception));
                var adjustmentItems = (TraceableAdjustmentItems)adjustment.AdjustmentItems;

                if (hasDetailChildren)
                {
                    // The MoveChild and MoveParent pair leaves the iterator back on the detail
                    // row, so the next line's Read continues correctly.
                    if (this._iterator.MoveChild(SAGE200_SOP_ORD_DTL_TRACEABLE_ALLOC))
                    {
                        while (this._iterator.Read())
                        {
                            var detailTransaction = this._iterator.Item();
                            this._sageWrap.AuditController.OnProcess(this._transformId, detailTransaction);
                            this.CreateTraceableEntry(adjustmentItems, itemLine.TraceableType, detailTransaction);
                        }
                        this._iterator.MoveParent();
                    }
                    adjustment.Confirm();
                    return;
                }
                else
                {
                    // Reached only when at least one of the three filters is set, so filtered is
                    // true for every item here, and IsSelected shows whether the item matches
                    // every filter given.
                    foreach (TraceableAdjustmentItem adjustmentItem in adjustmentItems)
                    {
                        var selected = true;
                        var filtered = false;
                        if (!string.IsNullOrEmpty(batchSerialId))
                        {
                            selected = (adjustmentItem.IdentificationNo == batchSerialId) && selected;
                            filtered = true;
                        }
                        if (!string.IsNullOrEmpty(binName))
                        {
                            selected = (adjustmentItem.BinName == binName) && selected;
                            filtered = true;
                        }
                        if (sellByDate != DateTime.MinValue)
                        {
                            selected = (adjustmentItem.SellByDate == sellByDate) && selected;
                            filtered = true;
                        }

                        // Check whether all the filter criteria were met.
                        adjustmentItem.IsSelected = selected;
                        if (selected && filtered)
                        {
                            //set quantity
                            if (itemLine.TraceableType == TraceableTypeEnum.Serialised)
                            {
                                // Serialised branch: each match takes as much of the remaining
                                // quantity as it can hold, with its current quantity counted back
                                // in. For example, with qty 5, a first match with 3 available and
                                // 0 held takes 3 and leaves 2; a second match with 4 available
                                // takes the remaining 2.
                                var calcQty = remQty;
                                var available = adjustmentItem.AvailableQuantity + adjustmentItem.Quantity;
                                if (available < remQty)
                                {
                                    calcQty = available;
                                }
                                this._sageWrap.SetFieldDecimal(adjustmentItem, "Quantity", calcQty, 5);
                                remQty -= calcQty;
                            }
                            else
                            {
                                // Non-serialised matching items are each set to a quantity of 1,
                                // and remQty is reduced by that amount.
                                this._sageWrap.SetFieldDecimal(adjustmentItem, "Quantity", decimal.One, 5);
                                // For example, qty 5 with two matches gives each a quantity of 1
                                // and leaves 3, which triggers the error below; more matches than
                                // qty drive remQty below zero, which passes the check.
                                remQty -= decimal.One;
                            }
                        }
                    }

                    // If there still the remaining quantity then return the user an exception
                    // indicating the quantity could not be allocated.
                    if (remQty > decimal.Zero)
                    {
                        // Builds labels and values from the filters in use, joined by " - ". With
                        // IdentificationNo B1 and BinName A, the message gets "IdentificationNo -
                        // BinName" and "B1 - A".
                        var sDescription = string.Empty;
                        var sValue = string.Empty;

                        if (!string.IsNullOrEmpty(batchSerialId))
                        {
                            sDescription = ADJUSTMENT_ALLOCATION_IDENTIFICATION;
                            sValue = batchSerialId;
                        }
                        if (!string.IsNullOrEmpty(binName))
                        {
                            if (!string.IsNullOrEmpty(sDescription))
                            {
                                sDescription += " - ";
                                sValue += " - ";
                            }
                            sDescription += ADJUSTMENT_ALLOCATION_BIN;
                            sValue += binName;
                        }
                        if (sellByDate != DateTime.MinValue)
                        {
                            if (!string.IsNullOrEmpty(sDescription))
                            {
                                sDescription += " - ";
                                sValue += " - ";
                            }
                            sDescription += "SellByDate";
                            sValue += sellByDate.ToString();
                        }

                        throw new Sage200ImportException(string.Format(Sage200Rsrc.SOP_SO_ORDER_LINE_ADJ_NO_QTY_AVAILABLE, qty, sDescription, sValue));
                    }
                }
            }

            adjustment.Confirm();
        }

        /// <summary>
        /// Handles one allocation child row. The first adjustment item matching every supplied
        /// filter is selected and, for serialised items, given the row's Quantity, and the method
        /// then returns. A row with no filters, or with filters that nothing matches, raises an
        /// error naming the batch or serial number.
        /// </summary>
        private void CreateTraceableEntry(TraceableAdjustmentItems adjustmentItems, TraceableTypeEnum traceableType, Transaction traceableTransaction)
        {
            // Cache Traceable Entry fields if not already done so
            if (!this._hasCachedTraceable)
                this.CacheTraceableEntry(traceableTransaction);

            var batchSerialId = string.Empty;
            var binName = string.Empty;
            var sellByDate = DateTime.MinValue;

            if (this._hasTraceableBatchSerialFld && traceableTransaction.IsFieldSet(ADJUSTMENT_ALLOCATION_IDENTIFICATION))
            {
                batchSerialId = traceableTransaction.GetValue<string>(ADJUSTMENT_ALLOCATION_IDENTIFICATION);
            }
            if (this._hasTraceableBinNameFld && traceableTransaction.IsFieldSet(ADJUSTMENT_ALLOCATION_BIN))
            {
                binName = traceableTransaction.GetValue<string>(ADJUSTMENT_ALLOCATION_BIN);
            }
            if (this._hasTraceableSellByFld && traceableTransaction.IsFieldSet("SellByDate"))
            {
                sellByDate = traceableTransaction.GetValue<DateTime>("SellByDate");
            }

            foreach (TraceableAdjustmentItem adjustmentItem in adjustmentItems)
            {
                var selected = true;
                var filtered = false;

                if (!string.IsNullOrEmpty(batchSerialId))
                {
                    selected = (adjustmentItem.IdentificationNo == batchSerialId) && selected;
                    filtered = true;
                }
                if (!string.IsNullOrEmpty(binName))
                {
                    selected = (adjustmentItem.BinName == binName) && selected;
                    filtered = true;
                }
                if (sellByDate != DateTime.MinValue)
                {
                    selected = (adjustmentItem.SellByDate == sellByDate) && selected;
                    filtered = true;
                }

                // Only select the record if the filtered criteria matches.
                if (selected && filtered)
                {
                    adjustmentItem.IsSelected = true;
                    if (traceableType == TraceableTypeEnum.Serialised)
                    {
                        this._sageWrap.SetFieldDecimal(adjustmentItem, "Quantity", traceableTransaction, 5);
                    }
                    return;
                }
            }

            // No matching record could be allocated.
            throw new Sage200ImportException(string.Format(Sage200Rsrc.SOP_SO_ORDER_TRACE_COULD_NOT_ALLOCATE, batchSerialId));
        }

        /// <summary>
        /// Records which filter fields the allocation rows carry, taken from the first allocation
        /// row of the run.
        /// </summary>
        private void CacheTraceableEntry(Transaction transaction)
        {
            this._hasTraceableBatchSerialFld = transaction.HasField(ADJUSTMENT_ALLOCATION_IDENTIFICATION);
            this._hasTraceableBinNameFld = transaction.HasField(ADJUSTMENT_ALLOCATION_BIN);
            this._hasTraceableSellByFld = transaction.HasField("SellByDate");
            this._hasCachedTraceable = true;
        }

        /// <summary>
        /// Finds the item's alternative selling unit with the given name, or returns null when none
        /// matches, so callers keep the line's current unit.
        /// </summary>
        private StockItemUnit GetStockItemUnit(StockItem stockItem, string stockItemUnitName)
        {
            StockItemUnit oStockItemUnit = null;
            var oStockItemUnitViews = new StockItemUnitViews();
            var filters = oStockItemUnitViews.Query.Filters;
            filters.Clear();
            filters.Add(new Filter("ItemID", stockItem.Item));
            filters.Add(new Filter("UnitOfMeasureTypeID", UnitTypeEnum.AlternativeSelling));
            filters.Add(new Filter("Name", stockItemUnitName));

            oStockItemUnitViews.Find();
            if (oStockItemUnitViews.First != null)
            {
                oStockItemUnit = oStockItemUnitViews.First.StockItemUnit;
            }

            return oStockItemUnit;
        }

        /// <summary>
        /// Free-text line: quantity, price and cost come from the row, discounts only with the
        /// override permission, and confirmation intent only with its permission.
        /// ValidateNominalCode is called with false before the nominal specification is set, and
        /// the line is registered for id write-back. With no try block here, a failure leaves the
        /// line on the order for CreateEntry's handler.
        /// </summary>
        private void AddFreeTextLine(SOPOrderReturn salesOrder, Transaction transaction, SOPOrderReturnLine existingLine)
        {
            var exists = existingLine != null;
            var stockCode = exists ? existingLine.ItemCode : transaction.GetValueNullReturn("Item") as string;

            SOPFreeTextLine dtlRecord = null;
            if (exists)
            {
                dtlRecord = (SOPFreeTextLine)existingLine;
            }
            else
            {
                dtlRecord = new SOPFreeTextLine();
                dtlRecord.SOPOrderReturn = salesOrder;
                salesOrder.Lines.Add(dtlRecord);
            }

            this._sageWrap.SetField(dtlRecord, "ItemDescription", transaction);
            this._sageWrap.SetFieldDecimal(dtlRecord, "LineQuantity", transaction, 5);

            //  Prices
            this._sageWrap.SetFieldDecimal(dtlRecord, "UnitSellingPrice", transaction, 5);
            this._sageWrap.SetFieldDecimal(dtlRecord, "CostPrice", transaction, 5);

            if (this._overridePricesDisc)
            {
                Application.AllowableWarnings.Add(dtlRecord, typeof(Ex20320Exception)); //  manual discount overrides are no longer used.

                this._sageWrap.SetFieldDecimal(dtlRecord, "UnitDiscountPercent", transaction, 2);
                this._sageWrap.SetFieldDecimal(dtlRecord, "UnitDiscountValue", transaction, 5);
            }

            // Unit of measure
            this._sageWrap.SetField(dtlRecord, "SellingUnitDescription", transaction);

            if (this._tranHasDetailTaxCode)
            {
                this._sageWrap.SetTaxCode(transaction, "TaxCode", dtlRecord, "TaxCode");
            }

            if (this._overrideCofirmation)
            {
                this._sageWrap.SetField(dtlRecord, "ConfirmationIntentType", transaction);
            }

            this._sageWrap.SetField(dtlRecord, "RequestedDeliveryDate", transaction);
            this._sageWrap.SetField(dtlRecord, "PromisedDeliveryDate", transaction);

            // Item comments 
            this.AddItemComments(dtlRecord, transaction);

            if (this._amendAnalysisCodes)
            {
                this._sageWrap.SetAnalysisFields(transaction, typeof(SOPOrderReturn), dtlRecord);
            }

            dtlRecord.ValidateNominalCode(false);
            this.SetNominalAnlysis(dtlRecord, transaction);

            // Set spare fields
            this._sageWrap.SetSpareFields(dtlRecord, transaction);
            this._lines.Add(dtlRecord.GetHashCode(), transaction);
        }

        /// <summary>
        /// Additional-charge line: the stored charge is looked up by Code in the shared charges
        /// list, then value, cost, tax, analysis, nominal and spare fields are set and the line is
        /// registered for id write-back.
        /// </summary>
        private void AddAdditionalChargeLine(SOPOrderReturn salesOrder, Transaction transaction, SOPOrderReturnLine existingLine)
        {
            var exists = existingLine != null;
            var stockCode = exists ? existingLine.ItemCode : transaction.GetValueNullReturn("Item") as string;

            SOPAdditionalChargeLine dtlRecord = null;
            
            if (exists)
            {
                dtlRecord = (SOPAdditionalChargeLine)existingLine;
            }
            else
            {
                dtlRecord = new SOPAdditionalChargeLine();
                dtlRecord.SOPOrderReturn = salesOrder;
                salesOrder.Lines.Add(dtlRecord);
            }

            // The charge list is created lazily and kept for the whole run.
            if (this._additionalCharges == null)
            {
                this._additionalCharges = new SOPAdditionalCharges();
            }

            // Editable fields
            this._sageWrap.SetFieldForeignKeyObject(transaction, "StoredCharge", dtlRecord, 
                                     this._additionalCharges, "Code", false);

            this._sageWrap.SetField(dtlRecord, "ItemDescription", transaction);

            // Value and cost of item.
            this._sageWrap.SetField(dtlRecord, "ChargeValue", transaction);
            this._sageWrap.SetField(dtlRecord, "CostPrice", transaction);

            if (this._tranHasDetailTaxCode)
            {
                // Set tax code.
                this._sageWrap.SetTaxCode(transaction, "TaxCode", dtlRecord, "TaxCode");
            }

            // Amend analysis codes
            if (this._amendAnalysisCodes)
            {
                this._sageWrap.SetAnalysisFields(transaction, typeof(SOPOrderReturn), dtlRecord);
            }

            // Set nominal analysis and spare fields
            this.SetNominalAnlysis(dtlRecord, transaction);
            this._sageWrap.SetSpareFields(dtlRecord, transaction);

            this._lines.Add(dtlRecord.GetHashCode(), transaction);
        }
        
        /// <summary>
        /// Comment line: only the description, the two display flags, analysis codes and spare
        /// fields are set before the line is registered.
        /// </summary>
        private void AddCommentLine(SOPOrderReturn sopOrder, Transaction transaction, SOPOrderReturnLine existingLine)
        {
            var exists = existingLine != null;
            var stockCode = exists ? existingLine.ItemCode : transaction.GetValueNullReturn("Item") as string;
            
            SOPCommentLine dtlRecord = null;
            if (exists)
            {
                dtlRecord = (SOPCommentLine)existingLine;
            }
            else
            {
                dtlRecord = new SOPCommentLine();
                dtlRecord.SOPOrderReturn = sopOrder;
                sopOrder.Lines.Add(dtlRecord);
            }

            this._sageWrap.SetField(dtlRecord, "ItemDescription", transaction);
            this._sageWrap.SetField(dtlRecord, "ShowOnCustomerDocs", transaction);
            this._sageWrap.SetField(dtlRecord, "ShowOnPickingListType", transaction);

            if (this._amendAnalysisCodes)
            {
                this._sageWrap.SetAnalysisFields(transaction, typeof(SOPOrderReturn), dtlRecord);
            }

            // Set spare fields
            this._sageWrap.SetSpareFields(dtlRecord, transaction);
            this._lines.Add(dtlRecord.GetHashCode(), transaction);
        }

        private void AddItemComments(PersistentSOPOrderReturnLine itemLine, Transaction transaction)
        {
            this._sageWrap.SetField(itemLine, "PickingListComment", transaction);
            this._sageWrap.SetField(itemLine, "DespatchNoteComment", transaction);
        }

        private void SetNominalAnlysis(SOPOrderReturnLine itemLine, Transaction transaction)
        {
            // The text, which is null when the field is absent, is handed to the wrapper to build
            // the specification object that is set on the line.
            var nominalSpec = transaction.GetValueNullReturn("NominalSpecification") as string;
            this._sageWrap.SetField(itemLine, "NominalSpecification", this._sageWrap.CreateNonimalSpec(nominalSpec));
        }

        /// <summary>
        /// UseInvoiceAddress is applied first, and the delivery address fields are written only
        /// when the order ends up not using the invoice address. Tax code and country code each
        /// also need their header field flag.
        /// </summary>
        private void AmendDeliveryAddress(SOPOrderReturn salesOrder, Transaction transaction)
        {
            this._sageWrap.SetField(salesOrder, "UseInvoiceAddress", transaction);
            if (!salesOrder.UseInvoiceAddress)
            {
                var delAddress = salesOrder.SOPDocDelAddress;
                this._sageWrap.SetField(delAddress, "PostalName", transaction);
                this._sageWrap.SetField(delAddress, "AddressLine1", transaction);
                this._sageWrap.SetField(delAddress, "AddressLine2", transaction);
                this._sageWrap.SetField(delAddress, "AddressLine3", transaction);
                this._sageWrap.SetField(delAddress, "AddressLine4", transaction);
                this._sageWrap.SetField(delAddress, "City", transaction);
                this._sageWrap.SetField(delAddress, "County", transaction);
                this._sageWrap.SetField(delAddress, "PostCode", transaction);
                this._sageWrap.SetField(delAddress, "Country", transaction);
                this._sageWrap.SetField(delAddress, "Contact", transaction);
                this._sageWrap.SetField(delAddress, "TelephoneNo", transaction);
                this._sageWrap.SetField(delAddress, "FaxNo", transaction);
                this._sageWrap.SetField(delAddress, "EmailAddress", transaction);
                this._sageWrap.SetField(delAddress, "TaxNo", transaction);

                if (this._tranHasTaxCodeFld)
                {
                    this._sageWrap.SetTaxCode(transaction, "TaxCode", delAddress, "TaxCode");
                }

                if (this._tranHasDelAddCntryCodeFld)
                {
                    // The country is resolved from the row's CountryCode text through the wrapper
                    // and set as an object rather than as text.
                    this._sageWrap.SetField(delAddress, "CountryCode", 
                        this._sageWrap.GetCountryByCode(transaction.GetValueNullReturn("CountryCode") as string));
                }
            }
        }

        private void AmendCashAccountInvoiceAddress(SOPOrderReturn salesOrder, Transaction transaction)
        {
            // Applies only when cash orders are allowed and the order's customer is the ledger's
            // cash account: the order is marked as cash and the Invoice* header fields fill its
            // cash invoice address.
            if (this._allowCashOrders && this._cashCustAccountReference == salesOrder.Customer.Reference)
            {
                //set customer account as a cash
                salesOrder.CustomerType = CustomerAccountTypeEnum.Cash;

                var cashAcctInvoiceAddress = salesOrder.CashAcctInvoiceAddress;
                // Each call maps a differently named row field onto the address field, e.g.
                // InvoiceAddress1 onto AddressLine1.
                this._sageWrap.SetField(cashAcctInvoiceAddress, "PostalName", transaction, FIELD_INV_POST_NAME);
                this._sageWrap.SetField(cashAcctInvoiceAddress, "AddressLine1", transaction, FIELD_INV_ADD_1);
                this._sageWrap.SetField(cashAcctInvoiceAddress, "AddressLine2", transaction, FIELD_INV_ADD_2);
                this._sageWrap.SetField(cashAcctInvoiceAddress, "AddressLine3", transaction, FIELD_INV_ADD_3);
                this._sageWrap.SetField(cashAcctInvoiceAddress, "AddressLine4", transaction, FIELD_INV_ADD_4);
                this._sageWrap.SetField(cashAcctInvoiceAddress, "City", transaction, FIELD_INV_CITY);
                this._sageWrap.SetField(cashAcctInvoiceAddress, "County", transaction, FIELD_INV_COUNTY);
                this._sageWrap.SetField(cashAcctInvoiceAddress, "PostCode", transaction, FIELD_INV_POST_CODE);
                this._sageWrap.SetField(cashAcctInvoiceAddress, "Country", transaction, FIELD_INV_COUNTRY);
            }
        }

        /// <summary>
        /// Stores the line's key as text in the detail row, but only when the row layout has that
        /// field.
        /// </summary>
        private void SetLineIdToTransaction(SOPOrderReturnLine itemLine, Transaction detailLine)
        {
            if (this._tranHasLineIdFld)
            {
                detailLine.SetFieldValue("SOPOrderReturnLine", ((PersistentSOPOrderReturnLine)itemLine).SOPOrderReturnLine.ToString(), true);
            }
        }

        private void PrintPaymentInvoice(SOPOrder oSOPOrder)
        {
        }

        private void AddOnlineCardPayment(SOPOrder salesOrder, Transaction transaction)
        {
            salesOrder.PaymentWithOrder = true;
            salesOrder.PaymentType = SOPOrderPaymentTypeEnum.ProcessByEazytill;
            salesOrder.PaymentValue = 20.00M;

            var paymentMethods = new SOPPaymentMethods(true);
            paymentMethods.Query.Filters.Add(new Filter("Name", "Online Card Payment"));
            var paymentMethod = paymentMethods.First;
            salesOrder.PaymentDetails.PaymentMethod = paymentMethod;

            salesOrder.OnlinePrePost(true, true, true);

            var cardProcessingAdapter = SOPCardProcessingAdaptorFactory.Factory.CreateNew(salesOrder);

            this._sageWrap.SetField(cardProcessingAdapter, "CardType", transaction);
            this._sageWrap.SetField(cardProcessingAdapter, "CardNumber", transaction);
            this._sageWrap.SetField(cardProcessingAdapter, "CardHolderName", transaction);
            this._sageWrap.SetField(cardProcessingAdapter, "CV2", transaction);
            this._sageWrap.SetField(cardProcessingAdapter, FIELD_CARDPROCESS_START_DATE, transaction);
            this._sageWrap.SetField(cardProcessingAdapter, "ExpiryDate", transaction);
            this._sageWrap.SetField(cardProcessingAdapter, "BillingAddressLine1", transaction);
            this._sageWrap.SetField(cardProcessingAdapter, FIELD_CARDPROCESS_BILLADD2, transaction);

            cardProcessingAdapter.CreatePayment();
        }

        /// <summary>
        /// Runs once, on the first header. Reads ledger settings, user permissions and which
        /// optional header fields exist; the values then hold for every later header. A user
        /// without SOP permissions stops the import, and among the default warehouses the last one
        /// for normal order entry is kept.
        /// </summary>
        private void CacheTransactionFields(Transaction transaction)
        {
            this._sopLedger = SOPLedger.CreateNew();
            this._autoGenOrdNos = this._sopLedger.Setting.AutoGenOrderReturnNos;
            this._recordCancelledLines = this._sopLedger.Setting.RecordCancelledOrdLines;
            this._allowPaymentsWithOrder = this._sopLedger.Setting.AllowPaymentWithOrder;
            this._useCardProcessing = this._sopLedger.Setting.UseCardProcessing;
            this._tranHasDeleteDocumentFld = transaction.HasField(FIELD_DELETE);
            this._tranHasWarehouse = transaction.HasField("Warehouse");
            this._tranHasIgnoreCompleted = transaction.HasField(FIELD_IGNORE_COMPLETED_LINE);

            // Get payment methods
            if (this._allowPaymentsWithOrder)
            {
                this._useCardProcessing = this._sopLedger.Setting.UseCardProcessing;
                // The payment method list is filtered by the card-processing setting and is
                // created only when payments with order are allowed.
                this._paymentMethods = new SOPPaymentMethods(this._useCardProcessing);
            }

            // Get user permissions
            using (var oSOPUserPermissions = new SOPUserPermissions())
            {
                using (var userPermissions = oSOPUserPermissions.FetchByNumber(this._sageWrap.ActiveUserNumber))
                {
                    if (userPermissions == null)
                    {
                        throw new Sage200ImportException(string.Format(Sage200Rsrc.SOP_SO_ORDER_NO_PERMISSIONS, this._sageWrap.ActiveUserName));
                    }
                    this._overridePricesDisc = userPermissions.OverridePricesDiscounts;
                    this._overrideFulfilType = userPermissions.OverrideFulfilmentMethod;
                    this._overrideCofirmation = userPermissions.OverrideConfirmationMethod;

                    for (int i = 0; i < userPermissions.DefaultWarehouses.Count; i++)
                    {
                        var defaultWarehouse = userPermissions.DefaultWarehouses[i];
                        if (defaultWarehouse.OrderType == SOPOrderEntryTypeEnum.Normal)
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

            this._allowCashOrders = this._sopLedger.Setting.AllowCashOrders;
            // The cash account reference is read only when cash orders are allowed;
            // AmendCashAccountInvoiceAddress compares it with each order's customer reference.
            this._cashCustAccountReference = ((this._allowCashOrders) ?
                this._sopLedger.Setting.CashOrderAccount.Reference : string.Empty);
            this._tranHasDocTypeFld = transaction.HasField(FIELD_DOCUMENT_TYPE);
            this._warehouses = new Warehouses();
            this._amendAnalysisCodes = this._sopLedger.Setting.AmendAnalysisCodes;

            this._tranHasDetermineBestDiscount = transaction.HasField(FIELD_DETERMINE_BEST_DISC);
        }

        /// <summary>
        /// Reads the detail row layout once. The traceable filter flags set here refer to fields on
        /// the detail row itself, separate from the flags for allocation rows.
        /// </summary>
        private void CacheDetailFields(Transaction transaction)
        {
            this._tranHasLineType = transaction.HasField(FIELD_LINE_TYPE);
            this._tranHasDetailTaxCode = transaction.HasField("TaxCode");
            this._tranHasLineIdFld = transaction.HasField("SOPOrderReturnLine");

            // Traceable attributes set on detail or traceable detail.
            this._tranHasTraceIdFld = transaction.HasField(ADJUSTMENT_ALLOCATION_IDENTIFICATION);
            this._tranHasTraceBinFld = transaction.HasField(ADJUSTMENT_ALLOCATION_BIN);
            this._tranHasTraceSellByDateFld = transaction.HasField("SellByDate");
            this._tranHasDeleteLineFld = transaction.HasField(FIELD_DELETE);
            this._cachedDetailFields = true;
        }

        /// <summary>
        /// Callback for the synchroniser: returns a line's key as text so it can be matched against
        /// detail rows.
        /// </summary>
        private string RetrieveLineId(object lineItem)
        {
            return ((PersistentSOPOrderReturnLine) (SOPOrderReturnLine) lineItem).SOPOrderReturnLine.ToString();
        }

        /// <summary>
        /// Removes a line, both for explicit line deletes and during synchronisation. The warnings
        /// are accepted so removal is not stopped, and the record-cancelled-lines setting is passed
        /// to RemoveLine.
        /// </summary>
        private void DeleteLine(object lineItem)
        {
            if (this._recordCancelledLines)
            {
                // Now I have recorded for return/receipt and invoice. Do you still wish to remove this line?
                Application.AllowableWarnings.Add(lineItem, typeof(Ex20284Exception));
            }

            // Line has allocated stock which will be released when you continue. Continue?
            Application.AllowableWarnings.Add(lineItem, typeof(LineHasAllocatedStockException));

            ((SOPOrderReturnLine)lineItem).RemoveLine(this._recordCancelledLines);
        }

        private bool IsBooleanFieldSetTrue(Transaction dtlTransaction, string fieldId)
        {
            var boolVal = false;

            // True only when the field is set and its text parses as a boolean true: "True" and
            // "true" give true, while "1", "yes" or unparsable text give false.
            return (dtlTransaction.IsFieldSet(fieldId) && Boolean.TryParse(dtlTransaction.GetValue(fieldId).ToString(), out boolVal) && boolVal);
        }

        private void DisposeObj(IDisposable obj)
        {
            if (obj != null)
            {
                obj.Dispose();
            }
        }

        #endregion

        #region IDisposable Implementation

        /// <summary>
        /// The finalizer passes false, which releases nothing.
        /// </summary>
        ~SOPSalesOrder()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes the ledger, the cached collections and the API wrapper, so the wrapper passed
        /// to Initialise becomes unusable once this object is disposed.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                DisposeObj(this._sopLedger);
                DisposeObj(this._customers);
                DisposeObj(this._additionalCharges);
                DisposeObj(this._paymentMethods);
                DisposeObj(this._warehouses);
                DisposeObj(this._sageWrap);
            }
        }

        #endregion
    }
}
