using System;
using System.Linq;
using Pelrobex.Log;
using Pelrobex.Resources;
using Pelrobex.Data.Transform;
using Sage.Accounting;
using Sage.Accounting.Stock;
using Sage.Accounting.SystemManager;
using Sage.Accounting.PriceBook;
using Sage.Accounting.Nominal;
using Sage.ObjectStore;

namespace Pelrobex.Connectors45.Sage200
{
    /// <summary>
    /// This class is a child job that will create/update/delete PriceBook Discounts.
    /// PriceBook Discounts can either apply to Stock Items or Prodcut Groups.
    /// </summary>
    internal class PBDiscount : ISage200Import, IDisposable
    {
        // JSON Constants
        private const string SAGE200_PB_DISCOUNT = "PBDiscount";
        /// <summary>
        /// This is the child set name holding quantity breaks under each PBDiscount parent.
        /// </summary>
        private const string CHILD_RECORD_ID = "QtyDiscBreaks";
        private const string DISCOUNT_CLASS = "DiscountClass";
        private const string DISCOUNT_TYPE = "DiscountType";
        private const string FLAT_RATE_USED = "FlatRateUsed";
        private const string FLAT_RATE_VALUE = "FlatRateValue";
        /// <summary>
        /// Every decimal written through SetFieldDecimal uses 5 decimal places.
        /// </summary>
        private const int DECIMAL_PLACES = 5;

        private string _transformId;
        private DiscountClass _discountClass;
        private DiscountTypeEnum _discountType;

        private TransactionIterator _iterator;
        private eTransformErrorAction _errAction;
        private eERPUpdateOperation _updateOp;
        private Sage200APIWrapper _sageWrap;
        private Sage.Accounting.Application _application;

        private ProductGroupDiscounts _productGroupDiscounts;         // ProductGroup Discounts Cache Collection
        private StockItemDiscounts _stockItemDiscounts;               // StockItem Discounts Cache Collection
        private ProductGroups _productGroups;                         // ProductGroups cache collection
        private StockItems _stockItems;                               // StockItems cache collection
        private Units _units;                                         // Units cache collection
        private ProductGroupQtyDiscBreaks _productGroupQuantityDiscBreaks; // ProductGroupQuantityDiscBreaks Cache Collection
        private StockItemQtyDiscBreaks _stockItemQtyDiscBreaks;       // StockItemQuantityDiscBreaks Cache Collection

        private bool _hasUnitField;

        /// <summary>
        /// These flags carry state between methods. _isNewDiscount is set during the discount
        /// lookup and then read by the break lookup and by the audit choice.
        /// </summary>
        private bool _isNewDiscount = false;
        private bool _isNewDetail = false;
        private bool _firstDetailEntry = true;

        

        public bool IsPrintJob
        {
            get { return false; }
        }

        /// <summary>
        /// Initialises the Job
        /// </summary>
        /// <param name="transformId">The transform id</param>
        /// <param name="iterator">Transaction iterator which contains the transacitons to use to determine changes to sage.</param>
        /// <param name="updateOperation">The Opeartion for the transform</param>
        /// <param name="errorAction">The action to take when an error occurs.</param>
        /// <param name="wrapper">Sage 200 API wrapper</param>
        public void Initialise(
            String transformId,
            TransactionIterator iterator,
            eERPUpdateOperation updateOperation,
            eTransformErrorAction errorAction,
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
        /// Method to Create PriceBook Discounts and corresponding Child Records  (if applicable)
        /// Re-written for Sage 200 Phase 3
        /// </summary>
        public void CreateTransactions()
        {
            if (!_iterator.EOF)
            {
                _iterator.MoveFirst();
                Transaction tmpTransaction = _iterator.Item();
                string tmpTransactionId = tmpTransaction.TransactionId;
                // The caches and _hasUnitField are built once, from the first record, before any
                // record is processed. If the iterator is already at EOF, nothing is cached and no
                // record is processed.
                CacheTransactionFields(tmpTransaction);
                // The transaction id is checked only on the first record, and a mismatch throws
                // before anything is written to Sage.
                if (tmpTransactionId != SAGE200_PB_DISCOUNT)
                {
                    throw new Exception(
                        String.Format(Sage200Rsrc.INVALID_ENTRY_TRAN_ID, tmpTransactionId, SAGE200_PB_DISCOUNT));
                }
            }

            int n = 0;
            while (_iterator.Read())
            {
                Transaction tmpTransaction = _iterator.Item();

                _sageWrap.AuditController.OnProcess(_transformId, tmpTransaction);

                // Create the Discount.
                CreateEntry(tmpTransaction);
                n++;
                // n is passed by reference, so its value after the call is whatever
                // UpdateReleaseMemory leaves in it.
                MemoryManager.UpdateReleaseMemory(ref n);
            }
        }

        public void Post()
        {
            // Posting is not supported for this job and always throws.
            throw new NotImplementedException("Post");
        }


        /// <summary>
        /// Caching the transaction fields in objects
        /// </summary>
        private void CacheTransactionFields(Transaction transaction)
        {
            _productGroups = new ProductGroups();
            _productGroupDiscounts = new ProductGroupDiscounts();
            _stockItemDiscounts = new StockItemDiscounts();
            _productGroupQuantityDiscBreaks = new ProductGroupQtyDiscBreaks();
            _stockItemQtyDiscBreaks = new StockItemQtyDiscBreaks();
            _stockItems = new StockItems();
            _units = new Units();

            _hasUnitField = transaction.HasField("StockItemUnit");

            if (transaction.IsFieldSet(DISCOUNT_TYPE))
            {
                int discountType = transaction.GetValue<int>(DISCOUNT_TYPE);

                // DiscountType arrives 1-based and is shifted to the zero-based enum position, so
                // an incoming 1 becomes enum value 0 and an incoming 3 becomes 2. This is read
                // once from the first record only and then applies to every parent record in the
                // run; if the field is unset, _discountType keeps its default of 0.
                int pos = discountType - 1;

                _discountType = (DiscountTypeEnum)pos;
            }
        }

        /// <summary>
        /// Method to Create a PriceBook DIscount. UPdated for Sage 200c Phase 3
        /// </summary>
        private void CreateEntry(Transaction transaction)
        {
            try
            {
                // Determine if Product or Stock Item.
                _discountClass = transaction.GetValue<DiscountClass>(DISCOUNT_CLASS);

                // A DiscountClass other than ProductGroup or StockItem matches no case, so the
                // record is neither written nor audited as an insert or update.
                switch (_discountClass)
                {
                    case DiscountClass.ProductGroup:
                        // Run ProductGroup code.
                        RunProductGroupJob(transaction);
                        break;
                    case DiscountClass.StockItem:
                        // Run Stock Item Code.
                        RunStockItemDiscountJob(transaction);
                        break;
                }
            }
            catch (Exception ex)
            {
                _sageWrap.LogError(transaction, ex, Sage200Rsrc.PB_DISCOUNT_IMP_ERR);
                // The error is always logged first. Abort rethrows and stops the whole run, while
                // Ignore and Log both carry on with the next record.
                switch (_errAction)
                {
                    case eTransformErrorAction.Abort:
                        throw;
                    case eTransformErrorAction.Ignore:
                        break;
                    case eTransformErrorAction.Log:
                        break;
                }
            }
            finally
            {
                // If this is already the parent then no need to move.
                if (_iterator.Item().TransactionId != SAGE200_PB_DISCOUNT)
                {
                    _iterator.MoveParent();
                }
            }
        }

        /// <summary>
        /// ProductGroup Job
        /// </summary>
        /// <param name="transaction"></param>
        private void RunProductGroupJob(Transaction transaction)
        {
            ProductGroupDiscount pgDisc = CreateProductGroupDiscount(transaction);

            // Update any quantity breaks.
            // Determine if this is a Stock Item

            bool isStockItem = false;
            // A flat rate is used only when DiscountPercentValue exists and is set on the parent;
            // otherwise the record's quantity breaks are processed.
            if (transaction.HasField("DiscountPercentValue"))
            {
                isStockItem = transaction.IsFieldSet("DiscountPercentValue");
            }

            if (isStockItem)
            {
                // Process as StockItem. Overwrite existing entries.
                ProcessStockItem(pgDisc, transaction);
            }
            else
            {
                ProcessProductGroupDiscount(pgDisc, transaction);
            }
        }

        /// <summary>
        /// Process Stock Items
        /// </summary>
        /// <param name="productGroupDiscount"></param>
        /// <param name="transaction"></param>
        private void ProcessStockItem(ProductGroupDiscount productGroupDiscount, Transaction transaction)
        {
            decimal discountValue = transaction.GetValue<decimal>("DiscountPercentValue");

            productGroupDiscount.FlatRateUsed = true;
            decimal existing = productGroupDiscount.FlatRateValue;
            _sageWrap.SetFieldDecimal(productGroupDiscount, FLAT_RATE_VALUE, discountValue, DECIMAL_PLACES);
            // Normal Update.
            UpdateProductGroupDiscount(productGroupDiscount);
        }

        /// <summary>
        /// Process Product Group Discount.
        /// </summary>
        /// <param name="productGroupDiscount"></param>
        /// <param name="transaction"></param>
        private void ProcessProductGroupDiscount(ProductGroupDiscount productGroupDiscount, Transaction transaction)
        {
            // Process Child Transactions.
            if (_iterator.HasChild(CHILD_RECORD_ID))
            {
                // Move to the Child Record.
                if (_iterator.MoveChild(CHILD_RECORD_ID))
                {
                    // This is reset for every parent, so each new discount reuses its
                    // zero-threshold break once.
                    _firstDetailEntry = true;

                    while (_iterator.Read())
                    {
                        Transaction childTransaction = _iterator.Item();

                        decimal quantityMoreThan = childTransaction.GetValue<decimal>("QuantityMoreThan");
                        decimal discountPercentValue = childTransaction.GetValue<decimal>("DiscountPercentValue");
                        DiscountOrSurchargeTypeEnum discountOrSurChargeType = childTransaction.GetValue<DiscountOrSurchargeTypeEnum>(DISCOUNT_TYPE);

                        _sageWrap.AuditController.OnProcess(_transformId, childTransaction);

                        productGroupDiscount.FlatRateUsed = false;

                        // This is reset before the lookup so the flag reflects only this child,
                        // not the previous one.
                        _isNewDetail = false;

                        ProductGroupQtyDiscBreak qtyBreak = CreateProductGroupQtyDiscBreak(productGroupDiscount, childTransaction);
                        qtyBreak.ProductGroupDiscount = productGroupDiscount;
                        _sageWrap.SetFieldDecimal(qtyBreak, "DiscountPercentValue", childTransaction,
                                                  DECIMAL_PLACES);

                        // KeyFields. Unable to use SetField as decimals sometimes do not match.
                        if (_isNewDetail)
                        {
                            // QuantityMoreThan is the key an existing break was found by, so it is
                            // written only on new breaks. The existing comment explains why
                            // SetField is not used.
                            qtyBreak.QuantityMoreThan = quantityMoreThan;
                        }

                        // Note: Duplicate call.
                        qtyBreak.DiscountValue = discountPercentValue;

                        qtyBreak.DiscountOrSurchargeType = discountOrSurChargeType;
                        
                        qtyBreak.Update();

                        // Log action.
                        if (_isNewDetail || _isNewDiscount)
                        {
                            _sageWrap.AuditController.OnInsert(_transformId, childTransaction);
                        }
                        else
                        {
                            _sageWrap.AuditController.OnUpdate(_transformId, childTransaction);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Updates/Creates PriceBook ProductGroupDiscount
        /// </summary>
        private ProductGroupDiscount CreateProductGroupDiscount(Transaction transaction)
        {
            ProductGroupDiscount productGroupDiscount = null;
            // Key Fields. Search for Existing entry.

            string name = transaction.GetValue<string>("Name");
            string productGroupCode = transaction.GetValue<string>("Code");
            ProductGroup productGroup = _productGroups[productGroupCode];

            Query findQuery = new Query();
            findQuery.Filters.Add(new Filter("ProductGroupDbKey", productGroup.PrimaryKey.GetDbKey()));
            findQuery.Filters.Add(new Filter("Name", name));

            _productGroupDiscounts.Find(findQuery);

            // The discount is matched on product group key plus name. Whether a match is reused,
            // or a miss creates one, depends on the Update and Insert flags of the operation.
            if (_productGroupDiscounts.First != null)
            {
                // Found Matching Record, Handle accordingly.
                if ((_updateOp & eERPUpdateOperation.Update) == eERPUpdateOperation.Update)
                {
                    // Update only. Always Update. Get the detail based on key fields.
                    productGroupDiscount = _productGroupDiscounts.First;
                    _isNewDiscount = false;
                }
            }
            else
            {
                // New entry. Can only create a new one if Insert is valid.
                if ((_updateOp & eERPUpdateOperation.Insert) == eERPUpdateOperation.Insert)
                {
                    // Create a New Discount
                    productGroupDiscount = new ProductGroupDiscount();
                    _isNewDiscount = true;
                }
            }

            // Need to do this as collection cached. clear the filter.
            _productGroupDiscounts.Query.Filters.Clear();

            // Update ProductGroupDiscount Details
            if (_isNewDiscount)
            {
                // KEY FIELDS TO UPDATE
                productGroupDiscount.ProductGroup = productGroup;
                // Key fields are set only on new discounts, because existing ones were matched on
                // these same values.
                productGroupDiscount.Name = name;
                

                UpdateProductGroupDiscount(productGroupDiscount);
            }

            return productGroupDiscount;
        }

        /// <summary>
        /// Update/create the ProductGroupDiscount and handle any warnings that are trigged such as over writing
        /// previous customer settings.
        /// </summary>
        /// <param name="productGroupDiscount"></param>
        private void UpdateProductGroupDiscount(ProductGroupDiscount productGroupDiscount)
        {
            try
            {
                // The allowance is registered only around this one Update and removed in finally
                // even if Update throws, so it does not apply to later saves of the same object.
                Sage.Accounting.Application.AllowableWarnings.Add(productGroupDiscount, typeof(Sage.Accounting.Exceptions.PriceStructureHasNoLinkedCustomersException));

                // Update the object
                productGroupDiscount.Update();
            }
            finally
            {
                Sage.Accounting.Application.AllowableWarnings.Delete(productGroupDiscount, typeof(Sage.Accounting.Exceptions.PriceStructureHasNoLinkedCustomersException));
            }
        }




        /// <summary>
        /// Creates a Product Group Discount Break or Add New ona ProductGroup object.
        /// </summary>
        /// <param name="productGroupDiscount"></param>
        /// <param name="childTransaction"></param>
        /// <returns></returns>
        private ProductGroupQtyDiscBreak CreateProductGroupQtyDiscBreak(ProductGroupDiscount productGroupDiscount, Transaction childTransaction)
        {
            ProductGroupQtyDiscBreak productGroupQtyDiscBreak = null;
            // Key Fields. Search for Existing entry.
            decimal quantityMoreThan = childTransaction.GetValue<decimal>("QuantityMoreThan");
            decimal discountPercentValue = childTransaction.GetValue<decimal>("DiscountPercentValue");

            Query findQuery = new Query();

            // For existing discount, search for quantity
            if (!_isNewDiscount)
            {
                findQuery.Filters.Add(new Filter("ProductGroupDiscountDbKey", productGroupDiscount.PrimaryKey.GetDbKey()));
                findQuery.Filters.Add(new Filter("QuantityMoreThan", quantityMoreThan));

                _productGroupQuantityDiscBreaks.Find(findQuery);

                if (_productGroupQuantityDiscBreaks.First != null)
                {
                    // Found Matching Record, Handle accordingly.
                    if ((_updateOp & eERPUpdateOperation.Update) == eERPUpdateOperation.Update)
                    {
                        // Update only. Always Update. Get the detail based on key fields.
                        productGroupQtyDiscBreak = _productGroupQuantityDiscBreaks.First;
                        _isNewDetail = false;
                    }
                }
                else
                {
                    // New entry. Can only create a new one if Insert is valid.
                    if ((_updateOp & eERPUpdateOperation.Insert) == eERPUpdateOperation.Insert)
                    {
                        // Existing record. Add a new entry.
                        productGroupQtyDiscBreak =
                            (ProductGroupQtyDiscBreak)_productGroupQuantityDiscBreaks.AddNew();
                        _isNewDetail = true;
                    }
                }
            }
            else // New Discount. To just always perform an insert for the first time. 
            {
                // New Discount, Always just Insert.
                // Update any prior existing entry for backwards compatibility with the pries table that it came from.
                // New Functionalty is allowing the values to be updated rather than not, therefore values overwritten. 
                if (_firstDetailEntry)
                {
                    // For the first child of a new discount, the break with a zero threshold on
                    // that discount is reused instead of adding one. _isNewDetail is still set, so
                    // the record's own threshold is written onto it.
                    findQuery.Filters.Add(new Filter("ProductGroupDiscountDbKey", productGroupDiscount.PrimaryKey.GetDbKey()));
                    findQuery.Filters.Add(new Filter("QuantityMoreThan", 0));

                    _productGroupQuantityDiscBreaks.Find(findQuery);

                    productGroupQtyDiscBreak = _productGroupQuantityDiscBreaks.First;

                    // The reuse happens once per parent; later children of the same discount
                    // always add a new break.
                    _firstDetailEntry = false;
                    _isNewDetail = true;
                }
                else
                {
                    productGroupQtyDiscBreak =
                            (ProductGroupQtyDiscBreak)_productGroupQuantityDiscBreaks.AddNew();
                    _isNewDetail = true;
                }
            }
            // The break collection is cached for the whole run, so its filters are cleared before
            // the next lookup.
            _productGroupQuantityDiscBreaks.Query.Filters.Clear();

            return productGroupQtyDiscBreak;
        }



        /// <summary>
        /// Stock Item Job
        /// </summary>
        /// <param name="transaction"></param>
        private void RunStockItemDiscountJob(Transaction transaction)
        {
            StockItemDiscount sageStockItemDiscount = CreateStockItemDiscount(transaction);

            // Now Determine if Stock Item Disocunt or a Group.  
            bool isStockItem = transaction.HasField("DiscountPercentValue") &&
                               transaction.IsFieldSet("DiscountPercentValue");

            if (isStockItem)
            {
                sageStockItemDiscount.FlatRateUsed = isStockItem;
                sageStockItemDiscount.FlatRateValue = transaction.GetValue<decimal>("DiscountPercentValue");
                sageStockItemDiscount.DiscountType = _discountType;

                // Note: Strange thing with Sage, Apparently, if Percent is used then Sage nulls out this field
                // but Sage recalcs if Currency Value Used.
                if (_discountType == DiscountTypeEnum.CurrencyValue ||
                    _discountType == DiscountTypeEnum.PercentPrice)
                {
                    sageStockItemDiscount.Currency =
                    _sageWrap.GetCurrencyByCode(transaction.GetValue<string>("Currency"));
                }
                else
                {
                    // Must assign a Currency.
                    sageStockItemDiscount.Currency = FinancialCurrencyFactory.Factory.GetBaseCurrency();
                }

                UpdateStockItemDiscount(sageStockItemDiscount);
            }
            else
            {
                if (_iterator.HasChild(CHILD_RECORD_ID))
                {
                    // Move to the Child Record.
                    if (_iterator.MoveChild(CHILD_RECORD_ID))
                    {
                        while (_iterator.Read())
                        {
                            Transaction childTransaction = _iterator.Item();

                            _sageWrap.AuditController.OnProcess(_transformId, childTransaction);

                            // The child's DiscountType is the discount or surcharge type of its
                            // break; the structure keeps the header's discount type.
                            sageStockItemDiscount.DiscountType = _discountType;

                            // The discount is saved for every child, before its break is found or
                            // added, so each break refers to a stored discount.
                            UpdateStockItemDiscount(sageStockItemDiscount);

                            bool newIndicator = false;
                            StockItemQtyDiscBreak quantityBreak = null;

                            // Add Quantity Breaks
                            _sageWrap.SetField(sageStockItemDiscount, FLAT_RATE_USED, isStockItem);
                            // isStockItem is always false in this branch, so this writes
                            // FlatRateUsed as false before any break is saved against the
                            // discount.
                            UpdateStockItemDiscount(sageStockItemDiscount);

                           

                            // KEY Fields ITEM Discount breaks.
                            decimal quantityMoreThan = childTransaction.GetValue<decimal>("QuantityMoreThan");
                            decimal discountPercentValue = childTransaction.GetValue<decimal>("DiscountPercentValue");

                            Query findQuery = new Query();

                            // Existing discounts look up the break by discount key and threshold.
                            // A new discount always adds a break.
                            if (!_isNewDiscount)
                            {
                                findQuery.Filters.Add(new Filter("StockItemDiscountDbKey", sageStockItemDiscount.PrimaryKey.GetDbKey()));
                                findQuery.Filters.Add(new Filter("QuantityMoreThan", quantityMoreThan));

                                _stockItemQtyDiscBreaks.Find(findQuery);

                                if (_stockItemQtyDiscBreaks.First != null)
                                {
                                    // Found Matching Record, Handle accordingly.
                                    if ((_updateOp & eERPUpdateOperation.Update) == eERPUpdateOperation.Update)
                                    {
                                        // Update only. Always Update. Get the detail based on key fields.
                                        quantityBreak = _stockItemQtyDiscBreaks.First;
                                        newIndicator = false;
                                    }
                                }
                                else
                                {
                                    // New entry. Can only create a new one if Insert is valid.
                                    if ((_updateOp & eERPUpdateOperation.Insert) == eERPUpdateOperation.Insert)
                                    {
                                        // Create Outstanding Discount Item
                                        quantityBreak = (StockItemQtyDiscBreak)sageStockItemDiscount.QuantityBreaks.AddNew();
                                        newIndicator = true;
                                    }
                                }
                            }
                            else
                            {
                                quantityBreak = (StockItemQtyDiscBreak)sageStockItemDiscount.QuantityBreaks.AddNew();
                                newIndicator = true;
                            }

                            // Need to do this as collection cached. clear the filter.
                            _stockItemQtyDiscBreaks.Query.Filters.Clear();

                            // Set fields
                            _sageWrap.SetField(quantityBreak, "StockItemDiscount", sageStockItemDiscount);

                            // Ensure assigned key fields do not overwite one another. Therefore use new
                            // indicator only to update key fields.
                            if (newIndicator)
                            {
                                _sageWrap.SetFieldDecimal(quantityBreak, "QuantityMoreThan", childTransaction, DECIMAL_PLACES);
                            }
                            _sageWrap.SetFieldDecimal(quantityBreak, "DiscountPercentValue", childTransaction, DECIMAL_PLACES);
                            _sageWrap.SetField(quantityBreak, "DiscountValuePercentage", discountPercentValue);
                            quantityBreak.DiscountOrSurchargeType = childTransaction.GetValue<DiscountOrSurchargeTypeEnum>(DISCOUNT_TYPE);
                            
                            quantityBreak.Update();

                            // Log action.
                            if (newIndicator || _isNewDiscount)
                            {
                                _sageWrap.AuditController.OnInsert(_transformId, childTransaction);
                            }
                            else
                            {
                                _sageWrap.AuditController.OnUpdate(_transformId, childTransaction);
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Updates/Creates Stock Item
        /// </summary>
        private StockItemDiscount CreateStockItemDiscount(Transaction transaction)
        {
            StockItemDiscount sageStockItemDiscount = null;

            // Key Fields section. Search for Existing entry.
            string name = transaction.GetValue<string>("Name");
            string stockCode = transaction.GetValue<string>("Code");
            StockItem stockItem = _stockItems[stockCode];

            Query findQuery = new Query();
            findQuery.Filters.Add(new Filter("Name", name));
            // The match is on name plus the StockItem object itself, rather than a db key as for
            // product groups.
            findQuery.Filters.Add(new Filter("StockItem", stockItem));

            _stockItemDiscounts.Find(findQuery);

            if (_stockItemDiscounts.First != null)
            {
                // Found Matching Record, Handle accordingly.
                if ((_updateOp & eERPUpdateOperation.Update) == eERPUpdateOperation.Update)
                {
                    // Update only. Always Update. Get the detail based on key fields.
                    sageStockItemDiscount = _stockItemDiscounts.First;
                    _isNewDiscount = false;
                }
            }
            else
            {
                // New entry. Can only create a new one if Insert is valid.
                if ((_updateOp & eERPUpdateOperation.Insert) == eERPUpdateOperation.Insert)
                {
                    // Create a New Outstanding Discount
                    sageStockItemDiscount = (StockItemDiscount)_stockItemDiscounts.AddNew();
                    _isNewDiscount = true;
                }
            }

            // Need to do this as collection cached. clear the filter.
            _stockItemDiscounts.Query.Filters.Clear();

            if (_isNewDiscount)
            {
                // ************************************************************************
                // KEY FIELDS TO UPDATE
                // ************************************************************************
                _sageWrap.SetField(sageStockItemDiscount, "StockItem", stockItem);
                _sageWrap.SetField(sageStockItemDiscount, "Name", name);

                // Get Units of measure from the productgroup due for update
                // Get the UOM.
                if (stockItem.ProductGroup.DoItemsUseUnits)
                {
                    if (stockItem.Units.Count == 1)
                    {
                        sageStockItemDiscount.StockItemUnitDbKey = stockItem.Units.First.PrimaryKey.GetDbKey();
                    }
                    else
                    {
                        SetUnit(transaction, stockItem, sageStockItemDiscount);
                    }
                }
                else
                {
                    sageStockItemDiscount.StockItemUnit = stockItem.Units.First;
                }
            }
            else
            {
                // Update the UOM if available.
                SetUnit(transaction, stockItem, sageStockItemDiscount);
            }

            return sageStockItemDiscount;
        }

        private void SetUnit(Transaction transaction, StockItem stockItem, StockItemDiscount stockItemDiscount)
        {
            // Only set if a values is passed else default to what stock item uses automatically.
            if (_hasUnitField && transaction.IsFieldSet("StockItemUnit"))
            {
                StockItemUnits itemUnits = stockItem.Units;
                // The item's unit collection may carry filters from an earlier lookup, so they are
                // cleared before filtering by unit and item.
                itemUnits.Query.Filters.Clear();

                string unitName = transaction.GetValue<string>("StockItemUnit");

                Query findQuery = new Query();
                findQuery.Filters.Add(new Filter("Name", unitName));

                _units.Find(findQuery);

                Unit unit = _units.First;

                if (unit == null)
                {
                    // UnitException always throws, so the lines below never run with a null unit.
                    UnitException(unitName, stockItem.Name);
                }

                itemUnits.Query.Filters.Add(new Filter("Unit", unit.Unit));
                itemUnits.Query.Filters.Add(new Filter("Item", stockItem));
                itemUnits.Find();

                StockItemUnit itemUnit = itemUnits.First;

                if (itemUnit != null)
                {
                    _sageWrap.SetField(stockItemDiscount, "StockItemUnit", itemUnit);
                }
                else
                {
                    // An item that has no unit of this name stops the record with an import error.
                    UnitException(unitName, stockItem.Name);
                }
            }
        }

        /// <summary>
        /// General class to handle error
        /// </summary>
        /// <param name="unitName"></param>
        /// <param name="itemName"></param>
        private void UnitException(string unitName, string itemName)
        {
            // The thrown exception is caught in CreateEntry and handled according to the error
            // action.
            throw new Sage200ImportException(String.Format(Sage200Rsrc.STOCK_ITEM_UNIT_UPDATE_ERROR, unitName, itemName));
        }

        /// <summary>
        /// Wrapper method to update the stock item discounts and handle any errors
        /// </summary>
        /// <param name="stockItemDiscount"></param>
        private void UpdateStockItemDiscount(StockItemDiscount stockItemDiscount)
        {
            try
            {
                // The warning allowance is scoped to this Update and removed in finally even when
                // the save throws.
                Sage.Accounting.Application.AllowableWarnings.Add(stockItemDiscount, typeof(Sage.Accounting.Exceptions.PriceStructureHasNoLinkedCustomersException));

                // Update the object
                stockItemDiscount.Update();
            }
            finally
            {
                Sage.Accounting.Application.AllowableWarnings.Delete(stockItemDiscount, typeof(Sage.Accounting.Exceptions.PriceStructureHasNoLinkedCustomersException));
            }
        }

        #region Dispose Override Methods

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Disposing this job also disposes the application and the API wrapper passed to
                // Initialise, so the caller must not use them afterwards.
                DisposeObj(_application);
                DisposeObj(_productGroupDiscounts);
                DisposeObj(_productGroupQuantityDiscBreaks);
                DisposeObj(_productGroups);
                DisposeObj(_sageWrap);
                DisposeObj(_stockItemDiscounts);
                DisposeObj(_stockItemQtyDiscBreaks);
                DisposeObj(_stockItems);
                DisposeObj(_units);
            }
        }

        private void DisposeObj(IDisposable obj)
        {
            if (obj != null)
            {
                obj.Dispose();
                // Setting obj to null clears only the parameter; the field passed in still refers
                // to the disposed object.
                obj = null;
            }
        }

        ~PBDiscount()
        {
            // The finalizer passes false, so managed Sage objects are not touched during
            // finalisation.
            Dispose(false);
        }

        #endregion
        /// <summary>
        /// implementation for IDisoseable
        /// </summary>
        public void Dispose()
        {
            // Dispose of unmanaged resources
            Dispose(true);
            // Suppress finalisation
            GC.SuppressFinalize(this);

        }

    }
}
