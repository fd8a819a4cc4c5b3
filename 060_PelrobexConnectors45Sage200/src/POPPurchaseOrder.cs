/*
 * Imports purchase orders and purchase returns from a hierarchical transaction source into the
 * accounting system's purchase order module, inserting, updating, cancelling or synchronising them
 * according to the operation flags given to Initialise. Initialise must run first to store the
 * iterator, wrapper and mode. CreateTransactions then checks that the first row is a POPOrder
 * header, caches ledger settings and which optional header fields exist, and calls CreateEntry for
 * every header row. CreateEntry finds or creates the order, sets the header fields, and walks the
 * POPOrderLine child rows through CreateDetailEntry, which dispatches on line type to one builder
 * per line kind; it then posts or updates the order. Field-presence flags cached from the first
 * header and the first detail row are shared by all later rows, and the error action decides
 * whether a failure aborts, skips the record or saves what was built.
 */
using Pelrobex.Data.Transform.InteropThunk;
using Pelrobex.Resources;
using Pelrobex.Utils;
using System;
using System.Collections;
using System.Collections.Generic;
using Sage.Accounting;
using Sage.Accounting.BankAccount;
using Sage.Accounting.Common;
using Sage.Accounting.OrderProcessing;
using Sage.Accounting.POP;
using Sage.Accounting.ProjectCosting;
using Sage.Accounting.ProjectCosting.Integration;
using Sage.Accounting.PurchaseLedger;
using Sage.Accounting.Stock;
using Sage.Accounting.Stock.Views;
using Sage.ObjectStore;

namespace Pelrobex.Connectors45.Sage200
{
    /// <summary>
    /// Dispose releases the ledger, charge and warehouse collections and also the Sage200APIWrapper
    /// handed to Initialise, so the instance takes ownership of that wrapper and it must not be
    /// used after this object is disposed.
    /// </summary>
    internal class POPPurchaseOrder : ISage200Import, IDisposable
    {
        //constants - user defined field names and values
        private const string SAGE200_POP_ORD_HDR = "POPOrder";
        /// <summary>
        /// Child transaction id of the detail rows under each header. CreateEntry moves the shared
        /// iterator into this child set and back to the parent afterwards.
        /// </summary>
        private const string SAGE200_POP_ORD_DTL = "POPOrderLine";
        private const string SAGE200_POP_ORD_DTL_DEL_DATE = "POPOrderLineDeliveryDates";
        /// <summary>
        /// When this header field exists and is true, warning Ex20355 is tolerated on the order,
        /// both while it is built and again in ForceRecalc on the refetched copy.
        /// </summary>
        private const string FIELD_OVERRIDE_CRD_LIM = "OverrideCreditLimit";
        /// <summary>
        /// Header field read by GetPurchaseOrderType to choose between a purchase order and a
        /// purchase return.
        /// </summary>
        private const string FIELD_DOCUMENT_TYPE = "DocumentType";
        /// <summary>
        /// Detail field holding the line type as integer text; it must parse and match a
        /// LineTypeEnum member, or CreateDetailEntry throws.
        /// </summary>
        private const string FIELD_LINE_TYPE = "LineType";
        /// <summary>
        /// The same field name is looked up on header rows (_tranHasDelDate) and on detail rows
        /// (_tranHasDetailDeliveryDate). The header value becomes the default for lines that have
        /// no date of their own.
        /// </summary>
        private const string FIELD_LINE_REQUESTED_DATE = "RequestedDeliveryDate";
        /// <summary>
        /// Customer or supplier reference read only when a direct delivery address type is customer
        /// or supplier.
        /// </summary>
        private const string FIELD_DEL_ADDRESS_SUP_CUS_REF = "DeliveryAddressSupplierCustomerRef";

        /// <summary>
        /// On a header row it cancels the whole order; on a detail row it removes the matched line.
        /// Both need delete mode and an existing document or line.
        /// </summary>
        private const string FIELD_DELETE = "DeleteRecord";

        //constants
        private const POPDocumentTypeEnum DOC_TYPE_DEFAULT = POPDocumentTypeEnum.ptPurchaseOrder;
        /// <summary>
        /// Used when a new detail row gives no LineType. The value is cast to LineTypeEnum in
        /// CreateDetailEntry's switch, so the member with value 0, if any, decides which builder
        /// runs.
        /// </summary>
        private const int LINE_TYPE_DEFAULT = 0;

        //private fields
        private POPAdditionalCharges _additionalCharges;
        /// <summary>
        /// Ledger setting cached in CacheTransactionFields; analysis fields on the header and the
        /// lines are written only when it is true.
        /// </summary>
        private bool _amendAnalysisCodes;
        /// <summary>
        /// Ledger setting; SetNominalAnlysis writes a nominal specification only when it is true.
        /// </summary>
        private bool _amendNominalCodes;
        private Application _application;
        /// <summary>
        /// When true, new orders get a temporary document number instead of the transaction's
        /// DocumentNo; the number held after saving is written back at the end of CreateEntry.
        /// </summary>
        private bool _autoGenOrdNos;
        /// <summary>
        /// Set once the first detail row has been cached and never reset, so the flags from that
        /// row apply to every later detail row of every order.
        /// </summary>
        private bool _cachedDetailFields;
        /// <summary>
        /// Chooses how the catch blocks in CreateEntry and CreateDetailEntry react: abort, continue
        /// or reject the record.
        /// </summary>
        private eTransformErrorAction _errAction;
        private bool _generateOrderNumber;
        /// <summary>
        /// Mode flags set by Initialise. Implicit synchronise turns all four on; the separate bits
        /// can only add modes.
        /// </summary>
        private bool _isDeleting;
        private bool _isInserting;
        private bool _isSynching;
        private bool _isUpdating;
        /// <summary>
        /// Cursor shared by CreateTransactions and CreateEntry; its position matters, because
        /// header rows are read by the outer loop and detail rows inside CreateEntry.
        /// </summary>
        private TransactionIterator _iterator;
        /// <summary>
        /// Stock setting; when true, the header warehouse is resolved and its name is used as the
        /// default warehouse for standard item lines.
        /// </summary>
        private bool _multiLocation;
        private POPLedger _popLedger;
        /// <summary>
        /// Ledger setting passed to line Post and RemoveLine calls; DeleteLine also uses it to
        /// decide whether warning Ex20284 is tolerated.
        /// </summary>
        private bool _recordCancelledLines;
        private Sage200APIWrapper _sageWrap;
        /// <summary>
        /// Created only in synchronise mode; it tracks which existing lines were matched by detail
        /// rows and removes the rest after each order.
        /// </summary>
        private TransactionSynchroniser _synchronisor;
        /// <summary>
        /// The _tranHas flags record whether an optional field exists in the transaction layout, so
        /// the code can skip reading or writing it. Header flags come from CacheTransactionFields,
        /// detail flags from CacheDetailFields.
        /// </summary>
        private bool _tranHasDocTypeFld;
        private bool _tranHasDelDate;
        private bool _tranHasDeleteDocumentFld;
        private bool _tranHasDeleteLineFld;
        private bool _tranHasDetailDeliveryDate;
        private bool _tranHasDirectDelivery;
        private bool _tranHasDocumentNoFld;
        private bool _tranHasLineIdFld;
        private bool _tranHasOverrideCreditLimit;
        private bool _tranHasSupplierPartRefFld;
        private bool _tranHasLineType;
        private bool _tranHasDetailTaxCode;
        private string _transformId;
        private eERPUpdateOperation _updateOperation;
        /// <summary>
        /// Lookup collection created in CacheTransactionFields; the header warehouse is resolved in
        /// it by Name.
        /// </summary>
        private Warehouses _warehouses;

        //public methods
        public void Initialise(
            string transformId,
            TransactionIterator iterator,
            eERPUpdateOperation updateOperation,
            eTransformErrorAction errorAction,
            Sage200APIWrapper wrapper)
        {
            _transformId = transformId;
            _iterator = iterator;
            _errAction = errorAction;
            _updateOperation = updateOperation;
            _sageWrap = wrapper;
            _application = wrapper.Application;

            // The flags are tested with bitwise AND, so several operations can be combined.
            // Implicit synchronise enables every mode and builds a synchroniser that keys lines
            // with RetrieveLineId and removes unmatched ones with DeleteLine.
            if ((_updateOperation & eERPUpdateOperation.eSynchroniseImplicit) ==
                eERPUpdateOperation.eSynchroniseImplicit)
            {
                _synchronisor = new TransactionSynchroniser(
                    RetrieveLineId,
                    DeleteLine);
                _isSynching = true;
                _isUpdating = true;
                _isInserting = true;
                _isDeleting = true;
            }

            // The explicit bits only ever switch modes on. For example eUpdate combined with
            // eInsert sets _isUpdating and _isInserting and leaves _isDeleting false.
            if ((_updateOperation & eERPUpdateOperation.eUpdate) ==
                eERPUpdateOperation.eUpdate)
            {
                _isUpdating = true;
            }

            if ((_updateOperation & eERPUpdateOperation.eInsert) ==
                eERPUpdateOperation.eInsert)
            {
                _isInserting = true;
            }

            if ((_updateOperation & eERPUpdateOperation.eDelete) ==
                eERPUpdateOperation.eDelete)
            {
                _isDeleting = true;
            }
        }

        /// <summary>
        /// Entry point after Initialise. Each header row is handled by CreateEntry, which reads
        /// that header's detail rows itself.
        /// </summary>
        public void CreateTransactions()
        {
            string tranId = string.Empty;
            // When rows exist, the iterator is rewound to the first one so that its field layout
            // and the ledger settings can be cached and its id checked before the loop. An empty
            // source skips both steps.
            if (!_iterator.EOF)
            {
                _iterator.MoveFirst();
                var item = _iterator.Item;

                tranId = item.TransactionId();
                // Caching runs before the id check, so a wrong first row still triggers the ledger
                // and settings lookups before the exception is thrown.
                CacheTransactionFields(item);

                // Only POPOrder is accepted as the top-level transaction id; anything else stops
                // the whole import with INVALID_ENTRY_TRAN_ID.
                if (tranId != SAGE200_POP_ORD_HDR)
                {
                    throw new Exception(
                        string.Format(Sage200Rsrc.INVALID_ENTRY_TRAN_ID, tranId, SAGE200_POP_ORD_HDR));
                }
            }

            // Counts processed headers; after each one it is passed by reference to
            // MemoryManager.UpdateReleaseMemory.
            int batchCount = 0;
            while (_iterator.Read())
            {
                var item = _iterator.Item;

                // Notify transform event for process stage
                _sageWrap.AuditController.OnProcess(_transformId, item);

                CreateEntry(item);

                batchCount++;
                MemoryManager.UpdateReleaseMemory(ref batchCount);
            }
        }

        public void Post()
        {
            // Orders are saved inside CreateEntry, so a separate posting step is not supported
            // here.
            throw new NotSupportedException();
        }

        //private methods
        private void CreateEntry(Transaction transaction)
        {
            // Becomes true only when an existing order is found by DocumentNo. It decides whether
            // SelectSupplier keeps the stored document number, whether print sequences are
            // renumbered and the order recalculated, and which audit event is raised.
            bool isUpdate = false;
            bool overrideCreditLimit = false;
            POPOrderReturn purchaseOrder = null;
            // MinValue means the header gave no requested delivery date; SetDeliveryDateToLine
            // then leaves lines without a header default.
            DateTime orderDeliveryDate = DateTime.MinValue;
            // The lock is taken after the first Update and released before ForceRecalc. If an
            // exception occurs, it is disposed in the finally block instead.
            ActiveLock activeLock = null;

            // Called before the try, so an unreadable DocumentType propagates straight to
            // CreateTransactions without passing through the error-action switch below.
            POPDocumentTypeEnum purchaseOrderType =
                GetPurchaseOrderType(transaction);

            try
            {
                // Existing orders are looked up only in update or delete mode, when the layout has
                // DocumentNo and the row sets it; otherwise the row is treated as a new order.
                if ((_isUpdating || _isDeleting) &&
                    _tranHasDocumentNoFld &&
                    transaction.IsFieldSet("DocumentNo"))
                {
                    string documentNo = transaction.GetFieldValues<string>("DocumentNo");

                    if (! string.IsNullOrEmpty(documentNo))
                    {
                        var pops = new POPOrders();

                        pops.Query.Filters.Add(new Filter("DocumentNo", documentNo));

                        // If several orders match, the first one returned is taken as the order to
                        // update or cancel.
                        pops.Find();
                        if (pops.Count > 0)
                        {
                            purchaseOrder = pops[0];
                            isUpdate = true;
                        }

                        // A delete request ends processing of this header even when no order
                        // matched; the audit delete event is raised only when an order was
                        // actually cancelled.
                        if ((_isDeleting && _tranHasDeleteDocumentFld) && 
                            IsBooleanFieldSetTrue(transaction, FIELD_DELETE))
                        {
                            if (purchaseOrder != null)
                            {
                                // Warning Ex20225 is tolerated so that the cancel can complete;
                                // the finally block later clears all warnings registered for this
                                // order.
                                Application.AllowableWarnings.Add(
                                    purchaseOrder,
                                    typeof(Sage.Accounting.Exceptions.Ex20225Exception));
                                // The cancel is committed through a PersistentObjectTransaction
                                // scope.
                                using (var pot = new PersistentObjectTransaction())
                                {
                                    purchaseOrder.Cancel(true);
                                    pot.Commit();
                                }

                                // Notify transform event for Delete stage
                                _sageWrap.AuditController.OnDelete(_transformId, transaction);
                            }
                            return;
                        }
                    }
                }

                // With insert off, a header that matched no order is skipped. Its detail rows are
                // never entered, so the finally block finds the iterator still on the header.
                if (!_isInserting && purchaseOrder == null)
                {
                    return;
                }

                if (purchaseOrder == null)
                {
                    // Only the purchase order and purchase return types create a new document
                    // here.
                    switch (purchaseOrderType)
                    {
                        case POPDocumentTypeEnum.ptPurchaseOrder:
                            {
                                purchaseOrder = new POPOrder();
                                break;
                            }
                        case POPDocumentTypeEnum.ptPurchaseReturn:
                            {
                                purchaseOrder = new POPReturn();
                                break;
                            }
                    }
                }

                // Routes the document's validation events to the wrapper's handler.
                purchaseOrder.Validated +=
                    _sageWrap.SageObjectSet_Validated;

                // The supplier, document number and dates must be on the order before the first
                // Update below.
                SelectSupplier(purchaseOrder, transaction, isUpdate);

                // Saves the header once before it is locked and before lines are attached.
                purchaseOrder.Update();

                activeLock = Application.Lock(purchaseOrder);

                if (_tranHasDelDate &&
                    transaction.IsFieldSet(FIELD_LINE_REQUESTED_DATE))
                {
                    _sageWrap.SetField(
                        purchaseOrder,
                        FIELD_LINE_REQUESTED_DATE,
                        transaction);

                    // The value is read back from the order after SetField, so lines receive the
                    // date as the order holds it, not the raw transaction text.
                    orderDeliveryDate = purchaseOrder.RequestedDeliveryDate;
                }

                // Ex21190 is tolerated only while lines and header fields are being set, and it is
                // removed again before the final Post or Update. Ex20503 is explicitly removed
                // from the tolerated list for this order.
                Application.AllowableWarnings.Add(
                    purchaseOrder,
                    typeof(Sage.Accounting.Exceptions.Ex21190Exception));
                Application.AllowableWarnings.Delete(
                    purchaseOrder,
                    typeof(Sage.Accounting.Exceptions.Ex20503Exception));

                if (_tranHasOverrideCreditLimit &&
                    transaction.IsFieldSet(FIELD_OVERRIDE_CRD_LIM) &&
                    transaction.GetFieldValues<bool>(FIELD_OVERRIDE_CRD_LIM))
                {
                    Application.AllowableWarnings.Add(
                        purchaseOrder,
                        typeof(Sage.Accounting.Exceptions.Ex20355Exception));
                    overrideCreditLimit = true;
                }

                string warehouse = string.Empty;
                // In multi-location mode the header Warehouse is resolved by Name, and that name
                // becomes the fallback for standard item lines. In single-location mode the
                // fallback stays empty.
                if (_multiLocation) 
                {
                    _sageWrap.SetFieldForeignKeyObject(
                        transaction,
                        "Warehouse",
                        purchaseOrder,
                        _warehouses,
                        "Name",
                        false);

                    warehouse = ((PersistentWarehouse)(purchaseOrder.Warehouse)).Name;
                }

                if (_isSynching)
                {
                    // Must run before the detail loop, so the synchroniser starts from the order's
                    // current lines; ProcessLine marks each matched line as the loop goes.
                    _synchronisor.Initialise(purchaseOrder.Lines);
                }

                // Both checks must succeed before detail rows are read. After the last row,
                // MoveParent returns to the header so that CreateTransactions' Read continues with
                // the next header. If a detail throws, this MoveParent is skipped and the finally
                // block moves back instead.
                if (_iterator.HasChild(SAGE200_POP_ORD_DTL) &&
                    _iterator.MoveChild(SAGE200_POP_ORD_DTL))
                {
                    while (_iterator.Read())
                    {
                        CreateDetailEntry(
                            purchaseOrder,
                            _iterator.Item,
                            warehouse,
                            orderDeliveryDate,
                            isUpdate);
                    }
                    _iterator.MoveParent();
                }

                if (_isSynching)
                {
                    // Removes existing lines that no detail row matched in this run.
                    _synchronisor.DeleteUnprocessedLines();
                }

                if (isUpdate)
                {
                    // Updated orders have their line print sequence renumbered before the header
                    // fields are written.
                    ReOrderPrintSequence(purchaseOrder);
                }

                // Changes the delivery address only when the order already carries one.
                AmendOrderDeliveryAddress(purchaseOrder, transaction);

                // The last argument is the number of decimal places given to SetFieldDecimal: 2
                // for percentages, 6 for the exchange rate, and 5 for quantities and prices in the
                // line builders.
                _sageWrap.SetFieldDecimal(
                    purchaseOrder,
                    "SettlementDiscPercent",
                    transaction,
                    2);

                _sageWrap.SetField(
                    purchaseOrder,
                    "SettlementDiscountDays",
                    transaction);

                _sageWrap.SetField(
                    purchaseOrder,
                    "DiscountOrSurchargeType",
                    transaction);

                _sageWrap.SetFieldDecimal(
                    purchaseOrder,
                    "DocumentDiscountPercent",
                    transaction,
                    2);

                _sageWrap.SetField(
                    purchaseOrder,
                    "DocumentCreatedBy",
                    transaction);

                _sageWrap.SetField(
                    purchaseOrder,
                    "DocumentOriginatorName",
                    transaction);

                if (_amendAnalysisCodes)
                {
                    //rights are required to amend transaction analysis codes. 
                    _sageWrap.SetAnalysisFields(
                        transaction,
                        typeof(POPOrderReturn),
                        purchaseOrder);
                }

                _sageWrap.SetFieldDecimal(
                    purchaseOrder,
                    "ExchangeRate",
                    transaction,
                    6);

                Application.AllowableWarnings.Delete(
                    purchaseOrder,
                    typeof(Sage.Accounting.Exceptions.Ex21190Exception));

                // The choice follows the mode, not isUpdate. In synchronise mode, or whenever
                // eInsert is set, an existing order is also saved with Post.
                if (_isInserting)
                {
                    purchaseOrder.Post();
                }
                else
                {
                    purchaseOrder.Update();
                }

                // Released before ForceRecalc fetches and updates a fresh copy of the order.
                // Setting it to null makes the finally block's DisposeObj do nothing.
                activeLock.Dispose();
                activeLock = null;

                if (isUpdate)
                {
                    ForceRecalc(purchaseOrder, overrideCreditLimit);
                }

                // Notify transform event for update or insert stage
                if (isUpdate)
                {
                    _sageWrap.AuditController.OnUpdate(_transformId, transaction);
                }
                else
                {
                    _sageWrap.AuditController.OnInsert(_transformId, transaction);
                }

                if (_tranHasDocumentNoFld)
                {
                    object orderId = purchaseOrder.DocumentNo;
                    transaction.SetFieldValue("DocumentNo", ref orderId);
                }
            }
            catch (Sage.Accounting.Exceptions.Ex20579Exception)
            {
                // not available return immediately
            }
            catch (Exception ex)
            {
                // Each error action treats orders differently. Abort logs, cancels a newly
                // created order and rethrows. Continue saves whatever was built and reports it
                // as an insert. RejectRecord logs, cancels a new order and continues with the next
                // header. An order found by DocumentNo is never cancelled here.
                switch (_errAction)
                {
                    case eTransformErrorAction.eTransformErrorActionAbort:
                        _sageWrap.LogError(
                            transaction,
                            ex,
                            Sage200Rsrc.POP_PO_ORDER_ERR);
                        if (!isUpdate && purchaseOrder != null)
                        {
                            purchaseOrder.Cancel(true);
                        }
                        throw;
                    case eTransformErrorAction.eTransformErrorActionContinue:
                        if (purchaseOrder != null)
                        {
                            _sageWrap.LogError(
                                transaction,
                                ex,
                                Sage200Rsrc.POP_PO_ORDER_ERR_ATTEMPT_SAVE);

                            purchaseOrder.Post();
                            if (_tranHasDocumentNoFld)
                            {
                                object orderId = purchaseOrder.DocumentNo;
                                transaction.SetFieldValue("DocumentNo", ref orderId);
                            }

                            // Notify transform event for insert stage
                            _sageWrap.AuditController.OnInsert(_transformId, transaction);
                        }
                        break;
                    case eTransformErrorAction.eTransformErrorActionRejectRecord:
                        _sageWrap.LogError(
                            transaction,
                            ex,
                            Sage200Rsrc.POP_PO_ORDER_ERR);
                        if (!isUpdate && purchaseOrder != null)
                        {
                            purchaseOrder.Cancel(true);
                        }
                        break;
                }
            }
            finally
            {
                // Tolerated warnings are registered per object, so they are cleared here to keep
                // them from applying to any later use of this order object.
                if (purchaseOrder != null)
                {
                    Application.AllowableWarnings.DeleteAll(purchaseOrder);
                }

                DisposeObj(activeLock);
                DisposeObj(purchaseOrder);
                // If an exception left the iterator on a detail row, it is moved back to the
                // header so that the outer Read in CreateTransactions resumes at the next header
                // instead of inside the detail set.
                if (_iterator.Item.TransactionId() != SAGE200_POP_ORD_HDR) _iterator.MoveParent();
            }
        }

        /// <summary>
        /// Refetches the order by DocumentNo and renumbers the print sequence on that fresh copy.
        /// It re-adds the credit limit allowance when requested, then calls Confirm and Update. If
        /// the number no longer matches any order, it returns without doing anything.
        /// </summary>
        private void ForceRecalc(
            POPOrderReturn purchaseOrder,
            bool overrideCreditLimit)
        {
            //fired when updating not inserting (due to issues with allocating lines to 
            //recently inserted parent). within recalc iterate lines and set print sequence number
            //then order lines by print number

            var findOrderAgainCollection = new POPOrders();
            findOrderAgainCollection.Query.Filters.Add(
                new Filter(
                    "DocumentNo",
                    purchaseOrder.DocumentNo));

            findOrderAgainCollection.Find();

            if (findOrderAgainCollection.Count == 0)
            {
                return;
            }

            purchaseOrder = findOrderAgainCollection[0];
            ReOrderPrintSequence(purchaseOrder);

            if (overrideCreditLimit)
            {
                // Tolerated warnings belong to a specific object, so the refetched copy needs
                // Ex20355 again; the allowance registered on the original object does not carry
                // over.
                Application.AllowableWarnings.Add(
                    purchaseOrder,
                    typeof(Sage.Accounting.Exceptions.Ex20355Exception));
            }
            purchaseOrder.Confirm();
            purchaseOrder.Update();
        }

        private static void CancelOrder(POPOrderReturn purchaseOrder)
        {
            int lineCount = purchaseOrder.Lines.Count;
            for (int i = 0; i < lineCount; i++)
            {
                purchaseOrder.Lines[0].CancelLine(false, false);
            }
            purchaseOrder.Cancel(false);
        }

        /// <summary>
        /// Returns ptPurchaseOrder unless the DocumentType field exists and is set. The value is
        /// converted from its text form, and any conversion failure is rethrown as
        /// Sage200ImportException with the field name and the raw value.
        /// </summary>
        private POPDocumentTypeEnum GetPurchaseOrderType(Transaction transaction)
        {
            POPDocumentTypeEnum retVal = DOC_TYPE_DEFAULT;

            try
            {
                if (_tranHasDocTypeFld &&
                    transaction.IsFieldSet(FIELD_DOCUMENT_TYPE))
                {
                    retVal = Converter.
                        ConvertTo<POPDocumentTypeEnum>(
                            transaction.
                                GetFieldValues(FIELD_DOCUMENT_TYPE).
                                    ToString());
                }

                return retVal;
            }
            catch (Exception)
            {
                throw new Sage200ImportException(
                    string.Format(
                        Sage200Rsrc.GENERIC_FIELD_REFERENCE_ERROR,
                        FIELD_DOCUMENT_TYPE, 
                        transaction.GetFieldValues(FIELD_DOCUMENT_TYPE)));
            }
        }

        /// <summary>
        /// Resolves the supplier by reference and throws PL_INVALID_SUPPLIER when it is missing or
        /// unknown. It then sets the document number for new orders only, and the document date and
        /// supplier document number on every order.
        /// </summary>
        private void SelectSupplier(
            POPOrderReturn purchaseOrder,
            Transaction transaction,
            bool isUpdating)
        {
            string supplierRef = transaction.GetValueNullReturn("Supplier") as string;

            Supplier supplier = _sageWrap.GetSupplierByRef(supplierRef);

            if (supplier == null)
            {
                throw new Sage200ImportException(
                    string.Format(Sage200Rsrc.PL_INVALID_SUPPLIER, supplierRef));
            }

            _sageWrap.SetField(purchaseOrder, "Supplier", supplier);

            // Updated orders keep their stored number. New orders take DocumentNo from the row, or
            // a temporary number when the ledger auto-generates numbers.
            if (! isUpdating)
            {
                if (! _autoGenOrdNos)
                {
                    _sageWrap.SetField(purchaseOrder, "DocumentNo", transaction);
                }
                else
                {
                    _sageWrap.SetField(
                        purchaseOrder,
                        "DocumentNo",
                        TemporaryDocumentNumberManager.GetNextTemporaryDocumentNumber());
                }
            }

            _sageWrap.SetField(purchaseOrder, "DocumentDate", transaction);
            _sageWrap.SetField(purchaseOrder, "SupplierDocumentNo", transaction);
        }

        /// <summary>
        /// Handles one detail row. It matches an existing line by id when updating, determines the
        /// line type, applies a delete request or marks the line as seen for synchronisation, and
        /// then passes the row to the builder for that line kind.
        /// </summary>
        private void CreateDetailEntry(
            POPOrderReturn purchaseOrder,
            Transaction dtlTransaction,
            string defaultWarehouse,
            DateTime deliveryDate,
            bool isUpdating)
        {
            // The detail layout is cached from the first detail row ever processed and assumed for
            // all later rows.
            if (! _cachedDetailFields)
            {
                CacheDetailFields(dtlTransaction);
            }

            PersistentPOPOrderReturnLine orderDetail = null;
            string lineType = string.Empty;
            int intLineType = LINE_TYPE_DEFAULT;

            //look up the existing line when updating and a line id is supplied
            if (isUpdating && _tranHasLineIdFld &&
                dtlTransaction.IsFieldSet("POPOrderReturnLine"))
            {
                var orderDetailId = dtlTransaction.GetFieldValues<string>("POPOrderReturnLine");

                //find existing detail to update
                Filters filters = purchaseOrder.Lines.Query.Filters;
                filters.Clear();
                filters.Add(
                    new Filter(
                        "POPOrderReturnLine",
                        orderDetailId));

                purchaseOrder.Lines.Find();
                if (purchaseOrder.Lines.Count == 1)
                {
                    orderDetail = purchaseOrder.Lines.First;
                    // For a matched line, the stored line type wins; the LineType field below is
                    // read only when no line was matched.
                    intLineType = (int)orderDetail.LineType.OrderReturnLineType;
                }
            }

            //no existing line found so read the line type for a new line
            if (orderDetail == null && _tranHasLineType &&
                dtlTransaction.IsFieldSet(FIELD_LINE_TYPE))
            {
                lineType = dtlTransaction.GetValueNullReturn(FIELD_LINE_TYPE) as string;
                // Examples: empty text fails, "abc" fails TryParse, and an integer with no
                // LineTypeEnum member fails IsDefined. Each of these throws ORDER_INVALID_LINETYPE
                // with the raw text.
                if (string.IsNullOrEmpty(lineType) ||
                    (! Int32.TryParse(lineType, out intLineType)) ||
                    (! Enum.IsDefined(typeof(LineTypeEnum), intLineType)))
                {
                    throw new Sage200ImportException(
                        string.Format(
                            Sage200Rsrc.ORDER_INVALID_LINETYPE,
                            lineType == null ? string.Empty : lineType));
                }
            }

            // Deleting needs the delete field in the layout, update mode and a matched line; a
            // delete flag on a new line is ignored and the line is built.
            if (_tranHasDeleteLineFld && isUpdating && orderDetail != null)
            {
                if (IsBooleanFieldSetTrue(dtlTransaction, FIELD_DELETE))
                {
                    DeleteLine(orderDetail);

                    // Notify transform event for delete line stage
                    _sageWrap.AuditController.OnDelete(_transformId, dtlTransaction);

                    return;
                }
            }

            if (_isSynching && orderDetail != null)
            {
                // Marks the line as seen before it is updated, so DeleteUnprocessedLines keeps it
                // even if the update below fails under Continue.
                _synchronisor.ProcessLine(orderDetail);
            }

            try
            {
                // Line types with no builder here write nothing and only raise the audit event in
                // the default branch.
                switch ((LineTypeEnum)intLineType)
                {
                    case LineTypeEnum.ltStandardItemLine:
                        AddNonTraceableStandardItemLine(
                            purchaseOrder,
                            dtlTransaction,
                            defaultWarehouse,
                            deliveryDate,
                            orderDetail);
                        break;
                    case LineTypeEnum.ltFreeTextLine:
                        AddFreeTextLine(
                            purchaseOrder,
                            dtlTransaction,
                            deliveryDate,
                            orderDetail);
                        break;
                    case LineTypeEnum.ltAdditionalChargeLine:
                        AddAdditionalChargeLine(
                            purchaseOrder,
                            dtlTransaction,
                            orderDetail);
                        break;
                    case LineTypeEnum.ltCommentLine:
                        AddCommentLine(
                            purchaseOrder,
                            dtlTransaction,
                            orderDetail);
                        break;
                    default:
                        // Notify transform event for update or insert stage
                        if (orderDetail != null)
                        {
                            _sageWrap.AuditController.OnUpdate(_transformId, dtlTransaction);
                        }
                        else
                        {
                            _sageWrap.AuditController.OnInsert(_transformId, dtlTransaction);
                        }

                        break;
                }
            }
            catch (Exception ex)
            {
                _sageWrap.LogError(dtlTransaction, ex, Sage200Rsrc.POP_PO_ORDER_LINE_ERR);

                // Under Continue a failed line is logged and skipped, and the next detail row is
                // processed. The other actions rethrow to CreateEntry's error handling.
                switch (_errAction)
                {
                    case eTransformErrorAction.eTransformErrorActionAbort:
                        throw;
                    case eTransformErrorAction.eTransformErrorActionContinue:
                        break;
                    case eTransformErrorAction.eTransformErrorActionRejectRecord:
                        throw;
                }
            }
        }

        /// <summary>
        /// Line ids are compared as strings, so the print sequence follows text order. For example,
        /// ids 9, 10 and 100 sort as "10", "100", "9" and get sequences 1, 2 and 3. Each line is
        /// posted with its new number, and more than 32767 lines would make Convert.ToInt16 throw
        /// OverflowException.
        /// </summary>
        public void ReOrderPrintSequence(POPOrderReturn purchaseOrder)
        {
            POPOrderReturnLines lines =
                purchaseOrder.Lines;

            List<string> sortedDetails = new List<string>();
            foreach (POPOrderReturnLine line in lines)
            {
                sortedDetails.Add(line.POPOrderReturnLine.ToString());
            }
            sortedDetails.Sort();

            foreach (POPOrderReturnLine line in lines)
            {
                //item num is 1 - count
                var sortedPosition = sortedDetails.IndexOf(line.POPOrderReturnLine.ToString());

                Int16 newSequence = Convert.ToInt16(sortedPosition + 1);

                line.PrintSequenceNumber = newSequence;
                line.Post(_recordCancelledLines);
            }
        }

        /// <summary>
        /// Builds or updates a standard stock line. The item code comes from the existing line when
        /// updating, or else from the Item field. Unless delivery is direct from the supplier, the
        /// item must exist in the chosen warehouse, or the method throws
        /// POP_PO_DTL_INVALID_DTL_LOCATION.
        /// </summary>
        private void AddNonTraceableStandardItemLine(
            POPOrderReturn purchaseOrder,
            Transaction transaction,
            string defaultWarehouse,
            DateTime deliveryDate,
            PersistentPOPOrderReturnLine existingLine)
        {
            bool isUpdating = existingLine != null;

            //try to set to warehouse or above
            string stockItemRef = isUpdating ?
                existingLine.ItemCode : transaction.GetValueNullReturn("Item") as string;

            StockItem stockItem = _sageWrap.GetStockItemByCode(stockItemRef);

            bool deliveryDirectFromSupplier = false;
            WarehouseStockItemView warehouseStockItem = null;

            // When the DeliveryDirectFromSupplier field is present and set to true, the warehouse
            // lookup is skipped. Any value that does not parse as a boolean counts as false.
            if (_tranHasDirectDelivery &&
                transaction.IsFieldSet("DeliveryDirectFromSupplier"))
            {
                Boolean.TryParse(transaction.GetFieldValues("DeliveryDirectFromSupplier").ToString(),
                    out deliveryDirectFromSupplier);
            }

            if (! deliveryDirectFromSupplier)
            {
                var wsis = new WarehouseStockItemViews();

                // The row's own Warehouse wins. Example: an empty Warehouse with header warehouse
                // Main filters the item in Main.
                string stockWarehouse = transaction.GetValueNullReturn("Warehouse") as string;
                if (string.IsNullOrEmpty(stockWarehouse))
                {
                    stockWarehouse = defaultWarehouse;
                }

                Filters filters = wsis.Query.Filters;
                filters.Clear();
                filters.Add(
                    new Filter(
                        "Item",
                        stockItem.Item));

                filters.Add(
                    new Filter(
                        "WarehouseName",
                        stockWarehouse));

                wsis.Find();

                // Only the first matching warehouse item is used.
                foreach (WarehouseStockItemView warehouseStockItemLoop in wsis)
                {
                    warehouseStockItem = warehouseStockItemLoop;
                    break;
                }

                if (warehouseStockItem == null)
                {
                    throw new Sage200ImportException(
                        string.Format(
                            Sage200Rsrc.POP_PO_DTL_INVALID_DTL_LOCATION,
                            stockItemRef, stockWarehouse));
                }
            }

            POPStandardItemLine item = null;

            // A new line is added to the order's Lines before its fields are set, unlike the other
            // builders, which add the line after Post.
            if (isUpdating)
            {
                item = (POPStandardItemLine)existingLine;
            }
            else
            {
                item = new POPStandardItemLine();
                item.POPOrderReturn = purchaseOrder;
                purchaseOrder.Lines.Add(item);
            }

            item.Validated +=
                _sageWrap.SageObjectSet_Validated;

            try
            {
                // Ex20284 is tolerated while this line is built; the finally block removes every
                // allowance on the line, even when an exception occurs.
                Application.AllowableWarnings.Add(
                    item,
                    typeof(Sage.Accounting.Exceptions.Ex20284Exception));

                // The stock item is set only on new lines; an updated line keeps its item.
                if (! isUpdating)
                {
                    _sageWrap.SetField(item, "Item", stockItem);
                }

                _sageWrap.SetField(item, "ItemDescription", transaction);

                if (_tranHasSupplierPartRefFld &&
                    transaction.IsFieldSet("SupplierPartRef"))
                {
                    item.SupplierPartRef =
                        transaction.GetFieldValues("SupplierPartRef").ToString();
                }

                if (deliveryDirectFromSupplier)
                {
                    SetStandardItemDeliveryAddress(item, transaction);
                }
                else
                {
                    if (warehouseStockItem != null)
                    {
                        _sageWrap.SetField(
                            item,
                            "WarehouseItem",
                            warehouseStockItem.WarehouseItem);
                    }
                }

                // Units are searched among the item's purchase units by name. The buying unit is
                // applied only when the product group uses multiple buying units, while a matching
                // pricing unit is always applied.
                StockItemUnit unit = GetStockItemUnit(
                    stockItem,
                    transaction.GetValueNullReturn("BuyingUnit") as string);

                if (unit != null && stockItem.ProductGroup.BuyQuantsUseMultUnits)
                {
                    //buyingunit needs a none null value if defined in transaction
                    item.BuyingUnit = unit;
                }

                _sageWrap.SetFieldDecimal(
                    item,
                    "LineQuantity",
                    transaction,
                    5);

                _sageWrap.SetField(
                    item,
                    "PricingUnitDescription",
                    transaction);

                unit = GetStockItemUnit(
                    stockItem,
                    transaction.GetValueNullReturn("PricingUnit") as string);

                if (unit != null)
                {
                    item.PricingUnit = unit;
                }

                _sageWrap.SetFieldDecimal(
                    item,
                    "UnitBuyingPrice",
                    transaction,
                    5);

                _sageWrap.SetFieldDecimal(
                    item,
                    "UnitDiscountPercent",
                    transaction,
                    2);

                _sageWrap.SetFieldDecimal(
                    item,
                    "UnitDiscountValue",
                    transaction,
                    5);

                // Tax code is written only when the detail layout has a TaxCode field.
                if (_tranHasDetailTaxCode)
                {
                    _sageWrap.SetTaxCode(transaction, "TaxCode", item, "TaxCode");
                }

                SetDeliveryDateToLine(item, transaction, deliveryDate);

                if (_amendAnalysisCodes)
                {
                    //rights are required to amend transaction analysis codes. 
                    _sageWrap.SetAnalysisFields(
                        transaction,
                        typeof(POPOrderReturn),
                        item);
                }

                SetNominalAnlysis(item, transaction);
                SetProjectAccounting(item, transaction);

                // The line id is written back to the row only after Post, so a new line's id
                // becomes available for later updates.
                item.Post(_recordCancelledLines);

                SetLineIdToTransaction(item, transaction);
            }
            finally
            {
                Application.AllowableWarnings.DeleteAll(item);
            }
        }

        /// <summary>
        /// Writes the line id to POPOrderReturnLine when the layout has it; CreateDetailEntry
        /// matches existing lines by this value on later runs.
        /// </summary>
        private void SetLineIdToTransaction(
            PersistentPOPOrderReturnLine itemLine,
            Transaction detailLine)
        {
            if (_tranHasLineIdFld)
            {
                object popOrderReturnLine = itemLine.POPOrderReturnLine.ToString();
                detailLine.SetFieldValue("POPOrderReturnLine", ref popOrderReturnLine);
            }
        }

        /// <summary>
        /// Searches the item's units of measure of purchase type by name and returns the first
        /// match, or null when there is none.
        /// </summary>
        private StockItemUnit GetStockItemUnit(
            StockItem stockItem,
            string stockItemUnitName)
        {
            StockItemUnit retVal = null;

            var siUnitViews = new StockItemUnitViews();

            Filters filters = siUnitViews.Query.Filters;

            filters.Clear();
            filters.Add(
                new Filter(
                    "ItemID",
                    stockItem.Item));

            filters.Add(
                new Filter(
                    "UnitOfMeasureTypeID",
                    UnitTypeEnum.utPurchase));

            filters.Add(
                new Filter(
                    "Name",
                    stockItemUnitName));

            siUnitViews.Find();

            if (siUnitViews.First != null)
            {
                retVal = siUnitViews.First.StockItemUnit;
            }

            return retVal;
        }

        /// <summary>
        /// Builds or updates a free-text line with no stock lookup. Unlike the standard line, the
        /// tax code is set whether or not the layout has TaxCode. A new line is added to the
        /// order's Lines only after Post.
        /// </summary>
        private void AddFreeTextLine(
            POPOrderReturn purchaseOrder,
            Transaction transaction,
            DateTime deliveryDate,
            PersistentPOPOrderReturnLine existingLine)
        {
            bool isUpdating = existingLine != null;

            string freeTextLineRef = isUpdating ?
                existingLine.ItemCode : transaction.GetValueNullReturn("Item") as string;

            POPFreeTextLine item = null;

            if (isUpdating)
            {
                item = (POPFreeTextLine)existingLine;
            }
            else
            {
                item = new POPFreeTextLine();
                item.POPOrderReturn = purchaseOrder;
            }

            _sageWrap.SetField(item, "ItemDescription", transaction);

            _sageWrap.SetFieldDecimal(
                item,
                "LineQuantity",
                transaction,
                5);

            _sageWrap.SetFieldDecimal(
                item,
                "UnitBuyingPrice",
                transaction,
                5);

            _sageWrap.SetFieldDecimal(
                item,
                "UnitDiscountPercent",
                transaction,
                2);

            _sageWrap.SetFieldDecimal(
                item,
                "UnitDiscountValue",
                transaction,
                5);

            _sageWrap.SetField(
                item,
                "BuyingUnitDescription",
                transaction);

            _sageWrap.SetTaxCode(transaction, "TaxCode", item, "TaxCode");

            _sageWrap.SetField(
                item,
                "ConfirmationIntentType",
                transaction);

            SetDeliveryDateToLine(item, transaction, deliveryDate);

            if (_amendAnalysisCodes)
            {
                //rights are required to amend transaction analysis codes. 
                _sageWrap.SetAnalysisFields(
                    transaction,
                    typeof(POPOrderReturn),
                    item);
            }

            SetNominalAnlysis(item, transaction);
            SetProjectAccounting(item, transaction);

            item.Post(_recordCancelledLines);

            if (! isUpdating)
            {
                purchaseOrder.Lines.Add(item);
            }

            SetLineIdToTransaction(item, transaction);
        }

        /// <summary>
        /// Builds or updates an additional charge line whose stored charge is resolved by Code. The
        /// charge collection is created on first use and reused for later lines and orders. Post is
        /// called without the record-cancelled-lines argument.
        /// </summary>
        private void AddAdditionalChargeLine(
            POPOrderReturn purchaseOrder,
            Transaction transaction,
            PersistentPOPOrderReturnLine existingLine)
        {
            bool isUpdating = existingLine != null;

            string stockItemRef = isUpdating ?
                existingLine.ItemCode : transaction.GetValueNullReturn("Item") as string;

            POPAdditionalChargeLine item = null;

            if (isUpdating)
            {
                item = (POPAdditionalChargeLine)existingLine;
            }
            else
            {
                item = new POPAdditionalChargeLine();
                item.POPOrderReturn = purchaseOrder;
            }

            if (_additionalCharges == null)
            {
                _additionalCharges = new POPAdditionalCharges();
            }

            _sageWrap.SetFieldForeignKeyObject(
                transaction,
                "StoredCharge",
                item,
                _additionalCharges,
                "Code",
                false);

            _sageWrap.SetField(item, "ItemDescription", transaction);

            _sageWrap.SetField(
                item,
                "ChargeValue",
                transaction);

            _sageWrap.SetTaxCode(transaction, "TaxCode", item, "TaxCode");
            SetNominalAnlysis(item, transaction);
            SetProjectAccounting(item, transaction);

            item.Post();

            if (! isUpdating)
            {
                purchaseOrder.Lines.Add(item);
            }

            SetLineIdToTransaction(item, transaction);
        }

        /// <summary>
        /// Builds or updates a comment line from its description and the ShowOnSupplierDocs flag
        /// only. A new line is added to the order after Post.
        /// </summary>
        private void AddCommentLine(
            POPOrderReturn purchaseOrder,
            Transaction transaction,
            PersistentPOPOrderReturnLine existingLine)
        {
            bool isUpdating = existingLine != null;

            string stockItemRef = isUpdating ?
                existingLine.ItemCode : transaction.GetValueNullReturn("Item") as string;

            POPCommentLine item = null;

            if (isUpdating)
            {
                item = (POPCommentLine)existingLine;
            }
            else
            {
                item = new POPCommentLine();
                item.POPOrderReturn = purchaseOrder;
            }

            _sageWrap.SetField(item, "ItemDescription", transaction);

            _sageWrap.SetField(
                item,
                "ShowOnSupplierDocs",
                transaction);

            item.Post();

            if (!isUpdating)
            {
                purchaseOrder.Lines.Add(item);
            }

            SetLineIdToTransaction(item, transaction);
        }

        /// <summary>
        /// Only runs when the ledger allows amending nominal codes; the specification is built by
        /// the wrapper from the row's NominalSpecification text.
        /// </summary>
        private void SetNominalAnlysis(
            POPOrderReturnLine itemLine,
            Transaction transaction)
        {
            if (_amendNominalCodes)
            {
                _sageWrap.SetField(
                    itemLine,
                    "NominalSpecification",
                    _sageWrap.CreateNonimalSpec(
                        transaction.GetValueNullReturn("NominalSpecification") as string));
            }
        }

        /// <summary>
        /// Skipped when the Project field is absent or unset. A coordinator over this single line
        /// receives the project. The cost item is then chosen as the first one with the given Code
        /// whose project code equals that project. Example: if cost item LAB exists under projects
        /// P1 and P2, Project P2 picks the second; no match throws
        /// POP_PO_ORD_INVALID_PROJECT_COST_ITEM.
        /// </summary>
        private void SetProjectAccounting(
            POPOrderReturnLine popLine,
            Transaction transaction)
        {
            if (! transaction.HasField("Project") ||
                (! transaction.IsFieldSet("Project")))
            {
                return;
            }

            var project = transaction.GetFieldValues("Project") as string;
            var costItem = transaction.GetFieldValues("CostItem") as string;

            POPOrderLineCoordinator coordinator =
                POPOrderLineCoordinatorFactory.Factory.CreateNew(
                    new ArrayList { popLine });

            GetProject(project, coordinator);

            var popStandardItemLine = popLine as POPStandardItemLine;
            if (popStandardItemLine != null &&
                popStandardItemLine.DeliveryDirectFromSupplier)
            {
                // For direct-delivery standard lines, the delivery address is applied again after
                // the project is set on the coordinator.
                SetStandardItemDeliveryAddress(popStandardItemLine, transaction);
            }

            var projectCostItems = PCProjectCostItemsFactory.Factory.CreateNew();
            projectCostItems.Query.Filters.Add(new Filter("Code", costItem));
            projectCostItems.Find();
            foreach (PCProjectCostItem costItemTmp in projectCostItems)
            {
                PCProject pcProject = costItemTmp.GetProject();
                if (pcProject != null && pcProject.Code == coordinator.Project.Code)
                {
                    coordinator.ProjectCostItem = costItemTmp;
                    return;
                }
            }

            //no match
            throw new Sage200ImportException(
                string.Format(
                    Sage200Rsrc.POP_PO_ORD_INVALID_PROJECT_COST_ITEM,
                    costItem, project));
        }

        /// <summary>
        /// Any failure to fetch the project by code is rethrown as POP_PO_ORD_INVALID_PROJECT
        /// naming that code.
        /// </summary>
        private static void GetProject(
            string projectCode,
            POPOrderLineCoordinator coordinator)
        {
            try
            {
                coordinator.Project = PCProjectFactory.Factory.Fetch(projectCode);
            }
            catch (Exception)
            {
                throw new Sage200ImportException(
                    string.Format(Sage200Rsrc.POP_PO_ORD_INVALID_PROJECT, projectCode));
            }
        }

        /// <summary>
        /// Copies each address field from the row onto the order's existing delivery address. The
        /// country code is looked up through the wrapper rather than copied as text. Nothing
        /// changes when the order has no delivery address object.
        /// </summary>
        private void AmendOrderDeliveryAddress(
            POPOrderReturn purchaseOrder,
            Transaction transaction)
        {
            if (purchaseOrder.POPDocDelAddress != null)
            {
                POPDocDelAddress purchaseOrderDelAddress = purchaseOrder.POPDocDelAddress;

                _sageWrap.SetField(
                    purchaseOrderDelAddress,
                    "PostalName",
                    transaction);

                _sageWrap.SetField(
                    purchaseOrderDelAddress,
                    "AddressLine1",
                    transaction);

                _sageWrap.SetField(
                    purchaseOrderDelAddress,
                    "AddressLine2",
                    transaction);

                _sageWrap.SetField(
                    purchaseOrderDelAddress,
                    "AddressLine3",
                    transaction);

                _sageWrap.SetField(
                    purchaseOrderDelAddress,
                    "AddressLine4",
                    transaction);

                _sageWrap.SetField(
                    purchaseOrderDelAddress,
                    "City",
                    transaction);

                _sageWrap.SetField(
                    purchaseOrderDelAddress,
                    "County",
                    transaction);

                _sageWrap.SetField(
                    purchaseOrderDelAddress,
                    "PostCode",
                    transaction);

                _sageWrap.SetField(
                    purchaseOrderDelAddress,
                    "Country", 
                    transaction);

                _sageWrap.SetField(
                    purchaseOrderDelAddress,
                    "Contact",
                    transaction);

                _sageWrap.SetField(
                    purchaseOrderDelAddress,
                    "TelephoneNo",
                    transaction);

                _sageWrap.SetField(
                    purchaseOrderDelAddress,
                    "FaxNo",
                    transaction);

                _sageWrap.SetField(
                    purchaseOrderDelAddress,
                    "EmailAddress",
                    transaction);

                _sageWrap.SetField(
                    purchaseOrderDelAddress,
                    "CountryCode",
                    _sageWrap.GetCountryByCode(
                        transaction.GetValueNullReturn("CountryCode") as string));
            }
        }

        /// <summary>
        /// Marks the line for direct delivery, then sets DeliveryAddressType from the row. For
        /// Other, the address comes from the row's fields and Source is 0. For Customer or
        /// Supplier, the account is found by reference, its primary key becomes Source, and its
        /// main address is copied. Any other type leaves the address as it was.
        /// </summary>
        private void SetStandardItemDeliveryAddress(
            POPStandardItemLine popStandardItemLine,
            Transaction transaction)
        {
            popStandardItemLine.DeliveryDirectFromSupplier = true;
            POPOrdReturnLineDelAddress orderLineDelAddress = popStandardItemLine.DirectDeliveryAddress;

            _sageWrap.SetField(
                orderLineDelAddress,
                "DeliveryAddressType",
                transaction);

            switch (orderLineDelAddress.DeliveryAddressType)
            {
                case POPDeliveryAddressTypeEnum.ptOther:
                {
                    orderLineDelAddress.Source = 0;
                    _sageWrap.SetField(
                        orderLineDelAddress,
                        "PostalName",
                        transaction);

                    _sageWrap.SetField(
                        orderLineDelAddress,
                        "AddressLine1",
                        transaction);

                    _sageWrap.SetField(
                        orderLineDelAddress,
                        "AddressLine2",
                        transaction);

                    _sageWrap.SetField(
                        orderLineDelAddress,
                        "AddressLine3",
                        transaction);

                    _sageWrap.SetField(
                        orderLineDelAddress,
                        "AddressLine4",
                        transaction);

                    _sageWrap.SetField(
                        orderLineDelAddress,
                        "City",
                        transaction);

                    _sageWrap.SetField(
                        orderLineDelAddress,
                        "County",
                        transaction);

                    _sageWrap.SetField(
                        orderLineDelAddress,
                        "PostCode",
                        transaction);

                    _sageWrap.SetField(
                        orderLineDelAddress,
                        "Country",
                        transaction);

                    _sageWrap.SetField(
                        orderLineDelAddress,
                        "Contact",
                        transaction);
                    break;
                }

                case POPDeliveryAddressTypeEnum.ptCustomer:
                {
                        var customer = (Sage.Accounting.SalesLedger.Customer)
                                _sageWrap.GetCustomerByRef(
                                    transaction.GetFieldValues(FIELD_DEL_ADDRESS_SUP_CUS_REF)
                                        .ToString());

                        orderLineDelAddress.Source = customer.PrimaryKey.GetLong();
                        orderLineDelAddress.PostalName = customer.Name;
                        orderLineDelAddress.AddressLine1 = customer.MainAddress.AddressLine1;
                        orderLineDelAddress.AddressLine2 = customer.MainAddress.AddressLine2;
                        orderLineDelAddress.AddressLine3 = customer.MainAddress.AddressLine3;
                        orderLineDelAddress.AddressLine4 = customer.MainAddress.AddressLine4;
                        orderLineDelAddress.City = customer.MainAddress.City;
                        orderLineDelAddress.County = customer.MainAddress.County;
                        orderLineDelAddress.PostCode = customer.MainAddress.PostCode;
                        orderLineDelAddress.Country = customer.MainAddress.Country;
                        orderLineDelAddress.Contact = customer.MainAddress.ContactName;
                    break;
                }

                case POPDeliveryAddressTypeEnum.ptSupplier:
                    {
                        Supplier supplier = _sageWrap.GetSupplierByRef(
                                    transaction.GetFieldValues(FIELD_DEL_ADDRESS_SUP_CUS_REF)
                                        .ToString());

                        orderLineDelAddress.Source = supplier.PrimaryKey.GetLong();
                        orderLineDelAddress.PostalName = supplier.Name;
                        orderLineDelAddress.AddressLine1 = supplier.MainAddress.AddressLine1;
                        orderLineDelAddress.AddressLine2 = supplier.MainAddress.AddressLine2;
                        orderLineDelAddress.AddressLine3 = supplier.MainAddress.AddressLine3;
                        orderLineDelAddress.AddressLine4 = supplier.MainAddress.AddressLine4;
                        orderLineDelAddress.City = supplier.MainAddress.City;
                        orderLineDelAddress.County = supplier.MainAddress.County;
                        orderLineDelAddress.PostCode = supplier.MainAddress.PostCode;
                        orderLineDelAddress.Country = supplier.MainAddress.Country;
                        orderLineDelAddress.Contact = supplier.MainAddress.ContactName;
                        break;
                    }
            }
        }

        /// <summary>
        /// Example: with header date H and no date on the line, the line gets H. When the line sets
        /// its own date, that date is used. When neither is present, the line is left unchanged.
        /// </summary>
        private void SetDeliveryDateToLine(
            POPTradeLine itemLine,
            Transaction transaction,
            DateTime headerDeliveryDate)
        {
            //priority to line date and add detail then header date as default
            if (_tranHasDetailDeliveryDate &&
                transaction.IsFieldSet(FIELD_LINE_REQUESTED_DATE))
            {
                _sageWrap.SetField(
                    itemLine,
                    FIELD_LINE_REQUESTED_DATE,
                    transaction);
            }
            else
            {
                if (_tranHasDelDate &&
                    headerDeliveryDate != DateTime.MinValue)
                {
                    _sageWrap.SetField(
                        itemLine,
                        FIELD_LINE_REQUESTED_DATE,
                        headerDeliveryDate);
                }
            }
        }

        private void AddDeliveryDateSchedule(
            POPOrderReturnLine detailLine,
            Transaction transaction)
        {
            detailLine.ValidateRequestedDeliveryDates();
            RequestedDeliveryDate deliveryDate = detailLine.RequestedDeliveryDates.AddNew();

            _sageWrap.SetField(deliveryDate, "DeliveryDate", transaction);
            deliveryDate.Quantity = Math.Round(Convert.ToDecimal(transaction.GetFieldValues("Quantity")), 5);

            detailLine.RequestedDeliveryDates.Add(deliveryDate);
        }

        /// <summary>
        /// Records which optional detail fields exist, judged from one row; every detail row is
        /// expected to share that layout.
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
        /// Reads ledger and stock settings once per import. Multi-location mode comes from the
        /// first stock settings record. It also records which optional header fields exist and
        /// creates the warehouse lookup used by CreateEntry.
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
        /// Key function handed to the synchroniser; it expects a PersistentPOPOrderReturnLine and
        /// returns its id as text.
        /// </summary>
        private string RetrieveLineId(object lineItem)
        {
            return ((PersistentPOPOrderReturnLine) lineItem).POPOrderReturnLine.ToString();
        }

        /// <summary>
        /// Shared by CreateDetailEntry and the synchroniser. When cancelled lines are recorded,
        /// warning Ex20284 is tolerated. Standard and free-text lines are removed with that
        /// setting, while charge and comment lines use plain RemoveLine. Any other object is cast
        /// to a comment line.
        /// </summary>
        private void DeleteLine(object lineItem)
        {
            if (_recordCancelledLines)
            {
                Application.AllowableWarnings.Add(
                    lineItem,
                    typeof(Sage.Accounting.Exceptions.Ex20284Exception));
            }

            if (lineItem is POPStandardItemLine)
            {
                ((POPStandardItemLine)lineItem).RemoveLine(_recordCancelledLines, true);
            }
            else if (lineItem is POPFreeTextLine)
            {
                ((POPFreeTextLine)lineItem).RemoveLine(_recordCancelledLines, true);
            }
            else if (lineItem is POPAdditionalChargeLine)
            {
                ((POPAdditionalChargeLine)lineItem).RemoveLine();
            }
            else
            {
                ((POPCommentLine)lineItem).RemoveLine();
            }
        }

        /// <summary>
        /// True only when the field is set, its text parses as a boolean, and that boolean is true.
        /// For example "True" or "true" give true, while "1" or "yes" give false.
        /// </summary>
        private bool IsBooleanFieldSetTrue(Transaction dtlTransaction, string fieldId)
        {
            bool deleteLine = false;
            return (dtlTransaction.IsFieldSet(fieldId) &&
                   Boolean.TryParse(dtlTransaction.GetFieldValues(fieldId).ToString(),
                        out deleteLine) &&
                   deleteLine);
        }

        //IDisposable pattern implementation
        private void DisposeObj(IDisposable obj)
        {
            // Null-safe, so members that were never created, and the lock nulled after release,
            // are skipped.
            obj?.Dispose();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this); //Should not be called when finalised
        }

        /// <summary>
        /// With disposing false nothing is released. The wrapper is disposed here together with the
        /// collections this class created.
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


        #region ISage200Import Members

        /// <summary>
        /// This import never produces a print job.
        /// </summary>
        public bool IsPrintJob => false;

        #endregion
    }
}
