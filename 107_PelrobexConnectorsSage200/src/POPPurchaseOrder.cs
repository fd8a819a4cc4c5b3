/*
 * Imports purchase orders and purchase returns from a hierarchical transaction feed into Sage 200,
 * inserting, updating, cancelling or synchronising them according to the operation flags given to
 * Initialise. CreateTransactions checks that the first header has the expected id, caches ledger
 * settings and which optional header fields the feed carries, then passes each header to
 * CreateEntry. CreateEntry finds or builds the document, sets its header fields, walks the child
 * line rows through CreateDetailEntry, and then confirms the document and either posts or updates
 * it. CreateDetailEntry dispatches on line type to one builder per type. Field-presence flags and
 * settings are cached once per run in instance fields that every method shares, and Initialise
 * must run before CreateTransactions.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Pelrobex.Data.Transform;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Sage.Accounting;
using Sage.Accounting.Common;
using Sage.Accounting.Exceptions;
using Sage.Accounting.OrderProcessing;
using Sage.Accounting.POP;
using Sage.Accounting.PurchaseLedger;
using Sage.Accounting.SalesLedger;
using Sage.Accounting.Stock;
using Sage.Accounting.Stock.Views;
using Sage.Accounting.TradeLedger;
using Sage.Common.DataAccess;
using Sage.ObjectStore;

namespace Pelrobex.Connectors.Sage200
{   
    /// <summary>
    /// This class imports purchase order transactions from the transform.
    /// </summary>
    internal class POPPurchaseOrder : ISage200Import, IDisposable
    {
        #region Constants

        /// <summary>
        /// The sage200 import classes are matched on the parent element of the transactions that
        /// will span the class. This constant must reflect that value.
        /// </summary>
        private const string SAGE200_POP_ORD_HDR = "POPOrder";

        /// <summary>
        /// This constant is the name of the detail transaction spanned by this class. This name
        /// must also match the name of the transaction element relating to the object model.
        /// </summary>
        private const string SAGE200_POP_ORD_DTL = "POPOrderLine";

        /// <summary>
        /// This transaction specifies delivery dates at a detail level
        /// </summary>
        private const string SAGE200_POP_ORD_DTL_DEL_DATE = "POPOrderLineDeliveryDates";

        /// <summary>
        /// Set this to true to override credit limits
        /// </summary>
        private const string FIELD_OVERRIDE_CRD_LIM = "OverrideCreditLimit";

        /// <summary>
        /// Document type field will spot the document as an order or a return
        /// </summary>
        private const string FIELD_DOCUMENT_TYPE = "DocumentType";

        /// <summary>
        /// The type of line to create
        /// </summary>
        private const string FIELD_LINE_TYPE = "LineType";

        /// <summary>
        /// In this case we might get one passed delivery date for the entire order
        /// </summary>
        private const string FIELD_LINE_REQUESTED_DATE = "RequestedDeliveryDate";

        /// <summary>
        /// For direct deliveries we need the supplier or customer reference used for lookup
        /// </summary>
        private const string FIELD_DEL_ADDRESS_SUP_CUS_REF = "DeliveryAddressSupplierCustomerRef";

        /// <summary>
        /// When line deletes are enabled.
        /// </summary>
        private const string FIELD_DELETE = "DeleteRecord";

        /// <summary>
        /// Default PO / Return Type
        /// </summary>
        private const POPDocumentTypeEnum DOC_TYPE_DEFAULT = POPDocumentTypeEnum.poptPurchaseOrder;
        
        /// <summary>
        /// Default Line Type
        /// </summary>
        private const int LINE_TYPE_DEFAULT = 0;  

        #endregion  

        #region Private Members

        /// <summary>
        /// Created on the first additional charge line and then reused by every later charge line
        /// as the lookup set for StoredCharge codes; it is released in Dispose(true).
        /// </summary>
        private POPAdditionalCharges    _additionalCharges;
        /// <summary>
        /// Read from the POP ledger settings in CacheTransactionFields. When true, analysis fields
        /// are copied from the feed onto headers and lines.
        /// </summary>
        private bool                    _amendAnalysisCodes;
        private bool                    _amendNominalCodes;
        private Application             _application;
        /// <summary>
        /// Decides in SelectSupplier whether a new document takes its DocumentNo from the feed or
        /// from a temporary number.
        /// </summary>
        private bool                    _autoGenOrdNos;
        /// <summary>
        /// Becomes true after the first detail row, so the detail field flags taken from that row
        /// apply to every line of every order in the run.
        /// </summary>
        private bool                    _cachedDetailFields;
        private eTransformErrorAction   _errAction;
        private bool                    _generateOrderNumber;
        /// <summary>
        /// These four operation flags are derived from _updateOperation in Initialise.
        /// Synchronising sets all four.
        /// </summary>
        private bool                    _isDeleting;
        private bool                    _isInserting;
        private bool                    _isSynching;
        private bool                    _isUpdating;
        /// <summary>
        /// Shared cursor over header and child rows. CreateEntry moves it into the child rows, and
        /// its finally block moves it back to the header level so the outer Read loop can continue.
        /// </summary>
        private TransactionIterator     _iterator;
        private bool                    _multiLocation;
        private POPLedger               _popLedger;
        private bool                    _recordCancelledLines;
        private Sage200APIWrapper       _sageWrap;
        /// <summary>
        /// Exists only when synchronising. It is built with RetrieveLineId and DeleteLine as
        /// callbacks and is re-initialised with each order's current lines.
        /// </summary>
        private TransactionSynchroniser _synchronisor;
        /// <summary>
        /// The header-level presence flags are set from the first header in CacheTransactionFields.
        /// The detail-level flags are set from the first line in CacheDetailFields.
        /// </summary>
        private bool                    _tranHasDocTypeFld;
        private bool                    _tranHasDelDate;
        private bool                    _tranHasDeleteDocumentFld;
        private bool                    _tranHasDeleteLineFld;
        private bool                    _tranHasDetailDeliveryDate;
        private bool                    _tranHasDirectDelivery;
        private bool                    _tranHasDocumentNoFld;
        private bool                    _tranHasLineIdFld;
        private bool                    _tranHasOverrideCreditLimit;
        private bool                    _tranHasSupplierPartRefFld;
        private bool                    _tranHasLineType;
        private bool                    _tranHasDetailTaxCode;
        private string                  _transformId;
        private eERPUpdateOperation     _updateOperation;
        /// <summary>
        /// Lookup set used to resolve the header Warehouse field by Name when multiple locations
        /// are enabled.
        /// </summary>
        private Warehouses              _warehouses;

        #endregion

        #region ISage200Import Implementations

        /// <summary>
        /// Stores the run parameters and turns the operation bit flags into booleans.
        /// CreateTransactions dereferences _iterator and _sageWrap, so this method must be called
        /// first.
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
            _updateOperation = updateOperation;
            _sageWrap = wrapper;
            _application = wrapper.Application;

            // This is primarily to make the details of operations clearer in the following
            // code than working with flags and bitwise comparisons.
            if ((_updateOperation & eERPUpdateOperation.eSynchroniseImplicit) == eERPUpdateOperation.eSynchroniseImplicit)
            {
                // Implicit synchronisation turns on every operation and wires the synchroniser to
                // this class's line id and delete callbacks.
                _synchronisor = new TransactionSynchroniser(RetrieveLineId, DeleteLine);
                _isSynching = _isUpdating = _isInserting = _isDeleting = true;
            }
            else
            {
                // Each flag is tested on its own, so combinations work. For example,
                // eUpdate|eDelete enables updating and deleting but leaves inserting off, which
                // means unknown document numbers are skipped.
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
        }

        /// <summary>
        /// This importer never produces print jobs.
        /// </summary>
        bool ISage200Import.IsPrintJob
        {
            get { return false; }
        }

        /// <summary>
        /// Validates the feed shape once, then processes every header row in turn.
        /// </summary>
        void ISage200Import.CreateTransactions()
        {            
            string tranId   = string.Empty;
            
            // Perform instance checks for the correct transform type. 
            if (!_iterator.EOF)
            {
                // Looks at the first transaction only to cache field presence and check its id.
                // The Read loop below then does the actual processing.
                _iterator.MoveFirst();
                Transaction tran = _iterator.Item();
                tranId = tran.TransactionId;            
                // Caching runs before the id check, so ledger settings are read even when the feed
                // then turns out to be the wrong type.
                CacheTransactionFields( tran );

                // For example, a feed whose first row is a POPOrderLine fails here with
                // INVALID_ENTRY_TRAN_ID, and no orders are processed.
                if (tranId != SAGE200_POP_ORD_HDR)
                {
                    // Must match the correct transform type for the class instance.
                    throw new Exception(string.Format(Sage200Rsrc.INVALID_ENTRY_TRAN_ID, tranId, SAGE200_POP_ORD_HDR));
                }
            }

            // Passed by reference so the memory manager can both read and change the running count
            // of processed headers.
            int tranCount = 0;

            while (_iterator.Read())
            {
                Transaction tran = _iterator.Item();
                // The header is audited as processed before any Sage work is done, so headers that
                // fail later are still recorded here.
                _sageWrap.AuditController.OnProcess(_transformId, tran);
                CreateEntry(tran);
                tranCount++;                

                MemoryManager.UpdateReleaseMemory(ref tranCount);
            }
        }

        /// <summary>
        /// Documents are posted inside CreateEntry, so a separate post step is not supported.
        /// </summary>
        void ISage200Import.Post()
        {
            throw new NotSupportedException();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Create a purchase order entry in the Sage200 application.
        /// </summary>
        /// <param name="transaction">Parent Sage200 POP transaction</param>
        private void CreateEntry(Transaction transaction)
        {       
            // Becomes true only when an existing document is found by DocumentNo. It controls
            // whether an error cancels the document, which audit event is raised, and whether
            // print sequences are renumbered.
            bool            isUpdating          = false;
            POPOrderReturn  purchaseOrder       = null;
            // MinValue marks that no header delivery date was given. SetDeliveryDateToLine
            // compares against it before applying a header date to lines.
            DateTime        deliveryDate        = DateTime.MinValue;
            ActiveLock      orderLock           = null;
            // The document type is resolved outside the try block, so an invalid DocumentType
            // throws Sage200ImportException without going through the error-action handling or the
            // finally cleanup.
            POPDocumentTypeEnum poDocType       = GetPurchaseOrderType(transaction);

            try
            {    
                // An existing document is looked up only when updating or deleting is enabled and
                // the feed carries a DocumentNo that is set on this header.
                if ((_isUpdating || _isDeleting) && _tranHasDocumentNoFld && transaction.IsFieldSet("DocumentNo"))
                {       
                    string poDocumentNo = transaction.GetValue<string>("DocumentNo");
                    POPOrders order = new POPOrders();
                    order.Query.Filters.Add( new Filter( "DocumentNo", poDocumentNo ) );
                    // When more than one document matches, the first one returned is used.
                    order.Find();

                    // With no match, purchaseOrder stays null. The header is then treated as an
                    // insert if inserting is enabled, or skipped if it is not.
                    if( order.Count > 0 )
                    {
                        purchaseOrder   = order[0];
                        isUpdating      = true;
                    }

                    // If deletes are enabled and this is a delete operation then process the
                    // transaction and return

                    if( _isDeleting && _tranHasDeleteDocumentFld && IsBooleanFieldSetTrue(transaction, FIELD_DELETE) )
                    {  
                        // Allow the cancelling of confirms orders and returns. If it is draft then
                        // this situation is not necessary
                        if( purchaseOrder != null )
                        {
                            // The warning type is allowed for this document before cancelling it.
                            Application.AllowableWarnings.Add( purchaseOrder, typeof( Ex20225Exception ) );

                            using( PersistentObjectTransaction objTransaction = new PersistentObjectTransaction() )
                            {
                                // The cancel runs inside an object transaction and becomes
                                // persistent only on Commit. If Cancel throws, the using block
                                // disposes the transaction without committing it.
                                purchaseOrder.Cancel( true );
                                objTransaction.Commit();
                            }

                            // The delete is audited only when a document existed. A delete request
                            // for an unknown number returns without any audit entry.
                            _sageWrap.AuditController.OnDelete(_transformId, transaction);
                        }

                        // Returning here still runs the finally block, which clears allowed
                        // warnings, disposes the document and restores the iterator.
                        return;
                    }
                }
                
                // In this case we do not want to update or insert so return
                if( !_isInserting && purchaseOrder == null )
                {
                    // For example, an update-only run that meets an unknown DocumentNo skips the
                    // whole header, and its child line rows are never visited.
                    return;
                }

                if( purchaseOrder == null )
                {
                    // Only the order and return types are handled here. The type comes from
                    // GetPurchaseOrderType, which defaults to a purchase order.
                    switch(poDocType)
                    {
                        case POPDocumentTypeEnum.poptPurchaseOrder:
                            purchaseOrder = new POPOrder();
                            break;
                        case POPDocumentTypeEnum.poptPurchaseReturn:
                            purchaseOrder = new POPReturn();
                            break;                    
                    }
                }

                // Routes the document's validation events to the wrapper's handler.
                purchaseOrder.Validated += _sageWrap.SageObjectSet_Validated;                
                // Sets the supplier, and on inserts the document number, before the first Update.
                // An unknown supplier throws here and goes to the catch block.
                SelectSupplier(purchaseOrder, transaction, isUpdating  );  
                // The header is saved before the lock is taken. The lock is held until after the
                // final Post or Update.
                purchaseOrder.Update();                                
                orderLock = Sage.Accounting.Application.Lock( purchaseOrder );                
                
                // The header date is written to the document and then read back from it, so that
                // lines receive the value the document actually holds.
                if (_tranHasDelDate && transaction.IsFieldSet(FIELD_LINE_REQUESTED_DATE ) )
                {
                    _sageWrap.SetField(purchaseOrder, FIELD_LINE_REQUESTED_DATE, transaction);
                    deliveryDate = purchaseOrder.RequestedDeliveryDate;
                }
                
                // Ex21190Exception stays allowed while lines are added and is removed again just
                // before Confirm. Ex20503Exception is taken out of this document's allowed set.
                Application.AllowableWarnings.Add( purchaseOrder, typeof( Ex21190Exception ) );
                Application.AllowableWarnings.Delete( purchaseOrder, typeof( Ex20503Exception));

                // The credit limit warning is allowed only when the field exists, is set and is
                // true. A false or missing value leaves that warning active.
                if (_tranHasOverrideCreditLimit && transaction.IsFieldSet(FIELD_OVERRIDE_CRD_LIM))
                {
                    if (transaction.GetValue<bool>(FIELD_OVERRIDE_CRD_LIM) == true)
                    {
                        Application.AllowableWarnings.Add(purchaseOrder, typeof(Ex20355Exception));
                    }
                }

                // Stays empty with a single location. With multiple locations, the header
                // Warehouse is resolved by Name, and the resulting name is passed to each line as
                // its fallback warehouse.
                string defaultWarehouse = string.Empty;
                if (_multiLocation)
                {
                    _sageWrap.SetFieldForeignKeyObject(transaction, "Warehouse", purchaseOrder, _warehouses, "Name", false);
                    defaultWarehouse = purchaseOrder.Warehouse.Name;
                }
                
                // The synchroniser must capture the document's existing lines before any detail
                // row is applied.
                if( _isSynching )
                { 
                    _synchronisor.Initialise( purchaseOrder.Lines );
                }

                // If there are any detail entries then attempt to add them. Which logic is applied
                // is dependent upon if the detail entry already exists in the DB
                if( _iterator.HasChild( SAGE200_POP_ORD_DTL ) && _iterator.MoveChild( SAGE200_POP_ORD_DTL ) )
                {
                    // Each child row becomes a line. Errors on a line are handled inside
                    // CreateDetailEntry according to the error action.
                    while( _iterator.Read() )
                    {                                        
                        CreateDetailEntry( purchaseOrder, _iterator.Item(), defaultWarehouse, deliveryDate, isUpdating );
                    }

                    // Returns to the header row so the outer Read continues with the next header.
                    _iterator.MoveParent();
                }
                
                if( isUpdating )
                {
                    // Print sequences are renumbered only for existing documents, whose lines may
                    // have been added or removed.
                    ReOrderPrintSequence( purchaseOrder );
                }
                
                // Discount percentages are rounded to 2 decimal places and the exchange rate to 6.
                _sageWrap.SetFieldDecimal(purchaseOrder, "SettlementDiscPercent", transaction, 2);
                _sageWrap.SetField(purchaseOrder, "SettlementDiscountDays", transaction);
                _sageWrap.SetField(purchaseOrder, "DiscountOrSurchargeType", transaction);
                _sageWrap.SetFieldDecimal(purchaseOrder, "DocumentDiscountPercent", transaction, 2);
                _sageWrap.SetField( purchaseOrder, "DocumentCreatedBy", transaction );
                _sageWrap.SetField( purchaseOrder, "DocumentOriginatorName", transaction );

                if( _amendAnalysisCodes )
                {
                    // Header analysis codes are copied only when the POP ledger allows them to be
                    // amended.
                    _sageWrap.SetAnalysisFields(transaction, typeof (POPOrderReturn), purchaseOrder);
                }

                //set important decimal fields and dep fields               
                _sageWrap.SetFieldDecimal(purchaseOrder, "ExchangeRate", transaction, 6);

                // We cannot confirm orders for which no delivery date has been specified.
                // To offset this remove the warning from the transaction object set's 'allowable'
                // warnings.
                Application.AllowableWarnings.Delete( purchaseOrder, typeof( Ex21190Exception ) );                    
            
                // Now confirm the order
                purchaseOrder.Confirm();
          
                // This branch depends on the run's insert flag, not on whether the document is
                // new. When inserting is enabled, as in synchronisation, existing documents are
                // also posted rather than updated.
                if( _isInserting )
                {
                    purchaseOrder.Post();
                }
                else
                {  
                    purchaseOrder.Update();
                }
                
                // The lock is released and nulled so that DisposeObj in finally does not dispose
                // it a second time.
                orderLock.Dispose();
                orderLock = null;

                if( isUpdating )
                {                    
                    // The audit event matches the kind of document: OnUpdate for one found by
                    // DocumentNo, OnInsert for a newly built one.
                    _sageWrap.AuditController.OnUpdate(_transformId, transaction);
                }
                else
                {                    
                    _sageWrap.AuditController.OnInsert(_transformId, transaction);
                }

                if( _tranHasDocumentNoFld )
                {
                    // Writes the document's number back into the feed, including numbers that were
                    // generated automatically, so that later steps see it.
                    transaction.SetFieldValue("DocumentNo", purchaseOrder.DocumentNo, true);
                }
            }
            catch( Ex20579Exception )
            {
                // This is a validation qualifying exception and is not an error.
            }
            catch (Exception exc)
            {
                // By this point the error has reached the document level, from a header field, a
                // failed line under reject or abort, or the final post.
                switch(_errAction)
                {
                    case eTransformErrorAction.eTransformErrorActionRejectRecord:
                        // Reject logs the error, cancels only a document created in this call
                        // (existing ones are kept), and rethrows after finally runs.
                        _sageWrap.LogError(transaction, exc, Sage200Rsrc.POP_PO_ORDER_ERR);

                        if( !isUpdating && purchaseOrder != null )
                        {
                            purchaseOrder.Cancel( true );
                        }

                        throw;
                    case eTransformErrorAction.eTransformErrorActionContinue:
                                       
                        // Continue logs the error and tries to post whatever part of the document
                        // was built. It then writes back the number and audits the document as an
                        // insert, even when it was an existing one.
                        if( purchaseOrder != null )
                        {
                            _sageWrap.LogError( transaction, exc, Sage200Rsrc.POP_PO_ORDER_ERR_ATTEMPT_SAVE );
                            // If this Post throws, the new exception leaves the catch block, and
                            // the finally block still runs.
                            purchaseOrder.Post();
                            
                            if( _tranHasDocumentNoFld )
                            {
                                transaction.SetFieldValue("DocumentNo", purchaseOrder.DocumentNo, true);
                            }

                            _sageWrap.AuditController.OnInsert(_transformId, transaction);
                        }
                        break;
                    // Abort logs the error and cancels a newly created document, but does not
                    // rethrow, so the loop in CreateTransactions moves on to the next header.
                    case eTransformErrorAction.eTransformErrorActionAbort:
                        _sageWrap.LogError(transaction, exc, Sage200Rsrc.POP_PO_ORDER_ERR);

                        if( !isUpdating && purchaseOrder != null )
                        {
                            purchaseOrder.Cancel( true );
                        }

                        break;
                    // Any other error action leaves the failure unlogged and carries on.
                    default:
                        break;
                }
            }
            finally
            {
                // Removes every allowed warning registered for this document during the call,
                // whichever path was taken.
                if( purchaseOrder != null )
                {
                    Application.AllowableWarnings.DeleteAll( purchaseOrder );
                }

                // The lock is disposed before the document it locks.
                DisposeObj( orderLock );
                DisposeObj( purchaseOrder );

                // Move the iterator position back to the row used for iterating through the details
                if( _iterator.Item().TransactionId != SAGE200_POP_ORD_HDR )
                {
                    // If an exception was thrown while the cursor was on a line row, this moves it
                    // up one level so the outer Read resumes at header level.
                    _iterator.MoveParent();
                }
            }
        }
        
        /// <summary>
        /// Cancels a purchase order.
        /// </summary>
        /// <param name="purchaseOrder">purchase order to cancel.</param>
        /// <exception cref="Exception">On failure.</exception>
        private static void CancelOrder( POPOrderReturn purchaseOrder )
        {
            // The count is taken once before the loop. Each pass cancels whatever line is at index
            // 0, and the document itself is cancelled afterwards.
            int count = purchaseOrder.Lines.Count;
            for (int n = 0; n < count; n++)
            {
                purchaseOrder.Lines[0].CancelLine(false, false);
            }
            purchaseOrder.Cancel( false );
        }

        /// <summary>
        /// Gets the purchase order type according to the transaction.
        /// </summary>
        /// <param name="transaction">transaction instance for import to Sage200.</param>
        /// <returns>Returns the POPDocumentTypeEnum derived from the transaction.</returns>
        private POPDocumentTypeEnum GetPurchaseOrderType(Transaction transaction)
        {
            // Falls back to DOC_TYPE_DEFAULT when the feed has no DocumentType field or leaves it
            // unset.
            try
            {
                POPDocumentTypeEnum docType = DOC_TYPE_DEFAULT;
                
                if( _tranHasDocTypeFld && transaction.IsFieldSet( FIELD_DOCUMENT_TYPE ) )
                {
                    // The raw value is converted through its string form. For example, a value
                    // naming or numbering poptPurchaseReturn yields a return.
                    docType = Converter.ConvertTo<POPDocumentTypeEnum>(transaction.GetValue(FIELD_DOCUMENT_TYPE).ToString());
                }

                return docType;
            }
            catch (Exception)
            {
                // Any conversion failure is reported as a Sage200ImportException that names the
                // field and quotes its raw value.
                throw new Sage200ImportException(
                        string.Format(Sage200Rsrc.GENERIC_FIELD_REFERENCE_ERROR, FIELD_DOCUMENT_TYPE,
                            transaction.GetValue(FIELD_DOCUMENT_TYPE)));
            }
        }
        
        /// <summary>
        /// Sets the supplier and document references of the purchase order.
        /// </summary>
        /// <param name="purchaseOrder">purchase order.</param>
        /// <param name="transaction">parent order POP transaction.</param>
        /// <param name="isUpdating">are we updating.</param>
        /// <exception cref="Sage200ImportException">thrown if supplier not found.</exception>
        private void SelectSupplier(
                POPOrderReturn purchaseOrder, 
                Transaction transaction,
                bool isUpdating)
        {            
            // Get the supplier reference from the transaction object
            string supplierRef = transaction.GetValueNullReturn("Supplier") as string;
            // A missing or unknown Supplier reference yields null and stops the header with
            // PL_INVALID_SUPPLIER.
            Supplier supplier = _sageWrap.GetSupplierByRef(supplierRef);
            if (supplier == null)
            {
                throw new Sage200ImportException(string.Format(Sage200Rsrc.PL_INVALID_SUPPLIER, supplierRef));
            }

            // The supplier is set on both inserts and updates, so an update can move a document to
            // a different supplier.
            _sageWrap.SetField(purchaseOrder, "Supplier", supplier);

            // The document number is set only for new documents. Existing ones keep the number
            // they were found by.
            if( !isUpdating )
            {                
                if( !_autoGenOrdNos )
                {
                     // If we are not auto generating order numbers then pass in the PO number.
                    _sageWrap.SetField(purchaseOrder, "DocumentNo", transaction);                    
                }
                else
                {
                    // Here we are not supplying an order number: we need to get a temp one from Sage...
                    _sageWrap.SetField(purchaseOrder, "DocumentNo", TemporaryDocumentNumberManager.GetNextTemporaryDocumentNumber());
                }
            }

            // The document date and supplier document number are applied on every import, not only
            // on inserts.
            _sageWrap.SetField(purchaseOrder, "DocumentDate", transaction);
            _sageWrap.SetField(purchaseOrder, "SupplierDocumentNo", transaction);
        }
        
        /// <summary>
        /// Creates a detail entry from a Sage200 POP transaction.
        /// </summary>
        /// <param name="purchaseOrder">parent purchase order.</param>
        /// <param name="dtlTransaction">detail transaction to process.</param>
        /// <param name="defaultWarehouse">default warehouse name to use if not specified in the transaction.</param>
        /// <param name="deliveryDate">header level delivery date used if specified and no detail level delivery date in the transaction.</param>
        /// <param name="isUpdating">are we updating this purchase order.</param>
        private void CreateDetailEntry( 
                POPOrderReturn purchaseOrder,
                Transaction dtlTransaction,                
                string defaultWarehouse,
                DateTime deliveryDate,
                bool isUpdating)
        {
            // Detail field presence is cached from the first line row of the run and is not
            // re-checked for later rows.
            if( !_cachedDetailFields )
            {
                CacheDetailFields(dtlTransaction);
            }

            // A null line means a new line is built. A non-null line is an existing line that is
            // updated or deleted.
            PersistentPOPOrderReturnLine line = null;
            string lineTypeField = string.Empty;
            // With no existing line and no LineType field, lineType stays 0, and the switch takes
            // the LineTypeEnum member whose value is 0, or the default branch if there is none.
            int lineType = 0;
            
            // Existing lines are matched by id only on updates. The filters are cleared first
            // because the Lines collection belongs to the order and may still carry an earlier
            // filter.
            if( isUpdating && _tranHasLineIdFld && dtlTransaction.IsFieldSet( "POPOrderReturnLine") )
            {    
                // As a detail transaction is being updated then try to retrieve the POP order line
                // and use that as a parameter in the update.
                string lineId = dtlTransaction.GetValue<string>("POPOrderReturnLine");
                POPOrderReturnLines lines = purchaseOrder.Lines;
                lines.Query.Filters.Clear();
                lines.Query.Filters.Add(new Filter("POPOrderReturnLine", lineId));
                lines.Find();

                // Only an exact single match is used. Otherwise the row is treated as a new line.
                if( lines.Count == 1 )
                {
                    line = lines.First;
                    // An existing line's own type takes priority over the feed, because the
                    // LineType check below runs only when no line was found.
                    lineType = (int)(long)line.LineType.OrderReturnLineType;
                }
            }
            
            if( line == null && _tranHasLineType && dtlTransaction.IsFieldSet( FIELD_LINE_TYPE ) )
            {                        
                // If a line type is used then it must be valid 
                lineTypeField = dtlTransaction.GetValueNullReturn(FIELD_LINE_TYPE) as string;
                
                // For example, "abc" fails to parse and a number outside LineTypeEnum is not
                // defined. Both throw before the try block, so the error goes to CreateEntry's
                // handler rather than the line-level one.
                if( string.IsNullOrEmpty( lineTypeField ) ||
                    !int.TryParse( lineTypeField, out lineType ) ||
                    !Enum.IsDefined( typeof( LineTypeEnum ), lineType ) )
                {
                    throw new Sage200ImportException( string.Format( 
                                                          Sage200Rsrc.ORDER_INVALID_LINETYPE, 
                                                          lineTypeField == null ? string.Empty : lineTypeField ) );
                }
            }
            
            // A delete needs an existing line. If the line id is not found, the delete flag is
            // ignored and the row is built as a new line.
            if( _tranHasDeleteLineFld & isUpdating && line != null &&
                IsBooleanFieldSetTrue( dtlTransaction, FIELD_DELETE ) )
            {   
                // The line is removed through the same routine the synchroniser uses, then audited
                // as a delete.
                DeleteLine(line );
                _sageWrap.AuditController.OnDelete(_transformId, dtlTransaction);
                return;
            }
                                    
            try
            {                
                // Each line type has its own builder. Every builder writes the line id back into
                // the row.
                switch( (LineTypeEnum)lineType )
                {
                    case LineTypeEnum.lstItem:
                        AddNonTraceableStandardItemLine(
                            purchaseOrder, dtlTransaction, defaultWarehouse, deliveryDate, line); 
                        break;
                    case LineTypeEnum.lstFreeText:
                        AddFreeTextLine(
                            purchaseOrder, dtlTransaction, deliveryDate, line); 
                        break;
                    case LineTypeEnum.lstCharge:
                        AddAdditionalChargeLine(
                            purchaseOrder, dtlTransaction, line);
                        break;
                    case LineTypeEnum.lstComment:
                        AddCommentLine(purchaseOrder, dtlTransaction, line); 
                        break;
                    // Any other line type builds nothing and is only audited.
                    default:
                        if (line != null)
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
            catch( Exception exc )
            {
                // Every line failure is logged. Reject and abort rethrow it to CreateEntry, while
                // continue skips this line and goes on to the next row.
                _sageWrap.LogError( dtlTransaction, exc, Sage200Rsrc.POP_PO_ORDER_LINE_ERR );

                switch( _errAction )
                {
                    case eTransformErrorAction.eTransformErrorActionRejectRecord:
                        throw;
                    case eTransformErrorAction.eTransformErrorActionAbort:
                        throw;
                    case eTransformErrorAction.eTransformErrorActionContinue:
                        break;
                    default:
                        break;
                }
            }
        }

        public void ReOrderPrintSequence(POPOrderReturn purchaseOrder)
        {
            POPOrderReturnLines lines = purchaseOrder.Lines;
            List<string> sortedPopOrderReturnLineNos= new List<string>();
            foreach (POPOrderReturnLine line in lines)
            {
                sortedPopOrderReturnLineNos.Add(line.POPOrderReturnLine.ToString());
            }
            sortedPopOrderReturnLineNos.Sort();
            foreach (POPOrderReturnLine line in lines)
            {
                // The position in the sorted list plus one becomes the sequence number, narrowed
                // to short.
                short printSequenceNumber = (short)(sortedPopOrderReturnLineNos.IndexOf(line.POPOrderReturnLine.ToString())+1);
                line.PrintSequenceNumber = printSequenceNumber;
            }
        }
        /// <summary>
        /// Add a Standard Item Line not Tracked.
        /// </summary>
        /// <param name="purchaseOrder">parent purchase order.</param>
        /// <param name="transaction"> Parent POP transaction.</param>
        /// <param name="defaultWarehouse">default warehouse if not specified in transaction.</param>
        /// <param name="deliveryDate">delivery date.</param>
        private void AddNonTraceableStandardItemLine(
                POPOrderReturn purchaseOrder, 
                Transaction transaction, 
                string defaultWarehouse,
                DateTime deliveryDate,
                PersistentPOPOrderReturnLine existingLine )
        {
            // On updates the line keeps its existing item code and the feed's Item field is
            // ignored.
            bool        isUpdating      = existingLine != null;
            string      stockCode       = isUpdating ? existingLine.ItemCode : transaction.GetValueNullReturn("Item") as string;  
            StockItem   stockItem       = _sageWrap.GetStockItemByCode( stockCode );
            bool        directDelivery  = false;        
            WarehouseStockItemView warehouseStockItem = null;

            // When the feed's direct delivery field is true, no warehouse check is done. A value
            // that does not parse is read as false.
            if (_tranHasDirectDelivery && transaction.IsFieldSet("DeliveryDirectFromSupplier"))
            {                
                bool.TryParse( transaction.GetValue("DeliveryDirectFromSupplier").ToString(), out directDelivery);
            }

            // Warehouse stock is checked only for lines not delivered directly by the supplier.
            if (!directDelivery)
            {
                // If no direct delivery is found in the import file then look it up from the
                // warehouse location. 
                WarehouseStockItemViews warehouseStockItems = new WarehouseStockItemViews();
                string warehouse = transaction.GetValueNullReturn("Warehouse") as string;
                
                // A blank line warehouse falls back to the header's warehouse name, which is empty
                // with a single location.
                if (string.IsNullOrEmpty(warehouse))
                {
                     // If no warehouse in the transaction then expect there to be a default
                     // location
                     warehouse = defaultWarehouse;
                }

                // Filters on both the item and the warehouse name. Only the first matching view is
                // used.
                warehouseStockItems.Query.Filters.Clear();                    
                warehouseStockItems.Query.Filters.Add(new Filter("Item", stockItem.Item));
                warehouseStockItems.Query.Filters.Add(new Filter("WarehouseName", warehouse));
                warehouseStockItems.Find();
                    
                foreach (WarehouseStockItemView wsi in warehouseStockItems)
                {
                    warehouseStockItem = wsi;
                    break;
                }

                // For example, an item not stocked in the named warehouse stops the line with
                // POP_PO_DTL_INVALID_DTL_LOCATION.
                if (warehouseStockItem == null)
                {
                    // Cannot find the warehouse for the stock item then throw an exception
                    throw new Sage200ImportException(string.Format( 
                                                        Sage200Rsrc.POP_PO_DTL_INVALID_DTL_LOCATION, 
                                                        stockCode, 
                                                        warehouse));
                }
            }

            POPStandardItemLine itemLine = null;
            if( isUpdating )
            {
                // The existing line's type selected this builder, so the cast matches a standard
                // item line.
                itemLine = (POPStandardItemLine)existingLine;
            }
            else
            {
                // Add a standard item
                itemLine = new POPStandardItemLine();
                itemLine.POPOrderReturn = purchaseOrder;                
                purchaseOrder.Lines.Add( itemLine );
            }

            itemLine.Validated += _sageWrap.SageObjectSet_Validated;

            try
            {
                // Ex20284Exception is allowed only while this line is built. The finally block
                // removes it.
                Application.AllowableWarnings.Add( itemLine, typeof( Ex20284Exception ) );                

                if( !isUpdating )
                {
                    // The stock item is set only on new lines, since an existing line already has
                    // one.
                    _sageWrap.SetField(itemLine, "Item", stockItem);
                }

                _sageWrap.SetField(itemLine, "ItemDescription", transaction);

                if (_tranHasSupplierPartRefFld && transaction.IsFieldSet("SupplierPartRef"))
                {
                    itemLine.SupplierPartRef = transaction.GetValue("SupplierPartRef").ToString();
                }
                
                // A direct delivery line takes a delivery address. Any other line takes the
                // warehouse item found above.
                if( directDelivery )
                {
                    SetStandardItemDeliveryAddress( itemLine, transaction );
                }
                else if (warehouseStockItem != null)
                {
                    _sageWrap.SetField(itemLine, "WarehouseItem", warehouseStockItem.WarehouseItem);
                }

                // The buying unit is applied only when the item's product group buys in multiple
                // units. The pricing unit below is applied whenever it is found.
                StockItemUnit unit = GetStockItemUnit( stockItem, transaction.GetValueNullReturn("BuyingUnit") as string );

                if (unit != null && stockItem.ProductGroup.BuyQuantsUseMultUnits)
                {
                    itemLine.BuyingUnit = unit;
                }

                // Quantities and prices are rounded to 5 decimal places, discount percentages to
                // 2.
                _sageWrap.SetFieldDecimal(itemLine, "LineQuantity", transaction, 5);           
                _sageWrap.SetField( itemLine, "PricingUnitDescription", transaction );
                
                unit = GetStockItemUnit( stockItem, transaction.GetValueNullReturn("PricingUnit") as string );
                
                if( unit != null )
                {
                    itemLine.PricingUnit = unit;
                }
                
                _sageWrap.SetFieldDecimal(itemLine, "UnitBuyingPrice", transaction, 5);
                _sageWrap.SetFieldDecimal(itemLine, "UnitDiscountPercent", transaction, 2);
                _sageWrap.SetFieldDecimal(itemLine, "UnitDiscountValue", transaction, 5);
                
                // Standard lines take a tax code only when the detail rows carry the TaxCode
                // field. Free text and charge lines always set it.
                if (_tranHasDetailTaxCode)
                {
                    _sageWrap.SetTaxCode( transaction, "TaxCode", itemLine, "TaxCode" );
                }
             
                SetDeliveryDateToLine(itemLine, transaction, deliveryDate);

                if (_amendAnalysisCodes)
                {
                    _sageWrap.SetAnalysisFields(transaction, typeof(POPOrderReturn), itemLine);
                }

                SetNominalAnlysis(itemLine, transaction);
                // Cancelled line recording follows the ledger setting read in
                // CacheTransactionFields.
                itemLine.Post(_recordCancelledLines);
                // The id is written back after Post so the row receives the line's id.
                SetLineIdToTransaction(itemLine, transaction);
            }
            finally
            {
                // Runs even when a setter throws, so no allowed warning stays attached to the
                // line.
                Application.AllowableWarnings.DeleteAll( itemLine );
            }
        }

        
        /// <summary>
        /// Sets the POP Order line id to a sage 200 import transaction.
        /// Used to flog back the id to the sales data switch.
        /// </summary>
        /// <param name="itemLine">POPOrderLine</param>
        /// <param name="detailLine">transaction to set the line id to.</param>
        private void SetLineIdToTransaction(PersistentPOPOrderReturnLine itemLine,
            Transaction detailLine)
        {
            // The id is written back only when the feed has a column for it, and is stored as a
            // string.
            if (_tranHasLineIdFld)
            {
                detailLine.SetFieldValue("POPOrderReturnLine",
                    itemLine.POPOrderReturnLine.ToString(), true);
            }
        }

        /// <summary>
        /// Looks up a unit by the item's id and the unit name, returning the first match or null
        /// when there is none.
        /// </summary>
        private StockItemUnit GetStockItemUnit( 
                StockItem stockItem,
                string stockItemUnitName )
        {
            StockItemUnit unit = null;
            StockItemUnitViews views = new StockItemUnitViews();
            views.Query.Filters.Clear();   
            views.Query.Filters.Add(new Filter("ItemID", stockItem.Item));            
            views.Query.Filters.Add(new Filter("Name", stockItemUnitName));
            views.Find();
                
            if (views.First != null)
            {
                unit = views.First.StockItemUnit;
            }

            return unit;
        }
        
        /// <summary>
        /// Add a free text line.
        /// </summary>
        /// <param name="purchaseOrder">parent purchase order.</param>
        /// <param name="transaction">POP transaction.</param>
        private void AddFreeTextLine(POPOrderReturn purchaseOrder, Transaction transaction,
            DateTime deliveryDate, PersistentPOPOrderReturnLine existingLine)
        {
            // Free text lines need no stock item or warehouse; all their values come from the row.
            bool isUpdating = existingLine != null;

            POPFreeTextLine itemLine = null;
            if (isUpdating)
            {
                itemLine = (POPFreeTextLine)existingLine;
            }
            else
            {
                itemLine = new POPFreeTextLine();
                itemLine.POPOrderReturn = purchaseOrder;
            }

            _sageWrap.SetField(itemLine, "ItemDescription", transaction);
            _sageWrap.SetFieldDecimal(itemLine, "LineQuantity", transaction, 5);
            _sageWrap.SetFieldDecimal(itemLine, "UnitBuyingPrice", transaction, 5);
            _sageWrap.SetFieldDecimal(itemLine, "UnitDiscountPercent", transaction, 2);
            _sageWrap.SetFieldDecimal(itemLine, "UnitDiscountValue", transaction, 5);
            _sageWrap.SetField(itemLine, "BuyingUnitDescription", transaction);
            // The tax code is set whether or not the detail rows carry a TaxCode field.
            _sageWrap.SetTaxCode(transaction, "TaxCode", itemLine, "TaxCode");
            _sageWrap.SetField(itemLine, "ConfirmationIntentType", transaction);

            SetDeliveryDateToLine(itemLine, transaction, deliveryDate);

            if (_amendAnalysisCodes)
            {
                _sageWrap.SetAnalysisFields(transaction, typeof(POPOrderReturn), itemLine);
            }
            
            SetNominalAnlysis(itemLine, transaction);
            itemLine.Post(_recordCancelledLines);

            // We do not add our free text line to the Lines collection here because 
            // the act of doing so when items are part of the Property Details Collection
            // saves them.  We therefore only add the line to the POPOrderReturnLines() collection
            // if inserting, rather than updating.
            if (!isUpdating)
            {
                purchaseOrder.Lines.Add(itemLine);
            }

            SetLineIdToTransaction(itemLine, transaction);
        }
        
        /// <summary>
        /// Add an additional cost line.
        /// </summary>
        /// <param name="purchaseOrder">parent purchase order.</param>
        /// <param name="transaction">POP transaction containing the additional cost line definition.</param>
        private void AddAdditionalChargeLine(
                POPOrderReturn purchaseOrder, 
                Transaction transaction,
                PersistentPOPOrderReturnLine existingLine)
        {
            // Charge lines take a stored charge, a description, a value and a tax code, but no
            // delivery date or analysis fields.
            bool isUpdating = existingLine != null;

            POPAdditionalChargeLine itemLine = null;
            if (isUpdating)
            {
                itemLine = (POPAdditionalChargeLine)existingLine;
            }
            else
            {
                itemLine = new POPAdditionalChargeLine();
                itemLine.POPOrderReturn = purchaseOrder;
            }
            
            // Created once per importer and reused as the lookup set for every charge line.
            if( _additionalCharges == null )
            {
                _additionalCharges = new POPAdditionalCharges();
            }

            // The StoredCharge field is resolved against the stored charges by Code.
            _sageWrap.SetFieldForeignKeyObject(transaction, "StoredCharge",
                itemLine, _additionalCharges, "Code", false);

            _sageWrap.SetField(itemLine, "ItemDescription", transaction);
            _sageWrap.SetField(itemLine, "ChargeValue", transaction);
            _sageWrap.SetTaxCode(transaction, "TaxCode", itemLine, "TaxCode");

            SetNominalAnlysis(itemLine, transaction);
            // Post is called with no arguments here, unlike standard and free text lines, which
            // pass the cancelled-lines setting.
            itemLine.Post();

            if (!isUpdating)
            {
                purchaseOrder.Lines.Add(itemLine);
            }

            SetLineIdToTransaction(itemLine, transaction);
        }

        /// <summary>
        /// Add a comment line to the order.
        /// </summary>
        /// <param name="purchaseOrder">purchase order.</param>
        /// <param name="transaction">POP transaction containing the comment details.</param>
        private void AddCommentLine(POPOrderReturn purchaseOrder, Transaction transaction,
            PersistentPOPOrderReturnLine existingLine)
        {
            // Comment lines carry only text and a flag for showing them on supplier documents.
            bool isUpdating = existingLine != null;

            POPCommentLine itemLine = null;
            if (isUpdating)
            {
                itemLine = (POPCommentLine)existingLine;
            }
            else
            {
                itemLine = new POPCommentLine();
                itemLine.POPOrderReturn = purchaseOrder;
            }

            _sageWrap.SetField(itemLine, "ItemDescription", transaction);
            _sageWrap.SetField(itemLine, "ShowOnSupplierDocs", transaction);            
            itemLine.Post();

            if (!isUpdating)
            {
                purchaseOrder.Lines.Add(itemLine);
            }

            SetLineIdToTransaction(itemLine, transaction);
        }

        /// <summary>
        /// Nominal specifications are applied only when the ledger allows nominal codes to be
        /// amended. The string from the feed is turned into a specification object by the wrapper.
        /// </summary>
        private void SetNominalAnlysis(POPOrderReturnLine itemLine, Transaction transaction)
        {
            if (_amendNominalCodes)
            {
                _sageWrap.SetField(itemLine,
                    "NominalSpecification",
                    _sageWrap.CreateNonimalSpec(transaction.GetValueNullReturn("NominalSpecification") as string));
            }
        }

        /// <summary>
        /// Marks the line for direct delivery, then fills its delivery address according to the
        /// address type given in the feed.
        /// </summary>
        private void SetStandardItemDeliveryAddress( POPStandardItemLine popStandardItemLine, Transaction transaction )
        {
            popStandardItemLine.DeliveryDirectFromSupplier = true;
            POPOrdReturnLineDelAddress delAddress = popStandardItemLine.DirectDeliveryAddress;
            
            _sageWrap.SetField(delAddress, "DeliveryAddressType", transaction);
            // The type is read back from the address after it is set, so the switch uses the value
            // the address actually holds.
            POPDeliveryAddressTypeEnum delType = delAddress.DeliveryAddressType;

            switch( delType )
            {
                // An ad hoc address has Source 0 and every address field taken from the row.
                case POPDeliveryAddressTypeEnum.podatAdhoc:
                    delAddress.Source = 0;
                    _sageWrap.SetField(delAddress, "PostalName", transaction);
                    _sageWrap.SetField(delAddress, "AddressLine1", transaction);
                    _sageWrap.SetField(delAddress, "AddressLine2", transaction);
                    _sageWrap.SetField(delAddress, "AddressLine3", transaction);
                    _sageWrap.SetField(delAddress, "AddressLine4", transaction);                    
                    _sageWrap.SetField(delAddress, "City", transaction);
                    _sageWrap.SetField(delAddress, "County", transaction);
                    _sageWrap.SetField(delAddress, "PostCode", transaction);
                    _sageWrap.SetField(delAddress, "Country", transaction);
                    _sageWrap.SetField(delAddress, "Contact", transaction);
                    break;
                // For customer returns the address is copied from the customer's main address.
                // Source holds the customer's primary key, and the reference comes from
                // DeliveryAddressSupplierCustomerRef.
                case POPDeliveryAddressTypeEnum.podatCustomerReturns:
                    var customerRef = transaction.GetValue(FIELD_DEL_ADDRESS_SUP_CUS_REF).ToString();
                    Customer customer = _sageWrap.GetCustomerByRef(customerRef);
                    delAddress.Source = customer.PrimaryKey.GetLong();
                    delAddress.PostalName = customer.Name;
                    delAddress.AddressLine1 = customer.MainAddress.AddressLine1;
                    delAddress.AddressLine2 = customer.MainAddress.AddressLine2;
                    delAddress.AddressLine3 = customer.MainAddress.AddressLine3;
                    delAddress.AddressLine4 = customer.MainAddress.AddressLine4;                    
                    delAddress.City = customer.MainAddress.City;
                    delAddress.County = customer.MainAddress.County;
                    delAddress.PostCode = customer.MainAddress.PostCode;
                    delAddress.Country = customer.MainAddress.Country;
                    delAddress.Contact = customer.MainAddress.ContactName;
                    break;
                // Supplier returns work the same way, but use the supplier's main address and key.
                case POPDeliveryAddressTypeEnum.podatSupplierReturns:
                    var supplierRef = transaction.GetValue(FIELD_DEL_ADDRESS_SUP_CUS_REF).ToString();
                    Supplier supplier = _sageWrap.GetSupplierByRef(supplierRef);
                    delAddress.Source = supplier.PrimaryKey.GetLong();
                    delAddress.PostalName = supplier.Name;
                    delAddress.AddressLine1 = supplier.MainAddress.AddressLine1;
                    delAddress.AddressLine2 = supplier.MainAddress.AddressLine2;
                    delAddress.AddressLine3 = supplier.MainAddress.AddressLine3;
                    delAddress.AddressLine4 = supplier.MainAddress.AddressLine4;
                    delAddress.City = supplier.MainAddress.City;
                    delAddress.County = supplier.MainAddress.County;
                    delAddress.PostCode = supplier.MainAddress.PostCode;
                    delAddress.Country = supplier.MainAddress.Country;
                    delAddress.Contact = supplier.MainAddress.ContactName;
                    break;
            }
        }

        /// <summary>
        /// A line date from the row takes precedence. Failing that, the header date is used if one
        /// was given. For example, a blank line date with a header date sets that date on the line,
        /// and with neither the line is left unchanged.
        /// </summary>
        private void SetDeliveryDateToLine(
                POPTradeLine itemLine, 
                Transaction transaction,
                DateTime headerDeliveryDate)
        {
            if( _tranHasDetailDeliveryDate && transaction.IsFieldSet( FIELD_LINE_REQUESTED_DATE ) )
            {            
                _sageWrap.SetField(itemLine, FIELD_LINE_REQUESTED_DATE, transaction);
            }
            else if ( _tranHasDelDate && headerDeliveryDate != DateTime.MinValue )
            {
                _sageWrap.SetField(itemLine, FIELD_LINE_REQUESTED_DATE, headerDeliveryDate);
            }
        }

        /// <summary>
        /// Validates the existing schedule, creates a new entry, sets its date and a quantity
        /// rounded to 5 decimal places, and adds it to the line's requested delivery dates.
        /// </summary>
        private void AddDeliveryDateSchedule(POPOrderReturnLine detailLine, Transaction transaction)
        {
            detailLine.ValidateRequestedDeliveryDates();
            RequestedDeliveryDate delDate = detailLine.RequestedDeliveryDates.AddNew();                          
            _sageWrap.SetField(delDate, "DeliveryDate", transaction);
                   
            delDate.Quantity = Decimal.Round(Convert.ToDecimal(transaction.GetValue("Quantity")), 5);
                   
            detailLine.RequestedDeliveryDates.Add(delDate);
        }

        /// <summary>
        /// Cache the transaction fields for improved performance
        /// </summary>
        /// <param name="transaction"></param>
        private void CacheDetailFields(Transaction transaction)
        {            
            // All these flags come from the first detail row seen, so later rows are assumed to
            // have the same columns.
            _tranHasSupplierPartRefFld      = transaction.HasField( "SupplierPartRef" );
            _tranHasDetailDeliveryDate      = transaction.HasField( FIELD_LINE_REQUESTED_DATE );
            _tranHasDirectDelivery          = transaction.HasField( "DeliveryDirectFromSupplier" );
            _tranHasLineIdFld               = transaction.HasField( "POPOrderReturnLine" );
            _tranHasDeleteLineFld           = transaction.HasField( FIELD_DELETE );
            _tranHasLineType                = transaction.HasField( FIELD_LINE_TYPE);
            _tranHasDetailTaxCode           = transaction.HasField( "TaxCode");


            _cachedDetailFields = true;
        }

        /// <summary>
        /// Reads the POP ledger and stock settings once per run, and records which optional header
        /// fields the feed defines.
        /// </summary>
        private void CacheTransactionFields(Transaction transaction)
        {
            _popLedger                      = POPLedger.CreateNew();
            _autoGenOrdNos                  = _popLedger.Setting.AutoGenOrderReturnNos;            
            _recordCancelledLines           = _popLedger.Setting.RecordCancelledOrdLines;
            _amendNominalCodes              = _popLedger.Setting.AmendNominalCodes;            
            // The multiple-location setting is taken from the first stock settings record.
            _multiLocation                  = (new StockSettings())[0].UseMultipleLocations;
            _generateOrderNumber            = _popLedger.Setting.AutoGenOrderReturnNos;                        
            _tranHasDocumentNoFld           = transaction.HasField( "DocumentNo" );
            // The header and line delivery dates share the field name, but their presence is
            // cached separately for header and detail rows.
            _tranHasDelDate                 = transaction.HasField( FIELD_LINE_REQUESTED_DATE );
            _tranHasDeleteDocumentFld       = transaction.HasField( FIELD_DELETE );
            _tranHasOverrideCreditLimit     = transaction.HasField(FIELD_OVERRIDE_CRD_LIM);
            _tranHasDocTypeFld              = transaction.HasField( FIELD_DOCUMENT_TYPE );

            _warehouses                     = new Warehouses();
            _amendAnalysisCodes             = _popLedger.Setting.AmendAnalysisCodes;
        }
        
        /// <summary>
        /// Callback for the synchroniser that returns a line's id as a string, matching the form
        /// written back into the feed.
        /// </summary>
        private string RetrieveLineId(object lineItem)
        {
            return ((PersistentPOPOrderReturnLine)lineItem).POPOrderReturnLine.ToString();
        }

        /// <summary>
        /// Removes a line by its concrete type. Standard and free text lines pass the
        /// cancelled-lines setting, while charge and comment lines are removed with no arguments.
        /// </summary>
        private void DeleteLine(object lineItem)
        {
            // The Ex20284Exception warning is allowed only when cancelled lines are being
            // recorded.
            if( _recordCancelledLines )
            {
                Application.AllowableWarnings.Add( lineItem, typeof( Ex20284Exception ) );
            }

            if(lineItem is POPStandardItemLine )
            {
                ((POPStandardItemLine)lineItem).RemoveLine(_recordCancelledLines, true);
            }
            else if(lineItem is POPFreeTextLine )
            {
                ((POPFreeTextLine)lineItem).RemoveLine(_recordCancelledLines, true);
            }
            else if(lineItem is POPAdditionalChargeLine )
            {
                ((POPAdditionalChargeLine)lineItem).RemoveLine();
            }
            else
            {
                ((POPCommentLine)lineItem).RemoveLine();
            }            
        }
        
        /// <summary>
        /// Returns true only for a set value whose string form parses as a boolean true. For
        /// example, "True" gives true, while "yes", "1" or an unset field give false.
        /// </summary>
        private bool IsBooleanFieldSetTrue(Transaction dtlTransaction, string fieldId)
        {            
            bool deleteLine = false;
            return (dtlTransaction.IsFieldSet(fieldId)) && 
                            bool.TryParse(dtlTransaction.GetValue(fieldId).ToString(), out deleteLine) && deleteLine;
        }        
        
        /// <summary>
        /// Skips null references, so cleanup can pass objects that were never created.
        /// </summary>
        private void DisposeObj( IDisposable obj )
        {
            if( obj != null )
            {
                obj.Dispose();
                obj = null;
            }
        }

        #endregion

        #region IDisposable Implementations

        /// <summary>
        /// Finaliser path: Dispose(false) releases nothing, since every owned object is managed.
        /// </summary>
        ~POPPurchaseOrder()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            // Releases the ledger, lookup sets and wrapper, then tells the garbage collector that
            // the finaliser no longer needs to run.
            Dispose(true);
            GC.SuppressFinalize( this );
        }

        protected virtual void Dispose(bool disposing)
        {
            // The wrapper passed to Initialise is disposed here as well, so callers must not use
            // it after disposing this importer.
            if( disposing )
            {
                DisposeObj( _popLedger );
                DisposeObj(_additionalCharges );
                DisposeObj( _warehouses );
                DisposeObj( _sageWrap );
            }
        }
        #endregion        
    }
}
