/*
 * Imports price-book customer discount groups from a tree of records whose top-level id must be
 * PBDiscountGroup. CreateTransactions checks the first record, builds the shared lookup
 * collections, then hands each top-level record to CreateEntry. CreateEntry finds or creates the
 * group by name. It links customers from the record's Customers child list and links existing
 * product-group and stock-item discounts from its Discounts child list, then saves the group
 * again. The child steps move the shared iterator down into a list and back up; CreateEntry's
 * finally returns it to the top level when a failure leaves it inside a list.
 */
using System;
using Sage.Accounting.PriceBook;
using Pelrobex.Data.Transform.InteropThunk;
using Pelrobex.Resources;
using Pelrobex.Resources.Sage200;
using Sage.ObjectStore;
using Sage.Accounting.SalesLedger;
using Sage.Accounting;
using Sage.Accounting.Stock;
using Sage.Accounting.Exceptions;
using Sage.Accounting.Exceptions.Financials;

namespace Pelrobex.Connectors45.Sage200
{
    /// <summary>
    /// Initialise must run before CreateTransactions, because the iterator, the wrapper, the
    /// operation flags and the error action are only set there.
    /// </summary>
    internal class PBDiscountGroup : ISage200Import, IDisposable
    {  
        /// <summary>
        /// Transaction id expected on top-level records. CreateEntry also compares against it to
        /// tell whether the iterator is back at the top level.
        /// </summary>
        private const string SAGE200_PB_DISCOUNT_GROUP = "PBDiscountGroup";
        /// <summary>
        /// Name of the child list whose records each give a customer reference to put into the
        /// group.
        /// </summary>
        private const string CUSTOMER_RECORDS = "Customers";
        /// <summary>
        /// Name of the child list whose records each name an existing discount to link to the
        /// group.
        /// </summary>
        private const string DISCOUNT_RECORDS = "Discounts";
        /// <summary>
        /// Integer field that selects the discount kind: 1 is a product group discount and 2 is a
        /// stock item discount. Any other value throws NotSupportedException.
        /// </summary>
        private const string DISCOUNT_TYPE = "DiscountType";

        public bool IsPrintJob => false;
        private string _transformId;
        private TransactionIterator _iterator;
        private eTransformErrorAction _errAction;
        private eERPUpdateOperation _updateOp;
        /// <summary>
        /// Shared wrapper used for field setting, customer lookup, error logging and audit calls.
        /// Dispose disposes it along with this importer.
        /// </summary>
        private Sage200APIWrapper _sageWrap;
        private Application _application;
        /// <summary>
        /// Lookup collections are built once in CacheTransactionFields and reused for every record.
        /// Each lookup adds filters and then clears them, so the next record starts with an
        /// unfiltered collection.
        /// </summary>
        private CustomerDiscountGroups _customerDiscountGroups;
        private StockItemDiscounts _stockItemDiscounts;
        private ProductGroups _productGroups;
        private StockItems _stockItems;
        private Units _units;
        private StockItemUnits _stockItemUnits;

        /// <summary>
        /// Both flags come from the update operation bits. Update lets an existing group be
        /// changed, and insert lets a missing group be created.
        /// </summary>
        private bool _isUpdate;
        private bool _isInsert;

        /// <summary>
        /// Stores the run settings and the wrapper's Application; nothing is read from the iterator
        /// here.
        /// </summary>
        public void Initialise(string transformId, TransactionIterator iterator, eERPUpdateOperation updateOperation, Pelrobex.Resources.eTransformErrorAction errorAction, Sage200APIWrapper wrapper)
        {
            _transformId = transformId;
            _iterator = iterator;
            _errAction = errorAction;
            _updateOp = updateOperation;
            _sageWrap = wrapper;
            _application = wrapper.Application;
        }

        /// <summary>
        /// Only the first record's id is checked; later top-level records are not compared. When
        /// the iterator is empty, the collections are never built and the loop reads nothing.
        /// </summary>
        public void CreateTransactions()
        {
            if (!_iterator.EOF)
            {
                _iterator.MoveFirst();
                var firstTranInFile = _iterator.Item;
                var tranId = firstTranInFile.TransactionId();
                // The collections are cached before the id check, so they already exist when a
                // wrong id throws.
                CacheTransactionFields(firstTranInFile);
                if (tranId != SAGE200_PB_DISCOUNT_GROUP)
                {
                    throw new Exception(string.Format(Sage200Rsrc.INVALID_ENTRY_TRAN_ID, tranId, SAGE200_PB_DISCOUNT_GROUP));
                }
            }

            int count = 0;
            // Each Read moves to the next top-level record. Child lists are entered and left
            // inside CreateEntry, so when it returns the iterator must be back at this level.
            while (_iterator.Read())
            {
                var tran = _iterator.Item;
                var transformId = _transformId;
                var t = tran;
                _sageWrap.AuditController.OnProcess(ref transformId, ref t);
                
                CreateEntry(tran);

                count++;

                // The running count is passed by reference to MemoryManager after every record.
                MemoryManager.UpdateReleaseMemory(ref count);
            }
        }

        public void Post()
        {
            throw new NotImplementedException(nameof(Post));
           
        }
        /// <summary>
        /// Builds fresh lookup collections and derives the two operation flags. For example, an
        /// operation with both eUpdate and eInsert bits sets both flags, so existing groups are
        /// updated and new names are created. With only eInsert set, an existing name gives no
        /// group and that record is skipped.
        /// </summary>
        private void CacheTransactionFields(Transaction transaction)
        {
            _customerDiscountGroups = new CustomerDiscountGroups();
            _productGroups = new ProductGroups();
            _stockItems = new StockItems();
            _stockItemDiscounts = new StockItemDiscounts();
            _units = new Units();
            _stockItemUnits = new StockItemUnits();

            //determine the operation to be performed
            _isUpdate = (_updateOp & eERPUpdateOperation.eUpdate) == eERPUpdateOperation.eUpdate;
            _isInsert = (_updateOp & eERPUpdateOperation.eInsert) == eERPUpdateOperation.eInsert;
        }
        /// <summary>
        /// Imports one top-level record. It finds or creates the group, applies the customer and
        /// discount child lists, then saves the group again. Errors are logged; Abort rethrows,
        /// while RejectRecord and Continue drop the rest of this record and go on to the next.
        /// </summary>
        void CreateEntry(Transaction transaction)
        {
            // Any exception from the group or from its child lists lands in the catch below. One
            // bad customer or discount therefore drops the rest of that record, including the
            // final group save.
            try
            {
                var transformId = _transformId;
                var t = transaction;
                _sageWrap.AuditController.OnProcess(ref transformId, ref t);

                CustomerDiscountGroup discountGroup = CreateCustomerDiscountGroup(transaction);

                // Null means the name exists but updates are off, or the name is missing and
                // inserts are off. The record is then skipped with nothing written and no error,
                // and no child list is entered.
                if (discountGroup == null)
                {
                    return;
                }

                ProcessCustomerRecords(discountGroup);

                ProcessDiscountRecords(discountGroup);

                // Saved a second time, after the child lists have been applied to the group.
                discountGroup.Update();
            }
            catch (Exception ex)
            {
                _sageWrap.LogError(transaction, ex, Sage200Rsrc.PB_DISCOUNT_GROUP_IMP_ERR);

                switch (_errAction)
                {
                    case eTransformErrorAction.eTransformErrorActionAbort:
                        // Rethrowing ends CreateTransactions, but the finally below still runs
                        // first.
                        throw;
                    case eTransformErrorAction.eTransformErrorActionRejectRecord:
                    case eTransformErrorAction.eTransformErrorActionContinue:
                        //Do what is done in the finally block.
                        break;
                }
            }
            finally
            {
                // If a child step threw while reading a Customers or Discounts list, the current
                // item is a child record. MoveParent returns to the top level, so the outer loop's
                // next Read goes to the next group instead of through the rest of that list.
                if (_iterator.Item.TransactionId() != SAGE200_PB_DISCOUNT_GROUP) _iterator.MoveParent();
            }
        }

        /// <summary>
        /// Returns the group named by the Name field, or null when the operation flags forbid the
        /// update or insert it needs. Name is set only on a new group, while Description is set on
        /// every match. The group is then saved, and an insert or an update is audited.
        /// </summary>
        CustomerDiscountGroup CreateCustomerDiscountGroup(Transaction transaction)
        {
            CustomerDiscountGroup result = null;
            bool newRecord = false;

            var name = transaction.GetFieldValues<string>("Name");

            // Names longer than 20 characters are rejected before any lookup. A 21-character name
            // throws, while a 20-character one passes.
            const int NAME_LENGTH = 20;

            if (name.Length > NAME_LENGTH)
            {
                throw new Sage200ImportException(string.Format(Sage200Rsrc.NAME_TOO_LONG, name, NAME_LENGTH));
            }

            var query = new Query();
            query.Filters.Add(new Filter(nameof(CustomerDiscountGroup.Name), name));
            _customerDiscountGroups.Find(query);


            if (_customerDiscountGroups.First != null)
            {
                if (_isUpdate)
                {
                    result = _customerDiscountGroups.First;
                    newRecord = false;
                }
            }
            else
            {
                if (_isInsert)
                {
                    result = (CustomerDiscountGroup)_customerDiscountGroups.AddNew();
                    newRecord = true;
                }
            }

            // Clears the name filter from the shared collection so the next record's lookup is not
            // narrowed by it.
            _customerDiscountGroups.Query.Filters.Clear();

            if (result == null)
            {
                return null;
            }

            if (newRecord)
            {
                _sageWrap.SetField(result, nameof(result.Name), name);
            }

            // The wrapper reads Description from the transaction for both new and existing groups.
            _sageWrap.SetField(result, nameof(result.Description), transaction);
            result.Update();

            string transformId;
            Transaction t;
            transformId = _transformId;
            t = transaction;
            if (newRecord)
            {
                _sageWrap.AuditController.OnInsert(ref transformId, ref t);
            }
            else
            {
                _sageWrap.AuditController.OnUpdate(ref transformId, ref t);
            }

            return result;
        }

        /// <summary>
        /// Reads each record under the Customers child list and points that customer's price-book
        /// record at this group. A customer already in the group is left unchanged, and one in
        /// another group is first removed from it. An unknown reference throws, and CreateEntry
        /// handles it.
        /// </summary>
        private void ProcessCustomerRecords(CustomerDiscountGroup customerDiscountGroup)
        {
            if (_iterator.HasChild(CUSTOMER_RECORDS))
            {
                if (_iterator.MoveChild(CUSTOMER_RECORDS))
                {

                    while (_iterator.Read())
                    {
                        bool isInsert = false;
                        var sub = _iterator.Item;
                        string transformId = _transformId;
                        Transaction t = sub;
                        _sageWrap.AuditController.OnProcess(ref transformId, ref t);

                        var reference = sub.GetFieldValues<string>("Reference");
                        
                        // A reference that is not found as a sales ledger customer throws in the
                        // else branch below.
                        Customer customer = _sageWrap.GetCustomerByRef(reference);
                        
                        if (customer != null)
                        {
                            // The group's own customer list is filtered by reference only when the
                            // group has members. When it has none, First is null and the link is
                            // made.
                            if (customerDiscountGroup.Customers.Count > 0)
                            {
                                var query = new Query();
                                query.Filters.Add(new Filter(nameof(Customer.Reference), reference));
                                customerDiscountGroup.Customers.Find(query);
                            }

                            if (customerDiscountGroup.Customers.First == null)
                            {
                                // Clears the reference filter before linking, so it does not
                                // narrow the group's customer list for the next child record.
                                customerDiscountGroup.Customers.Query.Filters.Clear();
                                var customerPBG = new PriceBookCustomers();
                                var q = new Query();
                                q.Filters.Add(new Filter(nameof(Customer.Reference), reference));
                                customerPBG.Find(q);
                                PriceBookCustomer priceBookCustomer = null;

                                if (customerPBG.First != null)
                                {
                                    priceBookCustomer = customerPBG.First;
                                    customerPBG.Query.Filters.Clear();
                                }
                                else
                                {
                                    throw new Sage200ImportException(string.Format(Sage200Rsrc.PB_INVALID_CUSTOMER, reference));
                                }

                                // A customer already in some discount group is removed from it
                                // first, and the link is audited as an update. A customer with no
                                // group is audited as an insert.
                                if (priceBookCustomer.CustomerDiscountGroupDbKey.IsNull == false)
                                {
                                    try
                                    {
                                        // Ex20233Exception is allowed as a warning only for this
                                        // delete. The finally removes the allowance even if the
                                        // delete throws.
                                        Application.AllowableWarnings.Add(priceBookCustomer, typeof(Ex20233Exception));
                                        priceBookCustomer.DeleteCustomerDiscountGroup();
                                    }
                                    finally
                                    {
                                        Application.AllowableWarnings.Delete(priceBookCustomer, typeof(Ex20233Exception));
                                    }

                                }
                                else
                                {
                                    isInsert = true;
                                }

                                try
                                {
                                    // The assignment and the save run with
                                    // CustomerAlreadyBelongsToPriceGroupException allowed, and the
                                    // allowance is removed whatever the outcome.
                                    Application.AllowableWarnings.Add(priceBookCustomer, typeof(CustomerAlreadyBelongsToPriceGroupException));
                                    priceBookCustomer.CustomerDiscountGroup = customerDiscountGroup;
                                    priceBookCustomer.Update();
                                }
                                finally
                                {
                                    Application.AllowableWarnings.Delete(priceBookCustomer, typeof(CustomerAlreadyBelongsToPriceGroupException));
                                }

                                transformId = _transformId;
                                t = sub;
                                if (isInsert)
                                {
                                    _sageWrap.AuditController.OnInsert(ref transformId, ref t);
                                }
                                else
                                {
                                    _sageWrap.AuditController.OnUpdate(ref transformId, ref t);
                                }
                            }
                        }
                        else
                        {
                            throw new Sage200ImportException(string.Format(Sage200Rsrc.SL_INVALID_CUSTOMER, reference));
                        }
                    }
                    // Returns to the group level. This is reached only when every child record
                    // succeeded; otherwise CreateEntry's finally does it.
                    _iterator.MoveParent();
                }
            }
        }

        /// <summary>
        /// Links the group to existing discounts listed under the Discounts child list; it never
        /// creates a discount. Type 1 finds a product group by Code and one of its discounts by
        /// price band name. Type 2 finds a stock item discount by item, unit and name. Any lookup
        /// that finds nothing throws.
        /// </summary>
        private void ProcessDiscountRecords(CustomerDiscountGroup customerDiscountGroup)
        {
            if (_iterator.HasChild(DISCOUNT_RECORDS))
            {
                if (_iterator.MoveChild(DISCOUNT_RECORDS))
                {
                    while (_iterator.Read())
                    {
                        var sub = _iterator.Item;
                        string transformId = _transformId;
                        Transaction t = sub;
                        _sageWrap.AuditController.OnProcess(ref transformId, ref t);

                        var discountType = sub.GetFieldValues<int>(DISCOUNT_TYPE);

                        switch(discountType)
                        {
                            case 1: // product group
                                {
                                    var query = new Query();

                                    var code = sub.GetFieldValues<string>("Code");

                                    query.Filters.Add(new Filter(nameof(ProductGroup.Code), code));
                                    _productGroups.Find(query);

                                    ProductGroup productGroup = _productGroups.First;
                                    // The filter is cleared right after First is read, so the
                                    // shared collection is unfiltered for the next child record.
                                    _productGroups.Query.Filters.Clear();

                                    if (productGroup != null)
                                    {
                                        var pg = new Query();

                                        var name = sub.GetFieldValues<string>("Name");

                                        var discounts = productGroup.Discounts;

                                        // Matches the product group's discount through its price
                                        // band name, which comes from the record's Name field.
                                        pg.Filters.Add(new Filter("PriceBandDiscount.Name", name));
                                        discounts.Find(pg);

                                        var dis = discounts.First;

                                        discounts.Query.Filters.Clear();

                                        if (dis != null)
                                        {
                                            dis.AddCustomerGroup(customerDiscountGroup);
                                            dis.Update();

                                            transformId = _transformId;
                                            t = sub;
                                            // Each product group link is audited as an insert.
                                            _sageWrap.AuditController.OnInsert(ref transformId, ref t);
                                        }
                                        else
                                        {
                                            throw new Sage200ImportException(string.Format(Sage200Rsrc.PB_INVALID_PRODUCT_GROUP_DISCOUNT, name));
                                        }
                                    }
                                    else
                                    {
                                        throw new Sage200ImportException(string.Format(Sage200Rsrc.PB_INVALID_PRODUCT_GROUP, code));
                                    }
                                }
                                break;
                            case 2: // item
                                {
                                    var itemDiscountQuery = new Query();

                                    var itemCode = sub.GetFieldValues<string>("Code");
                                    var unit = sub.GetFieldValues<string>("StockItemUnit");
                                    var name = sub.GetFieldValues<string>("Name");

                                    // Looked up through the collection's indexer by stock item
                                    // code. A code with no item throws below.
                                    StockItem item = _stockItems[itemCode];
                                    if (item == null)
                                    {
                                        throw new Sage200ImportException(string.Format(Sage200Rsrc.PB_ITEM_NOT_FOUND, itemCode));
                                    }

                                    // The named unit must exist even on the path below that takes
                                    // the item's first unit.
                                    _units.Query.Filters.Add(new Filter(nameof(Unit.Name), unit));
                                    _units.Find();
                                    Unit u = _units.First;
                                    _units.Query.Filters.Clear();

                                    if (u == null)
                                    {
                                        throw new Sage200ImportException(string.Format(Sage200Rsrc.PB_UNIT_NOT_FOUND, unit));
                                    }

                                    // find the unit and stock item unit
                                    StockItemUnit su = null;
                                    // When the item's product group uses units, the stock item
                                    // unit must match both the unit and the item. Otherwise the
                                    // item's first unit is taken, and the named unit only had to
                                    // exist.
                                    if (item.ProductGroup.DoItemsUseUnits)
                                    {
                                        // lookup unit and stock item
                                        _stockItemUnits.Query.Filters.Add(new Filter(nameof(StockItemUnit.Unit), u));
                                        _stockItemUnits.Query.Filters.Add(new Filter(nameof(StockItemUnit.Item), item));
                                        _stockItemUnits.Find();
                                        su = _stockItemUnits.First;
                                        _stockItemUnits.Query.Filters.Clear();
                                    }
                                    else
                                    {
                                        su = item.Units.First;
                                    }

                                    if (su == null)
                                    {
                                        throw new Sage200ImportException(string.Format(Sage200Rsrc.PB_ITEM_UNIT_NOT_FOUND, u.Name, item.Code));
                                    }

                                    // All three filters must match: the item, its stock item unit
                                    // and the discount name.
                                    itemDiscountQuery.Filters.Add(new Filter(nameof(StockItemDiscount.StockItem), item));
                                    itemDiscountQuery.Filters.Add(new Filter(nameof(StockItemDiscount.StockItemUnit), su));
                                    itemDiscountQuery.Filters.Add(new Filter(nameof(StockItemDiscount.Name), name));
                                    _stockItemDiscounts.Find(itemDiscountQuery);

                                    StockItemDiscount item_discount = _stockItemDiscounts.First;
                                    _stockItemDiscounts.Query.Filters.Clear();

                                    if (item_discount != null)
                                    {
                                        // check that this discount has not been added already
                                        var groupDiscountQuery = new Query();
                                        groupDiscountQuery.Filters.Add(new Filter(nameof(CustomerItemDiscount.StockItemDiscount), item_discount));
                                        // Links only when the group has no link to this discount
                                        // yet, so a repeated record changes nothing. Unlike type
                                        // 1, this branch writes no audit entry.
                                        customerDiscountGroup.StockItemDiscounts.Find(groupDiscountQuery);

                                        if (customerDiscountGroup.StockItemDiscounts.First == null)
                                        {
                                            item_discount.AddCustomerGroup(customerDiscountGroup);
                                            item_discount.Update();
                                            customerDiscountGroup.StockItemDiscounts.Query.Filters.Clear();
                                        }
                                    }
                                    else
                                    {
                                        throw new Sage200ImportException(string.Format(Sage200Rsrc.PB_STOCK_ITEM_DISCOUNT_NOT_FOUND, name, item.Name, su.Unit.Name));
                                    }

                                }
                                break;
                            // Any type other than 1 or 2 throws. CreateEntry logs it and then
                            // follows the error action.
                            default:
                                // unknown discount type
                                throw new NotSupportedException();
                        }
                    }
                    // Returns to the group level after the last discount record.
                    _iterator.MoveParent();
                }
            }
        }

        #region IDisposable Support
        /// <summary>
        /// When called from Dispose, disposes the application, the wrapper and three of the cached
        /// collections. The finalizer passes false, so it disposes nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                DisposeObj(_application);
                DisposeObj(_customerDiscountGroups);
                DisposeObj(_productGroups);
                DisposeObj(_sageWrap);
                DisposeObj(_stockItemDiscounts);
            }
        }

        /// <summary>
        /// Skips null fields, such as collections that were never built because the iterator was
        /// empty.
        /// </summary>
        private void DisposeObj(IDisposable obj)
        {
            if (obj != null)
            {
                obj.Dispose();
                obj = null;
            }
        }

        ~PBDiscountGroup()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            // Do not change this code. Put cleanup code in Dispose(bool disposing) above.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
