using System;
using Sage.Accounting;
using Sage.Accounting.PriceBook;
using Sage.Accounting.SalesLedger;
using Sage.Accounting.Stock;
using Sage.Common.Data;
using Sage.ObjectStore;
using Pelrobex.Data.Transform;
using Pelrobex.Log;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.Reflection;

namespace Pelrobex.Connectors45.Sage200
{
	/// <summary>
	/// Imports price book customer discount groups, with their customers and discounts, into Sage 200.
	/// </summary>
	class PBDiscountGroup : ISage200Import, IDisposable
	{
		#region Private fields

		/// <summary>
		/// Only the first record's TransactionId is compared with this value; the remaining root
		/// records are not checked.
		/// </summary>
		private const string SAGE200_PB_DISCOUNT_GROUP = "PBDiscountGroup";
		private const string CUSTOMER_RECORDS = "Customers"; // Has to match definition in 'Sage 200 PriceBook Discount Group Template.xls'
		private const string DISCOUNT_RECORDS = "Discounts"; // Has to match definition in 'Sage 200 PriceBook Discount Group Template.xls'
		private const string DISCOUNT_TYPE = "DiscountType"; // Has to match definition in 'Sage 200 PriceBook Discount Group Template.xls'
	
		private string _transformId;
		private TransactionIterator _iterator;
		private eTransformErrorAction _errAction;
		private eERPUpdateOperation _updateOp;
		private Sage200APIWrapper _sageWrap;

		private Application _application;

		private CustomerDiscountGroups _customerDiscountGroups;

		private StockItemDiscounts _stockItemDiscounts;
		private ProductGroups _productGroups;
		private StockItems _stockItems;

		private Units _units;
		private StockItemUnits _stockItemUnits;

		/// <summary>
		/// Determines whether to Update
		/// </summary>
		private bool _isUpdate;
		/// <summary>
		/// Determines whether to Insert
		/// </summary>
		private bool _isInsert;

		#endregion // Private fields

		#region ISage200Import implementation

		public bool IsPrintJob
		{
			get { return false; }
		}

		/// <summary>
		/// Initialises the importer for a transaction type
		/// </summary>
		/// <param name="transformId">Informational param that defines the source of this transform </param>
		/// <param name="iterator">The transaction iterator being imported</param>
		/// <param name="updateOperation">Insert, update, or delete</param>
		/// <param name="errorAction">Action which is passed from the Adapter taken when an error occurs</param>
		/// <param name="wrapper">Sage200 API Wrapper instance. Helper object to convert fields and process UDFs etc.</param>
		public void Initialise(string transformId, TransactionIterator iterator, eERPUpdateOperation updateOperation, eTransformErrorAction errorAction, Sage200APIWrapper wrapper)
		{
			_transformId = transformId;
			_iterator = iterator;
			_errAction = errorAction;
			_updateOp = updateOperation;
			_sageWrap = wrapper;
			_application = wrapper.Application;
		}

		/// <summary>
		/// Creates transactions
		/// </summary>
		public void CreateTransactions()
		{
			// An empty file skips the check and the cache setup, and the read loop below then
			// finds no records.
			if (!_iterator.EOF)
			{
				_iterator.MoveFirst();
				Transaction firstTranInFile = _iterator.Item();
				string currentTranId = firstTranInFile.TransactionId; // apparently access this property takes a long time
				// The lookup collections are created before the id check, so Dispose still has
				// them to release if the check throws.
				CacheTransactionFields(firstTranInFile);
				if (currentTranId != SAGE200_PB_DISCOUNT_GROUP)
				{
					throw new Exception(String.Format(Sage200Rsrc.INVALID_ENTRY_TRAN_ID, currentTranId, SAGE200_PB_DISCOUNT_GROUP));
				}
			}
			int count = 0;
			// Each root record is one discount group. Its Customers and Discounts children are
			// read inside CreateEntry.
			while (_iterator.Read()) // by default, transaction iterator iterate records from root to children. So here we are iterating root records
			{
				Transaction tran = _iterator.Item();
				_sageWrap.AuditController.OnProcess(_transformId, tran);
				CreateEntry(tran);
				count++;
				MemoryManager.UpdateReleaseMemory(ref count);
			}
		}

		/// <summary>
		/// Post
		/// </summary>
		public void Post()
		{
			throw new NotImplementedException("Post");
		}

		#endregion // ISage200Import implementation


		#region Private methods

		private void CacheTransactionFields(Transaction transaction)
		{
			_customerDiscountGroups = new CustomerDiscountGroups();
			_productGroups = new ProductGroups();
			_stockItems = new StockItems();
			_stockItemDiscounts = new StockItemDiscounts();
			_units = new Units();
			_stockItemUnits = new StockItemUnits();
			// Update and insert are flags that can both be set. An operation with only UPDATE
			// never creates a group, and one with only INSERT never takes over an existing one.
			_isUpdate = (_updateOp & eERPUpdateOperation.UPDATE) == eERPUpdateOperation.UPDATE;
			_isInsert = (_updateOp & eERPUpdateOperation.INSERT) == eERPUpdateOperation.INSERT;
		}


		/// <summary>
		/// Errors are caught per root record. FAIL rethrows and stops the import, while CONTINUE
		/// and CONTINUEWITHLOG only log the error and go on to the next group.
		/// </summary>
		private void CreateEntry(Transaction transaction)
		{
			try
			{
				_sageWrap.AuditController.OnProcess(_transformId, transaction);
				CustomerDiscountGroup customerDiscountGroup = CreateCustomerDiscountGroup(transaction);

				// If customerDiscountGroup is null, that indicates the transform was not successfull, so no need to move in
				// child record
				if (customerDiscountGroup == null)
				{
					return;
				}

				// Process the Customer Record Children. This can exist as a Customer Group could be assigned to 
				// different customers
				ProcessCustomerRecords(customerDiscountGroup);

				// Process the Discount Record Children. This contains the Product Group and Stock Discount information
				ProcessDiscountRecords(customerDiscountGroup);

				// The group is saved again once its customers and discounts have been linked.
				customerDiscountGroup.Update();
			}
			catch (Exception ex)
			{
				_sageWrap.LogError(transaction, ex, Sage200Rsrc.PB_DISCOUNT_GROUP_IMP_ERR);
				switch (_errAction)
				{
					case eTransformErrorAction.FAIL:
						throw;
					case eTransformErrorAction.CONTINUE:
						break;
					case eTransformErrorAction.CONTINUEWITHLOG:
						break;
				}
			}
			finally
			{
				// As long as the we're not on the root record, move back to the parent node
				if (_iterator.Item().TransactionId != SAGE200_PB_DISCOUNT_GROUP) _iterator.MoveParent();
			}
		}


		/// <summary>
		/// Creates the discount group
		/// </summary>
		/// <param name="transaction"></param>
		/// <returns>The customer discount group</returns>
		private CustomerDiscountGroup CreateCustomerDiscountGroup(Transaction transaction)
		{
			// The discount group stays null when the update operation does not allow this record
			CustomerDiscountGroup customerDiscountGroup = null;
			// This is true only when no group has this name and INSERT is allowed.
			bool isInsert = false;

			// Check whether the name is too long
			string name = transaction.GetValue<string>("Name");
			// Names over 20 characters are rejected before any lookup. For example, a 21-character
			// name throws and the record is skipped or fails according to the error action.
			const int MAX_NAME_LENGTH = 20;
			if (name.Length > MAX_NAME_LENGTH)
			{
				throw new Sage200ImportException(String.Format(Sage200Rsrc.NAME_TOO_LONG, name, MAX_NAME_LENGTH));
			}

			// Check whether the discount exists in Sage
			Query query = new Query();
			query.Filters.Add(new Filter("Name", FilterOperator.Equal, name));
			_customerDiscountGroups.Find(query);

			if (_customerDiscountGroups.First != null)
			{
				if (_isUpdate)
				{
					customerDiscountGroup = _customerDiscountGroups.First;
					isInsert = false;
				}
			}
			else
			{
				if (_isInsert)
				{
					customerDiscountGroup = (CustomerDiscountGroup)_customerDiscountGroups.AddNew();
					isInsert = true;
				}
			}

			// The collection is shared across records, so the name filter is cleared here to keep
			// it from narrowing the next lookup.
			_customerDiscountGroups.Query.Filters.Clear();

			if (customerDiscountGroup == null)
			{
				return null;
			}

			// The name is the lookup key, so it is written only on insert and existing groups keep
			// theirs.
			if (isInsert)
			{
				// Set the name
				_sageWrap.SetField(customerDiscountGroup, "Name", name);
			}

			// Set the description
			_sageWrap.SetField(customerDiscountGroup, "Description", transaction);

			// Update the discount group
			customerDiscountGroup.Update();

			// The audit records whether the group was created or updated, and child records are
			// audited on their own.
			if (isInsert)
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
		/// Adds a group to a customer based on the customer/group combination on the import txf
		/// </summary>
		/// <param name="customerDiscountGroup"></param>
		/// <exception cref="Sage200ImportException">Indicates something went wrong when processing the clild records</exception>
		private void ProcessCustomerRecords(CustomerDiscountGroup customerDiscountGroup)
		{
			// Any exception thrown inside the loop skips the MoveParent call below. In that case,
			// CreateEntry's finally block moves the iterator back to the root.
			Boolean exists;

			// Check whether this node has child nodes with the name specified. 
			if (_iterator.HasChild(CUSTOMER_RECORDS))
			{
				// Move to the node
				if (_iterator.MoveChild(CUSTOMER_RECORDS))
				{
					while (_iterator.Read()) // Iterate through the child nodes of the CUSTOMER_RECORDS node
					{
						exists = false;
						Transaction tranDiscountGroupCustomer = _iterator.Item();
						_sageWrap.AuditController.OnProcess(_transformId, tranDiscountGroupCustomer);
						string customerReference = tranDiscountGroupCustomer.GetValue<string>("Reference");
						// A customer must exist in the sales ledger and also in the price book.
						// Either miss throws, and the rest of this group's children are not
						// processed.
						Customer customer = _sageWrap.GetCustomerByRef(customerReference);

						if (customer == null)
						{
							throw new Sage200ImportException(String.Format(Sage200Rsrc.SL_INVALID_CUSTOMER, customerReference ));
						}

						// The group's customer list is searched only when it has entries. A
						// customer already in the group leaves First set, so the record is skipped
						// without an audit entry.
						if (customerDiscountGroup.Customers.Count > 0)
						{
							Query priceBookCustomerQuery = new Query();
							priceBookCustomerQuery.Filters.Add(new Filter("Reference", customerReference));
							customerDiscountGroup.Customers.Find(priceBookCustomerQuery);
						}

						if (customerDiscountGroup.Customers.First == null)
						{
							customerDiscountGroup.Customers.Query.Filters.Clear();

							// Find the pricebook customer record
							PriceBookCustomers priceBookCustomers = new PriceBookCustomers();
							Query query = new Query();
							query.Filters.Add(new Filter("Reference", customerReference));
							priceBookCustomers.Find(query);

							PriceBookCustomer priceBookCustomer = null;
							if (priceBookCustomers.First != null)
							{
								priceBookCustomer = priceBookCustomers.First;
								priceBookCustomers.Query.Filters.Clear();
							}
							else
							{
								// Customer might not have been added to the pricebook yet
								// User should really add the customer to the PB module before creating Discount Groups
								throw new Sage200ImportException(String.Format(Sage200Rsrc.PB_INVALID_CUSTOMER, customerReference));
							}

							// Check whether the customer already has a price group
							if (priceBookCustomer.CustomerDiscountGroupDbKey.IsNull)
							{
								try
								{
									// The warning exception is allowed only for this delete call
									// and is removed in finally, so it does not stay registered on
									// the object.
									Application.AllowableWarnings.Add(priceBookCustomer, typeof(Sage.Accounting.Exceptions.Ex20233Exception));
									priceBookCustomer.DeleteCustomerDiscountGroup();
								}
								finally
								{
									Application.AllowableWarnings.Delete(priceBookCustomer, typeof(Sage.Accounting.Exceptions.Ex20233Exception));
								}	
							}
							else
							{
								exists = true;
							}

							// Add the price group to the customer and save the pricebook customer
							try
							{
								// This exception is allowed only while the group is assigned and
								// saved, so Sage does not abort the update on it.
								Application.AllowableWarnings.Add(priceBookCustomer, typeof(Sage.Accounting.Exceptions.CustomerAlreadyBelongsToPriceGroupException));
								priceBookCustomer.CustomerDiscountGroup = customerDiscountGroup;
								priceBookCustomer.Update();
							}
							finally
							{
								Application.AllowableWarnings.Delete(priceBookCustomer, typeof(Sage.Accounting.Exceptions.CustomerAlreadyBelongsToPriceGroupException));
							}

							if (exists)
							{
								_sageWrap.AuditController.OnInsert(_transformId, tranDiscountGroupCustomer);
							}
							else
							{
								_sageWrap.AuditController.OnUpdate(_transformId, tranDiscountGroupCustomer);
							}
						}
					}

					// Finished child iterating - move back to the parent node
					_iterator.MoveParent();
				}
			}
		}

		/// <summary>
		/// Processes the discount group records
		/// </summary>
		/// <param name="customerDiscountGroup"></param>
		/// <exception cref="Sage200ImportException">Something went wrong when mapping the transaction to the Sage objects</exception>
		private void ProcessDiscountRecords(CustomerDiscountGroup customerDiscountGroup)
		{
			// Check whether this node has a child node with the name specified
			if (_iterator.HasChild(DISCOUNT_RECORDS))
			{
				// Move to the node
				if (_iterator.MoveChild(DISCOUNT_RECORDS))
				{
					while (_iterator.Read()) // Iterate through the child nodes of the DISCOUNT_RECORDS node
					{
						Transaction transaction = _iterator.Item();
						_sageWrap.AuditController.OnProcess(_transformId, transaction);
						// Discount type 1 is a product group discount and 2 is a stock item
						// discount. Any other value throws NotSupportedException and stops this
						// group's remaining discounts.
						switch (transaction.GetValue<int>(DISCOUNT_TYPE))
						{
							case 1: // PRODUCT GROUP DISCOUNT
								Query pgQuery = new Query();
								const string PRODUCT_GROUP_CODE_FIELD = "Code";
								string productCode = transaction.GetValue<string>(PRODUCT_GROUP_CODE_FIELD);

								pgQuery.Filters.Add(new Filter(PRODUCT_GROUP_CODE_FIELD, productCode));
								_productGroups.Find(pgQuery);
								ProductGroup productGroup = _productGroups.First;
								// The filter is cleared straight after the lookup because
								// _productGroups is reused for every record.
								_productGroups.Query.Filters.Clear();

								if (productGroup != null)
								{
									Query pgdQuery = new Query();
									string productDiscountGroupName = transaction.GetValue<string>("Name");

									ProductGroupDiscounts productGroupDiscounts = productGroup.Discounts;
									pgdQuery.Filters.Add(new Filter("Name", productDiscountGroupName));
									productGroupDiscounts.Find(pgdQuery);
									ProductGroupDiscount productGroupDiscount = productGroupDiscounts.First;
									productGroupDiscounts.Query.Filters.Clear();

									if (productGroupDiscount != null)
									{
										// Assign the discount to the group
										productGroupDiscount.AddCustomerGroup(customerDiscountGroup);
										productGroupDiscount.Update();

										// Product group discounts are always audited as inserts.
										_sageWrap.AuditController.OnInsert(_transformId, transaction);
									}
									else
									{
										throw new Sage200ImportException(String.Format(Sage200Rsrc.PB_INVALID_PRODUCT_GROUP_DISCOUNT, productDiscountGroupName));
									}
								}
								else
								{
									throw new Sage200ImportException(String.Format(Sage200Rsrc.PB_INVALID_PRODUCT_GROUP, productCode));
								}

								break;
							case 2: // STOCK ITEM DISCOUNT
								Query siQuery = new Query();

								const string SI_CODE_FIELD = "Code";
								const string SI_UNIT_FIELD = "StockItemUnit";
								const string SI_NAME_FIELD = "Name";

								string stockItemCode = transaction.GetValue<string>(SI_CODE_FIELD);
								string stockItemUnit = transaction.GetValue<string>(SI_UNIT_FIELD);
								string stockItemDiscountName = transaction.GetValue<string>(SI_NAME_FIELD);

								// Find the StockItem
								StockItem stockItem = _stockItems[stockItemCode];

								if (stockItem == null)
								{
									throw new Sage200ImportException(String.Format(Sage200Rsrc.PB_ITEM_NOT_FOUND, stockItemCode));
								}
								
								// Find the Unit
								_units.Query.Filters.Add(new Filter("Name", stockItemUnit));
								_units.Find();
								Unit unit = _units.First;
								_units.Query.Filters.Clear();

								if (unit == null)
								{
									throw new Sage200ImportException(String.Format(Sage200Rsrc.PB_UNIT_NOT_FOUND, stockItemUnit));
								}

								// Find the StockItemUnit
								StockItemUnit stockItemUnitObj = null;
								// When the product group does not use units, the named unit only
								// has to exist, and the item's first unit is used.
								if (stockItem.ProductGroup.DoItemsUseUnits)
								{
									_stockItemUnits.Query.Filters.Add(new Filter("Unit", unit));
									_stockItemUnits.Query.Filters.Add(new Filter("Item", stockItem));
									_stockItemUnits.Find();
									stockItemUnitObj = _stockItemUnits.First;
									_stockItemUnits.Query.Filters.Clear();
								}
								else
								{
									stockItemUnitObj = stockItem.Units.First;
								}

								// With units in use, the unit must be set up for this stock item,
								// not just exist.
								if (stockItemUnitObj == null)
								{
									throw new Sage200ImportException(String.Format(Sage200Rsrc.PB_ITEM_UNIT_NOT_FOUND, unit.Name, stockItem.Code));
								}

								// Find the stock item discount 
								siQuery.Filters.Add(new Filter("StockItem", stockItem));
								siQuery.Filters.Add(new Filter("StockItemUnit", stockItemUnitObj));
								siQuery.Filters.Add(new Filter("Name", stockItemDiscountName));

								_stockItemDiscounts.Find(siQuery);
								StockItemDiscount stockItemDiscount = _stockItemDiscounts.First;
								_stockItemDiscounts.Query.Filters.Clear();
								if (stockItemDiscount != null)
								{
									Query cdgsiQuery = new Query();
									cdgsiQuery.Filters.Add(new Filter("CustomerDiscountGroup", stockItemDiscount));
									customerDiscountGroup.StockItemDiscounts.Find(cdgsiQuery);

									// if a stock item discount already exists, don't add again or it will throw an exception
									if (customerDiscountGroup.StockItemDiscounts.First == null)
									{
										// Assign the discount to the group
										stockItemDiscount.AddCustomerGroup(customerDiscountGroup);
										stockItemDiscount.Update();
										customerDiscountGroup.StockItemDiscounts.Query.Filters.Clear();
									}
								}
								else
								{
									throw new Sage200ImportException(String.Format(Sage200Rsrc.PB_STOCK_ITEM_DISCOUNT_NOT_FOUND, stockItemDiscountName,
										stockItem.Name, stockItemUnitObj.Unit.Name));
								}

								break;
							default:
								throw new NotSupportedException();
						}
					}

					// Finished child iterating - move back to the parent node
					_iterator.MoveParent();
				}
			}
		}

		#endregion // Private methods


		#region IDisposable implementation

		protected virtual void Dispose(bool disposing)
		{
			// The finalizer path releases nothing, so Sage objects are disposed only through
			// Dispose().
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
		/// Helper to dispose native objects
		/// </summary>
		/// <param name="obj"></param>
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
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		#endregion // IDisposable implementation
	}
}
