/*
 * Imports purchase returns into Sage 200 from a transform's record iterator. CreateTransactions
 * checks that the first record is a POPReturn header and caches ledger and stock settings and
 * which optional fields the source carries. It then hands each header to CreateEntry. CreateEntry
 * builds a POPReturn from the supplier, the header fields and the child POPReturnLine records,
 * which are sent by line type to the Add*Line methods, and then confirms and posts it. The error
 * action stored by Initialise decides whether a failed line or return stops the run, is dropped,
 * or is saved as far as it got. Initialise must run before CreateTransactions, because every later
 * step uses the iterator and wrapper it stores.
 */
using System;

using Sage.ObjectStore;
using Sage.Accounting;

using Sage.Accounting.POP;
using Sage.Accounting.OrderProcessing;
using Sage.Accounting.Stock;
using Sage.Accounting.Stock.Views;

using Pelrobex.Data.Transform.InteropThunk;
using Pelrobex.Connectors45.Sage200.Logging;
using Pelrobex.Resources;
using Sage.Accounting.PurchaseLedger;

namespace Pelrobex.Connectors45.Sage200
{
    /// <summary>
    /// Keeps per-run state in fields: settings and field-presence flags cached from the first
    /// header and first detail record are reused for every later record. Dispose releases the
    /// ledger, the charge list, the warehouse list and also the wrapper handed in by Initialise.
    /// </summary>
    internal class POPPurchaseReturn : ISage200Import, IDisposable
    {
        #region constants

        /// <summary>
        /// Transaction id the first record must carry, and the id used to test whether the iterator
        /// sits on a header.
        /// </summary>
        private const string SAGE200_POP_RTN_HDR = "POPReturn";
        /// <summary>
        /// Child transaction id under each header whose records become return lines.
        /// </summary>
        private const string SAGE200_POP_RTN_DTL = "POPReturnLine";


        /// <summary>
        /// Used both as the source field name and as the target property name, on the delivery
        /// address and on every priced line.
        /// </summary>
        private const string FIELD_SUPPLIER_DEL_ADDR_TAX_CODE = "TaxCode";

        private const string FIELD_LINE_TYPE = "LineType";
        private const string FIELD_LINE_REQUESTED_DATE = "RequestedDeliveryDate";
        #endregion

        #region fields

        POPLedger _popLedger;
        POPAdditionalCharges _additionalCharges;
        Warehouses _warehouses;

        bool _amendAnalysisCodes = false;
        Application _application = null;
        bool _autoGenOrdNos = false;
        /// <summary>
        /// Set once the first detail record has been examined; flags from that record then hold for
        /// all later lines, including those of later returns.
        /// </summary>
        bool _cachedDetailFields = false;
        eTransformErrorAction _errAction;
        TransactionIterator _iterator = null;
        bool _multiLocation = false;
        bool _recordCancelledLines = false;

        Sage200APIWrapper _sageWrap = null;

        /// <summary>
        /// The _tranHas* flags below come from HasField on the first header or first detail record,
        /// so records that lack a field the first one had are still written as if they had it.
        /// </summary>
        bool _tranHasDelAddCntryCodeFld;
        bool _tranHasDocumentNoFld;
        bool _tranHasLineIdFld = false;
        bool _tranHasSupplierPartRefFld = false;
        bool _tranHasTaxCodeFld = false;

        string _transformId;

        #endregion

        #region ctor

        /// <summary>
        /// Dispose(false) releases nothing, because only the disposing branch does any work.
        /// </summary>
        ~POPPurchaseReturn()
        {
            Dispose(false);
        }

        #endregion



        #region ISage200Import implementation

        /// <summary>
        /// The update operation is accepted but not kept; only the id, iterator, error action and
        /// wrapper are stored.
        /// </summary>
        void ISage200Import.Initialise(string transformId, TransactionIterator iterator, eERPUpdateOperation updateOperation, eTransformErrorAction errorAction, Sage200APIWrapper wrapper)
        {
            _transformId   = transformId;
            _iterator      = iterator;
            _errAction     = errorAction;
            _sageWrap      = wrapper;
            _application   = wrapper.Application;
        }

        bool ISage200Import.IsPrintJob
        {
            get { return false; }
        }

        void ISage200Import.CreateTransactions()
        {
            // With an empty iterator nothing is cached or checked and the read loop below runs
            // zero times.
            string transactionId = string.Empty;            
            if (_iterator.EOF == false)
            {
                _iterator.MoveFirst();

                Transaction transaction = _iterator.Item;
                transactionId = transaction.TransactionId();
                // Settings are cached before the id check, so they are already loaded when the
                // check throws.
                CacheTransactionFields(transaction);

                // Only the first record is checked; later headers are not compared against the
                // expected id.
                if (transactionId != SAGE200_POP_RTN_HDR)
                {
                    throw new Exception(string.Format(Sage200Rsrc.INVALID_ENTRY_TRAN_ID, transactionId, SAGE200_POP_RTN_HDR));
                }
            }

            int counter = 0;            
            while (_iterator.Read())
            {
                Transaction transaction = _iterator.Item;
                // The audit controller is told about each header before any Sage object is built
                // for it.
                _sageWrap.AuditController.OnProcess(ref _transformId, ref transaction);

                CreateEntry(transaction);                
                counter++;

                // The running count is passed by reference to MemoryManager after every return.
                MemoryManager.UpdateReleaseMemory(ref counter);
            }
        }

        /// <summary>
        /// Nothing is done here because each return is already posted and committed inside
        /// CreateEntry.
        /// </summary>
        void ISage200Import.Post()
        {
        }

        #endregion

        #region main methods


        /// <summary>
        /// Builds, confirms and posts one return. On failure, the error action decides what
        /// happens: Abort logs, cancels and rethrows; Continue logs and posts whatever was built;
        /// RejectRecord logs and cancels. Ex20579Exception is swallowed with no log, cancel or post.
        /// </summary>
        void CreateEntry(Transaction transaction)
        {            
            // Declared outside the try so the catch and finally blocks can cancel, post or dispose
            // them.
            POPReturn    purchaseReturn = null;
            ActiveLock   lockObj = null;

            try
            {                
                purchaseReturn = new POPReturn();                
                purchaseReturn.Validated += new ValidatedEventHandler(_sageWrap.SageObjectSet_Validated);

                this.SelectSupplier(purchaseReturn, transaction);
                // The header is written once supplier and numbering are set, so it can be locked
                // and have lines attached.
                purchaseReturn.Update();

                // The lock is held for the whole build and released in finally.
                lockObj = Application.Lock(purchaseReturn);                

                _sageWrap.SetField(purchaseReturn, FIELD_LINE_REQUESTED_DATE, transaction);
                // Ex21190 is tolerated while fields and lines are set and removed again before
                // Confirm, so at confirm time it counts as an error once more.
                Application.AllowableWarnings.Add(purchaseReturn, typeof(Sage.Accounting.Exceptions.Ex21190Exception));
                Application.AllowableWarnings.Delete(purchaseReturn, typeof(Sage.Accounting.Exceptions.Ex20503Exception));

                string defaultWarehouse = string.Empty;
                // With multiple locations the header's warehouse is matched by Name in the cached
                // warehouse list. Its name becomes the default for lines that give no warehouse.
                // Otherwise the default stays empty.
                if (_multiLocation == true)
                {
                    _sageWrap.SetFieldForeignKeyObject(transaction, "Warehouse", purchaseReturn, _warehouses, "Name", false);
                    defaultWarehouse = ((PersistentWarehouse)(purchaseReturn.Warehouse)).Name;
                }

                if (_iterator.HasChild(SAGE200_POP_RTN_DTL))
                {
                    // Child records are read in order, and MoveParent returns to the header so the
                    // outer Read continues with the next header.
                    if (_iterator.MoveChild(SAGE200_POP_RTN_DTL))
                    {
                        while (_iterator.Read())
                        {
                            CreateDetailEntry(purchaseReturn, _iterator.Item, defaultWarehouse);
                        }

                        _iterator.MoveParent();
                    }
                }

                // Delivery address fields are copied from source fields of the same names.
                POPDocDelAddress deliveryAddress = purchaseReturn.POPDocDelAddress;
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
                _sageWrap.SetField(deliveryAddress, "TelephoneNo", transaction);                
                _sageWrap.SetField(deliveryAddress, "FaxNo", transaction);
                _sageWrap.SetField(deliveryAddress, "EmailAddress", transaction);                
                _sageWrap.SetField(deliveryAddress, "TaxNo", transaction);
                // Tax code and country code are applied only when the first header carried those
                // fields.
                if (_tranHasTaxCodeFld == true) _sageWrap.SetTaxCode(transaction, FIELD_SUPPLIER_DEL_ADDR_TAX_CODE, deliveryAddress, FIELD_SUPPLIER_DEL_ADDR_TAX_CODE);
                if (_tranHasDelAddCntryCodeFld == true) _sageWrap.SetField(deliveryAddress, "CountryCode", _sageWrap.GetCountryByCode(transaction.GetValueNullReturn("CountryCode") as string));
                
                // Percentages go to SetFieldDecimal with 2 as the precision argument, while
                // ExchangeRate uses 6.
                _sageWrap.SetFieldDecimal(purchaseReturn, "SettlementDiscPercent", transaction, 2);
                _sageWrap.SetField(purchaseReturn, "SettlementDiscountDays", transaction);
                _sageWrap.SetFieldDecimal(purchaseReturn, "DocumentDiscountPercent", transaction, 2);                
                _sageWrap.SetField(purchaseReturn, "DocumentCreatedBy", transaction);
                _sageWrap.SetField(purchaseReturn, "DocumentOriginatorName", transaction);
                if (_amendAnalysisCodes == true) _sageWrap.SetAnalysisFields(transaction, typeof(POPOrderReturn), purchaseReturn);
                _sageWrap.SetFieldDecimal(purchaseReturn, "ExchangeRate", transaction, 6);

                Application.AllowableWarnings.Delete(purchaseReturn, typeof(Sage.Accounting.Exceptions.Ex21190Exception));

                // Post runs inside a persistent object transaction that is committed only if Post
                // returns. If Post throws, the using block disposes the uncommitted transaction.
                purchaseReturn.Confirm();

                using (PersistentObjectTransaction poTran = new PersistentObjectTransaction())
                {
                    purchaseReturn.Post();
                    poTran.Commit();
                }
                // The insert is audited only after the commit has succeeded.
                _sageWrap.AuditController.OnInsert(ref _transformId, ref transaction);

                // The posted document number is written back to the source record, which is how a
                // number generated by Sage reaches the caller.
                if (_tranHasDocumentNoFld == true)
                {
                    object ed = purchaseReturn.DocumentNo;
                    transaction.SetFieldValue("DocumentNo", ref ed);                   
                }                
            }            
            catch (Sage.Accounting.Exceptions.Ex20579Exception)
            {                
            }
            catch (Exception projEx)
            {
                switch (_errAction)
                {                    
                    case eTransformErrorAction.eTransformErrorActionAbort:
                        _sageWrap.LogError(transaction, projEx, Sage200Rsrc.POP_PO_ORDER_ERR);
                        purchaseReturn.Cancel(true);
                        throw;

                    case eTransformErrorAction.eTransformErrorActionContinue:
                        _sageWrap.LogError(transaction, projEx, Sage200Rsrc.POP_PO_ORDER_ERR_ATTEMPT_SAVE);
                        // Under Continue the partly built return is posted in its own transaction.
                        // If that post throws, the exception leaves CreateEntry once finally has
                        // run.
                        using (PersistentObjectTransaction poTran = new PersistentObjectTransaction())
                        {
                            purchaseReturn.Post();
                            poTran.Commit();
                        }
                        
                        if (_tranHasDocumentNoFld == true)
                        {
                            object ed = purchaseReturn.DocumentNo;
                            transaction.SetFieldValue("DocumentNo", ref ed);                            
                        }                        
                        _sageWrap.AuditController.OnInsert(ref _transformId, ref transaction);                        
                        break;

                    case eTransformErrorAction.eTransformErrorActionRejectRecord:
                        _sageWrap.LogError(transaction, projEx, Sage200Rsrc.POP_PO_ORDER_ERR);
                        purchaseReturn.Cancel(false);
                        break;
                }
            }
            finally
            {
                // Runs on success and on every failure path.
                if (lockObj != null) lockObj.Dispose();
                purchaseReturn.Dispose();

                // A failure raised while reading lines can leave the iterator on a child record.
                // Moving back to the parent lets the outer loop go on to the next header.
                if (_iterator.Item.TransactionId() != SAGE200_POP_RTN_HDR) _iterator.MoveParent();                
            }
        }

        /// <summary>
        /// Looks up the supplier by the reference in the Supplier field. An unknown reference
        /// throws Sage200ImportException, which CreateEntry handles according to the error action.
        /// DocumentNo is taken from the source only when Sage is not set to generate return
        /// numbers.
        /// </summary>
        void SelectSupplier(POPReturn purchaseReturn, Transaction transaction)
        {            
            string supplierAccref = (transaction.GetValueNullReturn("Supplier") as string);
            Supplier supplier = _sageWrap.GetSupplierByRef(supplierAccref);

            if (supplier == null)
            {
                throw new Sage200ImportException(string.Format(Sage200Rsrc.PL_INVALID_SUPPLIER, supplierAccref));
            }

            _sageWrap.SetField(purchaseReturn, "Supplier", supplier);

            if (_autoGenOrdNos == false)
            {
                _sageWrap.SetField(purchaseReturn, "DocumentNo", transaction);
            }
            
            _sageWrap.SetField(purchaseReturn, "DocumentDate", transaction);            
            _sageWrap.SetField(purchaseReturn, "SupplierDocumentNo", transaction);
        }

        /// <summary>
        /// The LineType check throws outside the try, so an invalid line type is not logged here
        /// and reaches CreateEntry even under Continue. For example, "abc" fails TryParse, and a
        /// number with no LineTypeEnum member fails IsDefined. Defined line types without a case
        /// below are skipped silently.
        /// </summary>
        void CreateDetailEntry(POPReturn purchaseReturn, Transaction dtlTransaction, string defaultWarehouse)
        {
            if (_cachedDetailFields == false)
            {
                CacheDetailFields(dtlTransaction);
            }

            string lineType = dtlTransaction.GetValueNullReturn(FIELD_LINE_TYPE) as string;
            int lineTypeInt = 0;
            if (string.IsNullOrEmpty(lineType) == true || Int32.TryParse(lineType, out lineTypeInt) == false || Enum.IsDefined(typeof(LineTypeEnum), lineTypeInt) == false)
            {
                throw new Sage200ImportException(string.Format(Sage200Rsrc.ORDER_INVALID_LINETYPE, lineType));
            }

            try
            {                
                switch ((LineTypeEnum)lineTypeInt)
                {
                    case LineTypeEnum.StandardItem:
                        //NOTE: PC stock item cannot be used as line item (i.e. non-traceable stock item).
                        this.AddNonTraceableStandardItemLine(purchaseReturn, dtlTransaction, defaultWarehouse);
                        break;

                    case LineTypeEnum.FreeTextItem:
                        this.AddFreeTextLine(purchaseReturn, dtlTransaction);
                        break;

                    case LineTypeEnum.AdditionalCharges:
                        this.AddAdditionalChargeLine(purchaseReturn, dtlTransaction);
                        break;

                    case LineTypeEnum.Comment:
                        this.AddCommentLine(purchaseReturn, dtlTransaction);
                        break;

                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                _sageWrap.LogError(dtlTransaction, ex, Sage200Rsrc.POP_PO_ORDER_LINE_ERR);

                // With Continue, the failed line is logged and dropped while the return carries on.
                // Abort and RejectRecord rethrow, so CreateEntry aborts the run or cancels the whole
                // return.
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
        /// Builds a stock item line. The warehouse-item link comes from the first
        /// WarehouseStockItemView matching the item and the warehouse name. If no view matches,
        /// WarehouseItem is left unset.
        /// </summary>
        void AddNonTraceableStandardItemLine(POPReturn purchaseReturn, Transaction transaction, string defaultWarehouse)
        {            
            string itemCode = transaction.GetValueNullReturn("Item") as string;
            StockItem item = _sageWrap.GetStockItemByCode(itemCode);

            WarehouseStockItemView warehouseStockItem = null;
            WarehouseStockItemViews warehouseStockItemViews = new WarehouseStockItemViews();
            string warehouse = transaction.GetValueNullReturn("Warehouse") as string;
            // A line without its own warehouse uses the header's; in single-location mode that
            // default is empty.
            if (string.IsNullOrEmpty(warehouse))
            {
                warehouse = defaultWarehouse;
            }

            Filters filters = warehouseStockItemViews.Query.Filters;
            filters.Clear();
            filters.Add(new Filter("Item", item.Item));
            filters.Add(new Filter("WarehouseName", warehouse));
            warehouseStockItemViews.Find();
            foreach (WarehouseStockItemView wsiv in warehouseStockItemViews)
            {
                warehouseStockItem = wsiv;
                break;
            }

            POPStandardItemLine itemLine = new POPStandardItemLine();
            itemLine.Validated += new ValidatedEventHandler(_sageWrap.SageObjectSet_Validated);
            // The line is tied to the return before any field is set.
            itemLine.POPOrderReturn = purchaseReturn;

            try
            {
                _sageWrap.SetField(itemLine, "Item", item);
                _sageWrap.SetField(itemLine, "ItemDescription", transaction);
                // SupplierPartRef is copied only when the first detail record had the field and
                // this record sets it.
                if (_tranHasSupplierPartRefFld == true && transaction.IsFieldSet("SupplierPartRef")) itemLine.SupplierPartRef = transaction.GetFieldValues("SupplierPartRef").ToString();
                if (warehouseStockItem != null) _sageWrap.SetField(itemLine, "WarehouseItem", warehouseStockItem.WarehouseItem);
                
                StockItemUnit stockItemUnit = GetStockItemUnit(item, transaction.GetValueNullReturn("BuyingUnit") as string);               
                // The buying unit is applied only when a matching unit exists and the item's
                // product group uses multiple units for buying quantities.
                if (stockItemUnit != null && item.ProductGroup.BuyQuantsUseMultUnits == true)
                {
                    itemLine.BuyingUnit = stockItemUnit;
                }

                _sageWrap.SetFieldDecimal(itemLine, "LineQuantity", transaction, 5);
                _sageWrap.SetField(itemLine, "PricingUnitDescription", transaction);

                stockItemUnit = GetStockItemUnit(item, transaction.GetValueNullReturn("PricingUnit") as string);                
                if (stockItemUnit != null)
                {
                    itemLine.PricingUnit = stockItemUnit;
                }
                
                _sageWrap.SetFieldDecimal(itemLine, "UnitBuyingPrice", transaction, 5);
                _sageWrap.SetFieldDecimal(itemLine, "UnitDiscountPercent", transaction, 2);
                _sageWrap.SetFieldDecimal(itemLine, "UnitDiscountValue", transaction, 5);                
                _sageWrap.SetTaxCode(transaction, FIELD_SUPPLIER_DEL_ADDR_TAX_CODE, itemLine, FIELD_SUPPLIER_DEL_ADDR_TAX_CODE);

                if (_amendAnalysisCodes == true) _sageWrap.SetAnalysisFields(transaction, typeof(POPOrderReturn), itemLine);

                this.SetNominalAnlysis(itemLine, transaction);

                // The ledger's record-cancelled-lines setting is passed to Post before the line
                // joins the return's Lines.
                itemLine.Post(_recordCancelledLines);
                purchaseReturn.Lines.Add(itemLine);

                this.SetLineIdToTransaction(itemLine, transaction);                
            }
            finally
            {
                // Clears every allowable warning on the line whether or not it was added.
                Application.AllowableWarnings.DeleteAll(itemLine);                
            }            
        }

        /// <summary>
        /// Writes the Sage line id, as a string, into the record's POPOrderReturnLine field when
        /// the first detail record had that field.
        /// </summary>
        void SetLineIdToTransaction(PersistentPOPOrderReturnLine itemLine, Transaction detailLine)
        {
            if (_tranHasLineIdFld == true)
            {
                object lineId = itemLine.POPOrderReturnLine.ToString();
                detailLine.SetFieldValue("POPOrderReturnLine", ref lineId);               
            }
        }

        /// <summary>
        /// Looks for a unit of the stock item with the given name and the Pricing unit type. The
        /// buying-unit lookup uses the same filter. Returns null when nothing matches, and callers
        /// then leave the line's unit untouched.
        /// </summary>
        StockItemUnit GetStockItemUnit(StockItem stockItem, string stockItemUnitName)
        {
            StockItemUnit     stockItemUnit = null;
            StockItemUnitViews stockItemUnitViews = new StockItemUnitViews();

            Filters filters = stockItemUnitViews.Query.Filters;
            filters.Clear();
            filters.Add(new Filter("ItemID", stockItem.Item));
            filters.Add(new Filter("UnitOfMeasureTypeID", UnitTypeEnum.Pricing));
            filters.Add(new Filter("Name", stockItemUnitName));
            stockItemUnitViews.Find();
            if (stockItemUnitViews.First != null)
            {
                stockItemUnit = stockItemUnitViews.First.StockItemUnit;
            }
                       
            return stockItemUnit;
        }

        /// <summary>
        /// Builds a free-text line from description, quantity, price, discounts, buying unit text
        /// and tax code. Unlike stock lines, it has no Validated handler and no warning cleanup.
        /// </summary>
        void AddFreeTextLine(POPReturn purchaseReturn, Transaction transaction)
        {            
            POPFreeTextLine itemLine = new POPFreeTextLine();            
            itemLine.POPOrderReturn = purchaseReturn;

            _sageWrap.SetField(itemLine, "ItemDescription", transaction);
            _sageWrap.SetFieldDecimal(itemLine, "LineQuantity", transaction, 5);
            _sageWrap.SetFieldDecimal(itemLine, "UnitBuyingPrice", transaction, 5);
            _sageWrap.SetFieldDecimal(itemLine, "UnitDiscountPercent", transaction, 2);
            _sageWrap.SetFieldDecimal(itemLine, "UnitDiscountValue", transaction, 5);
            _sageWrap.SetField(itemLine, "BuyingUnitDescription", transaction);
            _sageWrap.SetTaxCode(transaction, FIELD_SUPPLIER_DEL_ADDR_TAX_CODE, itemLine, FIELD_SUPPLIER_DEL_ADDR_TAX_CODE);

            if (_amendAnalysisCodes == true) _sageWrap.SetAnalysisFields(transaction, typeof(POPOrderReturn), itemLine);

            this.SetNominalAnlysis(itemLine, transaction);

            itemLine.Post(_recordCancelledLines);
            purchaseReturn.Lines.Add(itemLine);

            this.SetLineIdToTransaction(itemLine, transaction);
        }

        /// <summary>
        /// Builds a charge line whose StoredCharge is matched by Code. Post is called without the
        /// cancelled-lines flag and analysis codes are not applied.
        /// </summary>
        void AddAdditionalChargeLine(POPReturn purchaseReturn, Transaction transaction)
        {           
            POPAdditionalChargeLine itemLine = new POPAdditionalChargeLine();            
            itemLine.POPOrderReturn = purchaseReturn;

            // The charge list is created on first use and reused for later lines and returns until
            // Dispose.
            if (_additionalCharges == null)
            {
                _additionalCharges = new POPAdditionalCharges();
            }
            _sageWrap.SetFieldForeignKeyObject(transaction, "StoredCharge", itemLine, _additionalCharges, "Code", false);            
            _sageWrap.SetField(itemLine, "ItemDescription", transaction);
            _sageWrap.SetField(itemLine, "ChargeValue", transaction);
            _sageWrap.SetTaxCode(transaction, FIELD_SUPPLIER_DEL_ADDR_TAX_CODE, itemLine, FIELD_SUPPLIER_DEL_ADDR_TAX_CODE);                                    
                
            this.SetNominalAnlysis(itemLine, transaction);

            itemLine.Post();
            purchaseReturn.Lines.Add(itemLine);

            this.SetLineIdToTransaction(itemLine, transaction);
        }

        /// <summary>
        /// Comment lines carry only a description and the ShowOnSupplierDocs flag.
        /// </summary>
        void AddCommentLine(POPOrderReturn POPOrder, Transaction transaction)
        {            
            POPCommentLine itemLine = new POPCommentLine();
            itemLine.POPOrderReturn = POPOrder;

            _sageWrap.SetField(itemLine, "ItemDescription", transaction);
            _sageWrap.SetField(itemLine, "ShowOnSupplierDocs", transaction);

            itemLine.Post();
            POPOrder.Lines.Add(itemLine);

            this.SetLineIdToTransaction(itemLine, transaction);
        }

        /// <summary>
        /// The nominal specification is built by the wrapper from the record's NominalSpecification
        /// text.
        /// </summary>
        void SetNominalAnlysis(POPOrderReturnLine itemLine, Transaction transaction)
        {
            _sageWrap.SetField(itemLine, "NominalSpecification", _sageWrap.CreateNonimalSpec(transaction.GetValueNullReturn("NominalSpecification") as string));           
        }

        #endregion

        #region helper methods
        
        /// <summary>
        /// Runs once, for the first detail record of the run; later records rely on these flags
        /// without checking.
        /// </summary>
        void CacheDetailFields(Transaction transaction)
        {
            _tranHasSupplierPartRefFld = transaction.HasField("SupplierPartRef");
            _tranHasLineIdFld = transaction.HasField("POPOrderReturnLine");
            _cachedDetailFields = true;//should be last statement executed in this method
        }

        /// <summary>
        /// Runs once per CreateTransactions, on the first header. It reads return numbering,
        /// cancelled-line recording and analysis-code settings from a new POP ledger.
        /// Multi-location mode comes from the first stock setting.
        /// </summary>
        void CacheTransactionFields(Transaction transaction)
        {
            _popLedger = POPLedger.CreateNew();
            _autoGenOrdNos = _popLedger.Setting.AutoGenOrderReturnNos;
            _recordCancelledLines = _popLedger.Setting.RecordCancelledOrdLines;

            _tranHasDocumentNoFld = transaction.HasField("DocumentNo");
            _tranHasTaxCodeFld = transaction.HasField(FIELD_SUPPLIER_DEL_ADDR_TAX_CODE);
            _tranHasDelAddCntryCodeFld = transaction.HasField("CountryCode");

            StockSettings settings = new StockSettings();
            _multiLocation = ((StockSetting)settings[0]).UseMultipleLocations;
            _warehouses = new Sage.Accounting.Stock.Warehouses();

            _amendAnalysisCodes = _popLedger.Setting.AmendAnalysisCodes;            
        }

        /// <summary>
        /// Disposes the object when it is not null.
        /// </summary>
        void DisposeObj(System.IDisposable obj)
        {
            if (obj != null)
            {
                obj.Dispose();
                obj = null;
            }
        }

        #endregion

        #region IDisposable implementation

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only an explicit Dispose call releases anything. The wrapper is disposed here too, so
        /// the caller must not use it afterwards.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // get rid of managed resources
                DisposeObj(_popLedger);
                DisposeObj(_additionalCharges);
                DisposeObj(_warehouses);
                DisposeObj(_sageWrap);
            }
        }

        #endregion
    }
}
