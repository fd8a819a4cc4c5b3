/*
 * Imports purchase orders and purchase returns from a transaction iterator into Sage 200 Purchase
 * Order Processing, and creates, amends or cancels them. Initialise turns the requested update
 * operation into insert, update, delete and sync flags. CreateTransactions checks that the first
 * record is a POPOrder header, caches which optional fields the feed carries along with ledger and
 * stock settings, then hands each header to CreateEntry. CreateEntry finds or builds the order,
 * writes supplier and header fields under a lock, runs each POPOrderLine child record through
 * CreateDetailEntry (which dispatches by line type), then confirms and posts or updates the order.
 * Failures are logged and handled by the configured error action, and Dispose releases the cached
 * Sage collections and the wrapper.
 */
using Sage.Accounting;
using Sage.Accounting.Common;
using Sage.Accounting.Exceptions.Financials;
using Sage.Accounting.Exceptions.TSE;
using Sage.Accounting.POP;
using Sage.Accounting.PointOfSale;
using Sage.Accounting.PurchaseLedger;
using Sage.Accounting.Stock;
using Sage.Accounting.Stock.Views;
using Sage.Accounting.TradeLedger;
using Sage.Accounting.Valid;
using Sage.Common.DataAccess;
using Sage.Manufacturing.BusinessObjects;
using Sage.ObjectStore;
using Sage.Reporting.Engine.Integration.Business.Services.Tasks.Jobs.ExecutionTasks;
using Sage.Reporting.Engine.Model.Business.Objects;
using Sage.Utils.Exceptions;
using Pelrobex.Data.Transform;
using Pelrobex.Resources;
using Pelrobex.Utils;
using System;
using System.Collections.Generic;

using Sage.Accounting.Common;
using Sage.Accounting.DBWrapper;
using Sage.Accounting.Exceptions.Commercials;
using Sage.Accounting.Exceptions.Financials;
using Sage.Accounting.GeneralLedger;
using Sage.Accounting.Stock;
using Sage.Accounting.Stock.Views;
using Sage.Accounting.Valid;
using Sage.Common.DataAccess;
using Sage.ObjectStore;
using Sage.Utils.Exceptions;
using Pelrobex.Data;
using Pelrobex.Data.Transform;
using Pelrobex.Common;
using Pelrobex.Resources;
using Sage.Accounting.Exceptions;
using Sage.Accounting.PurchaseLedger;
using Sage.Accounting.TradeLedger;
using Pelrobex.Utils;
using Sage.Accounting.Commercials;
using Sage.Utils;
using Sage.Accounting.POP;
using Sage.Reporting.Engine.Model.Business.Objects;
using Sage.Reporting.Engine.Integration.Business.Services.Tasks.Jobs.ExecutionTasks;
using Sage.Manufacturing.BusinessObjects;
using Sage.Accounting.PointOfSale;
using Sage.Common.Cache;
using Sage.Reporting.Integration;
using Sage.Accounting.Valid;
using Sage.Common.DataAccess;
using Sage.Utils.Exceptions;
using Sage.Manufacturing.BusinessObjects;
using Pelrobex.Data.Transform;
using Pelrobex.Log;
using Sage.Accounting;
using Sage.Accounting.Common;
using Sage.Accounting.Contracts.TimesheetsAndExpenses;
using Sage.Accounting.Exceptions.Commercials;
using Sage.Accounting.Exceptions.Financials;
using Sage.Accounting.Financials;
using Sage.Accounting.GeneralLedger;
using Sage.Accounting.OrderProcessing;
using Sage.Accounting.Stock;
using Sage.Accounting.Stock.Views;
using Sage.Accounting.TimesheetsAndExpenses.TimesheetJS;
using Sage.Accounting.Valid;
using Sage.Accounting.Views;
using Sage.Common.DataAccess;
using Sage.ObjectStore;
using Sage.Utils;
using Sage.Utils.Exceptions;
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;

namespace Pelrobex.Connectors45.Sage200
{
    /// <summary>
    /// Implements ISage200Import for one transform run. Initialise must be called before
    /// CreateTransactions, because the iterator, wrapper and operation flags are only stored there.
    /// Post is rejected because each order is posted as it is built.
    /// </summary>
    internal class POPPurchaseOrder : ISage200Import, IDisposable
    {
        /// <summary>
        /// Transaction id that top-level records must carry. CreateTransactions rejects the feed
        /// when its first record has another id, and CreateEntry's finally block compares against
        /// it to tell whether the iterator is still at header level.
        /// </summary>
        private const string SAGE200_POP_ORD_HDR = "POPOrder";
        /// <summary>
        /// Child transaction id under which CreateEntry looks for each header's order lines.
        /// </summary>
        private const string SAGE200_POP_ORD_DTL = "POPOrderLine";
        private const string SAGE200_POP_ORD_DTL_DEL_DATE = "POPOrderLineDeliveryDates";
        private const string FIELD_OVERRIDE_CRD_LIM = "OverrideCreditLimit";
        private const string FIELD_DOCUMENT_TYPE = "DocumentType";
        private const string FIELD_LINE_TYPE = "LineType";
        private const string FIELD_LINE_REQUESTED_DATE = "RequestedDeliveryDate";
        private const string FIELD_DEL_ADDRESS_SUP_CUS_REF = "DeliveryAddressSupplierCustomerRef";
        /// <summary>
        /// Field name shared by header and line records. A value that parses to true cancels the
        /// matched order or removes the matched line instead of writing it.
        /// </summary>
        private const string FIELD_DELETE = "DeleteRecord";
        /// <summary>
        /// Document type used when the header layout has no DocumentType field or leaves it unset.
        /// </summary>
        private const POPDocumentTypeEnum DOC_TYPE_DEFAULT = POPDocumentTypeEnum.DocumentTypeOrder;
        /// <summary>
        /// Line type index used when neither a matched existing line nor a LineType field supplies
        /// one.
        /// </summary>
        private const int LINE_TYPE_DEFAULT = 0;

        /// <summary>
        /// Copied from the POP ledger setting in CacheTransactionFields. When true, new orders get
        /// a temporary document number instead of the DocumentNo from the feed.
        /// </summary>
        private bool _autoGenOrdNos;
        private bool _amendNominalCodes;
        private bool _amendAnalysisCodes;
        /// <summary>
        /// Passed to the Post and RemoveLine calls for standard and free text lines. When true,
        /// DeleteLine also allows Ex20284Exception on the line being removed.
        /// </summary>
        private bool _recordCancelledLines;
        /// <summary>
        /// Read from the first StockSettings record. When true, the header Warehouse is resolved by
        /// name and becomes the default warehouse for standard item lines.
        /// </summary>
        private bool _multiLocation;
        /// <summary>
        /// Set from the update operation bit mask in Initialise; a full sync switches on all four
        /// flags.
        /// </summary>
        private bool _isSynching;
        private bool _isUpdating;
        private bool _isInserting;
        private bool _isDeleting;
        /// <summary>
        /// Header layout flags, recorded from the first header record only. Every later header is
        /// assumed to share that layout.
        /// </summary>
        private bool _tranHasDocTypeFld;
        private bool _tranHasDelDate;
        private bool _tranHasDocumentNoFld;
        private bool _tranHasDeleteDocumentFld;
        private bool _tranHasOverrideCreditLimit;
        /// <summary>
        /// Line layout flags, set by CacheDetailFields from the first line record of the run and
        /// reused for every line of every order.
        /// </summary>
        private bool _tranHasLineIdFld;
        private bool _tranHasDeleteLineFld;
        private bool _tranHasLineType;
        private bool _tranHasDetailTaxCode;
        private bool _tranHasSupplierPartRefFld;
        private bool _tranHasDetailDeliveryDate;
        private bool _tranHasDirectDelivery;
        /// <summary>
        /// Stays false until the first line record is seen, so the line layout is read only once
        /// per run.
        /// </summary>
        private bool _cachedDetailFields;
        private Application _application;
        private eTransformErrorAction _errAction;
        private eERPUpdateOperation _updateOperation;
        private POPLedger _popLedger;
        private POPAdditionalCharges _additionalCharges;
        private Warehouses _warehouses;
        private string _transformId;
        private bool _generateOrderNumber;
        private TransactionIterator _iterator;
        private Sage200APIWrapper _sageWrap;
        /// <summary>
        /// Only created for a full sync. It receives RetrieveLineId and DeleteLine as callbacks and
        /// is initialised with each processed order's lines.
        /// </summary>
        private TransactionSynchroniser _synchronisor;

        /// <summary>
        /// Stores the run's collaborators and derives the operation flags from the bit mask. For
        /// example, update combined with insert sets _isUpdating and _isInserting but leaves
        /// deletion off. fullSync alone sets all four flags and also creates the synchroniser.
        /// </summary>
        void ISage200Import.Initialise(string transformId, TransactionIterator iterator,
          eERPUpdateOperation updateOperation, eTransformErrorAction errorAction, Sage200APIWrapper wrapper)
        {
            _transformId = transformId;
            _iterator = iterator;
            _errAction = errorAction;
            _updateOperation = updateOperation;
            _sageWrap = wrapper;
            _application = wrapper.Application;

            if ((_updateOperation & eERPUpdateOperation.fullSync) == eERPUpdateOperation.fullSync)
            {
                _synchronisor = new TransactionSynchroniser(RetrieveLineId, DeleteLine);
                _isSynching = true;
                _isUpdating = true;
                _isInserting = true;
                _isDeleting = true;
            }
            if ((_updateOperation & eERPUpdateOperation.update) == eERPUpdateOperation.update)
                _isUpdating = true;
            if ((_updateOperation & eERPUpdateOperation.insert) == eERPUpdateOperation.insert)
                _isInserting = true;
            if ((_updateOperation & eERPUpdateOperation.delete) == eERPUpdateOperation.delete)
                _isDeleting = true;
        }

        bool ISage200Import.IsPrintJob
        {
            get { return false; }
        }

        /// <summary>
        /// Validates and caches from the first record once, then processes every header in turn.
        /// Both steps are skipped when the iterator starts at EOF.
        /// </summary>
        void ISage200Import.CreateTransactions()
        {
            string transactionId = string.Empty;

            if (!_iterator.EOF)
            {
                // MoveFirst positions on the first record so its id can be checked and its layout
                // cached. The read loop below then drives the actual processing.
                _iterator.MoveFirst();
                Transaction transaction = _iterator.Item();
                transactionId = transaction.TransactionId;
                // The first header fixes the cached header flags and ledger settings for every
                // header that follows, and this happens before the id check.
                CacheTransactionFields(transaction);
                if (transactionId != SAGE200_POP_ORD_HDR)
                    throw new Exception(string.Format(Sage200Rsrc.INVALID_ENTRY_TRAN_ID, transactionId, SAGE200_POP_ORD_HDR));
            }

            int i = 0;
            // Each top-level record is audited as processed before CreateEntry handles it. Errors
            // the error action lets pass do not stop the loop, but under abort the exception
            // leaves this method.
            while (_iterator.Read())
            {
                Transaction transaction = _iterator.Item();
                _sageWrap.AuditController.OnProcess(_transformId, transaction);
                CreateEntry(transaction);
                i++;
                // The running count is passed to MemoryManager by reference after every entry, so
                // that helper may change it.
                MemoryManager.UpdateReleaseMemory(ref i);
            }
        }

        /// <summary>
        /// Orders are posted one by one inside CreateEntry, so there is no separate post step to
        /// run.
        /// </summary>
        void ISage200Import.Post()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Builds, amends or cancels one order from a header record and its line records. The
        /// document type is resolved before the try block, so an invalid DocumentType leaves this
        /// method without going through the error action.
        /// </summary>
        private void CreateEntry(Transaction transaction)
        {
            bool isUpdating = false;

            POPOrderReturn purchaseOrder = null;
            DateTime deliveryDate = DateTime.MinValue;
            ActiveLock activeLock = null;
            POPDocumentTypeEnum orderType = GetPurchaseOrderType(transaction);
            try
            {
                // An existing order is looked up by DocumentNo only when updating or deleting and
                // the header sets a number. The first match is used and marks this entry as an
                // update.
                if ((_isUpdating || _isDeleting) && _tranHasDocumentNoFld && transaction.IsFieldSet("DocumentNo"))
                {
                    string orderNumber = transaction.GetValue<string>("DocumentNo");
                    POPOrders orders = new POPOrders();
                    orders.Query.Filters.Add(new Filter("DocumentNo", orderNumber));
                    orders.Find();
                    if (orders.Count > 0)
                    {
                        purchaseOrder = orders[0];
                        isUpdating = true;
                    }

                    // A header flagged for deletion never falls through to insert or update. A
                    // matched order is cancelled inside its own persistence transaction with
                    // Ex20225Exception allowed, then audited as a delete; when no order matches,
                    // the header is skipped silently.
                    if (_isDeleting && _tranHasDeleteDocumentFld && IsBooleanFieldSetTrue(transaction, FIELD_DELETE))
                    {
                        if (purchaseOrder != null)
                        {
                            Application.AllowableWarnings.Add(purchaseOrder,
                              typeof(Ex20225Exception));
                            using (PersistentObjectTransaction txn = new PersistentObjectTransaction())
                            {
                                purchaseOrder.Cancel(true);
                                txn.Commit();
                            }
                            _sageWrap.AuditController.OnDelete(_transformId, transaction);
                        }
                        return;
                    }
                }

                // With inserts off, a header that matched no order is skipped without any audit
                // entry.
                if (!_isInserting && purchaseOrder == null)
                    //our job is finished
                    return;

                if (purchaseOrder == null)
                {
                    // The document type picks the concrete class. POPOrder and POPReturn share the
                    // POPOrderReturn base used by every later step.
                    switch (orderType)
                    {
                        case POPDocumentTypeEnum.DocumentTypeOrder:
                            purchaseOrder = new POPOrder();
                            break;
                        case POPDocumentTypeEnum.DocumentTypeReturn:
                            purchaseOrder = new POPReturn();
                            break;
                    }
                }
                // Validation events raised by the order are routed to the wrapper's handler.
                purchaseOrder.Validated += new ValidatedEventHandler(_sageWrap.SageObjectSet_Validated);

                // The header is saved with Update after supplier, number and dates are set, and
                // before the lock is taken and lines are processed.
                SelectSupplier(purchaseOrder, transaction, isUpdating);
                purchaseOrder.Update();
                activeLock = Application.Lock(purchaseOrder);

                // The header's requested delivery date is kept so lines without their own date
                // inherit it. It stays DateTime.MinValue when the header layout lacks the field or
                // the record leaves it unset.
                if (_tranHasDelDate && transaction.IsFieldSet(FIELD_LINE_REQUESTED_DATE))
                {
                    _sageWrap.SetField(purchaseOrder, FIELD_LINE_REQUESTED_DATE, transaction);
                    deliveryDate = purchaseOrder.RequestedDeliveryDate;
                }
                // Ex21190Exception is allowed only while header and line fields are written; it is
                // deleted again just before Confirm. Ex20503Exception is explicitly removed from
                // this order's allowed set.
                Application.AllowableWarnings.Add(purchaseOrder, typeof(Ex21190Exception));
                Application.AllowableWarnings.Delete(purchaseOrder, typeof(Ex20503Exception));
                // Ex20355Exception is allowed only when the header layout has OverrideCreditLimit,
                // the record sets it, and the value is true.
                if (_tranHasOverrideCreditLimit &&
                  transaction.IsFieldSet(FIELD_OVERRIDE_CRD_LIM) &&
                  transaction.GetValue<bool>(FIELD_OVERRIDE_CRD_LIM))
                {
                    Application.AllowableWarnings.Add(purchaseOrder,
                      typeof(Ex20355Exception));
                }

                // Without multiple locations, lines receive an empty default warehouse. Otherwise
                // the default is the name of the Warehouse resolved by name from the header.
                string purchaseOrderWarehouse = string.Empty;
                if (_multiLocation)
                {
                    _sageWrap.SetFieldForeignKeyObject(transaction, "Warehouse", purchaseOrder, _warehouses, "Name", false);
                    purchaseOrderWarehouse = purchaseOrder.Warehouse.Name;
                }

                // The synchroniser is given this order's current lines before any line record is
                // applied.
                if (_isSynching)
                    _synchronisor.Initialise(purchaseOrder.Lines);

                // Line records are applied in feed order. Afterwards the iterator moves back to
                // the header so the outer Read continues with the next header.
                if (_iterator.HasChild(SAGE200_POP_ORD_DTL))
                {
                    if (_iterator.MoveChild(SAGE200_POP_ORD_DTL))
                    {
                        while (_iterator.Read())
                        {
                            CreateDetailEntry(purchaseOrder, _iterator.Item(),
                              purchaseOrderWarehouse, deliveryDate, isUpdating);
                        }
                        _iterator.MoveParent();
                    }
                }

                // For amended orders, print sequence numbers are recomputed from line ids after
                // all line records are applied.
                if (isUpdating)
                    ReOrderPrintSequence(purchaseOrder);

                _sageWrap.SetFieldDecimal(purchaseOrder, "SettlementDiscPercent", transaction, 2);
                _sageWrap.SetField(purchaseOrder, "SettlementDiscountDays", transaction);
                _sageWrap.SetField(purchaseOrder, "DiscountOrSurchargeType", transaction);
                _sageWrap.SetFieldDecimal(purchaseOrder, "DocumentDiscountPercent", transaction, 2);
                _sageWrap.SetField(purchaseOrder, "DocumentCreatedBy", transaction);
                _sageWrap.SetField(purchaseOrder, "DocumentOriginatorName", transaction);

                // Header analysis codes are copied only when the POP ledger allows amending them.
                if (_amendAnalysisCodes)
                    _sageWrap.SetAnalysisFields(transaction, typeof(POPOrderReturn), purchaseOrder);

                _sageWrap.SetFieldDecimal(purchaseOrder, "ExchangeRate", transaction, 6);
                Application.AllowableWarnings.Delete(purchaseOrder, typeof(Ex21190Exception));

                // Confirm always runs first. With inserts enabled the order is then posted, even
                // when it was matched and amended; otherwise it is updated.
                purchaseOrder.Confirm();
                if (_isInserting)
                    purchaseOrder.Post();
                else
                    purchaseOrder.Update();

                // The lock is released before auditing. The field is cleared so the finally block
                // does not dispose it a second time.
                activeLock.Dispose();
                activeLock = null;

                // Matched orders are audited as updates and new orders as inserts.
                if (isUpdating)
                    _sageWrap.AuditController.OnUpdate(_transformId, transaction);
                else
                    _sageWrap.AuditController.OnInsert(_transformId, transaction);

                if (_tranHasDocumentNoFld)
                    transaction.SetFieldValue("DocumentNo", purchaseOrder.DocumentNo, true);
            }
            catch (Ex20579Exception)
            {
                // Ex20579Exception ends this entry silently: nothing is logged or audited, though
                // the finally block still cleans up.
                return;
            }
            catch (Exception ex)
            {
                // abort logs the error, cancels a newly created order and rethrows, which stops
                // the run. continueWithEror logs, cancels a new order and carries on. A matched
                // order is never cancelled in either case.
                switch (_errAction)
                {
                    case eTransformErrorAction.abort:
                        _sageWrap.LogError(transaction, ex, Sage200Rsrc.POP_PO_ORDER_ERR);
                        if (!isUpdating && purchaseOrder != null)
                            purchaseOrder.Cancel(true);
                        throw;
                    case eTransformErrorAction.saveAndcontinue:
                        if (purchaseOrder != null)
                        {
                            _sageWrap.LogError(transaction, ex, Sage200Rsrc.POP_PO_ORDER_ERR_ATTEMPT_SAVE);
                            // saveAndcontinue posts the order despite the failure, matched orders
                            // included. It returns the number to the record and audits an insert.
                            // If this Post throws, that exception leaves the catch block.
                            purchaseOrder.Post();

                            if (_tranHasDocumentNoFld)
                                transaction.SetFieldValue("DocumentNo", purchaseOrder.DocumentNo, true);

                            _sageWrap.AuditController.OnInsert(_transformId, transaction);
                        }
                        break;
                    case eTransformErrorAction.continueWithEror:
                        _sageWrap.LogError(transaction, ex, Sage200Rsrc.POP_PO_ORDER_ERR);
                        if (!isUpdating && purchaseOrder != null)
                            purchaseOrder.Cancel(true);
                        break;
                }
            }
            finally
            {
                // Whatever the outcome, allowable warnings registered for the order are cleared, a
                // lock left held by an exception is released, and the order is disposed.
                if (purchaseOrder != null)
                    Application.AllowableWarnings.DeleteAll(purchaseOrder);
                DisposeObj(activeLock);
                DisposeObj(purchaseOrder);

                // An exception thrown while walking lines leaves the iterator on a child record.
                // Moving to the parent puts it back on the header so the outer loop reads the next
                // one.
                if (_iterator.Item().TransactionId != SAGE200_POP_ORD_HDR) _iterator.MoveParent();
            }
        }

        private static void CancelOrder(POPOrderReturn purchaseOrder)
        {
            int lineCount = purchaseOrder.Lines.Count;
            for (int i = 0; i < lineCount; i++)
                purchaseOrder.Lines[0].CancelLine(false, false);

            purchaseOrder.Cancel(false);
        }

        /// <summary>
        /// Returns the default Order type unless the header layout has DocumentType and the record
        /// sets it; then the value's string form is converted to POPDocumentTypeEnum. Any
        /// conversion failure is rethrown as a Sage200ImportException naming the field and the
        /// offending value.
        /// </summary>
        private POPDocumentTypeEnum GetPurchaseOrderType(Transaction transaction)
        {
            try
            {
                POPDocumentTypeEnum popType = DOC_TYPE_DEFAULT;
                if (_tranHasDocTypeFld)
                {
                    if (transaction.IsFieldSet(FIELD_DOCUMENT_TYPE))
                        popType = Converter.ConvertTo<POPDocumentTypeEnum>(
                          transaction.GetValue(FIELD_DOCUMENT_TYPE).ToString());
                }
                return popType;
            }
            catch (Exception)
            {
                throw new Sage200ImportException(
                  string.Format(Sage200Rsrc.GENERIC_FIELD_REFERENCE_ERROR,
                  FIELD_DOCUMENT_TYPE, transaction.GetValue(FIELD_DOCUMENT_TYPE)));
            }
        }

        /// <summary>
        /// Throws an import exception when GetSupplierByRef finds no supplier for the reference.
        /// The document number is assigned only to new orders, so an amended order keeps its
        /// number. With auto-generation on, new orders take a temporary number from
        /// TemporaryDocumentNumberManager instead of the feed's DocumentNo. Document date and
        /// supplier document number are written on every pass.
        /// </summary>
        private void SelectSupplier(POPOrderReturn purchaseOrder,
            Transaction transaction, bool isUpdating)
        {
            string supplierCode = transaction.GetValueNullReturn("Supplier") as string;
            Supplier supplier = _sageWrap.GetSupplierByRef(supplierCode);
            if (supplier == null)
                throw new Sage200ImportException(
                  string.Format(Sage200Rsrc.PL_INVALID_SUPPLIER, supplierCode));

            _sageWrap.SetField(purchaseOrder, "Supplier", supplier);

            if (!isUpdating)
            {
                if (!_autoGenOrdNos)
                    _sageWrap.SetField(purchaseOrder, "DocumentNo", transaction);
                else
                    _sageWrap.SetField(purchaseOrder, "DocumentNo",
                      TemporaryDocumentNumberManager.GetNextTemporaryDocumentNumber());
            }

            _sageWrap.SetField(purchaseOrder, "DocumentDate", transaction);
            _sageWrap.SetField(purchaseOrder, "SupplierDocumentNo", transaction);
        }

        /// <summary>
        /// Applies one line record to the order. It matches an existing line when amending,
        /// resolves the line type, honours a delete flag, then dispatches to the Add method for
        /// that type.
        /// </summary>
        private void CreateDetailEntry(POPOrderReturn purchaseOrder,
            Transaction dtlTransaction, string defaultWarehouse, DateTime deliveryDate, bool isUpdating)
        {
            // Line layout is read from the first line record of the run and reused for all later
            // lines.
            if (!_cachedDetailFields)
                CacheDetailFields(dtlTransaction);

            PersistentPOPOrderReturnLine existingLine = null;
            string lineType = string.Empty;
            int lineTypeIndex = LINE_TYPE_DEFAULT;

            // An existing line is matched by its POPOrderReturnLine id through a filter on the
            // order's line collection. Anything other than exactly one match leaves existingLine
            // null, so the record is handled as a new line.
            if (isUpdating && _tranHasLineIdFld
              && dtlTransaction.IsFieldSet("POPOrderReturnLine"))
            {
                string existingLineId = dtlTransaction.GetValue<string>("POPOrderReturnLine");

                Filters filters = purchaseOrder.Lines.Query.Filters;
                filters.Clear();
                filters.Add(new Filter("POPOrderReturnLine", existingLineId));
                purchaseOrder.Lines.Find();
                if (purchaseOrder.Lines.Count == 1)
                {
                    existingLine = purchaseOrder.Lines.First;
                    // A matched line keeps its own type, and any LineType in the record is
                    // ignored.
                    lineTypeIndex = (int)existingLine.LineType.OrderReturnLineType;
                }
            }

            if (existingLine == null && _tranHasLineType)
            {
                // LineType must be a non-empty integer string that is a defined LineTypeEnum
                // value, otherwise an import exception is thrown; for example, "abc" fails the
                // parse and is rejected. This throw sits outside the try below, so it goes
                // straight to CreateEntry's error handling.
                if (dtlTransaction.IsFieldSet(FIELD_LINE_TYPE))
                {
                    lineType = dtlTransaction.GetValueNullReturn(FIELD_LINE_TYPE) as string;
                    if (!(!string.IsNullOrEmpty(lineType) && int.TryParse(lineType, out lineTypeIndex))
                      || !Enum.IsDefined(typeof(LineTypeEnum), lineTypeIndex))
                    {
                        throw new Sage200ImportException(
                          string.Format(Sage200Rsrc.ORDER_INVALID_LINETYPE,
                          (lineType == null) ? string.Empty : lineType));
                    }
                }
            }

            // A delete flag acts only on a matched line during an update. The line is removed
            // through DeleteLine, a delete is audited, and nothing else is written.
            if (_tranHasDeleteLineFld & isUpdating && existingLine != null)
            {
                if (IsBooleanFieldSetTrue(dtlTransaction, FIELD_DELETE))
                {
                    DeleteLine(existingLine);
                    _sageWrap.AuditController.OnDelete(_transformId, dtlTransaction);
                    return;
                }
            }

            try
            {
                // For any other defined line type, the default branch writes no line and only
                // records an audit entry.
                switch (lineTypeIndex)
                {
                    case (int)LineTypeEnum.EnumLineTypeStandard:
                        AddNonTraceableStandardItemLine(purchaseOrder, dtlTransaction,
                          defaultWarehouse, deliveryDate, existingLine);
                        break;
                    case (int)LineTypeEnum.EnumLineTypeFreeText:
                        AddFreeTextLine(purchaseOrder, dtlTransaction, deliveryDate, existingLine);
                        break;
                    case (int)LineTypeEnum.EnumLineTypeCharge:
                        AddAdditionalChargeLine(purchaseOrder, dtlTransaction, existingLine);
                        break;
                    case (int)LineTypeEnum.EnumLineTypeComment:
                        AddCommentLine(purchaseOrder, dtlTransaction, existingLine);
                        break;
                    default:
                        if (existingLine != null)
                            _sageWrap.AuditController.OnUpdate(_transformId, dtlTransaction);
                        else
                            _sageWrap.AuditController.OnInsert(_transformId, dtlTransaction);
                        break;
                }
            }
            catch (Exception ex)
            {
                // Line failures are always logged. abort and continueWithEror rethrow so
                // CreateEntry applies its order-level action; saveAndcontinue drops only this line
                // and carries on with the next.
                _sageWrap.LogError(dtlTransaction, ex, Sage200Rsrc.POP_PO_ORDER_LINE_ERR);
                switch (_errAction)
                {
                    case eTransformErrorAction.abort:
                    case eTransformErrorAction.continueWithEror:
                        throw;
                    case eTransformErrorAction.saveAndcontinue:
                        break;
                }
            }
        }

        /// <summary>
        /// Renumbers print sequence from 1, following each line id sorted as a string. For ids 9,
        /// 10 and 11 the sorted list is "10", "11", "9". The line with id 10 therefore gets 1, id
        /// 11 gets 2 and id 9 gets 3.
        /// </summary>
        public void ReOrderPrintSequence(POPOrderReturn purchaseOrder)
        {
            POPOrderReturnLines orderLines = purchaseOrder.Lines;
            var sequence = new List<string>();
            foreach (POPOrderReturnLine line in orderLines)
                sequence.Add(((PersistentPOPOrderReturnLine)line).POPOrderReturnLine.ToString());

            sequence.Sort();

            foreach (POPOrderReturnLine line in orderLines)
            {
                string key = ((PersistentPOPOrderReturnLine)line).POPOrderReturnLine.ToString();
                int idxNewOrder = sequence.IndexOf(((PersistentPOPOrderReturnLine)line).POPOrderReturnLine.ToString());
                short newOrder = (short)(idxNewOrder + 1);
                ((PersistentPOPOrderReturnLine)line).PrintSequenceNumber = newOrder;
            }
        }

        /// <summary>
        /// Writes a stock item line. When amending, the item code comes from the existing line, so
        /// the record cannot change the item.
        /// </summary>
        private void AddNonTraceableStandardItemLine(POPOrderReturn purchaseOrder,
            Transaction transaction, string defaultWarehouse, DateTime deliveryDate,
            PersistentPOPOrderReturnLine existingLine)
        {
            bool isUpdating = existingLine != null;
            string stockItemCode = isUpdating ? existingLine.ItemCode : transaction.GetValueNullReturn("Item") as string;
            StockItem stockItem = _sageWrap.GetStockItemByCode(stockItemCode);

            bool directDeliveryLine = false;
            WarehouseStockItemView warehouseItemView = null;
            // When the line record sets DeliveryDirectFromSupplier, its bool parse decides direct
            // delivery (an unparseable value counts as false) and no warehouse lookup is done.
            // Otherwise the line's Warehouse, or the header default when that is empty, must stock
            // the item. The first matching view is used, and no match throws an import exception
            // naming the item and warehouse.
            if (_tranHasDirectDelivery && transaction.IsFieldSet("DeliveryDirectFromSupplier"))
                bool.TryParse(transaction.GetValue("DeliveryDirectFromSupplier").ToString(), out directDeliveryLine);
            else
            {
                WarehouseStockItemViews views = new WarehouseStockItemViews();
                string deliveryWarehouse = transaction.GetValueNullReturn("Warehouse") as string;
                if (string.IsNullOrEmpty(deliveryWarehouse))
                    deliveryWarehouse = defaultWarehouse;
                Filters filters = views.Query.Filters;
                filters.Clear();
                filters.Add(new Filter("Item", stockItem.Item));
                filters.Add(new Filter("WarehouseName", deliveryWarehouse));
                views.Find();
                foreach (WarehouseStockItemView view in views)
                {
                    warehouseItemView = view;
                    break;
                }
                if (warehouseItemView == null)
                    throw new Sage200ImportException(
                      string.Format(Sage200Rsrc.POP_PO_DTL_INVALID_DTL_LOCATION,
                        stockItemCode, deliveryWarehouse));
            }

            // New standard lines join the order's collection before any field is set. The other
            // line types are added only after they post.
            POPStandardItemLine itemLine = null;
            if (isUpdating)
                itemLine = (POPStandardItemLine)existingLine;
            else
            {
                itemLine = new POPStandardItemLine();
                itemLine.POPOrderReturn = purchaseOrder;
                purchaseOrder.Lines.Add(itemLine);
            }
            itemLine.Validated += new ValidatedEventHandler(_sageWrap.SageObjectSet_Validated);

            try
            {
                // The stock item is set only on new lines.
                if (!isUpdating)
                    _sageWrap.SetField(itemLine, "Item", stockItem);
                _sageWrap.SetField(itemLine, "ItemDescription", transaction);

                if (_tranHasSupplierPartRefFld && transaction.IsFieldSet("SupplierPartRef"))
                    itemLine.SupplierPartRef = transaction.GetValue("SupplierPartRef").ToString();

                // Direct-delivery lines get a delivery address instead of a warehouse item.
                if (directDeliveryLine)
                {
                    SetStandardItemDeliveryAddress(itemLine, transaction);
                }
                else
                {
                    if (warehouseItemView != null)
                        _sageWrap.SetField(itemLine, "WarehouseItem", warehouseItemView.WarehouseItem);
                }

                // The buying unit is found by name among the item's conversion units. It is
                // applied only when the product group uses multiple units for buying quantities,
                // whereas the pricing unit is applied whenever a match is found.
                StockItemUnit stockItemUnit = GetStockItemUnit(stockItem, transaction.GetValueNullReturn("BuyingUnit") as string);

                if (stockItemUnit != null && stockItem.ProductGroup.BuyQuantsUseMultUnits)
                    itemLine.BuyingUnit = stockItemUnit;

                _sageWrap.SetFieldDecimal(itemLine, "LineQuantity", transaction, 5);

                _sageWrap.SetField(itemLine, "PricingUnitDescription", transaction);
                stockItemUnit = GetStockItemUnit(stockItem, transaction.GetValueNullReturn("PricingUnit") as string);

                if (stockItemUnit != null)
                    itemLine.PricingUnit = stockItemUnit;

                _sageWrap.SetFieldDecimal(itemLine, "UnitBuyingPrice", transaction, 5);
                _sageWrap.SetFieldDecimal(itemLine, "UnitDiscountPercent", transaction, 2);
                _sageWrap.SetFieldDecimal(itemLine, "UnitDiscountValue", transaction, 5);
                // The tax code is written only when the first line record of the run had a TaxCode
                // field.
                if (_tranHasDetailTaxCode)
                    _sageWrap.SetTaxCode(transaction, "TaxCode", itemLine, "TaxCode");

                SetDeliveryDateToLine(itemLine, transaction, deliveryDate);

                if (_amendAnalysisCodes)
                    _sageWrap.SetAnalysisFields(transaction, typeof(POPOrderReturn), itemLine);

                SetNominalAnlysis(itemLine, transaction);
                // Posting passes the ledger's cancelled-line setting. The saved line id is then
                // written back to the record; CreateDetailEntry matches on that id when amending.
                itemLine.Post(_recordCancelledLines);
                SetLineIdToTransaction(itemLine, transaction);
            }
            finally
            {
                // Allowable warnings for the line are cleared whether or not posting succeeded.
                Application.AllowableWarnings.DeleteAll(itemLine);
            }
        }

        /// <summary>
        /// Writes the line's POPOrderReturnLine id into the record only when the line layout has
        /// that field.
        /// </summary>
        private void SetLineIdToTransaction(PersistentPOPOrderReturnLine itemLine,
            Transaction detailLine)
        {
            if (_tranHasLineIdFld)
                detailLine.SetFieldValue("POPOrderReturnLine", itemLine.POPOrderReturnLine.ToString(), true);
        }

        /// <summary>
        /// Finds the item's conversion unit with the given name and returns its StockItemUnit, or
        /// null when nothing matches.
        /// </summary>
        private StockItemUnit GetStockItemUnit(StockItem stockItem, string stockItemUnitName)
        {
            StockItemUnit stockItemUnit = null;
            StockItemUnitViews views = new StockItemUnitViews();

            Filters filters = views.Query.Filters;
            filters.Clear();
            filters.Add(new Filter("ItemID", stockItem.Item));
            filters.Add(new Filter("UnitOfMeasureTypeID", UnitTypeEnum.ConversionUnit));
            filters.Add(new Filter("Name", stockItemUnitName));
            views.Find();
            if (views.First != null)
                stockItemUnit = views.First.StockItemUnit;

            return stockItemUnit;
        }

        /// <summary>
        /// Writes a free text line from the record's description, quantity, price, discounts,
        /// buying unit text, tax code, confirmation intent and delivery date. Unlike standard
        /// lines, the tax code is set regardless of the line layout flag.
        /// </summary>
        private void AddFreeTextLine(POPOrderReturn purchaseOrder, Transaction transaction,
            DateTime deliveryDate, PersistentPOPOrderReturnLine existingLine)
        {
            bool isUpdating = existingLine != null;
            string lineDescription = isUpdating ? existingLine.ItemCode : transaction.GetValueNullReturn("Item") as string;
            POPFreeTextLine freeTextLine = null;

            if (isUpdating)
                freeTextLine = (POPFreeTextLine)existingLine;
            else
            {
                freeTextLine = new POPFreeTextLine();
                freeTextLine.POPOrderReturn = purchaseOrder;
            }

            _sageWrap.SetField(freeTextLine, "ItemDescription", transaction);
            _sageWrap.SetFieldDecimal(freeTextLine, "LineQuantity", transaction, 5);
            _sageWrap.SetFieldDecimal(freeTextLine, "UnitBuyingPrice", transaction, 5);
            _sageWrap.SetFieldDecimal(freeTextLine, "UnitDiscountPercent", transaction, 2);
            _sageWrap.SetFieldDecimal(freeTextLine, "UnitDiscountValue", transaction, 5);
            _sageWrap.SetField(freeTextLine, "BuyingUnitDescription", transaction);
            _sageWrap.SetTaxCode(transaction, "TaxCode", freeTextLine, "TaxCode");
            _sageWrap.SetField(freeTextLine, "ConfirmationIntentType", transaction);
            SetDeliveryDateToLine(freeTextLine, transaction, deliveryDate);

            if (_amendAnalysisCodes)
                _sageWrap.SetAnalysisFields(transaction, typeof(POPOrderReturn), freeTextLine);

            SetNominalAnlysis(freeTextLine, transaction);
            freeTextLine.Post(_recordCancelledLines);
            // New free text lines are added to the order's collection only after they post
            // successfully.
            if (!isUpdating)
                purchaseOrder.Lines.Add(freeTextLine);

            SetLineIdToTransaction(freeTextLine, transaction);
        }

        /// <summary>
        /// Writes a charge line whose StoredCharge is resolved by Code. The charge collection is
        /// created on first use and reused for the rest of the run. Charge lines post without the
        /// cancelled-line argument and take no delivery date or analysis codes.
        /// </summary>
        private void AddAdditionalChargeLine(POPOrderReturn purchaseOrder, Transaction transaction,
            PersistentPOPOrderReturnLine existingLine)
        {
            bool isUpdating = existingLine != null;
            string lineDescription = isUpdating ? existingLine.ItemCode : transaction.GetValueNullReturn("Item") as string;
            POPAdditionalChargeLine additionalChargeLine = null;
            if (isUpdating)
                additionalChargeLine = (POPAdditionalChargeLine)existingLine;
            else
            {
                additionalChargeLine = new POPAdditionalChargeLine();
                additionalChargeLine.POPOrderReturn = purchaseOrder;
            }

            if (_additionalCharges == null)
                _additionalCharges = new POPAdditionalCharges();
            _sageWrap.SetFieldForeignKeyObject(transaction, "StoredCharge", additionalChargeLine, _additionalCharges, "Code", false);
            _sageWrap.SetField(additionalChargeLine, "ItemDescription", transaction);
            _sageWrap.SetField(additionalChargeLine, "ChargeValue", transaction);
            _sageWrap.SetTaxCode(transaction, "TaxCode", additionalChargeLine, "TaxCode");
            SetNominalAnlysis(additionalChargeLine, transaction);
            additionalChargeLine.Post();
            if (!isUpdating)
                purchaseOrder.Lines.Add(additionalChargeLine);

            SetLineIdToTransaction(additionalChargeLine, transaction);
        }

        /// <summary>
        /// Comment lines carry only a description and the ShowOnSupplierDocs flag, and join the
        /// order's collection after posting.
        /// </summary>
        private void AddCommentLine(POPOrderReturn purchaseOrder, Transaction transaction,
            PersistentPOPOrderReturnLine existingLine)
        {
            bool isUpdating = existingLine != null;
            string lineDescription = isUpdating ? existingLine.ItemCode : transaction.GetValueNullReturn("Item") as string;
            POPCommentLine commentLine = null;

            if (isUpdating)
                commentLine = (POPCommentLine)existingLine;
            else
            {
                commentLine = new POPCommentLine();
                commentLine.POPOrderReturn = purchaseOrder;
            }
            _sageWrap.SetField(commentLine, "ItemDescription", transaction);
            _sageWrap.SetField(commentLine, "ShowOnSupplierDocs", transaction);
            commentLine.Post();
            if (!isUpdating)
                purchaseOrder.Lines.Add(commentLine);

            SetLineIdToTransaction(commentLine, transaction);
        }

        /// <summary>
        /// Replaces the line's nominal specification only when the POP ledger allows amending
        /// nominal codes. The specification is built from the record's NominalSpecification string.
        /// </summary>
        private void SetNominalAnlysis(POPOrderReturnLine itemLine, Transaction transaction)
        {
            if (_amendNominalCodes)
            {
                string nominalspec = transaction.GetValueNullReturn("NominalSpecification") as string;
                _sageWrap.SetField(itemLine, "NominalSpecification", _sageWrap.CreateNonimalSpec(nominalspec));
            }
        }

        /// <summary>
        /// Marks the line for direct delivery and fills its address according to
        /// DeliveryAddressType. A one-off address has Source 0 and takes every field from the
        /// record. Any type other than the three handled here sets only the type.
        /// </summary>
        private void SetStandardItemDeliveryAddress(POPStandardItemLine popStandardItemLine, Transaction transaction)
        {
            popStandardItemLine.DeliveryDirectFromSupplier = true;

            var deliveryAddress = popStandardItemLine.DirectDeliveryAddress;

            _sageWrap.SetField(deliveryAddress, "DeliveryAddressType", transaction);

            switch (deliveryAddress.DeliveryAddressType)
            {
                case POPDeliveryAddressTypeEnum.dtOneOff:
                    deliveryAddress.Source = 0;
                    _sageWrap.SetField(deliveryAddress, "PostalName", transaction);
                    _sageWrap.SetField(deliveryAddress, "AddressLine1", transaction);
                    _sageWrap.SetField(deliveryAddress, "AddressLine2", transaction);
                    _sageWrap.SetField(deliveryAddress, "AddressLine3", transaction);
                    _sageWrap.SetField(deliveryAddress, "AddressLine4", transaction);
                    _sageWrap.SetField(deliveryAddress, "City", transaction);
                    _sageWrap.SetField(deliveryAddress, "County", transaction);
                    _sageWrap.SetField(deliveryAddress, "PostCode", transaction);
                    _sageWrap.SetField(deliveryAddress, "Country", transaction);
                    _sageWrap.SetField(deliveryAddress, "Contact", transaction);
                    break;
                case POPDeliveryAddressTypeEnum.dtCustomer:

                    // Customer and supplier addresses look up the account named by
                    // DeliveryAddressSupplierCustomerRef and store its primary key as Source. They
                    // copy the account's name and main address, so address fields in the record
                    // are not read.
                    string customerRef = transaction.GetValue(FIELD_DEL_ADDRESS_SUP_CUS_REF).ToString();
                    var customer = _sageWrap.GetCustomerByRef(customerRef);
                    deliveryAddress.Source = customer.PrimaryKey.GetLong();
                    deliveryAddress.PostalName = customer.Name;
                    deliveryAddress.AddressLine1 = customer.MainAddress.AddressLine1;
                    deliveryAddress.AddressLine2 = customer.MainAddress.AddressLine2;
                    deliveryAddress.AddressLine3 = customer.MainAddress.AddressLine3;
                    deliveryAddress.AddressLine4 = customer.MainAddress.AddressLine4;
                    deliveryAddress.City = customer.MainAddress.City;
                    deliveryAddress.County = customer.MainAddress.County;
                    deliveryAddress.PostCode = customer.MainAddress.PostCode;
                    deliveryAddress.Country = customer.MainAddress.Country;
                    deliveryAddress.Contact = customer.MainAddress.ContactName;
                    break;
                case POPDeliveryAddressTypeEnum.dtSupplier:
                    string supplierRef = transaction.GetValue(FIELD_DEL_ADDRESS_SUP_CUS_REF).ToString();
                    var supplier = _sageWrap.GetSupplierByRef(supplierRef);
                    deliveryAddress.Source = supplier.PrimaryKey.GetLong();
                    deliveryAddress.PostalName = supplier.Name;
                    deliveryAddress.AddressLine1 = supplier.MainAddress.AddressLine1;
                    deliveryAddress.AddressLine2 = supplier.MainAddress.AddressLine2;
                    deliveryAddress.AddressLine3 = supplier.MainAddress.AddressLine3;
                    deliveryAddress.AddressLine4 = supplier.MainAddress.AddressLine4;
                    deliveryAddress.City = supplier.MainAddress.City;
                    deliveryAddress.County = supplier.MainAddress.County;
                    deliveryAddress.PostCode = supplier.MainAddress.PostCode;
                    deliveryAddress.Country = supplier.MainAddress.Country;
                    deliveryAddress.Contact = supplier.MainAddress.ContactName;
                    break;
            }
        }

        /// <summary>
        /// A date on the line record wins. Otherwise the header date is copied when the header
        /// layout has the field and the date is not DateTime.MinValue, which marks that the header
        /// supplied no date.
        /// </summary>
        private void SetDeliveryDateToLine(POPTradeLine itemLine, Transaction transaction, DateTime headerDeliveryDate)
        {
            if (_tranHasDetailDeliveryDate && transaction.IsFieldSet(FIELD_LINE_REQUESTED_DATE))
            {
                _sageWrap.SetField(itemLine, FIELD_LINE_REQUESTED_DATE, transaction);
            }
            else
                if (_tranHasDelDate && headerDeliveryDate != DateTime.MinValue)
                _sageWrap.SetField(itemLine, FIELD_LINE_REQUESTED_DATE, headerDeliveryDate);
        }

        private void AddDeliveryDateSchedule(POPOrderReturnLine detailLine, Transaction transaction)
        {
            detailLine.ValidateRequestedDeliveryDates();
            RequestedDeliveryDate deliveryDateLine = detailLine.RequestedDeliveryDates.AddNew();
            _sageWrap.SetField(deliveryDateLine, "DeliveryDate", transaction);
            deliveryDateLine.Quantity = decimal.Round(Convert.ToDecimal(transaction.GetValue("Quantity")), 5);
            detailLine.RequestedDeliveryDates.Add(deliveryDateLine);
        }

        /// <summary>
        /// Records which optional fields the first line record carries and marks the line cache as
        /// filled.
        /// </summary>
        private void CacheDetailFields(Transaction transaction)
        {
            _tranHasSupplierPartRefFld = transaction.HasField("SupplierPartRef");
            _tranHasDetailDeliveryDate = transaction.HasField(FIELD_LINE_REQUESTED_DATE);
            _tranHasDirectDelivery = transaction.HasField("DeliveryDirectFromSupplier");
            _tranHasLineIdFld = transaction.HasField("POPOrderReturnLine");
            _tranHasDeleteLineFld = transaction.HasField(FIELD_DELETE);
            _tranHasLineType = transaction.HasField(FIELD_LINE_TYPE);
            _tranHasDetailTaxCode = transaction.HasField("TaxCode");
            _cachedDetailFields = true;
        }

        /// <summary>
        /// Loads POP ledger settings and the multi-location flag from the first stock settings
        /// record. Records which optional fields the first header carries, and creates the
        /// warehouse collection used to resolve header warehouses.
        /// </summary>
        private void CacheTransactionFields(Transaction transaction)
        {
            _popLedger = POPLedger.CreateNew();
            _autoGenOrdNos = _popLedger.Setting.AutoGenOrderReturnNos;
            _recordCancelledLines = _popLedger.Setting.RecordCancelledOrdLines;
            _amendNominalCodes = _popLedger.Setting.AmendNominalCodes;
            _multiLocation = new StockSettings()[0].UseMultipleLocations;

            _generateOrderNumber = _popLedger.Setting.AutoGenOrderReturnNos;
            _tranHasDocumentNoFld = transaction.HasField("DocumentNo");
            _tranHasDelDate = transaction.HasField(FIELD_LINE_REQUESTED_DATE);
            _tranHasDeleteDocumentFld = transaction.HasField(FIELD_DELETE);
            _tranHasOverrideCreditLimit = transaction.HasField(FIELD_OVERRIDE_CRD_LIM);
            _tranHasDocTypeFld = transaction.HasField(FIELD_DOCUMENT_TYPE);

            _warehouses = new Warehouses();
            _amendAnalysisCodes = _popLedger.Setting.AmendAnalysisCodes;
        }

        /// <summary>
        /// Synchroniser callback that returns a line's id as a string, the same form written to
        /// records and matched from them.
        /// </summary>
        private string RetrieveLineId(object lineItem)
        {
            PersistentPOPOrderReturnLine orderLine = (PersistentPOPOrderReturnLine)lineItem;
            return orderLine.POPOrderReturnLine.ToString();
        }

        /// <summary>
        /// Synchroniser callback, also used for flagged line deletes. Standard and free text lines
        /// are removed with the cancelled-line setting, charge and comment lines with a plain
        /// RemoveLine. Any other type is cast to POPCommentLine.
        /// </summary>
        private void DeleteLine(object lineItem)
        {
            if (_recordCancelledLines)
            {
                Application.AllowableWarnings.Add(lineItem,
                  typeof(Ex20284Exception));
            }

            if (lineItem is POPStandardItemLine)
                ((POPStandardItemLine)lineItem).RemoveLine(_recordCancelledLines, true);
            else if (lineItem is POPFreeTextLine)
                ((POPFreeTextLine)lineItem).RemoveLine(_recordCancelledLines, true);
            else if (lineItem is POPAdditionalChargeLine)
                ((POPAdditionalChargeLine)lineItem).RemoveLine();
            else
                ((POPCommentLine)lineItem).RemoveLine();
        }

        /// <summary>
        /// Returns true only when the field is set and its text parses to the boolean true. "True"
        /// and "true" pass, while "1" or "yes" fail to parse and give false.
        /// </summary>
        private bool IsBooleanFieldSetTrue(Transaction dtlTransaction, string fieldId)
        {
            bool returnValue = false;
            return (dtlTransaction.IsFieldSet(fieldId) &&
              bool.TryParse(dtlTransaction.GetValue(fieldId).ToString(), out returnValue)) && returnValue;
        }

        /// <summary>
        /// Disposes the object only when it is not null.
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
        /// The finalizer calls Dispose(false), which releases nothing because only the disposing
        /// path touches the cached objects.
        /// </summary>
        ~POPPurchaseOrder()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// On explicit disposal, releases the cached POP ledger, charge collection and warehouse
        /// collection, along with the Sage API wrapper passed to Initialise.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                DisposeObj(_popLedger);
                DisposeObj(_additionalCharges);
                DisposeObj(_warehouses);
                DisposeObj(_sageWrap);
            }
        }
    }
}
