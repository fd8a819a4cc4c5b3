using Pelrobex.Data.Transform;
using Pelrobex.Resources;
using Sage.Accounting.Common;
using Sage.Accounting.Exceptions;
using Sage.Accounting.Exceptions.Financials;
using Sage.Accounting.Exceptions.Commercials;
using Sage.Accounting.OrderProcessing;
using Sage.Accounting.POP;
using Sage.Accounting.PurchaseLedger;
using Sage.Accounting.Stock;
using Sage.Accounting.Stock.Views;
using Sage.ObjectStore;
using System;

namespace Pelrobex.Connectors.Sage200
{
    /// <summary>
    /// Imports each POPReturn header with its POPReturnLine children as one purchase return, which
    /// is confirmed and posted at once. The field flags are read from the first header and the
    /// first detail line of the run, and then apply to every later transaction.
    /// </summary>
    class POPPurchaseReturn : ISage200Import, IDisposable
    {
        #region private vars

        private Sage.Accounting.Application _application;
        private string _transformId;
        private TransactionIterator _iterator;
        private eTransformErrorAction _errAction;
        private Sage200APIWrapper _sageWrap;

        //pop headers pop ledger
        private POPLedger _popLedger;
        private POPAdditionalCharges _additionalCharges;

        //cache the field values so only querried once instead of per transaction
        private const string SAGE200_POP_RTN_HDR = "POPReturn";
        private const string SAGE200_POP_RTN_DTL = "POPReturnLine";
        /// <summary>
        /// Set once the first detail line has been inspected. The flags it guards are never
        /// refreshed for later returns.
        /// </summary>
        private bool _cachedDetailFields;
        private bool _autoGenOrdNos;
        private bool _amendAnalysisCodes;
        private bool _recordCancelledLines;
        private bool _tranHasTaxCodeFld;
        private const string FIELD_SUPPLIER_DEL_ADDR_TAX_CODE = "TaxCode";
        private bool _tranHasSupplierPartRefFld;
        private bool _tranHasDelAddCntryCodeFld;
        private bool _tranHasDocumentNoFld;
        private bool _tranHasLineIdFld;
        private const string FIELD_LINE_TYPE = "LineType";
        private const string FIELD_LINE_REQUESTED_DATE = "RequestedDeliveryDate";
        private bool _multiLocation;
        private Warehouses _warehouses;

        #endregion private vars

        #region ISage200Import Members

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

        /// <summary>
        /// Returns are posted during import, so there is no print stage.
        /// </summary>
        bool ISage200Import.IsPrintJob
        {
            get { return false; }
        }

        void ISage200Import.CreateTransactions()
        {
            string tranId = string.Empty;

            // If the iterator is empty, nothing is cached and the loop below does not run.
            if (!_iterator.EOF)
            {
                _iterator.MoveFirst();
                Transaction tran = _iterator.Item();
                tranId = tran.TransactionId;

                // This runs before the id check so the ledger and stock settings are loaded once
                // for the whole import, not once per return.
                CacheTransactionFields(tran);

                //if the first Tran is not a POP return then dont do the import as it will create partial data!
                if (tranId != SAGE200_POP_RTN_HDR)
                    throw new Exception(string.Format(Sage200Rsrc.INVALID_ENTRY_TRAN_ID, tranId, SAGE200_POP_RTN_HDR));
            }

            int count = 0;
            // CreateEntry leaves the iterator back at header level. Without that, the next Read
            // would continue among the child lines.
            while (_iterator.Read())
            {
                Transaction tran = _iterator.Item();

                //call the framework audittracker and begin transform event
                _sageWrap.AuditController.OnProcess(_transformId, tran);

                CreateEntry(tran);
                ++count;
                // The count is passed by reference, so the memory manager may change it.
                MemoryManager.UpdateReleaseMemory(ref count);
            }
        }

        void ISage200Import.Post()
        {
            // Each return is already posted inside CreateEntry, so a separate post stage has
            // nothing to do.
            throw new NotSupportedException();
        }

        #endregion ISage200Import Members

        /// <summary>
        /// Order matters here: supplier, Update, lock, header fields, lines, address, then the
        /// fields that need lines, exchange rate last, Confirm and Post. Any failure is routed
        /// through the error action.
        /// </summary>
        private void CreateEntry(Transaction transaction)
        {
            POPReturn poPReturn = null;
            ActiveLock @lock = null;
            try
            {
                //create here because of scope we need it in error handling below
                poPReturn = new POPReturn();

                //This callbackhandler instance will re-instate cross-field logic which would 
                //otherwise be bypassed by 'set' methods in the Sage C# API.
                //e.g. Setting the Qty will recalculate the Net Amount.
                //Setting this callback obviously has some impact on performance
                poPReturn.Validated += new ValidatedEventHandler(_sageWrap.SageObjectSet_Validated);

                SelectSupplier(poPReturn, transaction);

                //so we can set some fields that need the lock
                poPReturn.Update();
                // The lock is taken only after Update, and the finally block releases it on every
                // path.
                @lock = Sage.Accounting.Application.Lock(poPReturn);

                _sageWrap.SetField(poPReturn, FIELD_LINE_REQUESTED_DATE, transaction);

                //add surpress warning of delivery date being empty
                Sage.Accounting.Application.AllowableWarnings.Add(poPReturn, typeof(Ex21190Exception));

                //stop allowing warning of zero document disc % being < Trade Discount %
                Sage.Accounting.Application.AllowableWarnings.Delete(poPReturn, typeof(Ex20503Exception));

                string defaultWarehouse = string.Empty;
                if (_multiLocation)
                {
                    //this will set the _defaultWareHouse in this scope and pass it down lower to line level
                    _sageWrap.SetFieldForeignKeyObject(transaction, "Warehouse", poPReturn, _warehouses, "Name", false);

                    // This is the header warehouse name. It is passed to each standard line and
                    // used when the line gives no warehouse. It stays empty when multiple
                    // locations are off.
                    defaultWarehouse = ((Sage.Accounting.PersistentWarehouse)poPReturn.Warehouse).Name;
                }

                // MoveParent returns to the header so the address fields below are read from the
                // header transaction, not the last line.
                if (_iterator.HasChild(SAGE200_POP_RTN_DTL) && _iterator.MoveChild(SAGE200_POP_RTN_DTL))
                {
                    while (_iterator.Read())
                    {
                        CreateDetailEntry(poPReturn, _iterator.Item(), defaultWarehouse);
                    }
                    _iterator.MoveParent();
                }

                POPDocDelAddress supDelAddr = poPReturn.POPDocDelAddress;
                _sageWrap.SetField(supDelAddr, "PostalName", transaction);
                _sageWrap.SetField(supDelAddr, "AddressLine1", transaction);
                _sageWrap.SetField(supDelAddr, "AddressLine2", transaction);
                _sageWrap.SetField(supDelAddr, "AddressLine3", transaction);
                _sageWrap.SetField(supDelAddr, "AddressLine4", transaction);
                _sageWrap.SetField(supDelAddr, "City", transaction);
                _sageWrap.SetField(supDelAddr, "County", transaction);
                _sageWrap.SetField(supDelAddr, "PostCode", transaction);
                _sageWrap.SetField(supDelAddr, "Country", transaction);
                _sageWrap.SetField(supDelAddr, "Contact", transaction);
                _sageWrap.SetField(supDelAddr, "TelephoneNo", transaction);
                _sageWrap.SetField(supDelAddr, "FaxNo", transaction);
                _sageWrap.SetField(supDelAddr, "EmailAddress", transaction);
                _sageWrap.SetField(supDelAddr, "TaxNo", transaction);

                if (_tranHasTaxCodeFld)
                {
                    _sageWrap.SetTaxCode(transaction, FIELD_SUPPLIER_DEL_ADDR_TAX_CODE, supDelAddr, FIELD_SUPPLIER_DEL_ADDR_TAX_CODE);
                }

                if (_tranHasDelAddCntryCodeFld)
                {
                    _sageWrap.SetField(supDelAddr, "CountryCode", _sageWrap.GetCountryByCode(transaction.GetValueNullReturn("CountryCode") as string));
                }

                //these fields are only settable if the transaction has at least one line, so do them now!
                _sageWrap.SetFieldDecimal(poPReturn, "SettlementDiscPercent", transaction, 2);
                _sageWrap.SetField(poPReturn, "SettlementDiscountDays", transaction);
                _sageWrap.SetFieldDecimal(poPReturn, "DocumentDiscountPercent", transaction, 2);
                _sageWrap.SetField(poPReturn, "DocumentCreatedBy", transaction);
                _sageWrap.SetField(poPReturn, "DocumentOriginatorName", transaction);
                if (_amendAnalysisCodes)
                {
                    _sageWrap.SetAnalysisFields(transaction, typeof(POPOrderReturn), poPReturn);
                }

                //exchange rate must be set last!
                _sageWrap.SetFieldDecimal(poPReturn, "ExchangeRate", transaction, 6);
                //remove lock surpress warning of delivery date being empty
                Sage.Accounting.Application.AllowableWarnings.Delete(poPReturn, typeof(Ex21190Exception));
                //allow this warning so confirm and post go through
                Sage.Accounting.Application.AllowableWarnings.Add(poPReturn, typeof(Ex20579Exception));

                //cofirm the return
                poPReturn.Confirm();

                // Commit is reached only if Post returns.
                using (PersistentObjectTransaction dbTran = new PersistentObjectTransaction())
                {
                    poPReturn.Post();
                    dbTran.Commit();
                }

                //call the framework audittracker and record success event
                _sageWrap.AuditController.OnInsert(_transformId, transaction);


                if (_tranHasDocumentNoFld)
                    transaction.SetFieldValue("DocumentNo", poPReturn.DocumentNo, true);

                return;
            }
            catch (Ex20579Exception)
            {
                //do nothing, we allow warnings in this case to post!
                return;
            }
            catch (Exception ex)
            {
                // ABORT cancels and rethrows, which stops the import. FORCE posts the return as it
                // stands and records it as inserted. IGNORE cancels and moves on to the next
                // return.
                switch (_errAction)
                {
                    case eTransformErrorAction.eTransformErrorActionAbort:
                        _sageWrap.LogError(transaction, ex, Sage200Rsrc.POP_PO_ORDER_ERR);
                        poPReturn.Cancel(true);
                        throw;
                    case eTransformErrorAction.eTransformErrorActionContinue:
                        _sageWrap.LogError(transaction, ex, Sage200Rsrc.POP_PO_ORDER_ERR_ATTEMPT_SAVE);
                        using (PersistentObjectTransaction dbTran = new PersistentObjectTransaction())
                        {
                            poPReturn.Post();
                            dbTran.Commit();
                        }
                        if (_tranHasDocumentNoFld)
                            transaction.SetFieldValue("DocumentNo", poPReturn.DocumentNo, true);
                        _sageWrap.AuditController.OnInsert(_transformId, transaction);
                        break;
                    case eTransformErrorAction.eTransformErrorActionRejectRecord:
                        _sageWrap.LogError(transaction, ex, Sage200Rsrc.POP_PO_ORDER_ERR);
                        poPReturn.Cancel(false);
                        break;
                }
                return;
            }
            finally
            {
                // This runs on every path, including a rethrow under ABORT. The lock is released
                // first, then the return is disposed, then the iterator is moved back to header
                // level.
                if (@lock != null)
                    ((IDisposable)@lock).Dispose();

                ((IDisposable)poPReturn).Dispose();

                //if first tran was a header don't move
                if (_iterator.Item().TransactionId != SAGE200_POP_RTN_HDR)
                    _iterator.MoveParent();
            }
        }

        /// <summary>
        /// Throws when no supplier matches, which sends the whole return to the error action.
        /// </summary>
        private void SelectSupplier(POPReturn purchaseReturn, Transaction transaction)
        {
            string supplierRef = transaction.GetValueNullReturn("Supplier") as string;

            //get the supplier using the long ref, which should be unque, failing that grab first by short ref
            Supplier supplier = _sageWrap.GetSupplierByRef(supplierRef);
            if (supplier == null)
            {
                throw new Sage200ImportException(string.Format( Sage200Rsrc.PL_INVALID_SUPPLIER, supplierRef));
            }

            _sageWrap.SetField(purchaseReturn, "Supplier", supplier);

            //this is something we can probably enforce in the UI, because if it is not set then it will
            //autogen, even if it is also set
            if (!_autoGenOrdNos)
                _sageWrap.SetField(purchaseReturn, "DocumentNo", transaction);

            _sageWrap.SetField(purchaseReturn, "DocumentDate", transaction);

            //the user can fiddle this field if it is intentionally set to something meaningful
            //if it is not set it will probably default to the autogenorder number but depends per customer what it is acctually set too!
            _sageWrap.SetField(purchaseReturn, "SupplierDocumentNo", transaction);
        }


        /// <summary>
        /// Adds a detail line to the POP return
        /// </summary>
        /// <param name="purchaseReturn">The purchase return to add the detail line too</param>
        /// <param name="dtlTransaction">The transaction containing the detail information</param>
        /// <param name="defaultWarehouse">name of default warehse at header level to pass down to line level</param>
        private void CreateDetailEntry(POPReturn purchaseReturn, Transaction dtlTransaction, string defaultWarehouse)
        {
            // Runs once per import, on the first detail line seen.
            if (!_cachedDetailFields)
                CacheDetailFields(dtlTransaction);

            string lineTypeStr = dtlTransaction.GetValueNullReturn(FIELD_LINE_TYPE) as string;
            int lineTypeInt = 0;
            // Empty, non-numeric or undefined values all throw here, for example "abc" or a number
            // outside LineTypeEnum. This is outside the try below, so the line error handling
            // never sees it, and the whole return goes to CreateEntry's error action.
            if (string.IsNullOrEmpty(lineTypeStr)
                || !int.TryParse(lineTypeStr, out lineTypeInt)
                || !Enum.IsDefined(typeof(LineTypeEnum), lineTypeInt))
            {
                throw new Sage200ImportException(string.Format(Sage200Rsrc.ORDER_INVALID_LINETYPE, lineTypeStr));
            }

            try
            {
                // Any other defined line type adds nothing and raises no error.
                switch ((LineTypeEnum)lineTypeInt)
                {
                    case LineTypeEnum.EnumLineTypeStandard:
                        AddNonTraceableStandardItemLine(purchaseReturn, dtlTransaction, defaultWarehouse);
                        break;

                    case LineTypeEnum.EnumLineTypeFreeText:
                        AddFreeTextLine(purchaseReturn, dtlTransaction);
                        break;

                    case LineTypeEnum.EnumLineTypeCharge:
                        AddAdditionalChargeLine(purchaseReturn, dtlTransaction);
                        break;

                    case LineTypeEnum.EnumLineTypeComment:
                        AddCommentLine(purchaseReturn, dtlTransaction);
                        break;
                }
            }
            catch (Exception ex)
            {
                _sageWrap.LogError(dtlTransaction, ex, Sage200Rsrc.POP_PO_ORDER_LINE_ERR);
                // ABORT and IGNORE both rethrow, so the whole return fails in CreateEntry. FORCE
                // swallows the error and skips only this line, and the return continues without
                // it.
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

        private void AddNonTraceableStandardItemLine(POPReturn purchaseReturn, Transaction transaction, string defaultWarehouse)
        {
            //Get the Item
            string itemCode = transaction.GetValueNullReturn("Item") as string;
            StockItem item = _sageWrap.GetStockItemByCode(itemCode);

            //now get its corresponsing warehouse item
            WarehouseStockItemView warehouseStockItemView = null;
            WarehouseStockItemViews warehouseStockItemViews = new WarehouseStockItemViews();
            string warehouseName = transaction.GetValueNullReturn("Warehouse") as string;
            // The line's own warehouse takes precedence over the header default.
            if (string.IsNullOrEmpty(warehouseName))
            {
                warehouseName = defaultWarehouse;
            }
            Filters filters = warehouseStockItemViews.Query.Filters;
            filters.Clear();
            filters.Add(new Filter("Item", item.Item));
            filters.Add(new Filter("WarehouseName", warehouseName));
            warehouseStockItemViews.Find();


            // Only the first match is used. If there is none, the warehouse item is left at its
            // default.
            foreach (WarehouseStockItemView wshi in warehouseStockItemViews)
            {
                warehouseStockItemView = wshi;
                break;
            }

            POPStandardItemLine poItemLine = new POPStandardItemLine();

            //This callbackhandler instance will re-instate cross-field logic which would
            //otherwise be bypassed by 'set' methods in the Sage C# API.
            poItemLine.Validated += new ValidatedEventHandler(_sageWrap.SageObjectSet_Validated);

            poItemLine.POPOrderReturn = purchaseReturn;

            //set the item first so the prices can be set appropraitely
            try
            {
                _sageWrap.SetField(poItemLine, "Item", item);
                _sageWrap.SetField(poItemLine, "ItemDescription", transaction);

                if (_tranHasSupplierPartRefFld && transaction.IsFieldSet("SupplierPartRef"))
                    poItemLine.SupplierPartRef = transaction.GetValue("SupplierPartRef").ToString();

                //set the warehouse item used by the detail; it will default if not set
                if (null != warehouseStockItemView)
                {
                    _sageWrap.SetField(poItemLine, "WarehouseItem", warehouseStockItemView.WarehouseItem);
                }

                StockItemUnit stockItemUnit = GetStockItemUnit(item, transaction.GetValueNullReturn("BuyingUnit") as string);
                // The buying unit is applied only when the product group buys in multiple units.
                // Otherwise the line keeps the item's default unit.
                if (stockItemUnit != null && item.ProductGroup.BuyQuantsUseMultUnits)
                {
                      poItemLine.BuyingUnit = stockItemUnit;
                }

                // Quantity is set after the buying unit so it is read in that unit.
                _sageWrap.SetFieldDecimal(poItemLine, "LineQuantity", transaction, 5);

                _sageWrap.SetField(poItemLine, "PricingUnitDescription", transaction);

                // Pricing unit goes before the buying price so the price is taken per that unit.
                stockItemUnit = GetStockItemUnit(item, transaction.GetValueNullReturn("PricingUnit") as string);
                if (stockItemUnit != null)
                {
                    poItemLine.PricingUnit = stockItemUnit;
                }
                _sageWrap.SetFieldDecimal(poItemLine, "UnitBuyingPrice", transaction, 5);
                _sageWrap.SetFieldDecimal(poItemLine, "UnitDiscountPercent", transaction, 2);
                _sageWrap.SetFieldDecimal(poItemLine, "UnitDiscountValue", transaction, 5);
                // Lines read their tax code from the same "TaxCode" field name as the delivery
                // address.
                _sageWrap.SetTaxCode(transaction, FIELD_SUPPLIER_DEL_ADDR_TAX_CODE, poItemLine, FIELD_SUPPLIER_DEL_ADDR_TAX_CODE);

                // Get Analysis Fields
                if (_amendAnalysisCodes)
                {
                    _sageWrap.SetAnalysisFields(transaction, typeof(POPOrderReturn), poItemLine);
                }

                SetNominalAnlysis(poItemLine, transaction);
                // Each line is posted before it is added to the return's Lines.
                poItemLine.Post(_recordCancelledLines);

                purchaseReturn.Lines.Add(poItemLine);
             
                SetLineIdToTransaction(poItemLine, transaction);
            }
            finally
            {
                // Clears warnings registered against the line even when setting a field threw.
                Sage.Accounting.Application.AllowableWarnings.DeleteAll(poItemLine);
            }
        }

        private void SetLineIdToTransaction(Sage.Accounting.PersistentPOPOrderReturnLine itemLine, Transaction detailLine)
        {
            //we're going to set the id of the line to the tran which has the line info
            //this may be problematic in an ADD sceanrio, where they both exist!
            if (_tranHasLineIdFld)
                detailLine.SetFieldValue("POPOrderReturnLine", itemLine.POPOrderReturnLine.ToString(), true);
        }

        /// <summary>
        /// Returns null when the item has no trading unit with that name, and callers then leave
        /// the unit unchanged.
        /// </summary>
        private StockItemUnit GetStockItemUnit(StockItem stockItem, string stockItemUnitName)
        {
            StockItemUnit stockItemUnit = null;

            StockItemUnitViews stockItemViews = new StockItemUnitViews();
            Filters filters = stockItemViews.Query.Filters;
            filters.Clear();
            filters.Add(new Filter("ItemID", stockItem.Item));
            filters.Add(new Filter("UnitOfMeasureTypeID", UnitTypeEnum.EnumUnitTypeTrading)); //this does not apply to the FreetText lines
            filters.Add(new Filter("Name", stockItemUnitName));
            stockItemViews.Find();

            if (stockItemViews.First != null)
            {
                stockItemUnit = stockItemViews.First.StockItemUnit;
            }

            return stockItemUnit;
        }

        private void AddFreeTextLine(POPReturn purchaseReturn, Transaction transaction)
        {
            POPFreeTextLine poFreeTextLine = new POPFreeTextLine();

            poFreeTextLine.POPOrderReturn = purchaseReturn;

            //Set the fields the normal way
            _sageWrap.SetField(poFreeTextLine, "ItemDescription", transaction);
            _sageWrap.SetFieldDecimal(poFreeTextLine, "LineQuantity", transaction, 5);
            _sageWrap.SetFieldDecimal(poFreeTextLine, "UnitBuyingPrice", transaction, 5);
            _sageWrap.SetFieldDecimal(poFreeTextLine, "UnitDiscountPercent", transaction, 2);
            _sageWrap.SetFieldDecimal(poFreeTextLine, "UnitDiscountValue", transaction, 5);
            _sageWrap.SetField(poFreeTextLine, "BuyingUnitDescription", transaction);
            _sageWrap.SetTaxCode(transaction, FIELD_SUPPLIER_DEL_ADDR_TAX_CODE, poFreeTextLine, FIELD_SUPPLIER_DEL_ADDR_TAX_CODE);

            // Get Analysis Fields
            if (_amendAnalysisCodes)
            {
                _sageWrap.SetAnalysisFields(transaction, typeof(POPOrderReturn), poFreeTextLine);
            }

            SetNominalAnlysis(poFreeTextLine, transaction);
            poFreeTextLine.Post(_recordCancelledLines);

            // Add this POP detail free text line to the return
            purchaseReturn.Lines.Add(poFreeTextLine);

            SetLineIdToTransaction(poFreeTextLine, transaction);
        }

        private void AddAdditionalChargeLine(POPReturn purchaseReturn, Transaction transaction)
        {
            POPAdditionalChargeLine poAdditionalChargeLine = new POPAdditionalChargeLine();

            poAdditionalChargeLine.POPOrderReturn = purchaseReturn;


            // Find the additional charge by code 
            if (_additionalCharges == null)
                _additionalCharges = new POPAdditionalCharges();

            //additional charges are variable so they are non-updateable
            _sageWrap.SetFieldForeignKeyObject(transaction,
                                            "StoredCharge",
                                            poAdditionalChargeLine,
                                            _additionalCharges,
                                            "Code",
                                            false);

            _sageWrap.SetField(poAdditionalChargeLine, "ItemDescription", transaction);

            //ChargeValue is cashvalue not percentage
            _sageWrap.SetField(poAdditionalChargeLine, "ChargeValue", transaction);
            _sageWrap.SetTaxCode(transaction, FIELD_SUPPLIER_DEL_ADDR_TAX_CODE, poAdditionalChargeLine, FIELD_SUPPLIER_DEL_ADDR_TAX_CODE);

            SetNominalAnlysis(poAdditionalChargeLine, transaction);
            // Unlike the item and free-text lines, charge and comment lines are posted without the
            // record-cancelled-lines setting.
            poAdditionalChargeLine.Post();

            // Add this POP order detail line to the POP order
            purchaseReturn.Lines.Add(poAdditionalChargeLine);

            SetLineIdToTransaction(poAdditionalChargeLine, transaction);
        }

        private void AddCommentLine(POPOrderReturn POPOrder, Transaction transaction)
        {
            POPCommentLine poCommentLine = new POPCommentLine();

            poCommentLine.POPOrderReturn = POPOrder;

            _sageWrap.SetField(poCommentLine, "ItemDescription", transaction);
            _sageWrap.SetField(poCommentLine, "ShowOnSupplierDocs", transaction);

            poCommentLine.Post();

            // Add this POP order (free text) detail line to the POP order
            POPOrder.Lines.Add(poCommentLine);

            SetLineIdToTransaction(poCommentLine, transaction);
        }

        private void SetNominalAnlysis(POPOrderReturnLine itemLine, Transaction transaction)
        {
            // The nominal specification comes from a single string field on the line.
            _sageWrap.SetField(itemLine, "NominalSpecification", _sageWrap.CreateNonimalSpec(transaction.GetValueNullReturn("NominalSpecification") as string));
        }

        private void CacheDetailFields(Transaction transaction)
        {
            _tranHasSupplierPartRefFld = transaction.HasField("SupplierPartRef");
            _tranHasLineIdFld = transaction.HasField("POPOrderReturnLine");
            _cachedDetailFields = true;
        }

        private void CacheTransactionFields(Transaction transaction)
        {
            // The return-number, cancelled-line and analysis-code settings are read once here and
            // hold for the whole import.
            _popLedger = POPLedger.CreateNew();
            _autoGenOrdNos = _popLedger.Setting.AutoGenOrderReturnNos;
            _recordCancelledLines = _popLedger.Setting.RecordCancelledOrdLines;
            _tranHasDocumentNoFld = transaction.HasField("DocumentNo");
            _tranHasTaxCodeFld = transaction.HasField(FIELD_SUPPLIER_DEL_ADDR_TAX_CODE);
            _tranHasDelAddCntryCodeFld = transaction.HasField("CountryCode");
            // Only the first stock settings record is consulted.
            _multiLocation = new Sage.Accounting.Stock.StockSettings()[0].UseMultipleLocations;
            _warehouses = new Warehouses();

            _amendAnalysisCodes = _popLedger.Setting.AmendAnalysisCodes;
        }

        #region Dispose
        /// <summary>
        /// Accepts null, so fields never created, such as _additionalCharges when no charge line
        /// was seen, can be passed.
        /// </summary>
        private void DisposeObj(IDisposable obj)
        {
            if (obj != null)
            {
                obj.Dispose();
                obj = null;
            }
        }

        ~POPPurchaseReturn()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The finalizer path releases nothing; only an explicit Dispose frees the Sage objects.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                DisposeObj(_popLedger);
                DisposeObj(_additionalCharges);
                DisposeObj(_warehouses);
                // This import disposes the wrapper it was given in Initialise, so the wrapper
                // cannot be reused afterwards.
                DisposeObj(_sageWrap);
            }
        }
        #endregion Dispose

    }
}
