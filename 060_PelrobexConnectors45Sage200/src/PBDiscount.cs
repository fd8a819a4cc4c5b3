/*
 * Imports price book discount records into Sage 200. Each header record read from the transaction
 * iterator becomes a discount for a product group or a stock item. It holds either a flat rate
 * taken from the header or a set of quantity breaks taken from its child records. The update
 * operation flags decide whether a matching discount or break is reused or a new one is added. The
 * Create* helpers hand the flags _isNewDiscount, _isNewDetail and _firstDetailEntry to the loops
 * that follow them. CreateEntry's finally block returns the iterator from the child level to the
 * header level. Initialise must run before CreateTransactions.
 */
using System;
using Sage.Accounting.PriceBook;
using Pelrobex.Data.Transform.InteropThunk;
using Pelrobex.Resources;
using Sage.ObjectStore;
using Sage.Accounting.Stock;
using Sage.Accounting.Exceptions;
using Sage.Accounting.SystemManager;

namespace Pelrobex.Connectors45.Sage200
{
    class PBDiscount : ISage200Import, IDisposable
	{
		#region Constants

        /// <summary>
        /// Transaction id that the first record must carry; CreateEntry also compares against it to
        /// tell whether the iterator was left on a child record.
        /// </summary>
        const string SAGE200_PB_DISCOUNT =  "PBDiscount";
		const string CHILD_RECORD_ID =      "QtyDiscBreaks";
		const string DISCOUNT_CLASS =       "DiscountClass";
		const string DISCOUNT_TYPE =        "DiscountType";
		const string FLAT_RATE_USED =       "FlatRateUsed";
		const string FLAT_RATE_VALUE =      "FlatRateValue";
		/// <summary>
		/// Scale passed to every SetFieldDecimal call, so amounts are written with five decimal
		/// places.
		/// </summary>
		const int DECIMAL_PLACES =          5;

		#endregion

		#region Class scope fields

		string _transformId;
		DiscountClass _discountClass;
		DiscountTypeEnum _discountType;
		TransactionIterator _iterator;
		eTransformErrorAction _errAction;
		eERPUpdateOperation _updateOp;
		Sage200APIWrapper _sageWrap;
		Sage.Accounting.Application _application;
		ProductGroupDiscounts _productGroupDiscounts;
		StockItemDiscounts _stockItemDiscounts;
		ProductGroups _productGroups;
		StockItems _stockItems;
		Units _units;
		ProductGroupQtyDiscBreaks _productGroupQuantityDiscBreaks;
		StockItemQtyDiscBreaks _stockItemQtyDiscBreaks;
		/// <summary>
		/// Set once from the first record's layout; SetUnit reads the StockItemUnit column only
		/// when it is true.
		/// </summary>
		bool _hasUnitField;

		#endregion

		#region Properties

		public bool IsPrintJob { get { return false; } }

		#endregion

		#region Public methods

		/// <summary>
		/// Only stores its arguments and the wrapper's application; nothing is read until
		/// CreateTransactions.
		/// </summary>
		public void Initialise( string transformId, 
								TransactionIterator iterator, 
								eERPUpdateOperation updateOperation, 
								eTransformErrorAction errorAction, 
								Sage200APIWrapper wrapper )
		{
			_transformId    = transformId;
			_iterator       = iterator;
			_errAction      = errorAction;
			_updateOp       = updateOperation;
			_sageWrap       = wrapper;
			_application    = wrapper.Application;
		}

		/// <summary>
		/// Checks the first record's id and caches the collections and the discount type from that
		/// record, then processes every record that Read returns.
		/// </summary>
		public void CreateTransactions()
		{
			int entryCount;

			// On an empty iterator both the id check and the caching are skipped.
			if ( _iterator.EOF == false )
			{
				_iterator.MoveFirst();
				Transaction tran = _iterator.Item;

				var tranID = tran.TransactionId();
				CacheTransactionFields( tran );

				// The cache is filled before this check, so a wrong id still builds the
				// collections before the exception stops the import.
				if ( tranID != SAGE200_PB_DISCOUNT )
				{
					throw new Exception( string.Format( 
						Sage200Rsrc.INVALID_ENTRY_TRAN_ID, tranID, SAGE200_PB_DISCOUNT ) );
				}
			}

			entryCount = 0;
			while ( _iterator.Read() )
			{
				Transaction tran = _iterator.Item;
				_sageWrap.AuditController.OnProcess( _transformId, tran );
				CreateEntry( tran );
				entryCount++;

				// entryCount is passed by reference, so MemoryManager can read the running count
				// and reset it between entries.
				MemoryManager.UpdateReleaseMemory( ref entryCount );
			}
		}

		public void Post()
		{
			throw new NotImplementedException( "Post" );
		}

		#endregion

		#region Private methods

		/// <summary>
		/// Builds the lookup collections that all entries share and reads the header discount type
		/// once. Every stock item discount gets that type, even if later records carry a different
		/// one.
		/// </summary>
		void CacheTransactionFields( Transaction transaction )
		{
			_productGroups = new ProductGroups();
			_productGroupDiscounts = new ProductGroupDiscounts();
			_stockItemDiscounts = new StockItemDiscounts();
			_productGroupQuantityDiscBreaks = new ProductGroupQtyDiscBreaks();
			_stockItemQtyDiscBreaks = new StockItemQtyDiscBreaks();
			_stockItems = new StockItems();
			_units = new Units();

			_hasUnitField = transaction.HasField( "StockItemUnit" );

			if ( transaction.IsFieldSet( DISCOUNT_TYPE ) )
			{
				// The field is one-based and the enum is zero-based: 1 becomes enum value 0 and 3
				// becomes 2. If the field is not set, the enum's default value stays.
				int val = transaction.GetFieldValues<int>( DISCOUNT_TYPE );
				int newVal = val - 1;
				_discountType = (DiscountTypeEnum) newVal;
			}
		}

		void CreateEntry( Transaction transaction )
		{
			try
			{
				// Only the two listed classes are processed; any other value writes nothing and
				// raises no error.
				_discountClass = transaction.GetFieldValues<DiscountClass>( DISCOUNT_CLASS );

				switch (_discountClass)
				{
					case DiscountClass.ProductGroup:	RunProductGroupJob( transaction );		break;
					case DiscountClass.StockItem:		RunStockItemDiscountJob( transaction );	break;
				}
			}
			catch (Exception ex)
			{
				// Every failure is logged first, whatever the error action.
				_sageWrap.LogError( transaction, ex, Sage200Rsrc.PB_DISCOUNT_IMP_ERR );

				// Abort rethrows and ends the import. Continue and RejectRecord
				// both swallow the error here, so the loop moves on to the next entry.
				switch (_errAction)
				{
					case eTransformErrorAction.eTransformErrorActionAbort:
						throw;
					case eTransformErrorAction.eTransformErrorActionContinue:
					case eTransformErrorAction.eTransformErrorActionRejectRecord:
						break;
				}
			}
			finally
			{
				// Quantity break processing leaves the iterator on child records, whose id differs
				// from the header id. Moving back to the parent lets the outer Read loop go on to
				// the next header. This runs on failures too.
				if (_iterator.Item.TransactionId() != SAGE200_PB_DISCOUNT)
				{
					_iterator.MoveParent();
				}
			}
		}

		void RunProductGroupJob( Transaction transaction )
		{
			ProductGroupDiscount	productGroupDiscount;
			bool					processStockItem;

			productGroupDiscount = CreateProductGroupDiscount( transaction );

			// The flat rate path needs the column in the layout and a value in it; otherwise the
			// child quantity breaks are used.
			processStockItem = 
				transaction.HasField( "DiscountPercentValue" ) &&
					transaction.IsFieldSet( "DiscountPercentValue" );

			if (processStockItem == true)
			{
				ProcessStockItem( productGroupDiscount, transaction );
			}
			else
			{
				ProcessProductGroupDiscount( productGroupDiscount, transaction );
			}
		}

		/// <summary>
		/// Switches the product group discount to a flat rate equal to the header's
		/// DiscountPercentValue and saves it with the no-linked-customers warning allowed.
		/// </summary>
		void ProcessStockItem( ProductGroupDiscount productGroupDiscount, Transaction transaction )
		{
			decimal val;

			val = transaction.GetFieldValues<decimal>( "DiscountPercentValue" );

			productGroupDiscount.FlatRateUsed = true;

			var dummy = productGroupDiscount.FlatRateValue;
			_sageWrap.SetFieldDecimal( productGroupDiscount, FLAT_RATE_VALUE, val, DECIMAL_PLACES );

			UpdateProductGroupDiscount( productGroupDiscount );
		}

		void ProcessProductGroupDiscount( ProductGroupDiscount productGroupDiscount, Transaction transaction )
		{
			ProductGroupDiscount pgd = productGroupDiscount;

			if ( _iterator.HasChild( CHILD_RECORD_ID ) &&
				 _iterator.MoveChild( CHILD_RECORD_ID ) == true )
			{
				// Lets CreateProductGroupQtyDiscBreak treat the first child of a new discount
				// differently from the ones after it.
				_firstDetailEntry = true;

				while ( _iterator.Read() )
				{
					Transaction child	= _iterator.Item;
					decimal qtMoreThan	= child.GetFieldValues< decimal >( "QuantityMoreThan" );
					decimal discountVal	= child.GetFieldValues< decimal >( "DiscountPercentValue" );
					DiscountOrSurchargeTypeEnum discType = 
						child.GetFieldValues<DiscountOrSurchargeTypeEnum>( DISCOUNT_TYPE );

					_sageWrap.AuditController.OnProcess( _transformId, child );
					pgd.FlatRateUsed = false;
					// Reset before each child so the flag reflects only the break the next call
					// returns.
					_isNewDetail = false;

					ProductGroupQtyDiscBreak pgqdb = 
						CreateProductGroupQtyDiscBreak( pgd, child );

					pgqdb.ProductGroupDiscount = pgd;

					_sageWrap.SetFieldDecimal( pgqdb, "DiscountPercentValue", child, DECIMAL_PLACES );

					// An existing break was matched on its QuantityMoreThan, so only a new break
					// needs the threshold written.
					if ( _isNewDetail == true )
					{
						pgqdb.QuantityMoreThan = qtMoreThan;
					}

					pgqdb.DiscountValue = discountVal;
					pgqdb.DiscountOrSurchargeType = discType;
					pgqdb.Update();

					// A break under a newly created discount is audited as an insert, even when it
					// reuses the break found with QuantityMoreThan 0.
					if (_isNewDetail == true || _isNewDiscount == true)
					{
						_sageWrap.AuditController.OnInsert( _transformId, child );
					}
					else
					{
						_sageWrap.AuditController.OnUpdate( _transformId, child );
					}
				}
			}
		}

		/// <summary>
		/// Finds the product group by Code, then the discount by that group's key and Name. An
		/// existing discount is returned only when eUpdate is set; a new one is created only when
		/// eInsert is set.
		/// </summary>
		ProductGroupDiscount CreateProductGroupDiscount( Transaction transaction )
		{
			ProductGroupDiscount result = null;
			string name = transaction.GetFieldValues<string>( "Name" );
			string code = transaction.GetFieldValues<string>( "Code" );
			ProductGroup productGroup = _productGroups[ code ];
			Query query = new Query();

			query.Filters.Add( new Filter( "ProductGroupDbKey", productGroup.PrimaryKey.GetDbKey() ) );
			query.Filters.Add( new Filter( "Name", name ) );
			_productGroupDiscounts.Find( query );

			if (_productGroupDiscounts.First != null)
			{
				if ( (_updateOp & eERPUpdateOperation.eUpdate) == eERPUpdateOperation.eUpdate )
				{
					result = _productGroupDiscounts.First;
					_isNewDiscount = false;
				}
			}
			else
			{
				if ( (_updateOp & eERPUpdateOperation.eInsert) == eERPUpdateOperation.eInsert )
				{
					result = new ProductGroupDiscount();
					_isNewDiscount = true;
				}
			}

			// The collection is shared by all entries, so its filters are cleared to keep this
			// search from leaking into the next.
			_productGroupDiscounts.Query.Filters.Clear();

			// A new discount is saved here, before any breaks, because the break lookups filter on
			// its primary key.
			if (_isNewDiscount == true)
			{
				result.ProductGroup = productGroup;
				result.Name = name;
				UpdateProductGroupDiscount( result );
			}

			return result;
		}

		/// <summary>
		/// Allows PriceStructureHasNoLinkedCustomersException for this object only while Update
		/// runs. The finally block removes it even if Update throws.
		/// </summary>
		void UpdateProductGroupDiscount( ProductGroupDiscount productGroupDiscount )
		{
			try
			{
				Sage.Accounting.Application.AllowableWarnings.Add( productGroupDiscount, 
					typeof( PriceStructureHasNoLinkedCustomersException ) );

				productGroupDiscount.Update();
			}
			finally
			{
				Sage.Accounting.Application.AllowableWarnings.Delete( productGroupDiscount, 
					typeof( PriceStructureHasNoLinkedCustomersException ) );
			}
		}

		/// <summary>
		/// For an existing discount, looks up the break by discount key and threshold; it reuses it
		/// under eUpdate or adds one under eInsert. For a new discount, the first child takes the
		/// break found with QuantityMoreThan 0 and later children add new ones. Example: thresholds
		/// 0, 10, 50 under a new discount take the zero break, then add the 10 and 50 breaks.
		/// </summary>
		ProductGroupQtyDiscBreak CreateProductGroupQtyDiscBreak( ProductGroupDiscount productGroupDiscount,
																 Transaction childTransaction )
		{
			ProductGroupQtyDiscBreak result = null;
			decimal qtMoreThan = childTransaction.GetFieldValues<decimal>( "QuantityMoreThan" );
			decimal discountVal = childTransaction.GetFieldValues<decimal>( "DiscountPercentValue" );
			Query query = new Query();

			if ( _isNewDiscount == false )
			{
				query.Filters.Add( new Filter( "ProductGroupDiscountDbKey", productGroupDiscount.PrimaryKey.GetDbKey() ) );
				query.Filters.Add( new Filter( "QuantityMoreThan", qtMoreThan ) );
				_productGroupQuantityDiscBreaks.Find( query );

				if ( _productGroupQuantityDiscBreaks.First != null )
				{
					if ( (_updateOp & eERPUpdateOperation.eUpdate) == eERPUpdateOperation.eUpdate )
					{
						result = _productGroupQuantityDiscBreaks.First;
						_isNewDetail = false;
					}
				}
				else
				{
					if ( (_updateOp & eERPUpdateOperation.eInsert) == eERPUpdateOperation.eInsert )
					{
						result = (ProductGroupQtyDiscBreak) 
							_productGroupQuantityDiscBreaks.AddNew();
						_isNewDetail = true;
					}
				}
			}
			else
			{
				if ( _firstDetailEntry )
				{
					query.Filters.Add( new Filter( "ProductGroupDiscountDbKey", productGroupDiscount.PrimaryKey.GetDbKey() ) );
					query.Filters.Add( new Filter( "QuantityMoreThan", 0 ) );
					_productGroupQuantityDiscBreaks.Find( query );
					result = _productGroupQuantityDiscBreaks.First;
					// Cleared so only one child per pass takes the zero break; nothing here sets
					// it back to true.
					_firstDetailEntry = false;
					_isNewDetail = true;
				}
				else
				{
					result = (ProductGroupQtyDiscBreak) _productGroupQuantityDiscBreaks.AddNew();
					_isNewDetail = true;
				}
			}

			_productGroupQuantityDiscBreaks.Query.Filters.Clear();

			return result;
		}

		/// <summary>
		/// The flat rate path sets the rate, the header discount type and a currency, then saves.
		/// Otherwise each child record becomes a quantity break under the structure.
		/// </summary>
		void RunStockItemDiscountJob( Transaction transaction )
		{
			StockItemDiscount stockItemDiscount = CreateStockItemDiscount( transaction );

			// As in the product group path, the field must be in the layout and set on the record.
			if (transaction.HasField( "DiscountPercentValue" ) && transaction.IsFieldSet( "DiscountPercentValue" ))
			{
				stockItemDiscount.FlatRateUsed = true;
				stockItemDiscount.FlatRateValue = transaction.GetFieldValues<decimal>( "DiscountPercentValue" );
				stockItemDiscount.DiscountType = _discountType;

				// Value and margin discounts use the record's Currency code; other types use the
				// base currency.
				if (_discountType == DiscountTypeEnum.BY_DISCOUNT_VALUE || 
					_discountType == DiscountTypeEnum.BY_PERCENTAGE_MARGIN)
				{
					stockItemDiscount.Currency = _sageWrap.GetCurrencyByCode(
						transaction.GetFieldValues<string>( "Currency" ) );
				}
				else
				{
					stockItemDiscount.Currency = FinancialCurrencyFactory.Factory.GetBaseCurrency();
				}

				UpdateStockItemDiscount( stockItemDiscount );
			}
			else
			{
				if ( _iterator.HasChild( CHILD_RECORD_ID ) &&
					 _iterator.MoveChild( CHILD_RECORD_ID ) == true )
				{
					while ( _iterator.Read() )
					{
						Transaction child = _iterator.Item;
						bool newDetailEntry;
						StockItemQtyDiscBreak stockItemQtyDiscBreak;

						_sageWrap.AuditController.OnProcess( _transformId, child );

						// The child's DiscountType is the discount or surcharge type of its break;
						// the structure keeps the header's discount type.
						stockItemDiscount.DiscountType = _discountType;
						// Saved with the header type before each break is touched.
						UpdateStockItemDiscount( stockItemDiscount );

						newDetailEntry = false;
						stockItemQtyDiscBreak = null;

						// No flat rate, but discount structure may 
						// already be a flat rate type structure
						_sageWrap.SetField( stockItemDiscount, FLAT_RATE_USED, false );
						UpdateStockItemDiscount( stockItemDiscount );

						decimal qtMoreThan = child.GetFieldValues<decimal>( "QuantityMoreThan" );
						decimal discountVal = child.GetFieldValues<decimal>( "DiscountPercentValue" );
						Query query = new Query();

						// Same reuse-or-add rule as the product group breaks. New breaks are added
						// through the structure's own QuantityBreaks collection, and a new
						// discount never looks for existing breaks.
						if ( _isNewDiscount == false )
						{
							query.Filters.Add( new Filter( "StockItemDiscountDbKey", stockItemDiscount.PrimaryKey.GetDbKey() ) );
							query.Filters.Add( new Filter( "QuantityMoreThan", qtMoreThan ) );
							_stockItemQtyDiscBreaks.Find( query );

							if ( _stockItemQtyDiscBreaks.First != null )
							{
								if ( (_updateOp & eERPUpdateOperation.eUpdate) == eERPUpdateOperation.eUpdate )
								{
									stockItemQtyDiscBreak = _stockItemQtyDiscBreaks.First;
									newDetailEntry = false;
								}
							}
							else
							{
								if ( (_updateOp & eERPUpdateOperation.eInsert) == eERPUpdateOperation.eInsert )
								{
									stockItemQtyDiscBreak = (StockItemQtyDiscBreak) 
										stockItemDiscount.QuantityBreaks.AddNew();
									newDetailEntry = true;
								}
							}
						}
						else
						{
							stockItemQtyDiscBreak = (StockItemQtyDiscBreak) stockItemDiscount.QuantityBreaks.AddNew();
							newDetailEntry = true;
						}

						_stockItemQtyDiscBreaks.Query.Filters.Clear();

						// Links the break to the structure explicitly, whichever way the break was
						// obtained.
						_sageWrap.SetField( stockItemQtyDiscBreak, "StockItemDiscount", stockItemDiscount );

						if (newDetailEntry == true)
						{
							_sageWrap.SetFieldDecimal( stockItemQtyDiscBreak, "QuantityMoreThan", child, DECIMAL_PLACES );
						}

						_sageWrap.SetFieldDecimal( stockItemQtyDiscBreak,  "DiscountPercentValue", child, DECIMAL_PLACES );

						// The same child percentage is also written to DiscountValuePercentage,
						// unrounded.
						_sageWrap.SetField( stockItemQtyDiscBreak, "DiscountValuePercentage", discountVal );

						stockItemQtyDiscBreak.DiscountOrSurchargeType = child.GetFieldValues<DiscountOrSurchargeTypeEnum>( DISCOUNT_TYPE );
						stockItemQtyDiscBreak.Update();

						// Audit rule matches the product group path: new break or new discount
						// counts as an insert.
						if (newDetailEntry == true || _isNewDiscount == true)
						{
							_sageWrap.AuditController.OnInsert( _transformId, child );
						}
						else
						{
							_sageWrap.AuditController.OnUpdate( _transformId, child );
						}
					}
				}
			}
		}

		/// <summary>
		/// Finds the stock item by Code, then its discount by Name and stock item, with the same
		/// eUpdate/eInsert rule as product group discounts. It also sets the unit for new
		/// structures and may reassign it for existing ones.
		/// </summary>
		StockItemDiscount CreateStockItemDiscount( Transaction transaction )
		{
			StockItemDiscount result = null;
			string name = transaction.GetFieldValues<string>( "Name" );
			string code = transaction.GetFieldValues<string>( "Code" );
			StockItem stockItem = _stockItems[ code ];
			Query query = new Query();
			
			query.Filters.Add( new Filter( "Name", name ) );
			query.Filters.Add( new Filter( "StockItem", stockItem ) );
			_stockItemDiscounts.Find( query );

			if (_stockItemDiscounts.First != null)
			{
				if ( (_updateOp & eERPUpdateOperation.eUpdate) == eERPUpdateOperation.eUpdate )
				{
					result = _stockItemDiscounts.First;
					_isNewDiscount = false;
				}
			}
			else
			{
				if ( (_updateOp & eERPUpdateOperation.eInsert) == eERPUpdateOperation.eInsert )
				{
					// Unlike product group discounts, a new structure is added to the shared
					// collection rather than constructed on its own.
					result = (StockItemDiscount) _stockItemDiscounts.AddNew();
					_isNewDiscount = true;
				}
			}

			_stockItemDiscounts.Query.Filters.Clear();

			if (_isNewDiscount == true)
			{
				_sageWrap.SetField( result, "StockItem", stockItem );
				_sageWrap.SetField( result, "Name", name );

				// Set unit in case product group doesn't use them
				if (stockItem.ProductGroup.DoItemsUseUnits == true)
				{
					// Options are:
					// a) Set Unit if stockItem only has one unit.
					// b) Set Unit if it has an optional column - StockItemUnit - in the transaction,
					//    and that column is set.
					// c) Else assume unit in discount structure is the same as the base unit
					//    in the stock item, and do nothing.

					if ( stockItem.Units.Count == 1 )
					{
						// With exactly one unit there is no choice to make, so that unit's key is
						// used directly.
						result.StockItemUnitDbKey = 
							stockItem.Units.First.PrimaryKey.GetDbKey();
					}
					else
					{
						SetUnit( transaction, stockItem, result );
					}
				}
				else
				{
					// When the group does not use units, the item's first unit is used.
					result.StockItemUnit = stockItem.Units.First;
				}
			}
			else
			{
				// Discount structure already exists, but we may need to set unit for discount lines
				SetUnit( transaction, stockItem, result );
			}

			return result;
		}

		/// <summary>
		/// Sets the structure's unit only when the layout has StockItemUnit and the record fills
		/// it. The unit is found by name, then the stock item's unit that refers to it. Either
		/// lookup failing throws an import error, so unit is never null past that check.
		/// </summary>
		void SetUnit( Transaction transaction, StockItem stockItem, StockItemDiscount stockItemDiscount )
		{
			if (_hasUnitField == true && 
				transaction.IsFieldSet( "StockItemUnit" ) == true)
			{
				StockItemUnits units = stockItem.Units;
				// The stock item's unit collection may still carry filters from an earlier search,
				// so they are cleared before new ones are added.
				units.Query.Filters.Clear();

				string unitName = transaction.GetFieldValues<string>( "StockItemUnit" );
				Query query = new Query();

				query.Filters.Add( new Filter( "Name", unitName ) );
				_units.Find( query );

				Unit unit = _units.First;

				if (unit == null)
				{
					UnitException( unitName, stockItem.Name );
				}

				units.Query.Filters.Add( new Filter( "Unit", unit.Unit ) );
				units.Query.Filters.Add( new Filter( "Item", stockItem ) );
				units.Find();

				StockItemUnit siu = units.First;

				if (siu != null)
				{
					_sageWrap.SetField( stockItemDiscount, "StockItemUnit", siu );
				}
				else
				{
					UnitException( unitName, stockItem.Name );
				}
			}
		}

		/// <summary>
		/// Always throws, so callers never continue past a call to it.
		/// </summary>
		void UnitException( string unitName, string itemName )
		{
			throw new Sage200ImportException( 
				string.Format( Sage200Rsrc.STOCK_ITEM_UNIT_UPDATE_ERROR, unitName, itemName ) );
		}

		void UpdateStockItemDiscount( StockItemDiscount stockItemDiscount )
		{
			try
			{
				Sage.Accounting.Application.AllowableWarnings.Add( stockItemDiscount, 
					typeof( PriceStructureHasNoLinkedCustomersException ) );

				stockItemDiscount.Update();
			}
			finally
			{
				Sage.Accounting.Application.AllowableWarnings.Delete( stockItemDiscount, 
					typeof( PriceStructureHasNoLinkedCustomersException ) );
			}
		}

		/// <summary>
		/// Disposes the wrapper and application as well as the cached collections. The finalizer
		/// passes false, so it releases nothing.
		/// </summary>
		protected virtual void Dispose( bool disposing )
		{
			if (disposing)
			{
				DisposeObj( _application );
				DisposeObj( _productGroupDiscounts );
				DisposeObj( _productGroupQuantityDiscBreaks );
				DisposeObj( _productGroups );
				DisposeObj( _sageWrap );
				DisposeObj( _stockItemDiscounts );
				DisposeObj( _stockItemQtyDiscBreaks );
				DisposeObj( _stockItems );
				DisposeObj( _units );
			}
		}

		private void DisposeObj( IDisposable obj )
		{
			if (obj != null)
			{
				obj.Dispose();
				obj = null;
			}
		}

		~PBDiscount()
		{
			Dispose( false );
		}

		public void Dispose()
		{
			Dispose( true );
			GC.SuppressFinalize( this );
		}

		#endregion

		#region Private data

		/// <summary>
		/// True when the last Create*Discount call added a new structure; it decides how breaks are
		/// found and how they are audited.
		/// </summary>
		bool _isNewDiscount = false;
		/// <summary>
		/// True when the current break was newly added; only then is QuantityMoreThan written.
		/// </summary>
		bool _isNewDetail = false;
		/// <summary>
		/// Marks the first child of a new product group discount, which takes the QuantityMoreThan
		/// 0 break instead of adding one.
		/// </summary>
		bool _firstDetailEntry = true;

		#endregion
	}
}
