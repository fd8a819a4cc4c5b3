using System;

using Sage.Accounting.Common;
using Sage.Accounting.PriceBook;
using Sage.Accounting.Stock;
using Pelrobex.Data.Transform;
using Pelrobex.Resources.ERP;
using Pelrobex.Resources;



namespace Pelrobex.Connectors.Sage200
{
	/// <summary>
	/// Allows transactions to be sent to Sage Accounts Administration using Sage APIs.
	/// </summary>
	internal class PBSellingPrice : ISage200Import, IDisposable
	{
		#region Constants

		const string SAGE200_SELLING_PRICE	= "PBSellingPrices";				// Sage 200 Selling Price transaction id
		#endregion

		#region Variables

		Sage.Accounting.Application		_application;
        eTransformErrorAction           _errAction;
		Pelrobex.Data.Transform.TransactionIterator				_iterator;
		PriceBands						_priceBands;
		Sage200APIWrapper				_sageWrap;
		StockItemPrices					_stockItemPrices;
		StockItems						_stockItems;
		string							_transformId;

		#endregion
		#region Methods

		#region Interface
		/// <summary>
		/// The method that must be called first to initialise the connector class
		/// before any transactions can be exported to Sage.
		/// </summary>
		/// <param name="transformId">The ID of the transform currently being processed</param>
		/// <param name="iterator">TransationIterator containing whole transaction</param>
		/// <param name="updateOperation">Insert/Update/Both</param>
		/// <param name="errorAction">What to do if an error occurs</param>
		/// <param name="wrapper">The Sage API wrapper holding the current application instance</param>
		void ISage200Import.Initialise(string transformId, Pelrobex.Data.Transform.TransactionIterator iterator, Pelrobex.Resources.eERPUpdateOperation updateOperation,
										Pelrobex.Resources.eTransformErrorAction errorAction, Sage200APIWrapper wrapper)
		{
			this._transformId	= transformId;
			this._iterator		= iterator;
            this._errAction     = errorAction;
            _sageWrap           = wrapper;
			_application		= wrapper.Application;
		}

		bool ISage200Import.IsPrintJob
		{
			get{ return false; }
		}

		/// <summary>
		/// Creates transactions using transfrom supplied in method Initialise.
		/// </summary>
		void ISage200Import.CreateTransactions()
		{
			if (!_iterator.EOF)
			{
				_iterator.MoveFirst();

				Pelrobex.Data.Transform.Transaction tran = _iterator.Item();

				string transactionType = tran.TransactionId;

				CacheTransactionFields(tran);

				if (transactionType != SAGE200_SELLING_PRICE)
					throw new Exception(string.Format(Sage200Rsrc.INVALID_ENTRY_TRAN_ID, transactionType, SAGE200_SELLING_PRICE));

			}

            int count = 0;

			while (_iterator.Read())
			{
				Pelrobex.Data.Transform.Transaction transaction = _iterator.Item();

				_sageWrap.AuditController.OnProcess(_transformId, transaction);

				CreateEntry(transaction);

                count++;
                MemoryManager.UpdateReleaseMemory(ref count);
            }
		}

		void ISage200Import.Post()
		{
		}

		#endregion // Interface

		#region Implementation


		/// <summary>
		/// Creates or updates an entry in sage 200
		/// </summary>
		/// <param name="transaction"></param>
		private void CreateEntry(Pelrobex.Data.Transform.Transaction transaction)
		{
			StockItemPrice			stockPrice		= null;
			StockItemPrices			stockPrices		= null;
			bool					isInsert		= false;
			PriceBand				priceBand		= null;
			// Declared outside the try so the finally block can remove the filter.
			Sage.ObjectStore.Filter priceBandFilter	= null;

			try
			{
				string stockItemCode = transaction.GetValueNullReturn("Item") as string;

				if (string.IsNullOrEmpty(stockItemCode))
					throw new Sage200ImportException(string.Format(Sage200Rsrc.GENERIC_EMPTY_KEY_FIELD , "Item"));

				StockItem item = _sageWrap.QueryLookupTable(stockItemCode, _stockItems, "Code") as StockItem;

				string priceGroup = transaction.GetValueNullReturn("PriceBand") as string;

				if (string.IsNullOrEmpty(priceGroup))
					throw new Sage200ImportException(string.Format(Sage200Rsrc.GENERIC_EMPTY_KEY_FIELD , "PriceBand"));

				priceBand = _sageWrap.QueryLookupTable(priceGroup, _priceBands, "Name") as PriceBand;
				
				stockPrices = item.StockItemPrices;
				priceBandFilter = new Sage.ObjectStore.Filter("PriceBand", priceBand.PriceBand);
				// The filter narrows the item's price collection to the requested band, so at most
				// one price should match.
				stockPrices.Query.Filters.Add(priceBandFilter);
				stockPrices.Find();

				if ( stockPrices.Count != 0 && stockPrices.Count == 1 )
					stockPrice = stockPrices[0];

				// The free-of-charge warning is allowed for this price, so a zero price does not
				// stop the update.
				Sage.Accounting.Application.AllowableWarnings.Add(stockPrice, typeof(Sage.Accounting.Exceptions.PriceStructureStockItemFreeOfChargeException));
				
				_sageWrap.SetField(stockPrice, "UseStandard", transaction);

				// The standard band always takes the Price field; other bands take it only when
				// UseStandard is false.
				if ( stockPrice.UseStandard == false || stockPrice.PriceBand.ThisIsTheStandardBand) //must use standard if using the standard band
					_sageWrap.SetFieldDecimal(stockPrice, "Price", transaction, 5);

				// The price change only becomes permanent when the transaction commits.
				using (Sage.ObjectStore.PersistentObjectTransaction poTran = new Sage.ObjectStore.PersistentObjectTransaction())
				{
					stockPrice.Update();

					poTran.Commit();
				}

				if (isInsert)
					_sageWrap.AuditController.OnInsert(_transformId, transaction);
				else
					_sageWrap.AuditController.OnUpdate(_transformId, transaction);
			}
			catch (Exception exc)
			{
				_sageWrap.LogError(transaction, exc, Sage200Rsrc.PB_SELL_PRICE_IMP_ERR);

				// Abort stops the import and RejectRecord skips the record. Continue makes a second
				// attempt to save the price and then audits the record.
				switch (_errAction)
				{
                    case eTransformErrorAction.eTransformErrorActionAbort:
                        throw;

                    case eTransformErrorAction.eTransformErrorActionRejectRecord:
                        break;

                    case eTransformErrorAction.eTransformErrorActionContinue:
						{
							if (stockPrice != null)
							{
								using (Sage.ObjectStore.PersistentObjectTransaction poTran = new Sage.ObjectStore.PersistentObjectTransaction())
								{
									stockPrice.Update();

									poTran.Commit();
								}

								if (isInsert)
									_sageWrap.AuditController.OnInsert(_transformId, transaction);
								else
									_sageWrap.AuditController.OnUpdate(_transformId, transaction);
							}
							break;
						}
				}
			}
			finally
			{
				if (priceBandFilter != null)
					stockPrices.Query.Filters.Remove(priceBandFilter);
			}
		}

		/// <summary>
		/// Check which optional fields exist on the transaction defn.
		/// </summary>
		/// <param name="transaction"></param>
		private void CacheTransactionFields(Pelrobex.Data.Transform.Transaction transaction)
		{
			// New lookup collections are created per run and released in Dispose.
			_stockItems		 = new StockItems();
			_priceBands		 = new PriceBands();
			_stockItemPrices = new StockItemPrices();
		}

		#endregion // Implementation



		#region Destruction
		private void DisposeObj(IDisposable obj)
		{
			if (obj != null)
			{
				obj.Dispose();
				obj = null;
			}
		}

        ~PBSellingPrice()
        {
            Dispose(false);
        }

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				DisposeObj(_stockItems);
				DisposeObj(_priceBands);
				DisposeObj(_stockItemPrices);
				DisposeObj(_sageWrap);
			}
		}

		#endregion // Destruction

		#endregion // Methods
	}
}
