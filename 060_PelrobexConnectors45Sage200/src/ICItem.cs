/*
 * Imports stock item records from a TransactionIterator into Sage 200. For each top-level
 * StockItem record it finds or creates a StockItem by Code, as the allowed insert and update
 * operations permit. It copies header, nominal, unit-of-measure and traceability fields, then
 * walks child rows for warehouses, suppliers, alternatives and units, and commits the item.
 * CreateTransactions checks the first record's type and caches which optional fields the feed
 * carries, together with the Sage lookup collections that CreateEntry and the child handlers
 * share. Errors are logged through the wrapper and handled by the error action: child handlers
 * rethrow on Abort or RejectRecord, while CreateEntry rethrows only on Abort.
 */
using System;
using System.Collections.Generic;
using Pelrobex.Data.Transform.InteropThunk;
using Sage.Accounting;
using Sage.Accounting.Stock;
using Sage.Accounting.Exceptions;
using Sage.Accounting.PurchaseLedger;
using Sage.ObjectStore;
using Pelrobex.Resources;
using Sage.Accounting.NominalLedger;

namespace Pelrobex.Connectors45.Sage200
{
    /// <summary>
    /// Class to handle IC items and optional records
    /// </summary>
    class ICItem : ISage200Import, IDisposable
    {
        #region constants

        /// <summary>
        /// Record type ids: the first is the only accepted top-level type, and the others name
        /// child collections the iterator can move into. SAGE200_STOCK_ITEM_UOMS and
        /// SAGE200_STOCK_ITEM_ALTERNATIVES are also read as field names by SetUOMs and
        /// AddAlternatives.
        /// </summary>
        private const string SAGE200_STOCK_ITEM = "StockItem";
        private const string SAGE200_STOCK_ITEM_LOCATIONS = "WarehouseItem";
        private const string SAGE200_STOCK_ITEM_SUPPLIERS = "StockItemSupplier";
        private const string SAGE200_STOCK_ITEM_ALTERNATIVES = "AlternativeItem";
        private const string SAGE200_STOCK_ITEM_UOMS = "StockItemUnit";

        /// <summary>
        /// Field names used both as SetField targets and, for the nominal ones, as presence checks
        /// in CacheTransactionFields.
        /// </summary>
        private const string FIELD_LABEL_PRINT_TYPE = "LabelPrintingOptionType";
        private const string FIELD_NOM_STOCK = "NominalStock";
        private const string FIELD_NOM_REVENUE = "NominalRevenue";
        private const string FIELD_NOM_RECEIPT = "NominalAccruedReceipt";
        private const string FIELD_NOM_ISSUES = "NominalIssues";

        /// <summary>
        /// The ratio field is written to the stock unit's MultipleOfBaseUnit, falling back to 1
        /// when the value is missing, unparsable or not positive.
        /// </summary>
        private const string FIELD_BASE_UOM_RATIO = "StockBaseRatio";
        private const string FIELD_BASE_UOM = "BaseUnitOfMeasure";
        private const string FIELD_BASE_UOM_PRECISION = "BaseUnitOfMeasurePrecision";
        private const string FIELD_STOCK_UOM_PRECISION = "StockUnitOfMeasurePrecision";

        private const string FIELD_SHELF_LIFE_TYPE = "ShelfLifeType";
        private const string FIELD_AUTO_GEN_OPT_TYPE = "AutoGenerateOptionType";

        private const string FIELD_SUPPLIER_PRICING_SOURCE = "PricingSource";

        #endregion

        #region variables

        // Sage vars
        private Application _application;

        // ERP vars
        private Resources.eTransformErrorAction _errAction;
        private bool _hasAlternatives;
        private bool _hasLocations;
        private bool _hasSuppliers;
        /// <summary>
        /// Shared cursor over the feed; CreateEntry moves it into child collections, and every
        /// child loop must end with MoveParent so that the next Read in CreateTransactions
        /// continues at item level.
        /// </summary>
        private TransactionIterator _iterator;
        private ProductGroups _productGroups;
        private Sage200APIWrapper _sageWrap;
        private STKAutoGenerateSeparators _stkAutoGenerateSeparators;
        /// <summary>
        /// This is the Query.Filters collection of _stockItems, so adding a filter here narrows the
        /// next _stockItems.Find.
        /// </summary>
        private Filters _stockItemFilters;
        private StockItems _stockItems;
        private Suppliers _suppliers;
        /// <summary>
        /// Presence flags, computed once from the first record by CacheTransactionFields and
        /// applied to every later record, so all records are taken to share one field layout.
        /// </summary>
        private bool _tranHasBaseUOM;
        private bool _tranHasBaseUOMPrecision;
        private bool _tranHasStockUOM;
        private bool _tranHasStockUOMPrecision;
        private bool _tranHasNomIssueFld;
        private bool _tranHasNomRecptFld;
        private bool _tranHasNomRevFld;
        private bool _tranHasNomStkFld;
        private bool _tranHasNominalFlds;
        private bool _tranHasTaxCodeFld;
        private bool _tranHasProdGrp;

        private String _transformId;
        private Units _units;
        private Resources.eERPUpdateOperation _updateOp;
        /// <summary>
        /// Read from the first stock settings record; warehouse child rows are only processed when
        /// this is true.
        /// </summary>
        private bool _useMultiLocation;
        private bool _useSearchCats;
        private Warehouses _warehouses;

        #endregion

        #region ISage200Import Members

        /// <summary>
        /// Stores the run settings and the wrapper; it must be called before CreateTransactions,
        /// which reads all of them.
        /// </summary>
        void ISage200Import.Initialise(String transformId, TransactionIterator iterator,
            Resources.eERPUpdateOperation updateOperation, Resources.eTransformErrorAction errorAction,
            Sage200APIWrapper wrapper)
        {
            _transformId = transformId;
            _iterator = iterator;
            _errAction = errorAction;
            _updateOp = updateOperation;
            _sageWrap = wrapper;
            _application = wrapper.Application;
        }

        /// <summary>
        /// Stock items are data imports, not print jobs.
        /// </summary>
        bool ISage200Import.IsPrintJob
        {
            get { return false; }
        }

        /// <summary>
        /// Checks the first record, caches the field flags and lookup collections, then processes
        /// every record that Read returns, one CreateEntry call each.
        /// </summary>
        void ISage200Import.CreateTransactions()
        {
            if (!_iterator.EOF)
            {
                // Peeks at the first record; its fields are cached before the type check, so a
                // wrongly typed feed throws before any record is processed.
                _iterator.MoveFirst();
                Transaction t = _iterator.Item;
                String tranTypeId = t.TransactionId();
                CacheTransactionFields(t);
                if (tranTypeId != SAGE200_STOCK_ITEM) throw new Exception(
                    string.Format(Sage200Rsrc.INVALID_ENTRY_TRAN_ID, tranTypeId, SAGE200_STOCK_ITEM));
            }

            // Running count of processed records, passed by reference so the memory helper can act
            // on and change it between records.
            int ctr = 0;

            while (_iterator.Read())
            {
                Transaction tran = _iterator.Item;
                _sageWrap.AuditController.OnProcess(_transformId, tran);
                // CreateEntry handles its own errors; only under Abort does an exception escape
                // here and stop the loop.
                CreateEntry(tran);
                ctr++;
                MemoryManager.UpdateReleaseMemory(ref ctr);
            }
        }

        /// <summary>
        /// Each item is already committed inside CreateEntry, so there is nothing left to post.
        /// </summary>
        void ISage200Import.Post()
        {
            return;
        }
        #endregion




        #region local methods

        /// <summary>
        /// Imports one stock item and its child rows. Lookup by Code picks insert or update; the
        /// fields are copied, a new item is saved once, the child collections are walked, and the
        /// item is committed again. On failure the error is logged, a newly saved item is deleted
        /// and the error action decides whether to rethrow; finally restores the iterator level and
        /// disposes the item.
        /// </summary>
        private void CreateEntry(Transaction transaction)
        {
            StockItem stockItem = null;
            bool isNew = false;
            bool isSaved = false;
            bool hasUOMDefinitions = false;
            try
            {
                // A missing or empty Code rejects the record before any lookup is made.
                string itemCode = transaction.GetValueNullReturn("Code") as String;
                if (string.IsNullOrEmpty(itemCode))
                {
                    throw new Sage200ImportException(Sage200Rsrc.IC_ITEM_EMPTY_ITEM_CODE);
                }
                // Clearing first matters because the early returns below leave the previous filter
                // in place.
                _stockItemFilters.Clear();
                var filter = new Filter("Code", itemCode);
                _stockItemFilters.Add(filter);
                _stockItems.Find();
                // Example: with _updateOp set to eUpdate only, an unknown code returns here
                // without logging or auditing, and the finally block still runs.
                if (_stockItems.Count == 0)
                {
                    // Bit test, so an operation combining eInsert and eUpdate allows both paths.
                    if ((_updateOp & Resources.eERPUpdateOperation.eInsert)
                                == Resources.eERPUpdateOperation.eInsert)
                    {
                        isNew = true;
                        stockItem = new StockItem();
                        _sageWrap.SetField(stockItem, "Code", transaction);
                    }
                    else
                    {
                        return;//cannot do insert
                    }
                }
                else
                {
                    if ((_updateOp & Resources.eERPUpdateOperation.eUpdate)
                                == Resources.eERPUpdateOperation.eUpdate)
                    {
                        //found a matching record for update
                        stockItem = _stockItems.First;
                    }
                    else
                    {
                        return;//cannot do update
                    }
                }
                // Removing the filter leaves later queries through _stockItems, such as the
                // alternative-item lookup, unrestricted by this code.
                _stockItemFilters.Remove(filter);
                // These five exception types are registered against this item as allowable
                // warnings before any field is set; the same set is registered again after the
                // optional first commit.
                Application.AllowableWarnings.Add(stockItem,
                    typeof(Sage.Accounting.Exceptions.StockItemHasNoLocationException));
                Application.AllowableWarnings.Add(stockItem,
                    typeof(Sage.Accounting.Exceptions.NoBaseOrStockUnitException));
                Application.AllowableWarnings.Add(stockItem,
                    typeof(Sage.Accounting.Exceptions.ProductGroupChangedException));
                Application.AllowableWarnings.Add(stockItem,
                    typeof(Sage.Accounting.Exceptions.Ex20612Exception));
                Application.AllowableWarnings.Add(stockItem,
                    typeof(Sage.Accounting.Exceptions.ConfirmPreferredSupplierException));

                _sageWrap.SetField(stockItem, "Name", transaction);

                // The product group is only set when the feed has the column; a new item must end
                // up with a group whose code is not empty, or the record fails.
                if (_tranHasProdGrp)
                {
                    _sageWrap.SetFieldForeignKeyObject(transaction, "ProductGroup", stockItem, _productGroups,
                            "Code", true);
                }

                if (isNew && String.IsNullOrEmpty(
                    (_sageWrap.GetField(stockItem, "ProductGroup") as ProductGroup).Code))
                {
                    throw new Sage200ImportException(String.Format(
                        Sage200Rsrc.GENERIC_FIELD_REFERENCE_ERROR, "ProductGroup", String.Empty));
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
                // The trailing argument is the number of decimal places the wrapper uses for the
                // value: 5 here, 4 for Weight, 7 for ratios and 2 for order quantities.
                _sageWrap.SetFieldDecimal(stockItem, "AverageBuyingPrice",
                    transaction, 5);
                _sageWrap.SetField(stockItem, "Description", transaction);
                _sageWrap.SetField(stockItem, "BOMItemType", transaction);
                _sageWrap.SetField(stockItem, "UseDescriptionOnDocs", transaction);


                // The base unit is looked up in _units by Name and written to the Unit of the
                // item's BaseUnitOfMeasure, only when the column exists and is set on this record.
                if (_tranHasBaseUOM && transaction.IsFieldSet(FIELD_BASE_UOM))
                {
                    _sageWrap.SetFieldForeignKeyObject(transaction, FIELD_BASE_UOM,
                        "Unit", stockItem.BaseUnitOfMeasure, _units, string.Empty, "Name", false);
                }

                // Unit settings apply only when the product group uses units; hasUOMDefinitions
                // also gates the StockItemUnit child rows later.
                if (stockItem.ProductGroup.DoItemsUseUnits)
                {
                    hasUOMDefinitions = true;

                    if (_tranHasStockUOM && transaction.IsFieldSet("StockUnitOfMeasure"))
                    {
                        _sageWrap.SetFieldForeignKeyObject(
                            transaction, "StockUnitOfMeasure",
                            "Unit", stockItem.StockUnitOfMeasure,
                            _units, string.Empty, "Name", false);
                    }

                    // Once the ratio field is set, a value is always written. A decimal 2.5 or the
                    // string "2.5" gives 2.5, while 0, -1, "abc" or any other non-string type
                    // gives 1.
                    if (transaction.HasField(FIELD_BASE_UOM_RATIO)
                        && transaction.IsFieldSet(FIELD_BASE_UOM_RATIO))
                    {
                        object multipleOfBaseUnit = transaction.GetValueNullReturn(FIELD_BASE_UOM_RATIO);
                        Decimal multiBaseUnits = Decimal.One;
                        Decimal parsedBaseUnits;
                        if (!(multipleOfBaseUnit is Decimal))
                        {
                            if (Decimal.TryParse(multipleOfBaseUnit as string, out parsedBaseUnits)
                                && parsedBaseUnits > Decimal.Zero)
                            {
                                multiBaseUnits = parsedBaseUnits;
                            }
                        }
                        else if ((Decimal)multipleOfBaseUnit > Decimal.Zero)
                        {
                            multiBaseUnits = (Decimal)multipleOfBaseUnit;
                        }
                        _sageWrap.SetFieldDecimal(stockItem.StockUnitOfMeasure, "MultipleOfBaseUnit",
                            multiBaseUnits, 7);
                    }

                    // Precisions are written only when the column exists and is set; base and
                    // stock units each take their own field.
                    if (_tranHasBaseUOMPrecision && transaction.IsFieldSet(FIELD_BASE_UOM_PRECISION))
                    {
                        _sageWrap.SetFieldDecimal(stockItem.BaseUnitOfMeasure, "StockUnitPrecision",
                            transaction.GetValueNullReturn(FIELD_BASE_UOM_PRECISION), 5);
                    }

                    if (_tranHasStockUOMPrecision && transaction.IsFieldSet(FIELD_STOCK_UOM_PRECISION))
                    {
                        _sageWrap.SetFieldDecimal(stockItem.StockUnitOfMeasure, "StockUnitPrecision",
                            transaction.GetValueNullReturn(FIELD_STOCK_UOM_PRECISION), 5);
                    }
                }

                // Each of the four nominal columns sets its own usage slot (stock, sales,
                // receipts, issues) and leaves the others unchanged.
                if (_tranHasNominalFlds)
                {
                    if (_tranHasNomStkFld)
                    {
                        SetStockNominalCodes(transaction, FIELD_NOM_STOCK, stockItem,
                          NominalUsageTypeEnum.Stock);
                    }
                    if (_tranHasNomRevFld)
                    {
                        SetStockNominalCodes(transaction, FIELD_NOM_REVENUE, stockItem,
                          NominalUsageTypeEnum.Sales);
                    }
                    if (_tranHasNomRecptFld)
                    {
                        SetStockNominalCodes(transaction, FIELD_NOM_RECEIPT, stockItem,
                          NominalUsageTypeEnum.Receipts);
                    }
                    if (_tranHasNomIssueFld)
                    {
                        SetStockNominalCodes(transaction, FIELD_NOM_ISSUES, stockItem,
                          NominalUsageTypeEnum.Issues);
                    }
                }

                _sageWrap.SetField(stockItem, "CommodityCode", transaction);
                _sageWrap.SetFieldDecimal(stockItem, "Weight", transaction, 4);
                _sageWrap.SetField(stockItem, "UsesSupplementaryUnit", transaction);
                _sageWrap.SetField(stockItem, "CommodityCode", transaction);
                _sageWrap.SetFieldDecimal(stockItem, "SupplementaryUnitConversionRatio",
                    transaction, 7);
                _sageWrap.SetField(stockItem, "SuppressNetMass", transaction);
                _sageWrap.SetField(stockItem, "UsesRCV", transaction);
                _sageWrap.SetField(stockItem, "CountryOfOrigin", transaction);
                _sageWrap.SetField(stockItem, "IsWEEEItem", transaction);
                _sageWrap.SetField(stockItem, "StocktakeCyclePeriod", transaction);
                _sageWrap.SetField(stockItem, "DefaultDespatchNoteComment", transaction);
                _sageWrap.SetField(stockItem, "DefaultPickingListComment", transaction);
                // The handler only prints validation descriptions to the console; it is attached
                // to this item instance, which is disposed in finally.
                stockItem.Validated += stockItem_Validated;
                // Batch and serial options are only written when the product group makes items
                // traceable.
                if (stockItem.ProductGroup.TraceableType != StockItemTraceableType.None)
                {
                    SetTraceableOptions(stockItem, transaction);
                }
                // Spare and analysis fields are applied last among the header fields, by the
                // wrapper from whatever matching columns the record holds.
                _sageWrap.SetSpareFields(stockItem, transaction);
                _sageWrap.SetAnalysisFields(transaction, stockItem.GetType(), stockItem);

                // A new item is saved before its child rows are added; isSaved lets the catch
                // delete it again if any later step throws, so a failed insert leaves no partial
                // item behind.
                if (isNew)
                {
                    CommitItem(stockItem);
                    isSaved = true;
                }

                // Same five warning types as before, registered again before the child rows and
                // the final commit.
                Application.AllowableWarnings.Add(stockItem,
                    typeof(Sage.Accounting.Exceptions.StockItemHasNoLocationException));
                Application.AllowableWarnings.Add(stockItem,
                    typeof(Sage.Accounting.Exceptions.NoBaseOrStockUnitException));
                Application.AllowableWarnings.Add(stockItem,
                    typeof(Sage.Accounting.Exceptions.ProductGroupChangedException));
                Application.AllowableWarnings.Add(stockItem,
                    typeof(Sage.Accounting.Exceptions.Ex20612Exception));
                Application.AllowableWarnings.Add(stockItem,
                    typeof(Sage.Accounting.Exceptions.ConfirmPreferredSupplierException));

                //add any warehouses defined
                if (_useMultiLocation
                            && _iterator.HasChild(SAGE200_STOCK_ITEM_LOCATIONS)
                            && _iterator.MoveChild(SAGE200_STOCK_ITEM_LOCATIONS))
                {
                    // Each child handler logs its own errors and swallows them under
                    // Continue. Under Abort or RejectRecord they rethrow into the
                    // catch of CreateEntry.
                    while (_iterator.Read())
                    {
                        AddLocations(stockItem, _iterator.Item);
                    }
                    _iterator.MoveParent();
                }

                //add suppliers
                if (_iterator.HasChild(SAGE200_STOCK_ITEM_SUPPLIERS)
                    && _iterator.MoveChild(SAGE200_STOCK_ITEM_SUPPLIERS))
                {
                    while (_iterator.Read())
                    {
                        AddSuppliers(stockItem, _iterator.Item);
                    }
                    _iterator.MoveParent();
                }

                //Add alternative items if defined

                if (_iterator.HasChild(SAGE200_STOCK_ITEM_ALTERNATIVES)
                    && _iterator.MoveChild(SAGE200_STOCK_ITEM_ALTERNATIVES))
                {
                    while (_iterator.Read())
                    {
                        AddAlternatives(stockItem, _iterator.Item);
                    }
                    _iterator.MoveParent();
                }

                //Add any uom definitions
                if (hasUOMDefinitions && _iterator.MoveChild(SAGE200_STOCK_ITEM_UOMS))
                {
                    while (_iterator.Read())
                    {
                        SetUOMs(stockItem, _iterator.Item);
                    }
                    _iterator.MoveParent();
                }

                // This field is set after all child rows, and the commit that follows is the only
                // save for an existing item, so updates to it persist here or not at all.
                _sageWrap.SetField(stockItem, "SOPOrderFulfilmentMethod", transaction);
                CommitItem(stockItem);

                // The audit records an insert or an update only after the final commit succeeds.
                if (isNew)
                {
                    _sageWrap.AuditController.OnInsert(_transformId, transaction);
                }
                else
                {
                    _sageWrap.AuditController.OnUpdate(_transformId, transaction);
                }
            }
            catch (Exception ex)
            {
                // Any failure, including from a child handler under Abort or RejectRecord, is
                // logged against the item record.
                _sageWrap.LogError(transaction, ex, Sage200Rsrc.IC_ITEM_ERR);
                // Only a new item saved by the first commit is deleted; an existing item is left
                // as stored, because its changes are only saved by the final commit.
                if (isNew && isSaved)
                {
                    stockItem.Delete();
                }
                // At item level RejectRecord only skips this item and carries on with the next
                // one. The child handlers rethrow RejectRecord, so a bad child row fails the
                // whole item.
                switch (_errAction)
                {
                    // Rethrowing here stops CreateTransactions and leaves later records
                    // unprocessed.
                    case Resources.eTransformErrorAction.eTransformErrorActionAbort:
                        throw;
                    case Resources.eTransformErrorAction.eTransformErrorActionRejectRecord:
                    case Resources.eTransformErrorAction.eTransformErrorActionContinue:
                        break;
                }
            }
            finally
            {
                // If an exception left the cursor inside a child collection, the current record is
                // not a StockItem, so one MoveParent returns to item level before the next Read.
                if (_iterator.Item.TransactionId() != SAGE200_STOCK_ITEM) _iterator.MoveParent();
                if (stockItem != null)
                    stockItem.Dispose();
            }
        }


        /// <summary>
        /// Update under transaction
        /// </summary>
        /// <param name="stockItem"></param>
        private void CommitItem(
            StockItem stockItem)
        {
            // Saves the item inside a persistent-object transaction without updating its
            // timestamp; if Update throws, Commit is never reached and the exception reaches
            // CreateEntry's catch.
            using (PersistentObjectTransaction trans = new PersistentObjectTransaction())
            {
                stockItem.Update(UpdateFlags.SkipTimestampUpdate);
                trans.Commit();
            }
        }

        /// <summary>
        /// Sets the nominal code for one usage type from a nominal reference string. An empty or
        /// missing value, or a spec the wrapper cannot build, leaves the current code unchanged.
        /// </summary>
        private void SetStockNominalCodes(Transaction transaction,
            String fieldName, StockItem stockItem, NominalUsageTypeEnum nomType)
        {
            string nominalLink = transaction.GetValueNullReturn(fieldName) as String;
            if (!string.IsNullOrEmpty(nominalLink))
            {
                // The nominal code collection is fetched from the nominal module on each call, not
                // cached with the other lookups.
                NominalCodes nominalCodes = Sage.Accounting.NominalLedger.NominalModuleFactory.Factory.Fetch().NominalCodes;
                Sage.Accounting.Common.NominalSpecification nominalSpec = _sageWrap.CreateNonimalSpec(nominalLink);
                if (nominalSpec != null)
                {
                    stockItem.StockItemNominalCodes[nomType].NominalCode =
                      nominalCodes.FindNominalCode(nominalSpec);
                }
            }
        }

        /// <summary>
        /// Writes any non-empty validation description to the console.
        /// </summary>
        private void stockItem_Validated(object sender, ValidatedEventArgs e)
        {
            if (!string.IsNullOrEmpty(e.Description))
            {
                Console.WriteLine(e.Description);
            }
        }

        /// <summary>
        /// Adds or updates one warehouse link from a child row. An existing link is matched by
        /// warehouse Name against the row value; otherwise the looked-up warehouse is added to the
        /// item. Levels are set on the link and saved when CreateEntry commits the item.
        /// </summary>
        private void AddLocations(StockItem stockItem, Transaction transaction)
        {
            bool isNew = true;
            WarehouseItem warehouseItem = null;
            WarehouseItems warehouseItems = stockItem.Warehouses;

            try
            {
                string whouseRef = transaction.GetValueNullReturn("Warehouse") as string;
                if (string.IsNullOrEmpty(whouseRef))
                {
                    throw new Sage200ImportException(Sage200Rsrc.IC_ITEM_EMPTY_WAREHOUSE);
                }
                // The lookup runs before the existing links are searched, so the name is checked
                // against the warehouse table even when the item already has that warehouse.
                Warehouse warehouse = (Warehouse)_sageWrap.QueryLookupTable(whouseRef,
                    _warehouses, "Name");
                foreach (WarehouseItem whi in warehouseItems)
                {
                    if (whi.Warehouse.Name == whouseRef)
                    {
                        warehouseItem = whi;
                        isNew = false;
                        break;
                    }
                }
                if (isNew)
                {
                    warehouseItem = (WarehouseItem)stockItem.AddWarehouse(warehouse);
                }
                _sageWrap.SetField(warehouseItem, "ReorderLevel", transaction);
                _sageWrap.SetField(warehouseItem, "MinimumLevel", transaction);
                _sageWrap.SetField(warehouseItem, "MaximumLevel", transaction);

                if (isNew)
                {
                    _sageWrap.AuditController.OnInsert(_transformId, transaction);
                }
                else
                {
                    _sageWrap.AuditController.OnUpdate(_transformId, transaction);
                }
            }

            catch (Exception ex)
            {
                _sageWrap.LogError(transaction, ex, Sage200Rsrc.IC_ITEM_LOC_ERR);
                // Abort and RejectRecord rethrow, which makes CreateEntry fail the whole item;
                // Continue logs the row and goes on to the next child row.
                switch (_errAction)
                {
                    case Resources.eTransformErrorAction.eTransformErrorActionAbort:
                    case Resources.eTransformErrorAction.eTransformErrorActionRejectRecord:
                        throw;
                    case Resources.eTransformErrorAction.eTransformErrorActionContinue:
                        break;
                }
            }
        }

        /// <summary>
        /// Adds or updates one supplier link from a child row, matched by supplier Reference. New
        /// links are added to the item's Suppliers collection and saved with the item's final
        /// commit.
        /// </summary>
        public void AddSuppliers(StockItem stockItem, Transaction transaction)
        {
            bool isNew = true;
            StockItemSupplier stockItemSupplier = null;
            StockItemSuppliers stockItemSuppliers = stockItem.Suppliers;
            try
            {
                string supplierRef = transaction.GetValueNullReturn("Supplier") as string;
                if (string.IsNullOrEmpty(supplierRef))
                {
                    throw new Sage200ImportException(Sage200Rsrc.IC_ITEM_EMPTY_SUPPLIER);
                }

                Supplier supplier = (Supplier)_sageWrap.QueryLookupTable(supplierRef,
                    _suppliers, "Reference");

                foreach (StockItemSupplier sis in stockItem.Suppliers)
                {
                    if (sis.Supplier.Reference == supplierRef)
                    {
                        stockItemSupplier = sis;
                        isNew = false;
                        break;
                    }
                }
                if (isNew)
                {
                    stockItemSupplier = new StockItemSupplier();
                    stockItemSupplier.Item = stockItem;
                    stockItemSupplier.Supplier = supplier;
                    stockItem.Suppliers.Add(stockItemSupplier);
                }

                // The preferred-supplier confirmation is registered as an allowable warning on the
                // link itself, before Preferred is set below.
                Application.AllowableWarnings.Add(stockItemSupplier,
                    typeof(Sage.Accounting.Exceptions.ConfirmPreferredSupplierException));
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
                // Read after SetField, so it holds the row's value or, when the row leaves it
                // unset, the link's existing flag.
                bool isPreferred = stockItemSupplier.Preferred;

                if (isNew)
                {
                    _sageWrap.AuditController.OnInsert(_transformId, transaction);
                }
                else
                {
                    _sageWrap.AuditController.OnUpdate(_transformId, transaction);
                }

                //we need to clear the other preferred flags
                if (isPreferred)
                {
                    foreach (StockItemSupplier sis in stockItem.Suppliers)
                    {
                        if (sis.Supplier.Reference != supplierRef)
                        {
                            sis.Preferred = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                _sageWrap.LogError(transaction, ex, Sage200Rsrc.IC_ITEM_SUPPLIER_ERR);
                switch (_errAction)
                {
                    case Resources.eTransformErrorAction.eTransformErrorActionAbort:
                    case Resources.eTransformErrorAction.eTransformErrorActionRejectRecord:
                        throw;
                    case Resources.eTransformErrorAction.eTransformErrorActionContinue:
                        break;
                }
            }
        }


        /// <summary>
        /// Adds or updates one unit of measure on the item from a child row whose unit name is held
        /// in the StockItemUnit field. An existing unit is matched by Unit.Name; a new one gets a
        /// StockItemUnit and a paired UoM type entry, linked before the unit is added to the item.
        /// </summary>
        public void SetUOMs(StockItem stockItem, Transaction transaction)
        {
            bool isNew = true;
            StockItemUnitUOMType stockItemUnitUOMType = null;
            StockItemUnits stockItemUnits = stockItem.Units;
            StockItemUnit stockItemUnit = null;

            try
            {

                string uomRef = transaction.GetValueNullReturn(SAGE200_STOCK_ITEM_UOMS) as string;
                if (string.IsNullOrEmpty(uomRef))
                {
                    throw new Sage200ImportException(Sage200Rsrc.IC_ITEM_EMPTY_UOM);
                }

                Unit unit = (Unit)_sageWrap.QueryLookupTable(uomRef,
                    _units, "Name");

                foreach (StockItemUnit unitUOM in stockItemUnits)
                {
                    if (unitUOM.Unit.Name == uomRef)
                    {
                        stockItemUnit = unitUOM;
                        stockItemUnitUOMType = stockItemUnit.TheStockItemUnitUOMType;
                        isNew = false;
                        break;
                    }
                }
                //create a new sii unit wrapper
                if (isNew)
                {
                    stockItemUnit = new StockItemUnit();
                    stockItemUnit.Unit = unit;
                    stockItemUnit.Item = stockItem;
                    stockItemUnitUOMType = stockItem.UnitUoMTypes.AddNew();
                    stockItemUnitUOMType.StockItemUnit = stockItemUnit;
                    stockItem.Units.Add(stockItemUnit);
                }

                // The conversion ratio is written to the UoM type entry with 7 decimal places,
                // while the precision below goes on the unit itself.
                _sageWrap.SetFieldDecimal(stockItemUnitUOMType, "MultipleOfBaseUnit", transaction, 7);
                //workaround for EX16035 unit conversion error more nearly equal decimal places
                try
                {
                    // Only SageUOMConverterException is caught here; any other failure setting the
                    // precision reaches the outer catch and the error action.
                    _sageWrap.SetFieldDecimal(stockItemUnit, "UnitPrecision", transaction, 5);
                }
                catch (SageUOMConverterException)
                {
                    //do nothing, just stops the error killing the process
                }

                _sageWrap.SetField(stockItemUnit, "UseOwnPrice", transaction);

                if (isNew)
                {
                    _sageWrap.AuditController.OnInsert(_transformId, transaction);
                }
                else
                {
                    _sageWrap.AuditController.OnUpdate(_transformId, transaction);
                }
            }
            catch (Exception ex)
            {
                _sageWrap.LogError(transaction, ex, Sage200Rsrc.IC_ITEM_UOM);
                switch (_errAction)
                {
                    case Resources.eTransformErrorAction.eTransformErrorActionAbort:
                    case Resources.eTransformErrorAction.eTransformErrorActionRejectRecord:
                        throw;
                    case Resources.eTransformErrorAction.eTransformErrorActionContinue:
                        break;
                }
            }
        }

        /// <summary>
        /// Adds or updates one alternative item from a child row. The row's code is looked up in
        /// _stockItems by Code, an existing alternative is matched on StockItemAlternative.Code,
        /// and setting Preferred on one clears it on all the others.
        /// </summary>
        public void AddAlternatives(StockItem stockItem, Transaction transaction)
        {
            bool isNew = true;
            AlternativeItem altItem = null;
            AlternativeItems altItems = stockItem.AlternativeItems;

            try
            {
                string altItemRef = transaction.GetValueNullReturn(SAGE200_STOCK_ITEM_ALTERNATIVES) as string;
                if (string.IsNullOrEmpty(altItemRef))
                {
                    throw new Sage200ImportException(Sage200Rsrc.IC_ITEM_EMPTY_UOM);
                }

                // This lookup shares _stockItems with CreateEntry's search, whose code filter was
                // removed before the child rows are processed.
                StockItem item = (StockItem)_sageWrap.QueryLookupTable(altItemRef,
                    _stockItems, "Code");
                foreach (AlternativeItem aitem in altItems)
                {
                    if (aitem.StockItemAlternative.Code == altItemRef)
                    {
                        altItem = aitem;
                        isNew = false;
                        break;
                    }
                }
                if (isNew)
                {
                    altItem = new AlternativeItem();
                    altItem.Item = stockItem;
                    altItem.StockItemAlternative = item;
                    altItems.Add(altItem);
                }
                _sageWrap.SetField(altItem, "Preferred", transaction);
                bool isPrefered = altItem.Preferred;

                if (isNew)
                {
                    _sageWrap.AuditController.OnInsert(_transformId, transaction);
                }
                else
                {
                    _sageWrap.AuditController.OnUpdate(_transformId, transaction);
                }

                //clear prefered
                if (isPrefered)
                {
                    foreach (AlternativeItem aitem in altItems)
                    {
                        if (aitem.StockItemAlternative.Code != altItemRef)
                        {
                            aitem.Preferred = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                _sageWrap.LogError(transaction, ex, Sage200Rsrc.IC_ITEM_ALT_ITEM_ERR);
                switch (_errAction)
                {
                    case Resources.eTransformErrorAction.eTransformErrorActionAbort:
                    case Resources.eTransformErrorAction.eTransformErrorActionRejectRecord:
                        throw;
                    case Resources.eTransformErrorAction.eTransformErrorActionContinue:
                        break;
                }
            }
        }

        /// <summary>
        /// Writes UsesUseByDate from the record only when the item already uses use-by dates.
        /// </summary>
        public void SetShelfLife(StockItem stockItem, Transaction transaction)
        {
            if (stockItem.UsesUseByDate)
            {
                _sageWrap.SetField(stockItem, "UsesUseByDate", transaction);
            }
        }

        /// <summary>
        /// Copies batch and serial tracking options; the separator is set between the auto-generate
        /// option type and the prefix, numbering and padding fields.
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
            SetSeparator(stockItem, transaction);

            _sageWrap.SetField(stockItem, "AutoGeneratePrefix", transaction);
            _sageWrap.SetField(stockItem, "AutoGenerateNextNumber", transaction);
            _sageWrap.SetField(stockItem, "AutoGeneratePadding", transaction);
            _sageWrap.SetField(stockItem, "RecordNosOnGoodsReceived", transaction);
            _sageWrap.SetField(stockItem, "IncludeNosOnCountSheets", transaction);
        }

        /// <summary>
        /// Sets the auto-generate separator from the record when the field is present and set. The
        /// trimmed value picks the lookup key: "-" or " - " matches on SeparatorCharacter, and any
        /// longer or empty value matches on Name.
        /// </summary>
        private void SetSeparator(StockItem stockItem, Transaction transaction)
        {
            if (transaction.HasField("STKAutoGenerateSeparator")
                && transaction.IsFieldSet("STKAutoGenerateSeparator"))
            {
                //it should be a single character, but in case of errant entries, we check
                //for a length of 1
                string separator = transaction.
                    GetFieldValues<String>("STKAutoGenerateSeparator").Trim();
                string refType = separator.Length == 1 ? "SeparatorCharacter" : "Name";
                _sageWrap.SetFieldForeignKeyObject(transaction, "STKAutoGenerateSeparator", stockItem,
                    _stkAutoGenerateSeparators, refType, false);
            }
        }

        /// <summary>
        /// Pre-cache the fields we use
        /// </summary>
        /// <param name="transaction"></param>
        private void CacheTransactionFields(Transaction transaction)
        {
            // All flags come from the first record only, and CreateEntry skips an optional column
            // whose flag is false on every later record.
            _tranHasNomStkFld = transaction.HasField(FIELD_NOM_STOCK);
            _tranHasNomRevFld = transaction.HasField(FIELD_NOM_REVENUE);
            _tranHasNomRecptFld = transaction.HasField(FIELD_NOM_RECEIPT);
            _tranHasNomIssueFld = transaction.HasField(FIELD_NOM_ISSUES);
            _tranHasProdGrp = transaction.HasField("ProductGroup");
            _tranHasBaseUOM = transaction.HasField(FIELD_BASE_UOM);
            _tranHasStockUOM = transaction.HasField("StockUnitOfMeasure");
            _tranHasBaseUOMPrecision = transaction.HasField(FIELD_BASE_UOM_PRECISION);
            _tranHasStockUOMPrecision = transaction.HasField(FIELD_STOCK_UOM_PRECISION);

            // One combined flag lets CreateEntry skip the whole nominal block when none of the
            // four columns exists.
            _tranHasNominalFlds = _tranHasNomStkFld || _tranHasNomRevFld
                || _tranHasNomRecptFld || _tranHasNomIssueFld;
            _tranHasTaxCodeFld = transaction.HasField("TaxCode");

            // Lookup collections created once per run and shared by every record; Dispose releases
            // them.
            _productGroups = new ProductGroups();
            _units = new Units();
            _stockItems = new StockItems();
            _stkAutoGenerateSeparators = new STKAutoGenerateSeparators();
            // Taken from the new _stockItems, so the filters used by CreateEntry belong to this
            // same collection.
            _stockItemFilters = _stockItems.Query.Filters;
            _warehouses = new Warehouses();
            _suppliers = SuppliersFactory.Factory.CreateNew();

            //Note that this opens the stock settings, but we own the objects,
            //leak may take place and connection remain open while we do everything else
            //so we dispose manually.
            StockSettings ss = new StockSettings();
            // The multi-location and search-category settings come from the first settings record,
            // and the settings object is disposed straight after they are read.
            _useMultiLocation = ss[0].UseMultipleLocations;
            _useSearchCats = ss[0].UseSearchCategories;
            ss.Dispose();
        }

        /// <summary>
        /// Disposes the given object when it is not null.
        /// </summary>
        private void DisposeObj(IDisposable obj)
        {
            if (obj != null)
            {
                obj.Dispose();
                obj = null;
            }
        }

        #region IDisposable Members

        /// <summary>
        /// The finalizer passes false, and Dispose(bool) only releases objects when disposing is
        /// true, so finalization releases nothing.
        /// </summary>
        ~ICItem()
        {
            Dispose(false);
        }


        /// <summary>
        /// Releases the cached collections and the wrapper, then removes this object from
        /// finalization.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The wrapper passed to Initialise is disposed here along with the collections.
        /// </summary>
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
                DisposeObj(_sageWrap);
            }
        }

        #endregion

        #endregion
    }
}
