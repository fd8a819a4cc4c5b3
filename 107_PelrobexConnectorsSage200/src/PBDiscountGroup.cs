/*
 * Imports customer discount groups into Sage 200 from a tree of transform records.
 * CreateTransactions checks that the first record is a PBDiscountGroup, creates the Sage
 * collections once, then passes each top-level record to CreateEntry. CreateEntry finds or creates
 * the group by name, links the customers listed in its Customers child records, attaches the
 * product-group or stock-item discounts listed in its Discounts child records, and saves the
 * group. The child steps move the shared iterator into a child collection and back, and
 * CreateEntry's finally block returns it to the parent level when an error leaves it inside one.
 */
using System;
using Pelrobex.Utils;
using Pelrobex.Resources;
using Pelrobex.Data.Transform;
using Sage.Accounting.Financials;
using Sage.Accounting.PriceBook;
using Sage.Accounting.Exceptions.Commercials;
using Sage.Accounting.Exceptions.Financials;
using Sage.Accounting.Exceptions;
using Sage.Accounting.Commercials;
using Sage.Accounting.Stock;

namespace Pelrobex.Connectors.Sage200
{
	class PBDiscountGroup : ISage200Import, IDisposable
	{
		const string SAGE200_PB_DISCOUNT_GROUP = "PBDiscountGroup";
		const string CUSTOMER_RECORDS = "Customers";
		const string DISCOUNT_RECORDS = "Discounts";
		const string DISCOUNT_TYPE = "DiscountType";

		// private Field's
		string _transformId;
		/// <summary>
		/// Shared cursor over the record tree; CreateEntry and the child-processing methods move it
		/// down into child collections and back up, so each must restore the parent level before
		/// the outer loop reads the next record.
		/// </summary>
		TransactionIterator _iterator;
		eTransformErrorAction _errAction;
		eERPUpdateOperation _updateOp;
		Sage200APIWrapper _sageWrap;
		Sage.Accounting.Application _application;
		/// <summary>
		/// These Sage collections are created once per run in CacheTransactionFields and reused for
		/// every record, so each lookup clears the collection's query filters afterwards to keep
		/// the next lookup from inheriting them.
		/// </summary>
		CustomerDiscountGroups _customerDiscountGroups;
		StockItemDiscounts _stockItemDiscounts;
		ProductGroups _productGroups;
		StockItems _stockItems;
		Units _units;
		StockItemUnits _stockItemUnits;

		/// <summary>
		/// Both are derived from the update operation flags and together decide whether an existing
		/// group may be changed and whether a missing one may be created.
		/// </summary>
		bool _isUpdate = false;
		bool _isInsert = false;

		#region ISage200Import Members

		public bool IsPrintJob
		{
			get
			{
				return false;
			}
		}

		public void Initialise(string transformId, TransactionIterator iterator, eERPUpdateOperation updateOperation, eTransformErrorAction errorAction, Sage200APIWrapper wrapper)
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
			// The first record must be a PBDiscountGroup; the collections and flags are set up
			// before any record is processed, and a wrong id throws before anything is written.
			if (!_iterator.EOF)
			{
				_iterator.MoveFirst();
				Transaction transaction = _iterator.Item();
				string transId = transaction.TransactionId;
				CacheTransactionFields(transaction);
				if (transId != SAGE200_PB_DISCOUNT_GROUP)
				{
					throw new Exception(String.Format(Sage200Rsrc.INVALID_ENTRY_TRAN_ID, transId, SAGE200_PB_DISCOUNT_GROUP));
				}
			}
			int transactionCount = 0;
			while (_iterator.Read())
			{
				Transaction transaction = _iterator.Item();
				_sageWrap.AuditController.OnProcess(_transformId, transaction);
				CreateEntry(transaction);
				transactionCount++;
				MemoryManager.UpdateReleaseMemory(ref transactionCount);
			}
		}

		public void Post()
		{
			throw new NotImplementedException("Post");
		}

		#endregion

		#region Private Methods


		void CacheTransactionFields(Transaction transaction)
		{
			_customerDiscountGroups = new CustomerDiscountGroups();
			_productGroups = new ProductGroups();
			_stockItems = new Sage.Accounting.Stock.StockItems();
			_stockItemDiscounts = new StockItemDiscounts();
			_units = new Units();
			_stockItemUnits = new StockItemUnits();

			// Bit tests on the flags: with eInsert | eUpdate both are true, while with only
			// eInsert an existing group is left alone and its record is skipped.
			_isUpdate = (_updateOp & eERPUpdateOperation.eUpdate) == eERPUpdateOperation.eUpdate;
			_isInsert = (_updateOp & eERPUpdateOperation.eInsert) == eERPUpdateOperation.eInsert;
		}

		void CreateEntry(Transaction transaction)
		{
			try
			{
				this._sageWrap.AuditController.OnProcess(_transformId, transaction);
				// A null group means the insert/update flags forbid handling this record, so its
				// child records are not processed and nothing is saved.
				CustomerDiscountGroup customerDiscountGroup = CreateCustomerDiscountGroup(transaction);
				{
					if (customerDiscountGroup == null)
					{
						return;
					}
				}
				ProcessCustomerRecords(customerDiscountGroup);
				ProcessDiscountRecords(customerDiscountGroup);
				// The group is saved a second time after the child records; the first save happens
				// inside CreateCustomerDiscountGroup.
				customerDiscountGroup.Update();
			}
			catch (Exception ex)
			{
				_sageWrap.LogError(transaction, ex, Sage200Rsrc.PB_DISCOUNT_GROUP_IMP_ERR);
				// Abort rethrows and ends CreateTransactions; Continue and RejectRecord only log
				// and move on to the next record. A failure in one child record leaves the
				// remaining children of that group unprocessed, but the group itself was already
				// saved.
				switch (_errAction)
				{
					case eTransformErrorAction.eTransformErrorActionAbort:
						throw;
					case eTransformErrorAction.eTransformErrorActionContinue:
					case eTransformErrorAction.eTransformErrorActionRejectRecord:
						break;
					default:
						break;
				}
			}
			finally
			{
				// An exception thrown while reading Customers or Discounts leaves the iterator in
				// that child collection; stepping back to the parent keeps the outer Read loop on
				// the group records.
				if (_iterator.Item().TransactionId != SAGE200_PB_DISCOUNT_GROUP)
				{
					_iterator.MoveParent();
				}
			}
		}

		/// <summary>
		/// Finds a group by name, or creates one, and sets its description. If the group exists but
		/// Update is off, or is missing but Insert is off, null is returned and the record is skipped.
		/// </summary>
		private CustomerDiscountGroup CreateCustomerDiscountGroup(Transaction transaction)
		{
			CustomerDiscountGroup customerDiscountGroup = null;
			bool isNew = false;
			string name = transaction.GetValue<string>("Name");
			// A name of 21 characters throws an import error, while one of 20 is accepted.
			Int32 max = 20; // Name can only be 20 characters long
			if (name.Length > max)
			{
				throw new Sage200ImportException(String.Format(Sage200Rsrc.NAME_TOO_LONG, name, max));
			}
			// This is an exact-match lookup by name, and the filter is cleared afterwards because
			// the collection is reused across records.
			Sage.ObjectStore.Query query = new Sage.ObjectStore.Query();
			query.Filters.Add(new Sage.ObjectStore.Filter("Name", Sage.Common.Data.FilterOperator.Equal, name));
			_customerDiscountGroups.Find(query);
			if (_customerDiscountGroups.First != null)
			{
				if (_isUpdate)
				{
					customerDiscountGroup = _customerDiscountGroups.First;
					isNew = false;
				}
			}
			else
			{
				if (_isInsert)
				{
					customerDiscountGroup = (CustomerDiscountGroup)_customerDiscountGroups.AddNew();
					isNew = true;
				}
			}
			_customerDiscountGroups.Query.Filters.Clear();
			if (customerDiscountGroup == null)
			{
				return null;
			}
			// Name is only written on new groups, since existing ones were matched on it.
			if (isNew)
			{
				_sageWrap.SetField(customerDiscountGroup, "Name", name);
			}
			
			// The description is written on both new and existing groups, and the group is saved
			// at once so it exists before customers and discounts are linked to it.
			_sageWrap.SetField(customerDiscountGroup, "Description", transaction);
			customerDiscountGroup.Update();

			// The audit records an insert for a new group and an update for an existing one.
			if (isNew)
			{
				_sageWrap.AuditController.OnInsert(_transformId, transaction);
			}
			else
			{
				_sageWrap.AuditController.OnUpdate(_transformId, transaction);
			}
			return customerDiscountGroup;
		}

		/// <summary>
		/// For each Customers child record, resolves the customer by Reference and, if it is not
		/// already in the group, assigns its price book customer record to the group. An unknown
		/// reference in either the ledger or the price book throws, which ends processing of this
		/// group's children.
		/// </summary>
		private void ProcessCustomerRecords(CustomerDiscountGroup customerDiscountGroup)
		{
			if (_iterator.HasChild(CUSTOMER_RECORDS))
			{
				if (_iterator.MoveChild(CUSTOMER_RECORDS))
				{

					while (_iterator.Read())
					{
						bool existingDiscountGroup = false;
						Transaction transRecord = _iterator.Item();
						_sageWrap.AuditController.OnProcess(_transformId, transRecord);
						string customerRef = transRecord.GetValue<string>("Reference");
						var customer = _sageWrap.GetCustomerByRef(customerRef);
						if (customer != null)
						{
							// The group's member list is searched only when it has members; for an
							// empty group First stays null, so the customer is added.
							if (customerDiscountGroup.Customers.Count > 0)
							{
								Sage.ObjectStore.Query query = new Sage.ObjectStore.Query();
								query.Filters.Add(new Sage.ObjectStore.Filter("Reference", customerRef));
								customerDiscountGroup.Customers.Find(query);
							}
							if (customerDiscountGroup.Customers.First == null)
							{
								customerDiscountGroup.Customers.Query.Filters.Clear();
								PriceBookCustomers pbCustomers = new PriceBookCustomers();
								Sage.ObjectStore.Query query = new Sage.ObjectStore.Query();
								query.Filters.Add(new Sage.ObjectStore.Filter("Reference", customerRef));
								pbCustomers.Find(query);
								PriceBookCustomer pbCustomer = null;
								if (pbCustomers.First != null)
								{
									pbCustomer = pbCustomers.First;
									pbCustomers.Query.Filters.Clear();
								}
								else
								{
									throw new Sage200ImportException(String.Format(Sage200Rsrc.PB_INVALID_CUSTOMER, customerRef));
								}
								// Each price book call below registers its expected warning for
								// this customer only around the call and removes it in finally, so
								// the allowance does not outlive the call even if the call throws.
								if (pbCustomer.CustomerDiscountGroupDbKey.IsNull)
								{
									try
									{
										Sage.Accounting.Application.AllowableWarnings.Add(pbCustomer, typeof(Ex20233Exception));
										//Customer does not belong to any price group
										pbCustomer.DeleteCustomerDiscountGroup();
									}
									finally 
									{
										Sage.Accounting.Application.AllowableWarnings.Delete(pbCustomer, typeof(Ex20233Exception));
									};
								}
								else
								{
									//Customer already belongs to price group. continuing
									existingDiscountGroup = true;
								}
								try
								{
									Sage.Accounting.Application.AllowableWarnings.Add(pbCustomer, typeof(CustomerAlreadyBelongsToPriceGroupException));
									pbCustomer.CustomerDiscountGroup = customerDiscountGroup;
									pbCustomer.Update();
								}
								finally
								{
									Sage.Accounting.Application.AllowableWarnings.Delete(pbCustomer, typeof(CustomerAlreadyBelongsToPriceGroupException));
								}
								if (existingDiscountGroup)
								{
									_sageWrap.AuditController.OnInsert(_transformId, transRecord);
								}
								else
								{
									_sageWrap.AuditController.OnUpdate(_transformId, transRecord);
								}
							}
						}
						else
						{
							throw new Sage200ImportException(String.Format(Sage200Rsrc.SL_INVALID_CUSTOMER, customerRef));
						}
					}
					// Returns to the group level after the loop ends normally; when an exception
					// is thrown, CreateEntry's finally block does this instead.
					_iterator.MoveParent();
				}
			}
		}

		/// <summary>
		/// Each Discounts child record names an existing discount to attach the group to.
		/// DiscountType 1 looks up a product group by Code and a discount by Name within it; 2
		/// looks up a stock item discount by item Code, StockItemUnit name and Name; any other
		/// value throws NotSupportedException. Discounts are not created here, so a missing one
		/// throws.
		/// </summary>
		private void ProcessDiscountRecords(CustomerDiscountGroup customerDiscountGroup)
		{
			if (_iterator.HasChild(DISCOUNT_RECORDS))
			{
				if (_iterator.MoveChild(DISCOUNT_RECORDS))
				{

					while (_iterator.Read())
					{
						Transaction transRecord = _iterator.Item();
						_sageWrap.AuditController.OnProcess(_transformId, transRecord);
						int discType = transRecord.GetValue<int>(DISCOUNT_TYPE);
						switch (discType)
						{
							case 1:
								{//product group discount
									Sage.ObjectStore.Query queryPG = new Sage.ObjectStore.Query();
									string pgName = transRecord.GetValue<string>("Code");
									queryPG.Filters.Add(new Sage.ObjectStore.Filter("Code", pgName));
									_productGroups.Find(queryPG);
									ProductGroup pGroup = _productGroups.First;
									_productGroups.Query.Filters.Clear();
									if (pGroup != null)
									{
										Sage.ObjectStore.Query queryPGD = new Sage.ObjectStore.Query();
										string pgdName = transRecord.GetValue<string>("Name");
										ProductGroupDiscounts productGroupDises = pGroup.Discounts;
										queryPGD.Filters.Add(new Sage.ObjectStore.Filter("Name", pgdName));
										productGroupDises.Find(queryPGD);
										ProductGroupDiscount productGroupDiscount = productGroupDises.First;
										productGroupDises.Query.Filters.Clear();
										if (productGroupDiscount != null)
										{
											productGroupDiscount.AddCustomerGroup(customerDiscountGroup);
											productGroupDiscount.Update();
											_sageWrap.AuditController.OnInsert(_transformId, transRecord);
										}
										else
										{
											throw new Sage200ImportException(String.Format(Sage200Rsrc.PB_INVALID_PRODUCT_GROUP_DISCOUNT, pgdName));
										}
									}
									else
									{
										throw new Sage200ImportException(String.Format(Sage200Rsrc.PB_INVALID_PRODUCT_GROUP, pgName));
									}
									break;
								}
							case 2:
								{//stock item
									Sage.ObjectStore.Query query = new Sage.ObjectStore.Query();
									string code = transRecord.GetValue<string>("Code");
									string unit = transRecord.GetValue<string>("StockItemUnit");
									string discName = transRecord.GetValue<string>("Name");
									// The item is looked up by code through the collection
									// indexer; a missing item yields null and throws below.
									StockItem item = _stockItems[code];
									if (item == null)
									{
										throw new Sage200ImportException(String.Format(Sage200Rsrc.PB_ITEM_NOT_FOUND, code));
									}
									// The unit name must exist in the unit list whether or not the
									// item's product group uses units.
									_units.Query.Filters.Add(new Sage.ObjectStore.Filter("Name", unit));
									_units.Find();
									Unit unitObject = _units.First;
									_units.Query.Filters.Clear();
									if (unitObject == null)
									{
										throw new Sage200ImportException(String.Format(Sage200Rsrc.PB_UNIT_NOT_FOUND, unit));
									}
									StockItemUnit itemUnit = null;
									// When the product group uses units, the stock item unit must
									// match both the named unit and the item; otherwise the item's
									// first unit is taken regardless of the named unit.
									if (item.ProductGroup.DoItemsUseUnits)
									{
										_stockItemUnits.Query.Filters.Add(new Sage.ObjectStore.Filter("Unit", unitObject));
										_stockItemUnits.Query.Filters.Add(new Sage.ObjectStore.Filter("Item", item));
										_stockItemUnits.Find();
										itemUnit = _stockItemUnits.First;
										_stockItemUnits.Query.Filters.Clear();

									}
									else
									{
										itemUnit = item.Units.First;
									}
									if (itemUnit == null)
									{
										throw new Sage200ImportException(String.Format(Sage200Rsrc.PB_ITEM_UNIT_NOT_FOUND, unitObject.Name, item.Code));
									}
									query.Filters.Add(new Sage.ObjectStore.Filter("StockItem", item));
									query.Filters.Add(new Sage.ObjectStore.Filter("StockItemUnit", itemUnit));
									query.Filters.Add(new Sage.ObjectStore.Filter("Name", discName));
									_stockItemDiscounts.Find(query);
									Sage.Accounting.PriceBook.StockItemDiscount stockItemDis = _stockItemDiscounts.First;
									_stockItemDiscounts.Query.Filters.Clear();
									if (stockItemDis != null)
									{
										Sage.ObjectStore.Query queryCDG = new Sage.ObjectStore.Query();
										queryCDG.Filters.Add(new Sage.ObjectStore.Filter("StockItemDiscount", stockItemDis));
										// Searches the group's own stock item discounts for this
										// one discount; First is null when it is not linked yet.
										customerDiscountGroup.StockItemDiscounts.Find(queryCDG);
										if (customerDiscountGroup.StockItemDiscounts.First == null)
										{
										// not already in list as for some reason this fails if you duplicate
											stockItemDis.AddCustomerGroup(customerDiscountGroup);
											stockItemDis.Update();
											customerDiscountGroup.StockItemDiscounts.Query.Filters.Clear();
										}
									}
									else
									{
										throw new Sage200ImportException(String.Format(Sage200Rsrc.PB_STOCK_ITEM_DISCOUNT_NOT_FOUND, discName, item.Name, itemUnit.Unit.Name));
									}
									break;
								}
							default:
								{
									throw new NotSupportedException();
								}
						}
					}
					_iterator.MoveParent();
				}
			}
		}

		#endregion

		#region IDisposable Members

		/// <summary>
		/// Disposes the Sage collections together with the application and wrapper taken from
		/// Initialise; when called with false from the finalizer, nothing is released.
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
		void DisposeObj(IDisposable obj)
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
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		#endregion
	}
}
