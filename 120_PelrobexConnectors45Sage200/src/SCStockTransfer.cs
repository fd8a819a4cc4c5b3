/*
 * Imports stock transfer records from a transaction iterator into Sage 200 as location movement
 * transfers, one posted transfer per top-level record. Initialise must run first, because it
 * stores the iterator, error action and wrapper that everything else uses. CreateTransactions
 * checks the first record's transaction id and builds the lookup collections, then hands each
 * record to CreateEntry. CreateEntry resolves the stock item and both bin locations, sets the
 * quantity, selects batches or serials for traceable items, and posts. The iterator is shared:
 * traceable child records are read by stepping into the child level and back to the parent.
 */
using Pelrobex.Data.Transform;
using Pelrobex.Resources;
using Pelrobex.Utils;
using System;
using Sage.Accounting.Common;
using Sage.Accounting.Exceptions;
using Sage.Accounting.NominalLedger;
using Sage.Accounting.Stock;
using Sage.Accounting.Stock.Views;
using Sage.ObjectStore;

namespace Pelrobex.Connectors45.Sage200
{
	class SCStockTransfer : ISage200Import, IDisposable
	{
		#region Constants
		/// <summary>
		/// Expected transaction id of every top-level record; CreateEntry also uses it to tell
		/// whether the iterator was left on a child level.
		/// </summary>
		private const string SAGE200_STK_TFR			= "StockTransfer";
		/// <summary>
		/// Name of the child level holding per-batch or per-serial rows under a transfer record.
		/// </summary>
		private const string SAGE200_STK_TFR_TRACEABLE_ITEM = "TraceableAdjustmentItem";

		private const string FIELD_AUTO_GEN_SERIALS		= "AutoGenerateSerials";
		private const string FIELD_AUTO_GEN_SERIAL_START = "AutoGenerateSerialStart";
		private const string FIELD_WRITE_OFF_CATEGORY	= "WriteOffCategory";
		private const string FIELD_WAREHOUSE			= "Warehouse";
		private const string FIELD_BIN_FROM				= "BinFrom";
		private const string FIELD_BIN_TO				= "BinTo";
		/// <summary>
		/// Bin name used when BinFrom or BinTo is null or empty.
		/// </summary>
		private const string DEFAULT_UNSPECIFIED_BIN	= "Unspecified";
		#endregion

		private Sage.Accounting.Application			_application;
		private BinItemWarehouseViews				_binItemWarehouseViews;
		private eTransformErrorAction					_errAction;
		private TransactionIterator					_iterator;
		private Sage200APIWrapper					_sageWrap;
		private StockItems							_stockItems;
		private string								_transformId;
		private WriteOffCategories					_writeOffCategories;

		#region Traceable Cache
		/// <summary>
		/// Set once, from the first traceable child record seen; later child records are assumed to
		/// have the same fields.
		/// </summary>
		private bool _hasTraceableBatchSerialFld;
		private bool _hasTraceableSellByFld;
		private bool _hasCachedTraceable;
		#endregion

		#region ISage200Import Methods
		void ISage200Import.Initialise(string transformId,
			TransactionIterator iterator, eERPUpdateOperation updateOperation,
			eTransformErrorAction errorAction,
			Sage200APIWrapper wrapper)
		{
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
		/// If the iterator starts at EOF, the id check and the collection set-up are both skipped.
		/// </summary>
		void ISage200Import.CreateTransactions()
		{
			string stkTfrTransactionId = string.Empty;
			if (!_iterator.EOF)
			{
				_iterator.MoveFirst();
				Transaction firstTran = _iterator.Item();
				stkTfrTransactionId = firstTran.TransactionId;
				CacheTransactionFields(firstTran);

				// Only the first record's id is checked; a mismatch throws before any record is
				// processed, whatever the error action.
				if (stkTfrTransactionId != SAGE200_STK_TFR)
				{
					throw new Exception(string.Format(Sage200Rsrc.INVALID_ENTRY_TRAN_ID,
						stkTfrTransactionId, SAGE200_STK_TFR));
				}
			}

			int recordCount = 0;
			while (_iterator.Read())
			{
				Transaction transaction = _iterator.Item();
				// Auditing brackets each record: OnProcess runs before the attempt, and OnInsert
				// runs only after a successful post.
				_sageWrap.AuditController.OnProcess(_transformId, transaction);
				CreateEntry(transaction);

				recordCount++;
				MemoryManager.UpdateReleaseMemory(ref recordCount);
			}
		}

		/// <summary>
		/// Nothing is left to do here because CreateEntry posts each transfer as soon as it is
		/// built.
		/// </summary>
		void ISage200Import.Post()
		{
		}
		#endregion

		private void CreateEntry(Transaction transaction)
		{
			LocationMovementTransfer	loc			= new LocationMovementTransfer();

			try
			{
				_sageWrap.SetField(loc, "TransferDate", transaction);
				_sageWrap.SetField(loc, "Reference", transaction);
				_sageWrap.SetField(loc, "SecondReference", transaction);

				string stockItemCode = transaction.GetValueNullReturn("StockItem") as string;
				StockItem stockItem = _stockItems[stockItemCode];
				_sageWrap.SetField(loc, "StockItem", stockItem);

				string location = transaction.GetValueNullReturn("LocationFrom") as string;

				// Example: an empty BinFrom becomes "Unspecified", so the lookup then targets the
				// item's unspecified bin in that warehouse.
				string binName = transaction.GetValueNullReturn(FIELD_BIN_FROM) as string;
				binName = string.IsNullOrEmpty(binName) ? DEFAULT_UNSPECIFIED_BIN : binName;

				// Finds the bin record that matches the item key, warehouse name and bin name; the
				// first match supplies the source BinItem.
				BinItemWarehouseViews locations = new BinItemWarehouseViews();
				Query query = new Query();
				query.Filters.Add(new Sage.ObjectStore.Filter("ItemDbKey", stockItem.PrimaryKey.GetDbKey()));
				query.Filters.Add(new Sage.ObjectStore.Filter("Name", location));
				query.Filters.Add(new Sage.ObjectStore.Filter("BinName", binName));
				locations.Find(query);

				// This exception is caught below, logged, and then handled per the error action
				// like any other failure.
				if (locations.First == null)
					throw new Sage200ImportException(string.Format(Sage200Rsrc.SC_STK_TFR_INVALID_LOCATION, location, binName, stockItemCode));

				_sageWrap.SetField(loc, "LocationFrom", locations.First.BinItem);

				binName = transaction.GetValueNullReturn(FIELD_BIN_TO) as string;
				binName = string.IsNullOrEmpty(binName) ? DEFAULT_UNSPECIFIED_BIN : binName;
				location = transaction.GetValueNullReturn("LocationTo") as string;
				BinItemWarehouseViews locationsTo = new BinItemWarehouseViews();
				query = new Query();
				query.Filters.Add(new Sage.ObjectStore.Filter("ItemDbKey", stockItem.PrimaryKey.GetDbKey()));
				query.Filters.Add(new Sage.ObjectStore.Filter("Name", location));
				query.Filters.Add(new Sage.ObjectStore.Filter("BinName", binName));
				locationsTo.Find(query);

				if (locationsTo.First == null)
					throw new Sage200ImportException(string.Format(Sage200Rsrc.SC_STK_TFR_INVALID_LOCATION, location, binName, stockItemCode));
				_sageWrap.SetField(loc, "LocationTo", locationsTo.First.BinItem);

				// These warnings are registered on the transfer before the quantity is set. If
				// setting the quantity still raises a SageAccountingException, only the
				// below-reorder-level one is ignored; every other one goes to the outer catch.
				Sage.Accounting.Application.AllowableWarnings.Add(loc, typeof(StockItemHoldingExceedsMaximumException));
				Sage.Accounting.Application.AllowableWarnings.Add(loc, typeof(StockItemHoldingBelowReorderLevelException));
				try
				{
					_sageWrap.SetFieldDecimal(loc, "TransferQuantity", transaction, 6);
				}
				catch (SageAccountingException sae)
				{
					if (sae != null && !(sae is StockItemHoldingBelowReorderLevelException))
						throw;
				}

				// The type is read from the stock item assigned to the transfer; every type other
				// than None goes through batch or serial selection.
				TraceableTypeEnum traceType = loc.StockItem.TraceableType;

				switch (traceType)
				{
					case TraceableTypeEnum.TraceableTypeNone:
						break;
					default:
						ProcessTraceableDetail(loc, transaction, traceType);
						break;
				}

				loc.Post();
				_sageWrap.AuditController.OnInsert(_transformId, transaction);
			}
			catch (Exception ex)
			{
				// With Last the exception ends the CreateTransactions loop; Resume and Skip both
				// move on to the next record, leaving this transfer unposted.
				_sageWrap.LogError(transaction, ex, Sage200Rsrc.SC_STK_TFR_ERR);
				switch (_errAction)
				{
					case eTransformErrorAction.TransactionContextLast:
						throw;
					case eTransformErrorAction.TransactionContextResume:
						break;
					case eTransformErrorAction.TransactionContextSkip:
						break;
				}
			}
			finally
			{
				// Moving back to the parent here makes sure the next Read continues at the
				// StockTransfer level if processing stopped while on a child record.
				DisposeObj(loc);
				if (_iterator.Item().TransactionId != SAGE200_STK_TFR)
				{
					_iterator.MoveParent();
				}
			}
		}

		/// <summary>
		/// Reads a nominal code string from the field of the same name and does nothing if it is
		/// empty. It builds a specification through the wrapper, looks the code up, and sets it on
		/// the activity field with that name.
		/// </summary>
		private void SetNominalCodes(StockMovementActivity adjustment, string fieldName, Transaction transaction)
		{
			string nominalCodeString = transaction.GetValueNullReturn(fieldName) as string;
			if (!string.IsNullOrEmpty(nominalCodeString))
			{
				NominalCodes nominalCodes = NominalModuleFactory.Factory.Fetch().NominalCodes;
				NominalSpecification nominalSpec = _sageWrap.CreateNonimalSpec(nominalCodeString);
				if (nominalSpec != null)
				{
					_sageWrap.SetField(adjustment, fieldName, nominalCodes.FindNominalCode(nominalSpec));
				}
			}
		}

		/// <summary>
		/// Process the Traceable details that may or may not been present for the stock transfer being imported.
		/// </summary>
		public void ProcessTraceableDetail(LocationMovementTransfer transfer, Transaction detailTransaction,
			TraceableTypeEnum traceableType)
		{
			var traceAdjustment = transfer.TraceableAdjustment;
			Sage.Accounting.Application.AllowableWarnings.Add(traceAdjustment, typeof(Ex20602Exception));

			// The cast throws InvalidCastException if the transfer's adjustment is not a goods-out
			// adjustment.
			var items = ((TraceableGoodsOutAdjustment)transfer.TraceableAdjustment).AdjustmentItems;

			// Populate the Traceable Adjustment
			traceAdjustment.Populate();

			#region While traceAdjustment object is still connected to the Transaction context, read all required data

			// Batch / Serial type traceable info
			bool processedChildren = false;
			try
			{
				// For serial items with AutoGenerateSerials parsing as true (e.g. "True"), serials
				// are auto-selected. The method then returns without reading child rows or calling
				// Confirm. Values that fail to parse count as false.
				if (traceableType == TraceableTypeEnum.TraceableTypeSerial)
				{
					bool autoGenSerial = false;
					var autoGenSerialsObj = detailTransaction.GetValueNullReturn(FIELD_AUTO_GEN_SERIALS);
					if (autoGenSerialsObj != null && bool.TryParse(autoGenSerialsObj.ToString(), out autoGenSerial) && autoGenSerial)
					{
						// Auto Gen of Serials.
						traceAdjustment.AutoSelect();
						return;
					}
				}

				// Now we process the Traceable Adjustments Item Children
				if (_iterator.HasChild(SAGE200_STK_TFR_TRACEABLE_ITEM))
				{
					// processedChildren is set only after the move succeeds, so the finally step
					// returns to the parent only when the level actually changed.
					if (_iterator.MoveChild(SAGE200_STK_TFR_TRACEABLE_ITEM))
					{
						processedChildren = true;
						// Process each traceable item
						while (_iterator.Read())
						{
							AddAdjustOutTraceableItem(traceAdjustment.AdjustmentItems, traceableType, _iterator.Item());
						}
					}
				}

				// Confirm the Traceable Adjustment
				traceAdjustment.Confirm();
			}
			finally
			{
				// Return to the parent transaction if required
				if (processedChildren)
				{
					_iterator.MoveParent();
				}
			}
			#endregion
		}

		/// <summary>
		/// Selects the populated adjustment items that match one child row. An item matches when at
		/// least one of IdentificationNo and SellByDate is given and every given value equals the
		/// item's own value; a row with neither selects nothing.
		/// </summary>
		private void AddAdjustOutTraceableItem(ITraceableItems traceableItems,
			TraceableTypeEnum traceableType,
			Transaction traceableTransaction)
		{
			try
			{
				// Populate, make and add the new Traceable Adjustment entry.
				if (!_hasCachedTraceable)
				{
					CacheTraceableEntry(traceableTransaction);
				}

				// Pull the values for the lookup fields if they're set
				string batchSerialNo = string.Empty;
				// MinValue marks "no sell-by date given", which disables that criterion below.
				DateTime sellByDate = DateTime.MinValue;

				if (_hasTraceableBatchSerialFld && traceableTransaction.IsFieldSet("IdentificationNo"))
				{
					batchSerialNo = traceableTransaction.GetValue<string>("IdentificationNo");
				}

				if (_hasTraceableSellByFld && traceableTransaction.IsFieldSet("SellByDate"))
				{
					// The time part is dropped so that the equality test compares dates only.
					sellByDate = traceableTransaction.GetValue<DateTime>("SellByDate").Date;
				}

				// The sign is ignored, so both -15 and 15 mean 15 units to take.
				decimal qtyRemaining = Math.Abs(traceableTransaction.GetValue<Decimal>("Quantity"));

				foreach (TraceableAdjustmentItem item in traceableItems)
				{
					bool match = true;
					bool paramed = false;

					if (!String.IsNullOrEmpty(batchSerialNo))
					{
						match &= item.IdentificationNo == batchSerialNo;
						paramed = true;
					}

					if (sellByDate != DateTime.MinValue)
					{
						match &= item.SellByDate == sellByDate;
						paramed = true;
					}

					if (match && paramed)
					{
						item.IsSelected = true;
						if (traceableType == TraceableTypeEnum.TraceableTypeBatch)
						{
							// Batch example: 15 requested with matching batches holding 10 and 8
							// available gives 10 to the first and 5 to the second, then stops at
							// zero.
							Decimal amt = qtyRemaining > item.AvailableQuantity ? item.AvailableQuantity : qtyRemaining;
							qtyRemaining -= amt;
							// Adds to any quantity already on the item, so two rows that match the
							// same batch accumulate.
							item.Quantity += amt;

							if (qtyRemaining == Decimal.Zero)
							{
								break;
							}
						}
						else
						{
							// Serial
							break;
						}
					}
				}
			}
			catch (Exception ex)
			{
				// Unlike CreateEntry, Resume rethrows here and only Skip continues with the next
				// child row. A rethrow passes through ProcessTraceableDetail's finally to
				// CreateEntry's own handler.
				_sageWrap.LogError(traceableTransaction, ex, Sage200Rsrc.TRACE_ITEM_ERROR);
				switch (_errAction)
				{
					case eTransformErrorAction.TransactionContextSkip:
						break;
					case eTransformErrorAction.TransactionContextLast:
					case eTransformErrorAction.TransactionContextResume:
						throw;
				}
			}
		}

		#region Transaction Helper Cache

		/// <summary>
		/// The argument is not read; the collections are created once per CreateTransactions call.
		/// </summary>
		private void CacheTransactionFields(Transaction transaction)
		{
			// Check and cache the other Transacting entities once
			_stockItems = new StockItems();
			_writeOffCategories = new WriteOffCategories();
			_binItemWarehouseViews = new BinItemWarehouseViews();
		}

		private void CacheTraceableEntry(Transaction transaction)
		{
			// Check and cache the traceable fields once
			_hasTraceableBatchSerialFld = transaction.HasField("IdentificationNo");
			_hasTraceableSellByFld = transaction.HasField("SellByDate");

			// Marks the field check as done so later child rows skip it.
			_hasCachedTraceable = true;
		}

		#endregion

		#region IDisposable implementation
		/// <summary>
		/// Setting the parameter to null clears only this local copy; the caller's field still
		/// refers to the disposed object.
		/// </summary>
		private void DisposeObj(IDisposable obj)
		{
			if (obj != null)
			{
				obj.Dispose();
				obj = null;
			}
		}

		~SCStockTransfer()
		{
			// Passing false means the finalizer disposes no managed objects.
			Dispose(false);
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// On explicit disposal this releases the lookup collections and also the wrapper received
		/// in Initialise.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				DisposeObj(_binItemWarehouseViews);
				DisposeObj(_writeOffCategories);
				DisposeObj(_stockItems);
				DisposeObj(_sageWrap);
			}
		}
		#endregion
	}
}
