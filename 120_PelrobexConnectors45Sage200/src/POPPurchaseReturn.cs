/*
 * Imports purchase order returns into Sage 200 from a transform iterator, building one POPReturn
 * per header entry with its supplier, delivery address, discounts and child lines, then confirming
 * and posting it inside a persistent-object transaction. Initialise must run first to store the
 * iterator, error action and wrapper. CreateTransactions then checks that the first entry is a
 * POPReturn header, caches ledger and stock settings and which optional fields the entries carry,
 * and loops over the headers. Each child POPReturnLine entry is routed by its LineType to a line
 * builder, which links the line to the return, posts it and can write its id back. Failures follow
 * the configured error action, and Dispose releases the cached Sage collections and the wrapper.
 */
using System;
using Sage.Accounting;
using Sage.Accounting.BankAccountManagement;
using Sage.Accounting.Common;
using Sage.Accounting.CompanySettings;
using Sage.Accounting.FixedAssets;
using Sage.Accounting.Nominal;
using Sage.Accounting.PurchaseLedger;
using Sage.Accounting.SalesLedger;
using Sage.Accounting.Stock;
using Sage.Accounting.ProjectCosting;
using Sage.Manufacturing.BusinessObjects;
using Sage.Manufacturing.BusinessObjects.Enumerates;
using Sage.Manufacturing.BusinessObjects.JobCosting;
using Sage.Manufacturing.BusinessObjects.ManufacturingManagement;
using Sage.Accounting.People;
using Sage.Accounting.TimesheetAndExpenses;
using Sage.Accounting.Contracts.TimesheetsAndExpenses;
using Pelrobex.Resources;

using Sage.Accounting.POP;
using Sage.Accounting.Purchase.Orders;
using Sage.ObjectStore;
using Sage.Accounting.OrderProcessing;

namespace Pelrobex.Connectors45.Sage200 {
    /// <summary>
    /// Creates post purchase entries
    /// </summary>
    internal class POPPurchaseReturn : ISage200Import, IDisposable {
        const string SAGE200_POP_RTN_HDR = "POPReturn";
        const string SAGE200_POP_RTN_DTL = "POPReturnLine";
        /// <summary>
        /// The same field name is used for the delivery address tax code and for the tax code on
        /// standard, free text and charge lines.
        /// </summary>
        const string FIELD_SUPPLIER_DEL_ADDR_TAX_CODE = "TaxCode";
        const string FIELD_LINE_TYPE = "LineType";
        const string FIELD_LINE_REQUESTED_DATE = "RequestedDeliveryDate";

        #region Fields
        /// <summary>
        /// Created on the first charge line and kept for all later entries, so stored charges are
        /// looked up in one collection; it is disposed in Dispose.
        /// </summary>
        POPAdditionalCharges _additionalCharges;
        /// <summary>
        /// These settings flags are filled once per import by CacheTransactionFields from the POP
        /// ledger and stock settings.
        /// </summary>
        bool _amendAnalysisCodes;
        Application _application;
        bool _autoGenOrdNos;
        /// <summary>
        /// Set by the first detail line seen, so the detail field flags below it are taken from
        /// that line and assumed for every later line of every entry.
        /// </summary>
        bool _cachedDetailFields;
        eTransformErrorAction _errAction;
        Data.Transform.TransactionIterator _iterator;
        bool _multiLocation;
        POPLedger _popLedger;
        bool _recordCancelledLines;
        /// <summary>
        /// The importer disposes the wrapper in Dispose(true), so the wrapper must not be reused
        /// after this object is disposed.
        /// </summary>
        Sage200APIWrapper _sageWrap;
        bool _tranHasDelAddCntryCodeFld;
        /// <summary>
        /// The header field presence flags are read from the first header entry only and applied to
        /// all headers.
        /// </summary>
        bool _tranHasDocumentNoFld;
        bool _tranHasLineIdFld;
        bool _tranHasSupplierPartRefFld;
        bool _tranHasTaxCodeFld;
        string _transformId;
        Warehouses _warehouses;
        #endregion

        /// <summary>
        /// Must be called before CreateTransactions, which uses the iterator, error action and
        /// wrapper stored here.
        /// </summary>
        void ISage200Import.Initialise(string transformId, 
                                       Data.Transform.TransactionIterator iterator,
                                       eERPUpdateOperation updateOperation, 
                                       eTransformErrorAction errorAction, 
                                       Sage200APIWrapper wrapper) {
            _transformId = transformId;
            _iterator = iterator;
            _errAction = errorAction;
            _sageWrap = wrapper;
            _application = wrapper.Application;
        }

        bool ISage200Import.IsPrintJob {
            get { return false; }
        }

        void ISage200Import.CreateTransactions() {
            String transactionId = String.Empty;
            // With an empty iterator nothing is cached and no type check happens; the read loop
            // below then finds no entries.
            if (!_iterator.EOF) { //cache the transaction id of the first entry, need to raise error if not POPReturn later
                _iterator.MoveFirst();
                Data.Transform.Transaction transaction = _iterator.Item();
                transactionId = transaction.TransactionId;
                // Settings are cached before the type check, so they are loaded even when the
                // import is then rejected for a wrong transaction id.
                CacheTransactionFields(transaction);
                if (transactionId != SAGE200_POP_RTN_HDR) {
                    throw new Exception(String.Format(Sage200Rsrc.INVALID_ENTRY_TRAN_ID, transactionId, SAGE200_POP_RTN_HDR));
                }
            }
            int memSweepCount = 0;
            while (_iterator.Read()) { //read all the entries of Supplier Entry
                Data.Transform.Transaction transaction = _iterator.Item();
                // The audit is told about the entry before it is built, and CreateEntry reports
                // the insert only after a successful post.
                _sageWrap.AuditController.OnProcess(_transformId, transaction);
                CreateEntry(transaction);
                memSweepCount++;
                // The running count is passed by reference to the memory manager after every
                // entry.
                MemoryManager.UpdateReleaseMemory(ref memSweepCount);
            }
        }

        /// <summary>
        /// Nothing is done here because each return is confirmed and posted inside CreateEntry.
        /// </summary>
        void ISage200Import.Post() {
        }

        #region Private Methods
        /// <summary>
        /// Builds, confirms and posts one return, and leaves the iterator back at header level even
        /// when a line fails.
        /// </summary>
        void CreateEntry(Data.Transform.Transaction transaction) {
            POPReturn newPOPReturn = null;
            ActiveLock existLock = null;
            try {
                try {
                    newPOPReturn = new POPReturn();
                    // Routes validation messages from the return to the wrapper's handler.
                    newPOPReturn.Validated += _sageWrap.SageObjectSet_Validated;

                    // A supplier that cannot be found throws here and goes to the error-action
                    // handling below.
                    SelectSupplier(newPOPReturn, transaction);
                    //For some reasons if commit is not done before locking, it would not update the database.
                    //The Save is done by its own and the Commit return doesnt access database
                    newPOPReturn.Update();
                    // The lock is released in the finally block whatever the outcome.
                    existLock = Application.Lock(newPOPReturn);
                    _sageWrap.SetField(newPOPReturn, FIELD_LINE_REQUESTED_DATE, transaction);
                    
                    //Make sure the not supplied Del Address information do not show the (2090) waring.                    
                    Application.AllowableWarnings.Add(newPOPReturn, typeof(Sage.Accounting.Exceptions.Ex21190Exception));
                    Application.AllowableWarnings.Delete(newPOPReturn, typeof(Sage.Accounting.Exceptions.Ex20503Exception));      //Update Stock field Max level

                    String warehouse = string.Empty;
                    // With multiple locations the header warehouse is looked up by name and passed
                    // to the lines as their default. Otherwise the default stays empty, and each
                    // standard line must name its own warehouse.
                    if (_multiLocation) {
                        _sageWrap.SetFieldForeignKeyObject(transaction, "Warehouse", newPOPReturn, _warehouses, "Name", false);
                        warehouse = newPOPReturn.Warehouse.Name;
                    }
                    // After all child lines are read, MoveParent returns the iterator to header
                    // level so the outer loop in CreateTransactions reads the next header.
                    if (_iterator.HasChild(SAGE200_POP_RTN_DTL)) {
                        if (_iterator.MoveChild(SAGE200_POP_RTN_DTL)) {
                            while (_iterator.Read()) {
                                CreateDetailEntry(newPOPReturn, _iterator.Item(), warehouse);
                            }
                            _iterator.MoveParent();
                        }
                    }
                    //Set up header info
                    POPDocDelAddress delAddress = newPOPReturn.POPDocDelAddress as POPDocDelAddress;
                    // The delivery address is filled after the lines have been added.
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
                    _sageWrap.SetField(delAddress, "TelephoneNo", transaction);
                    _sageWrap.SetField(delAddress, "FaxNo", transaction);
                    _sageWrap.SetField(delAddress, "EmailAddress", transaction);
                    _sageWrap.SetField(delAddress, "TaxNo", transaction);
                    // The address tax code and country code are set only when the header entry has
                    // those fields.
                    if (_tranHasTaxCodeFld) {
                        _sageWrap.SetTaxCode(transaction, FIELD_SUPPLIER_DEL_ADDR_TAX_CODE, delAddress, FIELD_SUPPLIER_DEL_ADDR_TAX_CODE);
                    }
                    if (_tranHasDelAddCntryCodeFld) {
                        // The country is resolved through the wrapper from the entry's country
                        // code before it is assigned.
                        _sageWrap.SetField(delAddress, "CountryCode", _sageWrap.GetCountryByCode(transaction.GetValueNullReturn("CountryCode") as string));
                    }
                    // Percentages are set to 2 decimal places and the exchange rate to 6.
                    _sageWrap.SetFieldDecimal(newPOPReturn, "SettlementDiscPercent", transaction, 2);
                    _sageWrap.SetField(newPOPReturn, "SettlementDiscountDays", transaction);
                    _sageWrap.SetFieldDecimal(newPOPReturn, "DocumentDiscountPercent", transaction, 2);
                    _sageWrap.SetField(newPOPReturn, "DocumentCreatedBy", transaction);
                    _sageWrap.SetField(newPOPReturn, "DocumentOriginatorName", transaction);
                    if (_amendAnalysisCodes) {
                        _sageWrap.SetAnalysisFields(transaction, typeof(POPOrderReturn), newPOPReturn); 
                    }
                    _sageWrap.SetFieldDecimal(newPOPReturn, "ExchangeRate", transaction, 6);  
                    // This allowance lasts only while the lines and header fields are being set,
                    // and it is removed before Confirm.
                    Application.AllowableWarnings.Delete(newPOPReturn, typeof(Sage.Accounting.Exceptions.Ex21190Exception));  //Update Stock field Max level

                    //Confirm, Post and Save
                    newPOPReturn.Confirm();
                    // Commit is reached only if Post returns, so a throwing Post leaves the
                    // transaction uncommitted.
                    using (PersistentObjectTransaction trans = new PersistentObjectTransaction()) {
                        newPOPReturn.Post();
                        trans.Commit();
                    }
                    _sageWrap.AuditController.OnInsert(_transformId, transaction);
                    if (_tranHasDocumentNoFld) {
                        transaction.SetFieldValue("DocumentNo", newPOPReturn.DocumentNo, true);
                    }
                    return;
                }
                catch (Sage.Accounting.Exceptions.Ex20579Exception) { return; /*warehouse failure, can't trace this so just conitue */ }
                catch (Exception x) {
                    // Fail logs the error, cancels the return and rethrows to stop the transform.
                    // Warn logs it, still posts the return, and records the number and the audit
                    // insert. Warn3PartyDBFail logs it, cancels the return and lets the import
                    // continue with the next entry.
                    switch (_errAction) {
                        case eTransformErrorAction.Fail: {
                            // Transform will fail, cancel current entry
                            _sageWrap.LogError(transaction, x, Sage200Rsrc.POP_PO_ORDER_ERR);
                            newPOPReturn.Cancel(true);
                            throw;
                        }
                        case eTransformErrorAction.Warn: {
                            _sageWrap.LogError(transaction, x, Sage200Rsrc.POP_PO_ORDER_ERR_ATTEMPT_SAVE);
                            using (PersistentObjectTransaction trans = new PersistentObjectTransaction()) {
                                newPOPReturn.Post();
                                trans.Commit();
                            }
                            if (_tranHasDocumentNoFld) {
                                transaction.SetFieldValue("DocumentNo", newPOPReturn.DocumentNo, true);
                            }
                            _sageWrap.AuditController.OnInsert(_transformId, transaction);
                            break;
                        }
                        case eTransformErrorAction.Warn3PartyDBFail: {
                            // Revert to failed transaction - need to just continue with the transform
                            _sageWrap.LogError(transaction, x, Sage200Rsrc.POP_PO_ORDER_ERR);
                            newPOPReturn.Cancel(false);
                            break;
                        }
                    }
                }
            }
            finally {
                // An exception while lines are read can leave the iterator at the detail level. In
                // that case MoveParent restores header level, so the next Read does not pick up
                // leftover detail entries.
                if (existLock != null) existLock.Dispose();
                // POPReturn is a MetaDataObject and hence needs to be handled explicitly. Looks like the same issue exists for PL/SL newSupplier/newCustomers...
                newPOPReturn.Dispose();
                // On occassion we can be left with a detail objects on the dataset and the entry has failed to save.
                // The detail could well be output in the Write stage causing a mismatch in entries - safer to abort the entire entry in this case
                if (_iterator.Item().TransactionId != SAGE200_POP_RTN_HDR) _iterator.MoveParent();
            }
            return;
        }

        void SelectSupplier(POPReturn purchaseReturn, Data.Transform.Transaction transaction) {
            String supplierRef = transaction.GetValueNullReturn("Supplier") as string;
            Supplier supplier = _sageWrap.GetSupplierByRef(supplierRef);
            if (supplier == null) {
                throw new Sage200ImportException(String.Format(Sage200Rsrc.PL_INVALID_SUPPLIER, supplierRef));
            }
            _sageWrap.SetField(purchaseReturn, "Supplier", supplier);         
            if (!_autoGenOrdNos) {     //for autogen 
                _sageWrap.SetField(purchaseReturn, "DocumentNo", transaction);
            }
            _sageWrap.SetField(purchaseReturn, "DocumentDate", transaction);
            _sageWrap.SetField(purchaseReturn, "SupplierDocumentNo", transaction); 
        }

        /// <summary>
        /// The LineType must be numeric text naming a defined LineTypeEnum value. For example, an
        /// empty value or "Standard" fails TryParse. That check throws outside the try, so it is
        /// not logged here and goes straight to the entry-level handling in CreateEntry.
        /// </summary>
        void CreateDetailEntry(POPReturn purchaseReturn, Data.Transform.Transaction dtlTransaction, string defaultWarehouse) {
            if (!_cachedDetailFields) {
                CacheDetailFields(dtlTransaction);
            }
            //If Line type is Item line, it could be Traceable or Non-traceable
            String lineType = dtlTransaction.GetValueNullReturn(FIELD_LINE_TYPE) as string;
            Int32 lineTypeVal = 0;
            //Check if the value is valid LineType
            if (String.IsNullOrEmpty(lineType) || !Int32.TryParse(lineType, out lineTypeVal) || !Enum.IsDefined(typeof(LineTypeEnum), lineTypeVal)) {
                throw new Sage200ImportException(string.Format(Sage200Rsrc.ORDER_INVALID_LINETYPE, lineType));
            }
            try {
                // A defined line type other than these four cases adds no line and raises no
                // error.
                switch ((LineTypeEnum)lineTypeVal) {
                    case LineTypeEnum.EnumLineTypeStandard: {
                        AddNonTraceableStandardItemLine(purchaseReturn, dtlTransaction, defaultWarehouse);
                        break;
                    }
                    case LineTypeEnum.EnumLineTypeFreeText: {
                        AddFreeTextLine(purchaseReturn, dtlTransaction);
                        break;
                    }
                    case LineTypeEnum.EnumLineTypeCharge: {
                        AddAdditionalChargeLine(purchaseReturn, dtlTransaction);
                        break;
                    }
                    case LineTypeEnum.EnumLineTypeComment: {
                        AddCommentLine(purchaseReturn, dtlTransaction);
                        break;
                    }
                }
            }
            catch (Exception x) {
                // Fail and Warn3PartyDBFail rethrow, so CreateEntry applies its own handling to
                // the whole return. Warn swallows the error, so the remaining lines are still read
                // and the return is still posted without this line.
                _sageWrap.LogError(dtlTransaction, x, Sage200Rsrc.POP_PO_ORDER_LINE_ERR);
                switch (_errAction) {
                    case eTransformErrorAction.Fail: {
                            // Transform will fail, no need to continue
                            throw;
                        }
                    case eTransformErrorAction.Warn: {
                            // Maintains the old logic, will attempt to post despite issues with detail lines
                            break;
                        }
                    case eTransformErrorAction.Warn3PartyDBFail: {
                            // Aborts entire entry on detail failure
                            throw;
                        }
                }
            }
        }

        /// <summary>
        /// The line's warehouse falls back to the header default. The first WarehouseStockItemView
        /// matching the item and warehouse name is used, and if none matches, WarehouseItem is left
        /// unset.
        /// </summary>
        void AddNonTraceableStandardItemLine(POPReturn purchaseReturn, 
                                             Data.Transform.Transaction transaction, 
                                             string defaultWarehouse) {
            //A.Special process for Item Code and Warehouse 
            string itemCode = transaction.GetValueNullReturn("Item") as string;
            StockItem stockItem = _sageWrap.GetStockItemByCode(itemCode);
            Sage.Accounting.Stock.Views.WarehouseStockItemView itemStock = null;
            Sage.Accounting.Stock.Views.WarehouseStockItemViews viewSet = new Sage.Accounting.Stock.Views.WarehouseStockItemViews();
            //with the selected StockItem and Warehouse, Find and bring up the right WarehouseStockItemView object.
            string warehouseName = transaction.GetValueNullReturn("Warehouse") as string;
            if (string.IsNullOrEmpty(warehouseName)) {
                warehouseName = defaultWarehouse;
            }
            Filters filters = viewSet.Query.Filters;
            filters.Clear();
            filters.Add(new Filter("Item", stockItem.Item));
            filters.Add(new Filter("WarehouseName", warehouseName));
            viewSet.Find();
            foreach (Sage.Accounting.Stock.Views.WarehouseStockItemView itemView in viewSet) {
                itemStock = itemView;
                break;
            }
            POPStandardItemLine itemLine = new POPStandardItemLine();
            itemLine.Validated += _sageWrap.SageObjectSet_Validated;
            // The line is linked to the return before any fields are set on it.
            itemLine.POPOrderReturn = purchaseReturn;            //A. Only Goods Returnable lines
            //B. Details
            try {
                _sageWrap.SetField(itemLine, "Item", stockItem);
                //Set Item Description, Sage 200 does not support UNICODE for this field 
                //it is not necessary since it comes from Setup in Sage200 to the connector
                _sageWrap.SetField(itemLine, "ItemDescription", transaction);
                // The supplier part reference is copied only when the detail entries have that
                // field and this entry sets it.
                if (_tranHasSupplierPartRefFld && transaction.IsFieldSet("SupplierPartRef")) {
                    itemLine.SupplierPartRef = transaction.GetValue("SupplierPartRef").ToString();
                }
                if (itemStock != null) {
                    _sageWrap.SetField(itemLine, "WarehouseItem", itemStock.WarehouseItem);
                }
                //Buying Unit info - Can overide the current default Buying Unit in sage, if allowed
                StockItemUnit unit = GetStockItemUnit(stockItem, transaction.GetValueNullReturn("BuyingUnit") as string);
                // A buying unit found by name is applied only when the item's product group allows
                // multiple buying units. The pricing unit below is applied whenever it is found.
                if (unit != null && stockItem.ProductGroup.BuyQuantsUseMultUnits) {
                    itemLine.BuyingUnit = unit;
                }
                _sageWrap.SetFieldDecimal(itemLine, "LineQuantity", transaction, 5);    
                _sageWrap.SetField(itemLine, "PricingUnitDescription", transaction);  
                //Pricing Unit info (is multiple by default, can overide to use single by Connector.ini)
                unit = GetStockItemUnit(stockItem, transaction.GetValueNullReturn("PricingUnit") as string);
                if (unit != null) {     //A. With Unit Set   
                    itemLine.PricingUnit = unit;
                }
                _sageWrap.SetFieldDecimal(itemLine, "UnitBuyingPrice", transaction, 5);
                _sageWrap.SetFieldDecimal(itemLine, "UnitDiscountPercent", transaction, 2);
                _sageWrap.SetFieldDecimal(itemLine, "UnitDiscountValue", transaction, 5);
                _sageWrap.SetTaxCode(transaction, FIELD_SUPPLIER_DEL_ADDR_TAX_CODE, itemLine, FIELD_SUPPLIER_DEL_ADDR_TAX_CODE);
                if (_amendAnalysisCodes) {
                    _sageWrap.SetAnalysisFields(transaction, typeof(POPOrderReturn), itemLine); 
                } 
                SetNominalAnlysis(itemLine, transaction);      //Set default Nominal Code    
                // The line is posted with the ledger's record-cancelled-lines setting, then added
                // to the return, and only then is its id written back.
                itemLine.Post(_recordCancelledLines);
               purchaseReturn.Lines.Add(itemLine);
                SetLineIdToTransaction(itemLine, transaction);
            } finally {
                // Allowable warnings registered for this line are removed whether the line
                // succeeded or threw.
                Application.AllowableWarnings.DeleteAll(itemLine);
            }
        }

        /// <summary>
        /// The line's POPOrderReturnLine value is written back as a string only when the detail
        /// entries have that field.
        /// </summary>
        void SetLineIdToTransaction(PersistentPOPOrderReturnLine itemLine, Data.Transform.Transaction detailLine) {
            if (_tranHasLineIdFld) {
                detailLine.SetFieldValue("POPOrderReturnLine", itemLine.POPOrderReturnLine.ToString(), true);
            }
        }

        /// <summary>
        /// Looks up the item's product-group units by exact name and returns the first match, or
        /// null when none matches.
        /// </summary>
        StockItemUnit GetStockItemUnit(StockItem stockItem, String stockItemUnitName) {
            StockItemUnit stockItemUnit = null;
            Sage.Accounting.Stock.Views.StockItemUnitViews viewSet = new Sage.Accounting.Stock.Views.StockItemUnitViews();
            Filters filters = viewSet.Query.Filters;
            filters.Clear();
            filters.Add(new Filter("ItemID", stockItem.Item));
            filters.Add(new Filter("UnitOfMeasureTypeID", UnitTypeEnum.ProductGroup));
            filters.Add(new Filter("Name", stockItemUnitName));
            viewSet.Find();
            if (viewSet.First != null) {
                stockItemUnit = viewSet.First.StockItemUnit;
            }
            return stockItemUnit;
        }

        /// <summary>
        /// A free text line has no stock item or warehouse; it carries a buying unit description
        /// instead of a unit object.
        /// </summary>
        void AddFreeTextLine(POPReturn purchaseReturn, Data.Transform.Transaction transaction) {
            POPFreeTextLine itemLine = new POPFreeTextLine();
            itemLine.POPOrderReturn = purchaseReturn; //OrderLines
            //A. Details
			_sageWrap.SetField(itemLine, "ItemDescription", transaction);
            _sageWrap.SetFieldDecimal(itemLine, "LineQuantity", transaction, 5);
            _sageWrap.SetFieldDecimal(itemLine, "UnitBuyingPrice", transaction, 5);
            _sageWrap.SetFieldDecimal(itemLine, "UnitDiscountPercent", transaction, 2);
            _sageWrap.SetFieldDecimal(itemLine, "UnitDiscountValue", transaction, 5);
            _sageWrap.SetField(itemLine, "BuyingUnitDescription", transaction);
            _sageWrap.SetTaxCode(transaction, FIELD_SUPPLIER_DEL_ADDR_TAX_CODE, itemLine, FIELD_SUPPLIER_DEL_ADDR_TAX_CODE);
            if (_amendAnalysisCodes) {
                _sageWrap.SetAnalysisFields(transaction, typeof(POPOrderReturn), itemLine); 
            } 
            SetNominalAnlysis(itemLine, transaction);      //Set default Nominal Code  
            itemLine.Post(_recordCancelledLines);   //Save
            purchaseReturn.Lines.Add(itemLine);                        //POP Returned to Lines
            SetLineIdToTransaction(itemLine, transaction);
        }

        /// <summary>
        /// The stored charge is resolved by its Code in the cached charge collection. Unlike item
        /// and free text lines, this line is posted without the cancelled-lines setting and gets no
        /// analysis codes.
        /// </summary>
        void AddAdditionalChargeLine(POPReturn purchaseReturn, Data.Transform.Transaction transaction) {
            POPAdditionalChargeLine itemLine = new POPAdditionalChargeLine();
            itemLine.POPOrderReturn = purchaseReturn;
            //B.Details
            if (_additionalCharges == null) {
                _additionalCharges = new POPAdditionalCharges();
            }
            _sageWrap.SetFieldForeignKeyObject(transaction, "StoredCharge", itemLine, _additionalCharges, "Code", false);
            _sageWrap.SetField(itemLine, "ItemDescription", transaction);
            _sageWrap.SetField(itemLine, "ChargeValue", transaction);
            _sageWrap.SetTaxCode(transaction, FIELD_SUPPLIER_DEL_ADDR_TAX_CODE, itemLine, FIELD_SUPPLIER_DEL_ADDR_TAX_CODE);
            SetNominalAnlysis(itemLine, transaction);      //Set default Nominal Code       
            itemLine.Post();   //Save
            purchaseReturn.Lines.Add(itemLine);                   //OrderNo Lines
            SetLineIdToTransaction(itemLine, transaction);
        }

        /// <summary>
        /// A comment line carries only its description and supplier-document visibility, with no
        /// tax code or nominal specification.
        /// </summary>
        void AddCommentLine(POPOrderReturn POPOrder, Data.Transform.Transaction transaction) {
            POPCommentLine itemLine = new POPCommentLine();
            itemLine.POPOrderReturn = POPOrder;
            //B.Details
            _sageWrap.SetField(itemLine, "ItemDescription", transaction);
            _sageWrap.SetField(itemLine, "ShowOnSupplierDocs", transaction);
            itemLine.Post();   //Save
            POPOrder.Lines.Add(itemLine);                        //POP Returned to Lines
            SetLineIdToTransaction(itemLine, transaction);
        }

        /// <summary>
        /// The wrapper builds the nominal specification from the entry's NominalSpecification text.
        /// </summary>
        void SetNominalAnlysis(POPOrderReturnLine itemLine, Data.Transform.Transaction transaction) {
            _sageWrap.SetField(itemLine, "NominalSpecification", _sageWrap.CreateNonimalSpec(
                transaction.GetValueNullReturn("NominalSpecification") as string));
        }

        /// <summary>
        /// Records which optional fields the detail entries carry, and runs once per import.
        /// </summary>
        void CacheDetailFields(Data.Transform.Transaction transaction) {
            _tranHasSupplierPartRefFld = transaction.HasField("SupplierPartRef");
            _tranHasLineIdFld = transaction.HasField("POPOrderReturnLine");
            _cachedDetailFields = true;
        }

        /// <summary>
        /// The POPLedger created here is kept for the importer's lifetime and disposed in Dispose.
        /// The multiple-locations flag comes from the first stock settings record.
        /// </summary>
        void CacheTransactionFields(Data.Transform.Transaction transaction) {//Get all attributes from Setting 
            _popLedger = POPLedger.CreateNew();
            _autoGenOrdNos = _popLedger.Setting.AutoGenOrderReturnNos;
            _recordCancelledLines = _popLedger.Setting.RecordCancelledOrdLines;
            _tranHasDocumentNoFld = transaction.HasField("DocumentNo");
            _tranHasTaxCodeFld = transaction.HasField(FIELD_SUPPLIER_DEL_ADDR_TAX_CODE);
            _tranHasDelAddCntryCodeFld = transaction.HasField("CountryCode");
            _multiLocation = (new Sage.Accounting.Stock.StockSettings()[0] as PersistentStockSetting).UseMultipleLocations;
            _warehouses = new Warehouses();
            _amendAnalysisCodes = _popLedger.Setting.AmendAnalysisCodes;
        }

        /// <summary>
        /// Disposes instance of PersistentObject
        /// </summary>
        /// <param name="obj">PersistentObject to be disposed</param>
        void DisposeObj(IDisposable obj) {
            // Skips null fields, such as the charge collection when no charge line was imported.
            if (obj != null) {
                obj.Dispose();
                obj = null;
            }
        }

        #region Destructors
        /// <summary>
        /// The finalizer passes false, so it disposes none of the Sage objects; they are released
        /// only by an explicit Dispose.
        /// </summary>
        ~POPPurchaseReturn() {
            Dispose(false);
        }

        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing) {
            if (disposing) {
                // ISage200Import object's fields are MetaDataObjects and needs to be disposed.
                DisposeObj(_popLedger);
                DisposeObj(_additionalCharges);
                DisposeObj(_warehouses);
                DisposeObj(_sageWrap);
            }
        }
        #endregion
        #endregion
    }
}
