/*
 * Imports price-book discounts into Sage 200 from header records that name a product group or
 * stock item by Code and a discount by Name, with optional QtyDiscBreaks child records.
 * CreateTransactions checks the first record's ID, builds the Sage collections that every record
 * reuses and caches layout facts from that record, then passes each record to CreateEntry, which
 * dispatches on DiscountClass. Each path finds or creates the discount under the eUpdate/eInsert
 * flags. It then stores either a flat rate from the header's DiscountPercentValue or one break per
 * child, matched by QuantityMoreThan. Errors are logged per record and rethrown only under the
 * abort action.
 */
using Pelrobex.Data.Transform;
using Pelrobex.Resources;
using Sage.Accounting;
using Sage.Accounting.Common;
using Sage.Accounting.Exceptions;
using Sage.Accounting.PriceBook;
using Sage.Accounting.Stock;
using Sage.Accounting.SystemManager;
using Sage.ObjectStore;
using System;

namespace Pelrobex.Connectors.Sage200
{
    /// <summary>
    /// Defines the PBDiscount implementation of the ISage200 interface
    /// </summary>
    internal class PBDiscount : ISage200Import, IDisposable
    {
        #region Constants

        private const String SAGE200_PB_DISCOUNT = "PBDiscount";
        private const String CHILD_RECORD_ID = "QtyDiscBreaks";
        private const String DISCOUNT_CLASS = "DiscountClass";
        private const String DISCOUNT_TYPE = "DiscountType";
        private const String FLAT_RATE_USED = "FlatRateUsed";
        private const String FLAT_RATE_VALUE = "FlatRateValue";
        private const int DECIMAL_PLACES = 5;

        #endregion Constants

        #region Members

        /// <summary>
        /// Set by CreateProductGroupDiscount or CreateStockItemDiscount for the current header and
        /// read while its breaks are processed, choosing between lookup and add and between insert
        /// and update auditing.
        /// </summary>
        private Boolean _isNewDiscount;
        /// <summary>
        /// Set per child break by CreateProductGroupQtyDiscBreak; only a new break gets its
        /// QuantityMoreThan written.
        /// </summary>
        private Boolean _isNewDetail;
        private String _transformId;
        private DiscountClass _discountClass;
        /// <summary>
        /// Taken from the first record only, by CacheTransactionFields, so every stock item
        /// discount in the run gets this type; it stays at the enum's default when that record
        /// leaves the field unset.
        /// </summary>
        private DiscountTypeEnum _discountType;
        private TransactionIterator _iterator;
        private eTransformErrorAction _errAction;
        private eERPUpdateOperation _updateOp;
        private Sage200APIWrapper _sageWrap;
        private Application _application;
        /// <summary>
        /// These lookup collections are created once per run in CacheTransactionFields and reused
        /// for every record, which is why each lookup clears their query filters afterwards.
        /// </summary>
        private ProductGroupDiscounts _productGroupDiscounts;
        private StockItemDiscounts _stockItemDiscounts;
        private ProductGroups _productGroups;
        private StockItems _stockItems;
        private Units _units;
        private ProductGroupQtyDiscBreaks _productGroupQuantityDiscBreaks;
        private StockItemQtyDiscBreaks _stockItemQtyDiscBreaks;
        /// <summary>
        /// Whether the layout has a StockItemUnit field; SetUnit checks this before asking whether
        /// the record sets it.
        /// </summary>
        private bool _hasUnitField;

        #endregion Members

        #region ISage200 Members

        public bool IsPrintJob { get { return false; } }

        /// <summary>
        /// Stores the run settings and takes the application object from the wrapper; both the
        /// wrapper and the application are disposed with this instance.
        /// </summary>
        public void Initialise(String transformId, TransactionIterator iterator, eERPUpdateOperation updateOperation, eTransformErrorAction errorAction, Sage200APIWrapper wrapper)
        {
            _transformId = transformId;
            _iterator = iterator;
            _errAction = errorAction;
            _updateOp = updateOperation;
            _sageWrap = wrapper;
            _application = wrapper.Application;
        }

        public void CreateTransactions()
        {
            // Validation and caching use the first record only, so a layout whose first ID is not
            // PBDiscount fails before any record is written; at EOF none of this runs and the
            // collections stay null.
            if (!_iterator.EOF)
            {
                _iterator.MoveFirst();
                Transaction firstTransaction = _iterator.Item();
                string firstTransactionId = firstTransaction.TransactionId;

                CacheTransactionFields(firstTransaction);

                if (firstTransactionId != SAGE200_PB_DISCOUNT)
                {
                    throw new Exception(String.Format(Sage200Rsrc.INVALID_ENTRY_TRAN_ID, firstTransactionId, SAGE200_PB_DISCOUNT));
                }
            }

            var recordsProcessed = 0;
            while (_iterator.Read())
            {
                var transaction = _iterator.Item();

                _sageWrap.AuditController.OnProcess(_transformId, transaction);
                CreateEntry(transaction);

                // Counting reaches 1 after the first record, so MemoryManager collects after
                // records 100, 200 and so on.
                recordsProcessed++;
                MemoryManager.UpdateReleaseMemory(ref recordsProcessed);
            }
        }

        public void Post()
        {
            throw new NotImplementedException("Post");
        }

        #endregion ISage200 Members

        #region Private Methods

        /// <summary>
        /// Creates the Sage collections used by all lookups and reads layout-wide values from one
        /// record.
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
                var discountType = transaction.GetValue<int>(DISCOUNT_TYPE) - 1; // -1 for the Import Wizard offset.
                // Example: an imported DiscountType of 3 is cast to enum value 2.
                _discountType = (DiscountTypeEnum)discountType;
            }
        }

        /// <summary>
        /// A DiscountClass other than ProductGroup or StockItem matches no case, so the record
        /// passes through with no change and no error.
        /// </summary>
        private void CreateEntry(Transaction transaction)
        {
            try
            {
                _discountClass = transaction.GetValue<DiscountClass>(DISCOUNT_CLASS);
                switch (_discountClass)
                {
                    case DiscountClass.ProductGroup:
                        RunProductGroupJob(transaction);
                        break;

                    case DiscountClass.StockItem:
                        RunStockItemDiscountJob(transaction);
                        break;
                }
            }
            catch (Exception exception)
            {
                // With any error action other than abort, the error is only logged and the outer
                // loop goes on to the next record.
                _sageWrap.LogError(transaction, exception, Sage200Rsrc.PB_DISCOUNT_IMP_ERR);
                switch (_errAction)
                {
                    case eTransformErrorAction.eTransformErrorActionAbort:
                        throw;
                }
            }
            finally
            {
                // If the iterator was left on a child record, after the break loop or after an
                // exception inside it, it is moved back to the parent so the outer Read loop
                // carries on over header records.
                if (_iterator.Item().TransactionId != SAGE200_PB_DISCOUNT)
                {
                    _iterator.MoveParent();
                }
            }
        }

        private void RunProductGroupJob(Transaction transaction)
        {
            var productGroupDiscount = CreateProductGroupDiscount(transaction);
            // A null discount means the lookup found no row the update flags allow it to touch, so
            // the header and its children are skipped with no audit entry and no error.
            if (productGroupDiscount == null)
            {
                return;
            }

            var hasField = false;

            // The flat-rate path is taken only when the layout has DiscountPercentValue and this
            // header sets it; otherwise the breaks come from the child records.
            if (transaction.HasField("DiscountPercentValue"))
            {
                hasField = transaction.IsFieldSet("DiscountPercentValue");
            }

            if (hasField)
            {
                ProcessStockItem(productGroupDiscount, transaction);
            }
            else
            {
                ProcessProductGroupDiscount(productGroupDiscount, transaction);
            }
        }

        /// <summary>
        /// Makes the product group discount a flat-rate discount: the header's DiscountPercentValue
        /// is written as FlatRateValue to five decimal places, and the discount is then saved.
        /// </summary>
        private void ProcessStockItem(ProductGroupDiscount productGroupDiscount, Transaction transaction)
        {
            var flatRateValue = transaction.GetValue<decimal>("DiscountPercentValue");
            productGroupDiscount.FlatRateUsed = true;

            _sageWrap.SetFieldDecimal(productGroupDiscount, FLAT_RATE_VALUE, flatRateValue, DECIMAL_PLACES);
            UpdateProductGroupDiscount(productGroupDiscount);
        }

        /// <summary>
        /// Walks this header's QtyDiscBreaks children, finding or adding one break per child and
        /// saving it; with no such children nothing is changed.
        /// </summary>
        private void ProcessProductGroupDiscount(ProductGroupDiscount productGroupDiscount, Transaction transaction)
        {
            if (_iterator.HasChild(CHILD_RECORD_ID) && _iterator.MoveChild(CHILD_RECORD_ID))
            {
                // Reset for each discount, so that for a new discount
                // CreateProductGroupQtyDiscBreak reuses its zero-quantity break for the first
                // child.
                _firstDetailEntry = true;
                while (_iterator.Read())
                {
                    var qtyChild = _iterator.Item();
                    var qtyMoreThan = qtyChild.GetValue<decimal>("QuantityMoreThan");
                    var discountValue = qtyChild.GetValue<decimal>("DiscountPercentValue");
                    var discountType = qtyChild.GetValue<DiscountOrSurchargeTypeEnum>(DISCOUNT_TYPE);

                    _sageWrap.AuditController.OnProcess(_transformId, qtyChild);

                    // A discount that has breaks is marked as not using a flat rate.
                    productGroupDiscount.FlatRateUsed = false;
                    // Cleared before each lookup; the lookup sets it again when it finds or adds a
                    // break.
                    _isNewDetail = false;

                    var productGroupQtyDiscBreak = CreateProductGroupQtyDiscBreak(productGroupDiscount, qtyChild);
                    productGroupQtyDiscBreak.ProductGroupDiscount = productGroupDiscount;
                    
                    // The child's percentage is written through the wrapper at five decimal
                    // places, and DiscountValue is then also set from the same field.
                    _sageWrap.SetFieldDecimal(productGroupQtyDiscBreak, "DiscountPercentValue", qtyChild, DECIMAL_PLACES);
                    // Existing breaks were matched by QuantityMoreThan, so only new breaks need it
                    // written.
                    if (_isNewDetail)
                    {
                        productGroupQtyDiscBreak.QuantityMoreThan = qtyMoreThan;
                    }
                    
                    productGroupQtyDiscBreak.DiscountValue = discountValue;
                    productGroupQtyDiscBreak.DiscountOrSurchargeType = discountType;
                    productGroupQtyDiscBreak.Update();

                    // A break counts as an insert when either the break or its discount is new,
                    // and as an update otherwise.
                    if (_isNewDetail || _isNewDiscount)
                    {
                        _sageWrap.AuditController.OnInsert(_transformId, qtyChild);
                    }
                    else
                    {
                        _sageWrap.AuditController.OnUpdate(_transformId, qtyChild);
                    }
                }
            }
        }

        /// <summary>
        /// Finds the product group by Code through the collection indexer, then finds the discount
        /// by group key and Name. Example: with only eInsert set, an existing discount yields null;
        /// with only eUpdate set, a missing one does; in both cases the record is skipped.
        /// </summary>
        private ProductGroupDiscount CreateProductGroupDiscount(Transaction transaction)
        {
            ProductGroupDiscount productGroupDiscount = null;
            var name = transaction.GetValue<String>("Name");
            var code = transaction.GetValue<String>("Code");
            var productGroup = _productGroups[code];

            var query = new Query();
            query.Filters.Add(new Filter("ProductGroupDbKey", productGroup.PrimaryKey.GetDbKey()));
            query.Filters.Add(new Filter("Name", name));
            _productGroupDiscounts.Find(query);

            if (_productGroupDiscounts.First != null)
            {
                if ((_updateOp & eERPUpdateOperation.eUpdate) == eERPUpdateOperation.eUpdate)
                {
                    productGroupDiscount = _productGroupDiscounts.First;
                    _isNewDiscount = false;
                }
            }
            else
            {
                if ((_updateOp & eERPUpdateOperation.eInsert) == eERPUpdateOperation.eInsert)
                {
                    productGroupDiscount = new ProductGroupDiscount();
                    _isNewDiscount = true;
                }
            }

            // Filters are cleared because this collection is reused for the next record's lookup.
            _productGroupDiscounts.Query.Filters.Clear();

            if (productGroupDiscount == null)
            {
                return null;
            }

            // A new discount is linked, named and saved at once, before any break lookup reads its
            // primary key.
            if (_isNewDiscount == true)
            {
                productGroupDiscount.ProductGroup = productGroup;
                productGroupDiscount.Name = name;
                UpdateProductGroupDiscount(productGroupDiscount);
            }

            return productGroupDiscount;
        }

        /// <summary>
        /// PriceStructureHasNoLinkedCustomersException is allowed as a warning for this object only
        /// during Update; the finally removes it even when Update throws, so the allowance never
        /// outlives the save.
        /// </summary>
        private void UpdateProductGroupDiscount(ProductGroupDiscount productGroupDiscount)
        {
            try
            {
                Application.AllowableWarnings.Add(productGroupDiscount, typeof(PriceStructureHasNoLinkedCustomersException));
                productGroupDiscount.Update();
            }
            finally
            {
                Application.AllowableWarnings.Delete(productGroupDiscount, typeof(PriceStructureHasNoLinkedCustomersException));
            }
        }

        /// <summary>
        /// Returns the break to fill for one child. For an existing discount it looks up the break
        /// with the child's QuantityMoreThan and reuses or adds one under the eUpdate/eInsert
        /// flags, returning null when the flags allow neither.
        /// </summary>
        private ProductGroupQtyDiscBreak CreateProductGroupQtyDiscBreak(ProductGroupDiscount productGroupDiscount, Transaction childTransaction)
        {
            ProductGroupQtyDiscBreak productGroupQuantityDiscBreak = null;
            var quantityMoreThan = childTransaction.GetValue<decimal>("QuantityMoreThan");

            var query = new Query();
            if (_isNewDiscount == false)
            {
                query.Filters.Add(new Filter("ProductGroupDiscountDbKey", productGroupDiscount.PrimaryKey.GetDbKey()));
                query.Filters.Add(new Filter("QuantityMoreThan", quantityMoreThan));
                _productGroupQuantityDiscBreaks.Find(query);

                if (_productGroupQuantityDiscBreaks.First != null)
                {
                    if ((_updateOp & eERPUpdateOperation.eUpdate) == eERPUpdateOperation.eUpdate)
                    {
                        productGroupQuantityDiscBreak = _productGroupQuantityDiscBreaks.First;
                        _isNewDetail = false;
                    }
                }
                else
                {
                    if ((_updateOp & eERPUpdateOperation.eInsert) == eERPUpdateOperation.eInsert)
                    {
                        productGroupQuantityDiscBreak = (ProductGroupQtyDiscBreak)_productGroupQuantityDiscBreaks.AddNew();
                        _isNewDetail = true;
                    }
                }
            }
            else
            {
                // For a new discount, the first child takes the first break found with
                // QuantityMoreThan 0 and later children add breaks. Example: children with 5 and
                // 20 set that break to 5, then add a break for 20.
                if (_firstDetailEntry)
                {
                    query.Filters.Add(new Filter("ProductGroupDiscountDbKey", productGroupDiscount.PrimaryKey.GetDbKey()));
                    query.Filters.Add(new Filter("QuantityMoreThan", 0));
                    _productGroupQuantityDiscBreaks.Find(query);
                    productGroupQuantityDiscBreak = _productGroupQuantityDiscBreaks.First;
                    _firstDetailEntry = false;
                    _isNewDetail = true;
                }
                else
                {
                    productGroupQuantityDiscBreak = (ProductGroupQtyDiscBreak)_productGroupQuantityDiscBreaks.AddNew();
                    _isNewDetail = true;
                }
            }

            _productGroupQuantityDiscBreaks.Query.Filters.Clear();
            return productGroupQuantityDiscBreak;
        }

        /// <summary>
        /// Follows the product-group path, but the flat-rate branch also sets the discount type and
        /// currency, and new breaks are added through the discount's own QuantityBreaks.
        /// </summary>
        private void RunStockItemDiscountJob(Transaction transaction)
        {
            var stockItemDiscount = CreateStockItemDiscount(transaction);
            if (stockItemDiscount == null)
            {
                return;
            }

            // As in the product-group path, this checks that the field exists in the layout and
            // is set on the record.
            var flatRateUsed = transaction.HasField("DiscountPercentValue") && transaction.IsFieldSet("DiscountPercentValue");

            if (flatRateUsed)
            {
                stockItemDiscount.FlatRateUsed = flatRateUsed;
                stockItemDiscount.FlatRateValue = transaction.GetValue<decimal>("DiscountPercentValue");
                stockItemDiscount.DiscountType = _discountType;

                // Only the two currency-specific types take the currency from the record's
                // Currency code; every other type uses the base currency.
                if ((_discountType == DiscountTypeEnum.StockItemUnitNetSalePriceForCurrency) || (_discountType == DiscountTypeEnum.StockItemUnitNetCostPriceForCurrency))
                {
                    stockItemDiscount.Currency = _sageWrap.GetCurrencyByCode(transaction.GetValue<String>("Currency"));
                }
                else
                {
                    stockItemDiscount.Currency = FinancialCurrencyFactory.Factory.GetBaseCurrency();
                }

                UpdateStockItemDiscount(stockItemDiscount);

                // A flat-rate header returns here, so any child breaks it has are not read.
                return;
            }

            if (_iterator.HasChild(CHILD_RECORD_ID) && _iterator.MoveChild(CHILD_RECORD_ID))
            {
                while (_iterator.Read())
                {
                    var qtyChild = _iterator.Item();
                    _sageWrap.AuditController.OnProcess(_transformId, qtyChild);

                    // The child's DiscountType is the discount or surcharge type of the break.
                    var discountType = qtyChild.GetValue<DiscountOrSurchargeTypeEnum>(DISCOUNT_TYPE);
                    // The discount takes the run-wide type cached from the first record and is
                    // saved once for each child.
                    stockItemDiscount.DiscountType = _discountType;

                    UpdateStockItemDiscount(stockItemDiscount);

                    var _isNewDetail = false;
                    StockItemQtyDiscBreak stockItemQuantityDiscountBreak = null;
                    // flatRateUsed is always false at this point, because the true case returned
                    // above, so this marks the discount as break-based and saves it again.
                    _sageWrap.SetField(stockItemDiscount, FLAT_RATE_USED, flatRateUsed);
                    UpdateStockItemDiscount(stockItemDiscount);

                    var quantityMoreThan = qtyChild.GetValue<decimal>("QuantityMoreThan");
                    var discountValue = qtyChild.GetValue<decimal>("DiscountPercentValue");

                    var query = new Query();
                    // An existing discount looks up a break by QuantityMoreThan; a discount
                    // created in this run always adds a new break for each child.
                    if (_isNewDiscount == false)
                    {
                        query.Filters.Add(new Filter("StockItemDiscountDbKey", stockItemDiscount.PrimaryKey.GetDbKey()));
                        query.Filters.Add(new Filter("QuantityMoreThan", quantityMoreThan));
                        _stockItemQtyDiscBreaks.Find(query);

                        if (_stockItemQtyDiscBreaks.First != null)
                        {
                            if ((_updateOp & eERPUpdateOperation.eUpdate) == eERPUpdateOperation.eUpdate)
                            {
                                stockItemQuantityDiscountBreak = _stockItemQtyDiscBreaks.First;
                                _isNewDetail = false;
                            }
                        }
                        else
                        {
                            if ((_updateOp & eERPUpdateOperation.eInsert) == eERPUpdateOperation.eInsert)
                            {
                                stockItemQuantityDiscountBreak = (StockItemQtyDiscBreak)stockItemDiscount.QuantityBreaks.AddNew();
                                _isNewDetail = true;
                            }
                        }
                    }
                    else
                    {
                        stockItemQuantityDiscountBreak = (StockItemQtyDiscBreak)stockItemDiscount.QuantityBreaks.AddNew();
                        _isNewDetail = true;
                    }

                    // Cleared for the next lookup on the shared collection.
                    _stockItemQtyDiscBreaks.Query.Filters.Clear();

                    _sageWrap.SetField(stockItemQuantityDiscountBreak, "StockItemDiscount", stockItemDiscount);

                    // As in the product-group path, QuantityMoreThan is written only on new
                    // breaks, because existing ones were matched by it.
                    if (_isNewDetail == true)
                    {
                        _sageWrap.SetFieldDecimal(stockItemQuantityDiscountBreak, "QuantityMoreThan", qtyChild, DECIMAL_PLACES);
                    }

                    // The same child value is written twice: once as DiscountPercentValue through
                    // the wrapper at five decimal places, and once as DiscountValuePercentage.
                    _sageWrap.SetFieldDecimal(stockItemQuantityDiscountBreak, "DiscountPercentValue", qtyChild, DECIMAL_PLACES);
                    _sageWrap.SetField(stockItemQuantityDiscountBreak, "DiscountValuePercentage", discountValue);

                    stockItemQuantityDiscountBreak.DiscountOrSurchargeType = discountType;
                    stockItemQuantityDiscountBreak.Update();

                    if (_isNewDetail || _isNewDiscount)
                    {
                        _sageWrap.AuditController.OnInsert(_transformId, qtyChild);
                    }
                    else
                    {
                        _sageWrap.AuditController.OnUpdate(_transformId, qtyChild);
                    }
                }
            }
        }

        /// <summary>
        /// Finds the stock item by Code and its discount by Name and StockItem, under the same
        /// eUpdate/eInsert rules as the product-group lookup.
        /// </summary>
        private StockItemDiscount CreateStockItemDiscount(Transaction transaction)
        {
            StockItemDiscount stockItemDiscount = null;
            String name = transaction.GetValue<String>("Name");
            String code = transaction.GetValue<String>("Code");
            StockItem stockItem = _stockItems[code];

            var query = new Query();
            query.Filters.Add(new Filter("Name", name));
            query.Filters.Add(new Filter("StockItem", stockItem));
            _stockItemDiscounts.Find(query);

            if (_stockItemDiscounts.First != null)
            {
                if ((_updateOp & eERPUpdateOperation.eUpdate) == eERPUpdateOperation.eUpdate)
                {
                    stockItemDiscount = _stockItemDiscounts.First;
                    _isNewDiscount = false;
                }
            }
            else
            {
                if ((_updateOp & eERPUpdateOperation.eInsert) == eERPUpdateOperation.eInsert)
                {
                    stockItemDiscount = (StockItemDiscount)_stockItemDiscounts.AddNew();
                    _isNewDiscount = true;
                }
            }

            _stockItemDiscounts.Query.Filters.Clear();

            if (stockItemDiscount == null)
            {
                return null;
            }

            if (_isNewDiscount == true)
            {
                _sageWrap.SetField(stockItemDiscount, "StockItem", stockItem);
                _sageWrap.SetField(stockItemDiscount, "Name", name);

                // For a new discount, when the product group uses units, a single unit is taken
                // directly and several are resolved from the record; when it does not, the item's
                // first unit is used.
                if (stockItem.ProductGroup.DoItemsUseUnits)
                {
                    if (stockItem.Units.Count == 1)
                    {
                        stockItemDiscount.StockItemUnitDbKey = stockItem.Units.First.PrimaryKey.GetDbKey();
                    }
                    else
                    {
                        SetUnit(transaction, stockItem, stockItemDiscount);
                    }
                }
                else
                {
                    stockItemDiscount.StockItemUnit = stockItem.Units.First;
                }
            }
            else
            {
                // An existing discount changes its unit only when the record supplies one.
                SetUnit(transaction, stockItem, stockItemDiscount);
            }

            return stockItemDiscount;
        }

        /// <summary>
        /// Resolves the record's StockItemUnit name to a unit, then to the stock item's own unit
        /// row, and throws Sage200ImportException if either lookup fails. When the layout lacks the
        /// field or the record leaves it unset, the discount's unit stays as it is.
        /// </summary>
        private void SetUnit(Transaction transaction, StockItem stockItem, StockItemDiscount stockItemDiscount)
        {
            if (_hasUnitField && transaction.IsFieldSet("StockItemUnit"))
            {
                var stockItemUnits = stockItem.Units;
                // The item's unit collection may still carry earlier filters, so they are cleared
                // before the two for this search are added.
                stockItemUnits.Query.Filters.Clear();
                var unitValue = transaction.GetValue<String>("StockItemUnit");

                var query = new Query();
                query.Filters.Add(new Filter("Name", unitValue));
                _units.Find(query);
                var unit = _units.First;
                _units.Query.Filters.Clear();

                if (unit == null)
                {
                    // UnitException always throws, so a null unit never reaches the filter below.
                    UnitException(unitValue, stockItem.Name);
                }

                stockItemUnits.Query.Filters.Add(new Filter("Unit", unit.Unit));
                stockItemUnits.Query.Filters.Add(new Filter("Item", stockItem));
                stockItemUnits.Find();
                var stockItemUnit = stockItemUnits.First;

                if (stockItemUnit != null)
                {
                    _sageWrap.SetField(stockItemDiscount, "StockItemUnit", stockItemUnit);
                }
                else
                {
                    UnitException(unitValue, stockItem.Name);
                }
            }
        }

        private void UnitException(string unitName, string itemName)
        {
            throw new Sage200ImportException(String.Format(Sage200Rsrc.STOCK_ITEM_UNIT_UPDATE_ERROR, unitName, itemName));
        }

        private void UpdateStockItemDiscount(StockItemDiscount stockItemDiscount)
        {
            try
            {
                Application.AllowableWarnings.Add(stockItemDiscount, typeof(PriceStructureHasNoLinkedCustomersException));
                stockItemDiscount.Update();
            }
            finally
            {
                Application.AllowableWarnings.Delete(stockItemDiscount, typeof(PriceStructureHasNoLinkedCustomersException));
            }
        }

        #endregion Private Methods

        #region IDisposable Members

        /// <summary>
        /// Disposes the collections from CacheTransactionFields together with the application and
        /// the wrapper received in Initialise; the finalizer passes false and releases nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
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
                obj = null;
            }
        }

        ~PBDiscount()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion IDisposable Members

        /// <summary>
        /// Starts true and is reset for each product group discount; CreateProductGroupQtyDiscBreak
        /// clears it after the first child of a new discount.
        /// </summary>
        private bool _firstDetailEntry = true;
    }
}
