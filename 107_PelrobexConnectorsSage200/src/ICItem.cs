/*
 * Imports stock item records from a transaction iterator into Sage 200. Each top-level StockItem
 * transaction is matched to an existing item by Code and then inserted or updated, as the
 * update-operation flags allow. Its child rows for warehouses, suppliers, alternative items and
 * units are then applied before the item is committed. CacheTransactionFields runs once, on the
 * first transaction, and records which optional fields and child tables exist; every later record
 * reuses those flags and the lookup collections it creates. Per-record errors are logged, then
 * either skipped or rethrown according to the configured error action.
 */
using System;
using Sage.Accounting;
using Sage.Accounting.Common;
using Sage.Accounting.Exceptions;
using Sage.Accounting.NominalLedger;
using Sage.Accounting.PurchaseLedger;
using Sage.Accounting.Stock;
using Sage.ObjectStore;
using Pelrobex.Data.Transform;
using Pelrobex.Resources;

namespace Pelrobex.Connectors.Sage200
{
	/// <summary>
	/// Created through ISage200Import: Initialise must run before CreateTransactions, which builds
	/// all lookup state. Dispose releases that state along with the wrapper that Initialise was
	/// given.
	/// </summary>
	internal class ICItem : ISage200Import, IDisposable
	{
        #region private data members

        /// <summary>
        /// Child table names used with the iterator. SAGE200_STOCK_ITEM_UOMS and
        /// SAGE200_STOCK_ITEM_ALTERNATIVES also serve as the field names read from those child
        /// rows.
        /// </summary>
        const string SAGE200_STOCK_ITEM = "StockItem";
        const string SAGE200_STOCK_ITEM_LOCATIONS = "WarehouseItem";
        const string SAGE200_STOCK_ITEM_SUPPLIERS = "StockItemSupplier";
        const string SAGE200_STOCK_ITEM_ALTERNATIVES = "AlternativeItem";
        const string SAGE200_STOCK_ITEM_UOMS = "StockItemUnit";

        /// <summary>
        /// Transaction field names that are referenced more than once, or tested for presence in
        /// CacheTransactionFields.
        /// </summary>
        const string FIELD_LABEL_PRINT_TYPE = "LabelPrintingOptionType";
        const string FIELD_NOM_STOCK = "NominalStock";
        const string FIELD_NOM_REVENUE = "NominalRevenue";
        const string FIELD_NOM_RECEIPT = "NominalAccruedReceipt";
        const string FIELD_NOM_ISSUES = "NominalIssues";
        const string FIELD_BASE_UOM_RATIO = "StockBaseRatio";
        const string FIELD_BASE_UOM = "BaseUnitOfMeasure";
        const string FIELD_BASE_UOM_PRECISION = "BaseUnitOfMeasurePrecision";
        const string FIELD_STOCK_UOM_PRECISION = "StockUnitOfMeasurePrecision";
        const string FIELD_SHELF_LIFE_TYPE = "ShelfLifeType";
        const string FIELD_AUTO_GEN_OPT_TYPE = "AutoGenerateOptionType";
        const string FIELD_SUPPLIER_PRICING_SOURCE = "PricingSource";

        /// <summary>
        /// Read from the first StockSettings record. When false, warehouse child rows are never
        /// read, even if the transform defines them.
        /// </summary>
        private bool _useMultiLocation;
        private bool _useSearchCats;
        private string _transformId;
        private Application _application;
        private TransactionIterator _iterator;

        private eTransformErrorAction _errAction;
        private eERPUpdateOperation _updateOp;
        private Sage200APIWrapper _sageWrap;
        /// <summary>
        /// These child-table flags and the lookup collections below are set by
        /// CacheTransactionFields. The collections stay null when their child table is absent.
        /// </summary>
        private bool _hasSuppliers;
        private bool _hasAlternatives;
        private bool _hasLocations;
        private StockItems _stockItems;
        private ProductGroups _productGroups;
        private Units _units;
        private Warehouses _warehouses;
        private Sage.ObjectStore.Filters _stockItemFilters;
        private Suppliers _suppliers;
        private STKAutoGenerateSeparators _stkAutoGenerateSeparators;

        // cached fields depending on configuration/version etc of transactions
        private bool _tranHasNomStkFld;
        private bool _tranHasNomRevFld;
        private bool _tranHasNomRecptFld;
        private bool _tranHasNomIssueFld;
        private bool _tranHasProdGrp;
        private bool _tranHasBaseUOM;
        private bool _tranHasStockUOM;
        private bool _tranHasNominalFlds;
        private bool _tranHasBaseUOMPrecision;
        private bool _tranHasStockUOMPrecision;
        private bool _tranHasTaxCodeFld;
        #endregion

        #region ISage200Import methods
        /// <summary>
        /// Only stores its arguments; no Sage objects are created here. Lookup collections are
        /// built later, when CreateTransactions sees the first transaction.
        /// </summary>
        void ISage200Import.Initialise(string transformId, TransactionIterator iterator, eERPUpdateOperation updateOperation, eTransformErrorAction errorAction, Sage200APIWrapper wrapper)
        {
            this._transformId = transformId;
            _iterator = iterator;
            _errAction = errorAction;
            _updateOp = updateOperation;
            _sageWrap = wrapper;
            _application = wrapper.Application;
        }

        /// <summary>
        /// Always false, so this import is never treated as a print job.
        /// </summary>
        bool ISage200Import.IsPrintJob { get { return false; } }

        /// <summary>
        /// Validates the first transaction, caches its field layout, then processes every top-level
        /// transaction in turn through CreateEntry.
        /// </summary>
        void ISage200Import.CreateTransactions()
        {
            // default transaction to master table, but if we have more than one
            // table, perhaps default would be associated nominal type?
            int count;
            // With an empty iterator this block is skipped, so CacheTransactionFields never runs
            // and the lookup collections stay null.
            if (!_iterator.EOF)
            {
                _iterator.MoveFirst();
                Transaction tran = _iterator.Item();
                string tableName = tran.TransactionId;
                CacheTransactionFields(tran);
                if (tableName != SAGE200_STOCK_ITEM)
                {
                    // A first transaction from any other table stops the whole import before any
                    // record is written.
                    throw new Exception(String.Format(Sage200Rsrc.INVALID_ENTRY_TRAN_ID, tableName, SAGE200_STOCK_ITEM));
                }
            }
            count = 0;
            // Each item is audited as processed before CreateEntry runs, so a record is counted
            // even when CreateEntry later logs an error for it.
            while (_iterator.Read())
            {
                Transaction transaction = _iterator.Item();
                _sageWrap.AuditController.OnProcess(_transformId, transaction);
                CreateEntry(transaction);
                count++;
                // The running count is passed by reference to MemoryManager.UpdateReleaseMemory on
                // every record.
                MemoryManager.UpdateReleaseMemory(ref count);
            }
        }

        /// <summary>
        /// Does nothing, because CreateEntry already commits each item.
        /// </summary>
        void ISage200Import.Post() { }
        #endregion

        /// <summary>
        /// Builds or updates one stock item and its child rows. On insert it commits twice: once
        /// after the header fields, and again after the child rows. The catch block logs any
        /// failure and deletes an item that was inserted but not finished. The finally block
        /// returns the iterator to the StockItem level and disposes the item.
        /// </summary>
        private void CreateEntry(Transaction transaction)
        {
            StockItem stockItem = null;
            bool insert = false;
            bool okToCommit = false;
            bool hasMultipleUOMs = false;
            try
            {
                // A missing, empty or non-string Code rejects the record through the catch block
                // below.
                string itemCodeVal = transaction.GetValueNullReturn("Code") as string;

                if (String.IsNullOrEmpty(itemCodeVal))
                {
                    throw new Sage200ImportException(Sage200Rsrc.IC_ITEM_EMPTY_ITEM_CODE);
                }

                // The filter list is cleared first because the early returns below skip the
                // removal further down, which would otherwise leave a stale Code filter behind.
                _stockItemFilters.Clear();
                Filter stockCodeFilter = new Filter("Code", itemCodeVal);
                _stockItemFilters.Add(stockCodeFilter);
                _stockItems.Find();

                // The flags are tested bitwise. With only eInsert, an unknown code creates an item
                // and a known one is skipped. With only eUpdate the reverse holds. With both flags
                // set, the record is an upsert.
                if (_stockItems.Count == 0)
                {
                    if ((_updateOp & eERPUpdateOperation.eInsert) == eERPUpdateOperation.eInsert)
                    {
                        insert = true;
                        stockItem = new StockItem();
                        _sageWrap.SetField(stockItem, "Code", transaction);
                    }
                    else
                    {
                        // The finally block still runs; stockItem is null, so nothing is disposed.
                        return;
                    }
                }
                else
                {
                    if ((_updateOp & eERPUpdateOperation.eUpdate) != eERPUpdateOperation.eUpdate)
                    {
                        return;
                    }
                    stockItem = _stockItems.First;
                }

                // The Code filter is removed so that the shared _stockItems query is unfiltered
                // when AddAlternatives later uses the same collection for lookups.
                _stockItemFilters.Remove(stockCodeFilter);

                // cater for the problem that no information is as yet required in
                // associated tables

                //StockItemHasNoLocationException
                Application.AllowableWarnings.Add(stockItem, typeof(StockItemHasNoLocationException));

                //NoBaseOrStockUnitException - note no parameters
                Application.AllowableWarnings.Add(stockItem, typeof(Sage.Accounting.Exceptions.NoBaseOrStockUnitException));

                //ProductGroupChangedException
                Application.AllowableWarnings.Add(stockItem, typeof(ProductGroupChangedException));

                //InvalidEMailException
                Application.AllowableWarnings.Add(stockItem, typeof(Ex20612Exception));

                //ConfirmPreferredSupplierException
                Application.AllowableWarnings.Add(stockItem, typeof(ConfirmPreferredSupplierException));

                // ProductGroup is an AscendingKey, so if missing, force product group
                // to Foreign Key reference
                _sageWrap.SetField(stockItem, "Name", transaction);
                // SetFieldForeignKeyObject resolves the ProductGroup value against _productGroups
                // by Code.
                if (_tranHasProdGrp)
                {
                    _sageWrap.SetFieldForeignKeyObject(transaction, "ProductGroup", stockItem, _productGroups, "Code", true);
                }
                // An inserted item must end up holding a product group whose Code is non-empty.
                // Otherwise the record is rejected before anything is committed.
                if (insert && string.IsNullOrEmpty(((PersistentProductGroup)(_sageWrap.GetField(stockItem, "ProductGroup") as ProductGroup)).Code))
                {
                    throw new Sage200ImportException(String.Format(Sage200Rsrc.GENERIC_FIELD_REFERENCE_ERROR, "ProductGroup", string.Empty));
                }

                _sageWrap.SetField(stockItem, "StockItemStatus", transaction);
                _sageWrap.SetField(stockItem, "InactiveDate", transaction);
                if (_tranHasTaxCodeFld)
                {
                    _sageWrap.SetTaxCode(transaction, "TaxCode", stockItem, "TaxCode");
                }
                _sageWrap.SetField(stockItem, "Barcode", transaction);
                _sageWrap.SetField(stockItem, "PartNumber", transaction);
                _sageWrap.SetField(stockItem, "Manufacturer", transaction);
                _sageWrap.SetField(stockItem, FIELD_LABEL_PRINT_TYPE, transaction);
                _sageWrap.SetField(stockItem, "AllowSalesOrder", transaction);
                _sageWrap.SetFieldDecimal(stockItem, "AverageBuyingPrice", transaction, 5);
                _sageWrap.SetField(stockItem, "Description", transaction);
                _sageWrap.SetField(stockItem, "BOMItemType", transaction);
                _sageWrap.SetField(stockItem, "UseDescriptionOnDocs", transaction);

                // The base unit is resolved by Name against _units and applied to the item's
                // BaseUnitOfMeasure, and only when the field exists and is set on this record.
                if (_tranHasBaseUOM && transaction.IsFieldSet(FIELD_BASE_UOM))
                {
                    _sageWrap.SetFieldForeignKeyObject(transaction, FIELD_BASE_UOM, "Unit", stockItem.BaseUnitOfMeasure, _units, string.Empty, "Name", false);
                }

                // store values that depend on ProductGroup value
                // UOM uses item's product group value unless it's been changed explicitly?
                if (((PersistentProductGroup)stockItem.ProductGroup).DoItemsUseUnits)
                {
                    // This flag also enables the StockItemUnit child rows read further down.
                    hasMultipleUOMs = true;
                    if (_tranHasStockUOM && transaction.IsFieldSet("StockUnitOfMeasure"))
                    {
                        _sageWrap.SetFieldForeignKeyObject(transaction, "StockUnitOfMeasure", "Unit", stockItem.StockUnitOfMeasure, _units, string.Empty, "Name", false);
                    }
                    if (transaction.HasField(FIELD_BASE_UOM_RATIO) && transaction.IsFieldSet(FIELD_BASE_UOM_RATIO))
                    {
                        // A positive value is used as given, and a value of zero or less or an
                        // unparseable string keeps the default ratio of 1. A string is parsed, so
                        // "2.5" gives 2.5. The result is rounded to 7 places.
                        object stockRatioVal = transaction.GetValueNullReturn(FIELD_BASE_UOM_RATIO);
                        decimal stockRatio = 1.0m;
                        decimal parsedRatio;
                        // A boxed value that is neither a decimal nor a string also keeps the
                        // ratio at 1. For example, an int 3 gives null from the as-string cast, so
                        // TryParse fails.
                        if (!(stockRatioVal is decimal))
                        {
                            if (decimal.TryParse(stockRatioVal as string, out parsedRatio) && parsedRatio > 0.0m)
                            {
                                stockRatio = parsedRatio;
                            }
                        }
                        else if ((Decimal)stockRatioVal > 0.0m)
                        {
                            stockRatio = (decimal)stockRatioVal; 
                        }
                        _sageWrap.SetFieldDecimal(stockItem.StockUnitOfMeasure, "MultipleOfBaseUnit", stockRatio, 7);
                    }
                    // The base and stock unit precisions are each rounded to 5 places. Each is
                    // applied only when its field exists in the layout and is set on this record.
                    if (_tranHasBaseUOMPrecision && transaction.IsFieldSet(FIELD_BASE_UOM_PRECISION))
                    {
                        _sageWrap.SetFieldDecimal(stockItem.BaseUnitOfMeasure, "StockUnitPrecision", transaction.GetValueNullReturn(FIELD_BASE_UOM_PRECISION), 5);
                    }
                    if (_tranHasStockUOMPrecision && transaction.IsFieldSet(FIELD_STOCK_UOM_PRECISION))
                    {
                        _sageWrap.SetFieldDecimal(stockItem.StockUnitOfMeasure, "StockUnitPrecision", transaction.GetValueNullReturn(FIELD_STOCK_UOM_PRECISION), 5);
                    }
                }

                // The outer flag is true when at least one of the four nominal fields exists, so a
                // layout without any of them skips all four checks.
                if (_tranHasNominalFlds)
                {
                    if (_tranHasNomStkFld)
                    {
                        SetStockNominalCodes(transaction, FIELD_NOM_STOCK, stockItem, NominalUsageTypeEnum.NominalStockType);
                    }
                    if (_tranHasNomRevFld)
                    {
                        SetStockNominalCodes(transaction, FIELD_NOM_REVENUE, stockItem, NominalUsageTypeEnum.NominalRevenueType);
                    }
                    if (_tranHasNomRecptFld)
                    {
                        SetStockNominalCodes(transaction, FIELD_NOM_RECEIPT, stockItem, NominalUsageTypeEnum.NominalAccruedReceiptType);
                    }
                    if (_tranHasNomIssueFld)
                    {
                        SetStockNominalCodes(transaction, FIELD_NOM_ISSUES, stockItem, NominalUsageTypeEnum.NominalIssuesType);

                    }
                }
                _sageWrap.SetField(stockItem, "CommodityCode", transaction);
                _sageWrap.SetFieldDecimal(stockItem, "Weight", transaction, 4);
                _sageWrap.SetField(stockItem, "UsesSupplementaryUnit", transaction);

                _sageWrap.SetField(stockItem, "CommodityCode", transaction);
                _sageWrap.SetFieldDecimal(stockItem, "SupplementaryUnitConversionRatio", transaction, 7);
                _sageWrap.SetField(stockItem, "SuppressNetMass", transaction);
                _sageWrap.SetField(stockItem, "UsesRCV", transaction);
                _sageWrap.SetField(stockItem, "CountryOfOrigin", transaction);
                _sageWrap.SetField(stockItem, "IsWEEEItem", transaction);
                _sageWrap.SetField(stockItem, "StocktakeCyclePeriod", transaction);
                _sageWrap.SetField(stockItem, "DefaultDespatchNoteComment", transaction);
                _sageWrap.SetField(stockItem, "DefaultPickingListComment", transaction);


                ((MetaDataObject)stockItem).Validated += new ValidatedEventHandler(stockItem_Validated);

                // TraceableOptions accessed on product group and session to account for changes
                if (stockItem.ProductGroup.TraceableType != TraceableTypeEnum.None)
                {
                    // Only called when the item's product group has a traceable type other than
                    // None. The batch and serial options are written only for those items.
                    SetTraceableOptions(stockItem, transaction);
                }
                // The first commit of a new item. okToCommit records that a row now exists, so the
                // catch block can delete it if a later step fails.
                if (insert)
                {
                    CommitItem(stockItem);
                    okToCommit = true;
                }

                //StockItemHasNoLocationException
                Application.AllowableWarnings.Add(stockItem, typeof(StockItemHasNoLocationException));

                //NoBaseOrStockUnitException - note no parameters
                Application.AllowableWarnings.Add(stockItem, typeof(Sage.Accounting.Exceptions.NoBaseOrStockUnitException));

                //ProductGroupChangedException
                Application.AllowableWarnings.Add(stockItem, typeof(ProductGroupChangedException));

                //InvalidEMailException
                Application.AllowableWarnings.Add(stockItem, typeof(Ex20612Exception));

                //ConfirmPreferredSupplierException
                Application.AllowableWarnings.Add(stockItem, typeof(ConfirmPreferredSupplierException));

                // Warehouse rows need both the multiple-locations setting and a defined child
                // table. The iterator steps into the child level and back out again with
                // MoveParent.
                if (_useMultiLocation)
                {
                    if (_hasLocations)
                    {
                        if (_iterator.MoveChild(SAGE200_STOCK_ITEM_LOCATIONS))
                        {
                            while (_iterator.Read())
                            {
                                AddLocations(stockItem, _iterator.Item());
                            }
                            _iterator.MoveParent();
                        }
                    }
                }

                // Supplier rows for this item are applied one by one. Any of them can move the
                // preferred flag to a different supplier.
                if (_hasSuppliers)
                {
                    if (_iterator.MoveChild(SAGE200_STOCK_ITEM_SUPPLIERS))
                    {
                        while (_iterator.Read())
                        {
                            AddSuppliers(stockItem, _iterator.Item());
                        }
                        _iterator.MoveParent();
                    }
                }

                if (_hasAlternatives)
                {
                    if (_iterator.MoveChild(SAGE200_STOCK_ITEM_ALTERNATIVES))
                    {
                        while (_iterator.Read())
                        {
                            AddAlternatives(stockItem, _iterator.Item());
                        }
                        _iterator.MoveParent();
                    }
                }

                // Unit rows are read only when the product group uses units. Otherwise any
                // StockItemUnit child rows defined for the item are left unread.
                if (hasMultipleUOMs)
                {
                    if (_iterator.MoveChild(SAGE200_STOCK_ITEM_UOMS))
                    {
                        while (_iterator.Read())
                        {
                            SetUOMs(stockItem, _iterator.Item());
                        }
                        _iterator.MoveParent();
                    }
                }
                // Saves the header and child changes together. For an update this is the only
                // commit; for an insert it is the second.
                CommitItem(stockItem);
                if (insert)
                {
                    _sageWrap.AuditController.OnInsert(_transformId, transaction);
                }
                else
                {
                    _sageWrap.AuditController.OnUpdate(_transformId, transaction);
                }
            }
            catch (Exception e)
            {
                // Child methods rethrow under RejectRecord and Abort, so a failing child row is
                // logged once there and once again here. For example, under RejectRecord a bad
                // supplier row skips the final commit and the record.
                _sageWrap.LogError(transaction, e, Sage200Rsrc.IC_ITEM_ERR);
                // Under RejectRecord or Continue, a new item that was committed once and then
                // failed is deleted rather than left half-built.
                if (insert & okToCommit)
                {
                    stockItem.Delete();
                }
                // Only Abort rethrows. Continue, RejectRecord and any other value end the record
                // and let CreateTransactions move on.
                switch (_errAction)
                {
                    case eTransformErrorAction.eTransformErrorActionContinue:
                    case eTransformErrorAction.eTransformErrorActionRejectRecord:
                        break;
                    case eTransformErrorAction.eTransformErrorActionAbort:
                        throw;
                }
            }
            finally
            {
                // After an exception inside a child loop, the iterator is still at the child
                // level. This step moves it up one level so the outer Read continues with the next
                // StockItem.
                if (_iterator.Item().TransactionId != SAGE200_STOCK_ITEM)
                {
                    _iterator.MoveParent();
                }
                // clear stockItem after use
                if (stockItem != null)
                {
                    // The item is created or fetched fresh for every record and disposed here,
                    // whatever the outcome.
                    stockItem.Dispose();
                }
            }
        }

        /// <summary>
        /// Writes the item and its child collections inside a PersistentObjectTransaction. Commit
        /// is reached only when Update returns without throwing.
        /// </summary>
        private void CommitItem(StockItem stockItem)
        {
            using (PersistentObjectTransaction objTransaction = new PersistentObjectTransaction())
            {
                stockItem.Update(UpdateFlags.UpdateChildren);
                objTransaction.Commit();
            }
        }

        /// <summary>
        /// Sets one nominal slot of the item. Empty or non-string values are ignored, and so is a
        /// value for which CreateNonimalSpec returns null.
        /// </summary>
        private void SetStockNominalCodes(Transaction transaction, string fieldName, StockItem stockItem, NominalUsageTypeEnum nomType)
        {
            if (transaction.GetValueNullReturn(fieldName) is string nomCodeVal && !string.IsNullOrEmpty(nomCodeVal))
            {
                // The nominal code collection is fetched from the factory on each call.
                NominalCodes nomCodes = NominalModuleFactory.Factory.Fetch().NominalCodes;
                Sage.Accounting.Common.NominalSpecification nomSpec = _sageWrap.CreateNonimalSpec(nomCodeVal);
                if (nomSpec != null)
                {
                    // Whatever FindNominalCode returns for the specification is assigned to the
                    // slot chosen by nomType.
                    stockItem.StockItemNominalCodes[nomType].NominalCode = nomCodes.FindNominalCode(nomSpec);
                }
            }
        }

        /// <summary>
        /// Attached to each item in CreateEntry. Prints any non-empty validation description to the
        /// console and has no other effect.
        /// </summary>
        private void stockItem_Validated(object sender, ValidatedEventArgs e)
        {
            if (!String.IsNullOrEmpty(e.Description))
            {
                Console.WriteLine(e.Description);
            }
        }

        /// <summary>
        /// Adds or updates one warehouse row for the item. An existing row is matched by warehouse
        /// Name; otherwise the looked-up warehouse is added.
        /// </summary>
        private void AddLocations(StockItem stockItem, Transaction transaction)
        {
            bool insert = true;
            WarehouseItem warehouseItem = null;
            WarehouseItems warehouseItems = stockItem.Warehouses;
            try
            {
                string whCodeVal = transaction.GetValueNullReturn("Warehouse") as string;

                if (string.IsNullOrEmpty(whCodeVal))
                {
                    throw new Sage200ImportException(Sage200Rsrc.IC_ITEM_EMPTY_WAREHOUSE);
                }
                // The lookup by Name runs before the existing-row check, so it runs for updates as
                // well as inserts.
                Warehouse whRef = (Warehouse)_sageWrap.QueryLookupTable(whCodeVal, _warehouses, "Name");

                // check we don't have this warehouse already in the warehouse collection
                // so we only add a Warehouse
                // if the warehouse specified isn't in the collection
                foreach (WarehouseItem wh in warehouseItems)
                {
                    // The warehouse code is compared with Name, the same field used for the
                    // lookup.
                    if (wh.Warehouse.Name == whCodeVal)
                    {
                        warehouseItem = wh;
                        insert = false;
                        break;
                    }
                }

                if (insert)
                {
                    warehouseItem = stockItem.AddWarehouse(whRef);
                }

                // The reorder, minimum and maximum levels are applied to a new row and an existing
                // row alike.
                _sageWrap.SetField(warehouseItem, "ReorderLevel", transaction);
                _sageWrap.SetField(warehouseItem, "MinimumLevel", transaction);
                _sageWrap.SetField(warehouseItem, "MaximumLevel", transaction);

                // audit message
                if (insert)
                {
                    _sageWrap.AuditController.OnInsert(_transformId, transaction);
                }
                else
                {
                    _sageWrap.AuditController.OnUpdate(_transformId, transaction);
                }
            }
            catch (Exception e)
            {
                _sageWrap.LogError(transaction, e, Sage200Rsrc.IC_ITEM_LOC_ERR);
                // Only Continue is swallowed here. RejectRecord and Abort propagate to
                // CreateEntry, which decides the fate of the whole item.
                switch (_errAction)
                {
                    case eTransformErrorAction.eTransformErrorActionContinue:
                        break;
                    case eTransformErrorAction.eTransformErrorActionRejectRecord:
                    case eTransformErrorAction.eTransformErrorActionAbort:
                        throw;
                }
            }
        }

        /// <summary>
        /// Adds or updates one supplier link, matched by supplier Reference. It can also demote
        /// other suppliers' preferred flag.
        /// </summary>
        public void AddSuppliers(StockItem stockItem, Transaction transaction)
        {
            bool insert = true;
            StockItemSupplier stockItemSupplier = null;
            StockItemSuppliers stockItemSuppliers = stockItem.Suppliers;
            try
            {
                string suppCodeVal = transaction.GetValueNullReturn("Supplier") as string;

                if (string.IsNullOrEmpty(suppCodeVal))
                {
                    throw new Sage200ImportException(Sage200Rsrc.IC_ITEM_EMPTY_SUPPLIER);
                }
                // The supplier is looked up by Reference, and the same Reference identifies
                // existing links in the loop below.
                Supplier suppRef = (Supplier)_sageWrap.QueryLookupTable(suppCodeVal, _suppliers, "Reference");

                // check we don't have this supplier already in the stockItem.Suppliers collection
                // so we only add a Supplier
                // if the Supplier specified isn't in the collection
                foreach (StockItemSupplier s in stockItem.Suppliers)
                {
                    if (s.Supplier.Reference == suppCodeVal)
                    {
                        stockItemSupplier = s;
                        insert = false;
                        break;
                    }
                }

                // A new link is tied both to the item and to the supplier before it joins the
                // item's Suppliers collection.
                if (insert)
                {
                    stockItemSupplier = new StockItemSupplier();
                    stockItemSupplier.Item = stockItem;
                    stockItemSupplier.Supplier = suppRef;
                    stockItem.Suppliers.Add(stockItemSupplier);
                }

                //ConfirmPreferredSupplierException
                Application.AllowableWarnings.Add(stockItemSupplier, typeof(ConfirmPreferredSupplierException));

                // ConfirmPreferredSupplierException is allowed on this link before its fields,
                // including Preferred, are set.
                _sageWrap.SetField(stockItemSupplier, "SupplierStockCode", transaction);
                _sageWrap.SetField(stockItemSupplier, "LeadTime", transaction);
                _sageWrap.SetField(stockItemSupplier, "LeadTimeUnit", transaction);
                _sageWrap.SetFieldDecimal(stockItemSupplier, "UsualOrderQuantity", transaction, 2);
                _sageWrap.SetFieldDecimal(stockItemSupplier, "MinimumOrderQuantity", transaction, 2);
                _sageWrap.SetFieldDecimal(stockItemSupplier, "ListPrice", transaction, 5);
                _sageWrap.SetField(stockItemSupplier, "ListPriceExpiryDate", transaction);
                _sageWrap.SetField(stockItemSupplier, FIELD_SUPPLIER_PRICING_SOURCE, transaction);
                _sageWrap.SetFieldDecimal(stockItemSupplier, "LastBuyingPrice", transaction, 5);
                _sageWrap.SetField(stockItemSupplier, "DateListPriceChanged", transaction);
                _sageWrap.SetField(stockItemSupplier, "Preferred", transaction);
                // The value is read after SetField, so it reflects this row if Preferred was set,
                // or the link's existing value if not.
                bool thisIsPreferred = stockItemSupplier.Preferred;

                // audit message
                if (insert)
                {
                    _sageWrap.AuditController.OnInsert(_transformId, transaction);
                }
                else
                {
                    _sageWrap.AuditController.OnUpdate(_transformId, transaction);
                }

                // if this tran transaction forced update to Preferred == true
                // then we need to force update of all non-processed StockItemSupplier objects 
                // to preferred == false
                // seemed to be more elegent to do this and save the tran checking until after the
                // current transaction was updated so that I don't have to loop through the entire collection
                // twice
                // have to use local variable to access .Preferred property of updated transaction
                if (thisIsPreferred)
                {
                    // For example, with A preferred and a row for B setting Preferred to true, A
                    // is set to false and B stays true.
                    foreach (StockItemSupplier s in stockItem.Suppliers)
                    {
                        if (s.Supplier.Reference != suppCodeVal)
                        {
                            s.Preferred = false;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                _sageWrap.LogError(transaction, e, Sage200Rsrc.IC_ITEM_SUPPLIER_ERR);
                switch (_errAction)
                {
                    case eTransformErrorAction.eTransformErrorActionContinue:
                        break;
                    case eTransformErrorAction.eTransformErrorActionRejectRecord:
                    case eTransformErrorAction.eTransformErrorActionAbort:
                        throw;
                }
            }
        }

        /// <summary>
        /// Adds or updates one unit of measure for the item, matched by unit Name. The unit code is
        /// read from a field named like the child table.
        /// </summary>
        public void SetUOMs(StockItem stockItem, Transaction transaction)
        {
            bool insert = true;
            StockItemUnitUOMType stockItemUOM = null;
            StockItemUnits stockItemUnits = stockItem.Units;
            StockItemUnit newStockItemUnit = null;
            try
            {
                string unitCodeVal = transaction.GetValueNullReturn(SAGE200_STOCK_ITEM_UOMS) as string;

                if (string.IsNullOrEmpty(unitCodeVal))
                {
                    throw new Sage200ImportException(Sage200Rsrc.IC_ITEM_EMPTY_UOM);
                }

                Unit unit = (Unit)_sageWrap.QueryLookupTable(unitCodeVal, _units, "Name");

                // check we don't have this unit already in the stockItem.Units collection
                // so we only add a Unit
                // if the Unit specified isn't in the collection
                foreach (StockItemUnit s in stockItemUnits)
                {
                    // For an existing unit, its UOM-type object is taken from the unit itself
                    // rather than created.
                    if (s.Unit.Name == unitCodeVal)
                    {
                        newStockItemUnit = s;
                        stockItemUOM = newStockItemUnit.TheStockItemUnitUOMType;
                        insert = false;
                        break;
                    }
                }

                // A new unit gets a StockItemUnit and a UOM-type entry from UnitUoMTypes.AddNew,
                // linked to each other and to the item.
                if (insert)
                {
                    newStockItemUnit = new StockItemUnit();
                    newStockItemUnit.Unit = unit;
                    newStockItemUnit.Item = stockItem;
                    stockItemUOM = stockItem.UnitUoMTypes.AddNew();
                    stockItemUOM.StockItemUnit = newStockItemUnit;
                    stockItem.Units.Add(newStockItemUnit);
                    // For a new unit the multiple is written on the UOM-type entry; for an
                    // existing unit it is written on the StockItemUnit itself. Both are rounded to
                    // 7 places.
                    _sageWrap.SetFieldDecimal(stockItemUOM, "MultipleOfBaseUnit", transaction, 7);
                }
                else
                {
                    _sageWrap.SetFieldDecimal(newStockItemUnit, "MultipleOfBaseUnit", transaction, 7);
                }

                // A SageUOMConverterException from the precision is ignored, so that field keeps
                // its previous value and the row continues.
                try
                {
                    _sageWrap.SetFieldDecimal(newStockItemUnit, "UnitPrecision", transaction, 5);
                }
                catch (SageUOMConverterException) { }
                _sageWrap.SetField(newStockItemUnit, "UseOwnPrice", transaction);

                // audit message
                if (insert)
                {
                    _sageWrap.AuditController.OnInsert(_transformId, transaction);
                }
                else
                {
                    _sageWrap.AuditController.OnUpdate(_transformId, transaction);
                }
            }
            catch (Exception e)
            {
                _sageWrap.LogError(transaction, e, Sage200Rsrc.IC_ITEM_UOM);
                switch (_errAction)
                {
                    case eTransformErrorAction.eTransformErrorActionContinue:
                        break;
                    case eTransformErrorAction.eTransformErrorActionRejectRecord:
                    case eTransformErrorAction.eTransformErrorActionAbort:
                        throw;
                }
            }
        }

        /// <summary>
        /// Adds or updates one alternative item link, matched by the alternative's Code. It can
        /// also demote other alternatives' preferred flag.
        /// </summary>
        public void AddAlternatives(StockItem stockItem, Transaction transaction)
        {
            bool insert = true;
            AlternativeItem altItem = null;
            AlternativeItems altItems = stockItem.AlternativeItems;
            try
            {
                string altStockVal = transaction.GetValueNullReturn(SAGE200_STOCK_ITEM_ALTERNATIVES) as string;

                if (string.IsNullOrEmpty(altStockVal))
                {
                    throw new Sage200ImportException(Sage200Rsrc.IC_ITEM_EMPTY_UOM);
                }

                // The lookup uses _stockItems, whose query had the Code filter removed in
                // CreateEntry before any child rows are read.
                StockItem altSIRef = (StockItem)_sageWrap.QueryLookupTable(altStockVal, _stockItems, "Code");

                // check we don't have this alternativeitem already in the stockItem.AlternativeItems collection
                // so we only add a AlternativeItem
                // if the AlternativeItem specified isn't in the collection
                foreach (AlternativeItem a in altItems)
                {
                    // Existing links are matched by the Code of the linked alternative item.
                    if (a.StockItemAlternative.Code == altStockVal)
                    {
                        altItem = a;
                        insert = false;
                        break;
                    }
                }
                if (insert)
                {
                    altItem = new AlternativeItem();
                    altItem.Item = stockItem;
                    altItem.StockItemAlternative = altSIRef;
                    altItems.Add(altItem);
                }
                // Preferred is the only field copied from the row. The same demotion of other
                // alternatives as in AddSuppliers follows when it ends up true.
                _sageWrap.SetField(altItem, "Preferred", transaction);
                bool thisIsPreferred = altItem.Preferred;

                // audit message
                if (insert)
                {
                    _sageWrap.AuditController.OnInsert(_transformId, transaction);
                }
                else
                {
                    _sageWrap.AuditController.OnUpdate(_transformId, transaction);
                }

                // if this tran transaction forced update to Preferred == true
                // then we need to force update of all non-processed AlternativeItem objects 
                // to preferred == false
                // seemed to be more elegent to do this and save the tran checking until after the
                // current transaction was updated so that I don't have to loop through the entire collection
                // twice
                // have to use local variable to access .Preferred property of updated transaction
                if (thisIsPreferred)
                {
                    foreach (AlternativeItem a in altItems)
                    {
                        if (a.StockItemAlternative.Code != altStockVal)
                        {
                            a.Preferred = false;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                _sageWrap.LogError(transaction, e, Sage200Rsrc.IC_ITEM_ALT_ITEM_ERR);
                switch (_errAction)
                {
                    case eTransformErrorAction.eTransformErrorActionContinue:
                        break;
                    case eTransformErrorAction.eTransformErrorActionRejectRecord:
                    case eTransformErrorAction.eTransformErrorActionAbort:
                        throw;
                }
            }
        }

        /// <summary>
        /// Writes UsesUseByDate only when the item already has it set to true.
        /// </summary>
        public void SetShelfLife(StockItem stockItem, Transaction transaction)
        {
            // only this allows update of UsesUseByDate field else exception thrown
            if (stockItem.UsesUseByDate)
            {
                _sageWrap.SetField(stockItem, "UsesUseByDate", transaction);
            }
        }

        /// <summary>
        /// Writes the traceability and auto-numbering fields. The separator is resolved through
        /// _stkAutoGenerateSeparators by SeparatorCharacter.
        /// </summary>
        public void SetTraceableOptions(StockItem stockItem, Transaction transaction)
        {
            _sageWrap.SetField(stockItem, "SaleFromSingleBatch", transaction);
            _sageWrap.SetField(stockItem, "AllowDuplicateNumbers", transaction);
            _sageWrap.SetField(stockItem, "UsesAlternativeRef", transaction);
            _sageWrap.SetField(stockItem, "UsesSellByDate", transaction);
            _sageWrap.SetField(stockItem, "UsesUseByDate", transaction);
            _sageWrap.SetField(stockItem, "ShelfLife", transaction);
            _sageWrap.SetField(stockItem, FIELD_SHELF_LIFE_TYPE, transaction);
            _sageWrap.SetField(stockItem, FIELD_AUTO_GEN_OPT_TYPE, transaction);
            _sageWrap.SetFieldForeignKeyObject(transaction, "STKAutoGenerateSeparator", stockItem, _stkAutoGenerateSeparators, "SeparatorCharacter", false);
            _sageWrap.SetField(stockItem, "AutoGeneratePrefix", transaction);
            _sageWrap.SetField(stockItem, "AutoGenerateNextNumber", transaction);
            _sageWrap.SetField(stockItem, "AutoGeneratePadding", transaction);
            _sageWrap.SetField(stockItem, "RecordNosOnGoodsReceived", transaction);
            _sageWrap.SetField(stockItem, "IncludeNosOnCountSheets", transaction);

        }

        /// <summary>
        /// Called once, with the first transaction. Every flag set here applies to all later
        /// records, so they are all treated as having that first record's field layout.
        /// </summary>
        private void CacheTransactionFields(Transaction transaction)
        {
            _tranHasNomStkFld = transaction.HasField(FIELD_NOM_STOCK);
            _tranHasNomRevFld = transaction.HasField(FIELD_NOM_REVENUE);
            _tranHasNomRecptFld = transaction.HasField(FIELD_NOM_RECEIPT);
            _tranHasNomIssueFld = transaction.HasField(FIELD_NOM_ISSUES);
            _tranHasProdGrp = transaction.HasField("ProductGroup");
            _tranHasBaseUOM = transaction.HasField(FIELD_BASE_UOM);
            _tranHasStockUOM = transaction.HasField("StockUnitOfMeasure");
            _tranHasBaseUOMPrecision = transaction.HasField(FIELD_BASE_UOM_PRECISION);
            _tranHasStockUOMPrecision = transaction.HasField(FIELD_STOCK_UOM_PRECISION);
            // Combined flag that lets CreateEntry skip all four nominal checks at once.
            _tranHasNominalFlds = _tranHasNomStkFld || _tranHasNomRevFld || _tranHasNomRecptFld || _tranHasNomIssueFld;
            _tranHasTaxCodeFld = transaction.HasField("TaxCode");

            // These collections persist across records and are released in Dispose.
            _productGroups = new ProductGroups();
            _units = new Units();
            _stockItems = new StockItems();
            _stkAutoGenerateSeparators = new STKAutoGenerateSeparators();
            // Holds the live filter list of the _stockItems query, so changes made in CreateEntry
            // change how _stockItems.Find searches.
            _stockItemFilters = _stockItems.Query.Filters;

            // _warehouses and _suppliers are created only when their child tables are defined, and
            // stay null otherwise.
            if (_iterator.IsChildDefined(SAGE200_STOCK_ITEM_LOCATIONS))
            {
                _hasLocations = true;
                _warehouses = new Warehouses();
            }
            _hasAlternatives = _iterator.IsChildDefined(SAGE200_STOCK_ITEM_ALTERNATIVES);
            if (_iterator.IsChildDefined(SAGE200_STOCK_ITEM_SUPPLIERS))
            {
                _suppliers = Sage.Accounting.PurchaseLedger.SuppliersFactory.Factory.CreateNew();
                _hasSuppliers = true;
            }

            // Only the first settings record, index 0, is read. The settings collection is
            // disposed immediately afterwards.
            StockSettings stockSettings = new StockSettings();
            _useMultiLocation = stockSettings[0].UseMultipleLocations;
            _useSearchCats = stockSettings[0].UseSearchCategories;
            stockSettings.Dispose();
        }

        #region IDisposable implementation
        /// <summary>
        /// Calls Dispose(false), which releases nothing.
        /// </summary>
        ~ICItem()
        {
            Dispose(false);
        }

        /// <summary>
        /// Releases the collections and the wrapper, then removes this object from finalization.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Skips null references, so collections that were never created (for example _warehouses)
        /// are passed over safely.
        /// </summary>
        private void DisposeObj(IDisposable obj)
        {
            if (obj != null)
            {
                obj.Dispose();
                obj = null;
            }
        }


        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                DisposeObj(_stockItems);
                DisposeObj(_productGroups);
                DisposeObj(_units);
                DisposeObj(_warehouses);
                DisposeObj(_suppliers);
                DisposeObj(_stkAutoGenerateSeparators);
                // The wrapper handed in by Initialise is disposed here as well, so it should not
                // be used after this object is disposed.
                DisposeObj(_sageWrap);

            }
        }
        #endregion
    }
}
