/*
 * Imports stock item selling prices, one per price band, into Sage 200. Initialise stores the
 * iterator, wrapper and error action, and must run before CreateTransactions, which uses them.
 * CreateTransactions checks the first record's transaction id, builds the lookup collections, then
 * passes each root record to CreateEntry. CreateEntry finds the stock item and price band, picks
 * that item's existing price for the band, sets UseStandard and possibly Price, and saves it in a
 * committed transaction. Failures are logged, then rethrown or absorbed according to the error
 * action.
 */
using System;

using Sage.Accounting;
using Sage.Accounting.PriceBook;
using Sage.Accounting.Stock;
using Sage.ObjectStore;

using Pelrobex.Data.Transform;
using Pelrobex.Log;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Sage.Accounting.Exceptions;

namespace Pelrobex.Connectors45.Sage200
{
	/// <summary>
	/// This class imports price book selling prices of stock items.
	/// </summary>
	class PBSellingPrice: ISage200Import, IDisposable
	{
		#region Private fields

		/// <summary>
		/// The first record's TransactionId must equal this value, or CreateTransactions throws
		/// before any record is imported.
		/// </summary>
		private const string SAGE200_SELLING_PRICE = "PBSellingPrices"; // Has to match definition in 'Sage 200 Selling Price Template.xls'

		private Application _application;
		private eTransformErrorAction _errAction;
		private TransactionIterator _iterator;
		private PriceBands _priceBands;
		private Sage200APIWrapper _sageWrap;
		private StockItemPrices _stockItemPrices;
		private StockItems _stockItems;
		private string _transformId;

		#endregion // Private fields

		#region ISage200Import implementation

		/// <summary>
		/// Initialises the importer for a transaction type
		/// </summary>
		/// <param name="transformId">Informational param that defines the source of this transform </param>
		/// <param name="iterator">The transaction iterator being imported</param>
		/// <param name="updateOperation">Insert, update, or delete</param>
		/// <param name="errorAction">Action which is passed from the Adapter taken when an error occurs</param>
		/// <param name="wrapper">Sage200 API Wrapper instance. Helper object to convert fields and process UDFs etc.</param>
		void ISage200Import.Initialise(string transformId, TransactionIterator iterator, eERPUpdateOperation updateOperation, eTransformErrorAction errorAction, Sage200APIWrapper wrapper)
		{
			// The update operation is not kept, so it does not change how records are handled.
			_transformId = transformId;
			_iterator = iterator;
			_errAction = errorAction;
			_sageWrap = wrapper;
			_application = wrapper.Application;
		}

		bool ISage200Import.IsPrintJob
		{
			get { return false; }
		}

		/// <summary>
		/// Creates transactions
		/// </summary>
		void ISage200Import.CreateTransactions()
		{
			// Only a non-empty iterator is rewound, checked and given lookup collections; caching
			// runs before the id check, so the collections exist for Dispose even when the check
			// throws.
			if (!_iterator.EOF)
			{
				_iterator.MoveFirst();

				Transaction firstTranInFile = _iterator.Item();
				string currentTranId = firstTranInFile.TransactionId; // apparently access this property takes a long time
				CacheTransactionFields(firstTranInFile);
				if (currentTranId != SAGE200_SELLING_PRICE)
				{
					throw new Exception(String.Format(Sage200Rsrc.INVALID_ENTRY_TRAN_ID, currentTranId, SAGE200_SELLING_PRICE));
				}
			}
			int count = 0;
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
		void ISage200Import.Post()
		{
		}

		private void CreateEntry(Transaction transaction)
		{
			StockItemPrice stockItemPrice = null;
			StockItemPrices stockItemPrices = null;
			bool isInsert = false;
			StockItem stockItem = null;
			PriceBand priceBand = null;
			Filter priceBandFilter = null;
			try
			{
				#region Stock Item

				// A missing field gives null and a non-string value becomes null through the cast,
				// so both hit the empty-key error.
				string transactionStockItem = transaction.GetValueNullReturn("Item") as string;
				if (string.IsNullOrEmpty(transactionStockItem))
				{
					throw new Sage200ImportException(string.Format(Sage200Rsrc.GENERIC_EMPTY_KEY_FIELD, "Item"));
				}

				stockItem = (StockItem)_sageWrap.QueryLookupTable(transactionStockItem, _stockItems, "Code");

				#endregion

				#region Price Band

				string transactionPriceBand = transaction.GetValueNullReturn("PriceBand") as string;
				if (string.IsNullOrEmpty(transactionPriceBand))
				{
					throw new Sage200ImportException(string.Format(Sage200Rsrc.GENERIC_EMPTY_KEY_FIELD, "PriceBand"));
				}
				priceBand = (PriceBand) _sageWrap.QueryLookupTable(transactionPriceBand, _priceBands, "Name");
				// This filter is added to the stock item's own price collection and removed again
				// in the finally block, so the collection is not left filtered after this call.
				priceBandFilter = new Filter("PriceBand", priceBand.PriceBand);
				#endregion

				#region StockItemPrices

				stockItemPrices = stockItem.StockItemPrices;
				stockItemPrices.Query.Filters.Add(priceBandFilter);
				stockItemPrices.Find();

				// Only exactly one match is used; with zero or several matches stockItemPrice
				// stays null, and at the latest the UseStandard read below throws, which the catch
				// block handles like any import error.
				if (stockItemPrices.Count == 1)
				{
					stockItemPrice = stockItemPrices[0];
				}

				// Lets the free-of-charge warning type pass for this price object, so that warning
				// is tolerated during the update.
				Application.AllowableWarnings.Add(stockItemPrice, typeof(PriceStructureStockItemFreeOfChargeException));

				_sageWrap.SetField(stockItemPrice, "UseStandard", transaction);

				// Price is written only when the standard price is not used or this band is the
				// standard band; for example, UseStandard true on a non-standard band leaves Price
				// as it was.
				if (!stockItemPrice.UseStandard || stockItemPrice.PriceBand.ThisIsTheStandardBand)
				{
					_sageWrap.SetFieldDecimal(stockItemPrice, "Price", transaction, 5);
				}

				// The save only takes effect once the transaction is committed.
				using (PersistentObjectTransaction tran = new PersistentObjectTransaction())
				{
					stockItemPrice.Update();
					tran.Commit();
				}

				if (isInsert)
				{
					_sageWrap.AuditController.OnInsert(_transformId, transaction);
				}
				else
				{
					_sageWrap.AuditController.OnUpdate(_transformId, transaction);
				}
				#endregion
			}
			catch (Exception ex)
			{
				_sageWrap.LogError(transaction, ex, Sage200Rsrc.PB_SELL_PRICE_IMP_ERR);
				switch (_errAction)
				{
					case eTransformErrorAction.FAIL:
						throw;
					// CONTINUEWITHLOG still saves whatever fields were set before the failure and
					// audits it, while CONTINUE only keeps the error already logged above; if this
					// second Update throws, the exception leaves CreateEntry.
					case eTransformErrorAction.CONTINUEWITHLOG:
						if (stockItemPrice != null)
						{
							using (PersistentObjectTransaction tran = new PersistentObjectTransaction())
							{
								stockItemPrice.Update();
								tran.Commit();
							}

							if (isInsert)
							{
								_sageWrap.AuditController.OnInsert(_transformId, transaction);
							}
							else
							{
								_sageWrap.AuditController.OnUpdate(_transformId, transaction);
							}
						}
						break;
					case eTransformErrorAction.CONTINUE:
						break;
				}
			}
			finally
			{
				// Both values are only set once the item and band lookups have succeeded, so an
				// earlier failure has no filter to remove.
				if (priceBandFilter != null && stockItemPrices != null)
				{
					stockItemPrices.Query.Filters.Remove(priceBandFilter);
				}
			}
		}

		/// <summary>
		/// Fresh lookup collections are made each time CreateTransactions runs on a non-empty
		/// iterator.
		/// </summary>
		private void CacheTransactionFields(Transaction transaction)
		{
			_stockItems = new StockItems();
			_priceBands = new PriceBands();
			_stockItemPrices = new StockItemPrices();
		}

		private void DisposeObj(IDisposable obj)
		{
			if (obj != null)
			{
				obj.Dispose();
				obj = null;
			}
		}

		#endregion // ISage200Import implementation

		~PBSellingPrice()
		{
			Dispose(false);
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// The finalizer path passes false, so only an explicit Dispose releases the collections
		/// and the wrapper.
		/// </summary>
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
	}
}
