/*
 * Posts stock transfers between warehouse bins in Sage 200 from transform records.
 * CreateTransactions checks that the first record is a StockTransfer, creates the stock item
 * collection once, and passes each record to CreateEntry. CreateEntry builds a
 * LocationMovementTransfer, resolves the item and its source and destination bin locations, and
 * sets the quantity. For traceable stock it selects batch or serial items, either from
 * TraceableAdjustmentItem child records or by auto-selection, and then posts. Errors are logged
 * per record and rethrown only under the abort action, and a finally block disposes the per-record
 * objects and returns the shared iterator to the transfer level.
 */
using System;
using Pelrobex.Log;
using Pelrobex.Resources;
using Sage.Common.Resource;
using Sage.Accounting;
using Sage.Accounting.Stock;
using Sage.Accounting.NominalLedger;
using Sage.Accounting.Exceptions;
using Sage.Accounting.Common;
using Pelrobex.Data.Transform;
using Sage.Accounting.Financials;
using Sage.Accounting.Stock.Views;
using Sage.Accounting.Invoicing;
using Sage.Accounting.NominalSetUp;
using Sage.Necs.Accounting.Localization;
using Sage.Accounting.CustomerService;

namespace Pelrobex.Connectors.Sage200
{
	/// <summary>
	/// Import service for stock transfers between warehouse bins.
	/// </summary>
	internal class SCStockTransfer : ISage200Import, IDisposable
	{
		#region Constants
		private const string SAGE200_STK_TFR					= "StockTransfer";
		private const string SAGE200_STK_TFR_TRACEABLE_ITEM		= "TraceableAdjustmentItem";
		private const string FIELD_AUTO_GEN_SERIALS				= "AutoGenerateSerials";
		private const string FIELD_AUTO_GEN_SERIAL_START		= "AutoGenerateSerialStart";
		private const string FIELD_WRITE_OFF_CATEGORY			= "WriteOffCategory";
		private const string FIELD_WAREHOUSE					= "Warehouse";
		private const string FIELD_BIN_FROM						= "BinFrom";
		private const string FIELD_BIN_TO						= "BinTo";
		private const string DEFAULT_UNSPECIFIED_BIN			= "Unspecified";
		#endregion

		#region Private Attributes

		private Sage.Accounting.Application		                _application;
		private BinItemWarehouseViews                           _binItemWarehouseViews;
		private eTransformErrorAction			                _errAction;
		private TransactionIterator				                _iterator;
		private Sage200APIWrapper                                _sageWrap;
		private StockItems						                _stockItems;
		private string							                _transformId;
		private WriteOffCategories                              _writeOffCategories;
		/// <summary>
		/// These record whether traceable child records carry IdentificationNo and SellByDate
		/// fields; they are read from the first traceable record seen and kept for the rest of the
		/// run, since _hasCachedTraceable is not reset.
		/// </summary>
		private bool											_hasTraceableBatchSerialFld;
		private bool											_hasTraceableSellByFld;
		private bool											_hasCachedTraceable;
		#endregion


		#region ISage200Import Members

		/// <summary>
		/// Explicit interface implementation, so these members are reached only through
		/// ISage200Import.
		/// </summary>
		void ISage200Import.Initialise(string transformId, TransactionIterator iterator, eERPUpdateOperation updateOperation, eTransformErrorAction errorAction, Sage200APIWrapper wrapper)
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
		void ISage200Import.CreateTransactions()
		{
			string transId = string.Empty;
			if (!_iterator.EOF)
			{
				_iterator.MoveFirst();
				Transaction transaction = _iterator.Item();
				transId = transaction.TransactionId;
				CacheTransactionFields(transaction);
				// A wrong first record id throws before any transfer is built; the collections are
				// created just before this check.
				if (transId != SAGE200_STK_TFR)
					throw new Exception(string.Format(Sage200Rsrc.INVALID_ENTRY_TRAN_ID, transId, SAGE200_STK_TFR));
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

		void ISage200Import.Post()
		{
			throw new NotImplementedException();
		}
		#endregion


		#region Stock Movement handling methods


		void CreateEntry(Transaction transaction)
		{
			// A new transfer object is built for each record, and it and both view collections are
			// disposed in finally whatever the outcome.
			LocationMovementTransfer transfer = new LocationMovementTransfer();
			BinItemWarehouseViews views = null;
			BinItemWarehouseViews toViews = null;
			try
			{
				// Add mandatory fields
				_sageWrap.SetField(transfer, "TransferDate", transaction);
				_sageWrap.SetField(transfer, "Reference", transaction);
				_sageWrap.SetField(transfer, "SecondReference", transaction);

				string code = transaction.GetValueNullReturn("StockItem") as string;

                // The item is looked up by code through the collection indexer, and its primary
                // key is used in both location queries.
                StockItem item = _stockItems[code];
                _sageWrap.SetField(transfer, "StockItem", item);

				string warehouseFrom = transaction.GetValueNullReturn("LocationFrom") as string;
				string binFrom = transaction.GetValueNullReturn(FIELD_BIN_FROM) as string;
				// A missing or empty bin name falls back to the Unspecified bin; BinTo below does
				// the same.
				binFrom = string.IsNullOrEmpty(binFrom) ? DEFAULT_UNSPECIFIED_BIN : binFrom;
				views = new BinItemWarehouseViews();
				// The source location must be a bin-item row for this item in the named warehouse
				// and bin; with no match the record fails with an invalid-location error naming
				// the warehouse, bin and item code.
				Sage.ObjectStore.Query query = new Sage.ObjectStore.Query();
				query.Filters.Add(new Sage.ObjectStore.Filter("ItemDbKey", item.PrimaryKey.GetDbKey()));
				query.Filters.Add(new Sage.ObjectStore.Filter("Name", warehouseFrom));
				query.Filters.Add(new Sage.ObjectStore.Filter("BinName", binFrom));
				views.Find(query);
				if (views.First == null)
					throw new Sage200ImportException(String.Format(Sage200Rsrc.SC_STK_TFR_INVALID_LOCATION, warehouseFrom, binFrom, code));
				_sageWrap.SetField(transfer, "LocationFrom", views.First.BinItem);

				string binTo = transaction.GetValueNullReturn(FIELD_BIN_TO) as string;
				binTo = string.IsNullOrEmpty(binTo) ? DEFAULT_UNSPECIFIED_BIN : binTo;

				string warehouseTo = transaction.GetValueNullReturn("LocationTo") as string;
				toViews = new BinItemWarehouseViews();
				Sage.ObjectStore.Query queryTo = new Sage.ObjectStore.Query();
				queryTo.Filters.Add(new Sage.ObjectStore.Filter("ItemDbKey", item.PrimaryKey.GetDbKey()));
				queryTo.Filters.Add(new Sage.ObjectStore.Filter("Name", warehouseTo));
				queryTo.Filters.Add(new Sage.ObjectStore.Filter("BinName", binTo));
				toViews.Find(queryTo);
				if (toViews.First == null)
					throw new Sage200ImportException(string.Format(Sage200Rsrc.SC_STK_TFR_INVALID_LOCATION, warehouseTo, binTo, code));
				_sageWrap.SetField(transfer, "LocationTo", toViews.First.BinItem);

                // Exceeding the maximum holding or dropping below the reorder level are allowed as
                // warnings on this transfer.
                Sage.Accounting.Application.AllowableWarnings.Add(transfer, typeof(StockItemHoldingExceedsMaximumException));
                Sage.Accounting.Application.AllowableWarnings.Add(transfer, typeof(StockItemHoldingBelowReorderLevelException));
                try
                {
                    _sageWrap.SetFieldDecimal(transfer, "TransferQuantity", transaction, 6);
                }
                catch (SageAccountingException sageEx)
                {
                    if (sageEx != null)
                    {
                        if (!(sageEx is StockItemHoldingBelowReorderLevelException))
                            throw;
                    }
                }

                // Uses the stock item as set on the transfer; non-traceable items skip batch and
                // serial selection.
                TraceableTypeEnum traceableType = transfer.StockItem.TraceableType;
                if (traceableType != TraceableTypeEnum.NotTraceable)
                {
                    ProcessTraceableDetail(transfer, transaction, traceableType);
                }

				// Posting happens only after every field and selection has succeeded, and the
				// insert is audited only when Post returns.
				transfer.Post();
				_sageWrap.AuditController.OnInsert(_transformId, transaction);
			}
			catch (Exception ex)
			{
				_sageWrap.LogError(transaction, ex, Sage200Rsrc.SC_STK_TFR_ERR);
				// Abort rethrows and ends CreateTransactions; Continue and RejectRecord go on with
				// the next record, and nothing is posted for this one.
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
				// dispose of the transfer Transaction
				DisposeObj(transfer);
				// The view collections are null when the failure came before they were created;
				// DisposeObj skips null.
				DisposeObj(views);
				DisposeObj(toViews);
				// if not the "StockTransfer" Transaction, we should be using MoveParent
				if (_iterator.Item().TransactionId != SAGE200_STK_TFR)
					_iterator.MoveParent();
			}
		}

		void SetNominalCodes(StockMovementActivity adjustment, string fieldName, Transaction transaction)
		{
			string val = transaction.GetValueNullReturn(fieldName) as string;
			if (!String.IsNullOrEmpty(val))
			{
				NominalCodes nominalCodes = NominalModuleFactory.Factory.Fetch().NominalCodes;
				NominalSpecification spec = _sageWrap.CreateNonimalSpec(val);
				if (spec != null)
					_sageWrap.SetField(adjustment, fieldName, nominalCodes.FindNominalCode(spec));
			}
		}

		/// <summary> Processes the traceable adjustment items.</summary>
		/// <param name="transfer">Transfer is the object whose traceable adjustment items are selected.</param>
		/// <param name="detailTransaction">DetailTransaction is the Pelrobex.Data.Transform.Transaction obj containing
		/// parent and child data.</param>
		/// <param name="traceableType">TraceableType is an indication of what sort of traceable adjustment we are
		/// dealing with.</param>
		public void ProcessTraceableDetail(LocationMovementTransfer transfer, Transaction detailTransaction, TraceableTypeEnum traceableType)
		{
			// Selects which traceable stock leaves the source bin. For serial-numbered items, a
			// true AutoGenerateSerials field lets Sage pick the items; otherwise each
			// TraceableAdjustmentItem child record selects matching items, and the adjustment is
			// then confirmed.
			TraceableAdjustment traceableAdjustment = transfer.TraceableAdjustment;
			Application.AllowableWarnings.Add(traceableAdjustment, typeof(Ex20602Exception));
			ITraceableItems traceableItems = ((TraceableGoodsOutAdjustment)(transfer.TraceableAdjustment)).AdjustmentItems;
			traceableAdjustment.Populate(); // Load available traceable items for selection
			bool traceableChildItemsHaveBeenSelected = false;
			try
			{
				// Auto generation only for new, serialised stock items
				if (traceableType == TraceableTypeEnum.SerialNo)
				{
					bool autoGenSerials = false;
					object autoSerials = detailTransaction.GetValueNullReturn(FIELD_AUTO_GEN_SERIALS);
					// The field is parsed from its text: "True" or "true" selects automatically,
					// while "1" or "yes" fails to parse and falls through to manual selection.
					if (autoSerials != null && Boolean.TryParse(autoSerials.ToString(), out autoGenSerials) && autoGenSerials)
					{
						traceableAdjustment.AutoSelect();
						// Returning here skips Confirm, and the finally block does not move the
						// iterator because no child collection was entered.
						return; // Don't need to select the items since that option was selected
					}
				}
				//
				// Select the items
				if (_iterator.HasChild(SAGE200_STK_TFR_TRACEABLE_ITEM) && _iterator.MoveChild(SAGE200_STK_TFR_TRACEABLE_ITEM))
				{
					traceableChildItemsHaveBeenSelected = true;
					while (_iterator.Read())
					{
						AddAdjustOutTraceableItem(traceableAdjustment.AdjustmentItems, traceableType, _iterator.Item());
					}
				}
				traceableAdjustment.Confirm();
			}
			finally
			{
				if (traceableChildItemsHaveBeenSelected)
				{
					_iterator.MoveParent();
				}
			}
		}

		/// <summary>
		/// Marks the traceable items that match one child record. An item is chosen only when at
		/// least one of IdentificationNo or SellByDate was supplied and every supplied value
		/// matches; a record with neither selects nothing.
		/// </summary>
		void AddAdjustOutTraceableItem(ITraceableItems traceableItems, TraceableTypeEnum traceableType, Transaction traceableTransaction)
		{
			try
			{
				if (!_hasCachedTraceable)
				{
					CacheTraceableEntry(traceableTransaction);
				}
				string batchSerialNo = string.Empty;
				DateTime sellByDate = DateTime.MinValue;

				if (_hasTraceableBatchSerialFld && traceableTransaction.IsFieldSet("IdentificationNo"))
				{
						batchSerialNo = traceableTransaction.GetValue<string>("IdentificationNo");
				}
				if (_hasTraceableSellByFld && traceableTransaction.IsFieldSet("SellByDate"))
				{
					sellByDate = traceableTransaction.GetValue<DateTime>("SellByDate").Date;    // SellByDate is compared as a date and ignores the time component
				}
				decimal quantity = traceableTransaction.GetValue<decimal>("Quantity");
				// Example: a Quantity of -10 becomes 10 for the batch allocation below.
				quantity = Math.Abs(quantity);                  //  The column is -ve so we have to convert to +ve

				foreach (TraceableAdjustmentItem item in traceableItems)
				{
					bool flaggedForSelection = true;
					bool criteriaSupplied = false;
					if (!String.IsNullOrEmpty(batchSerialNo))
					{
						flaggedForSelection = item.IdentificationNo == batchSerialNo && flaggedForSelection;
						criteriaSupplied = true;
					}
					// DateTime.MinValue stands for no sell-by date supplied.
					if (sellByDate != DateTime.MinValue)
					{
						flaggedForSelection = item.SellByDate == sellByDate && flaggedForSelection;
						criteriaSupplied = true;
					}
					if (flaggedForSelection && criteriaSupplied)
					{
						item.IsSelected = true;
						// Batch quantities are spread over matching items up to each one's
						// available quantity: with 10 wanted and matching items holding 6 and 8,
						// the first gets 6, the second gets 4, and the loop stops at zero. If
						// matches run out first, the remainder stays unallocated.
						if (traceableType == TraceableTypeEnum.BatchNo)
						{
							decimal qty = (quantity > item.AvailableQuantity) ? item.AvailableQuantity : quantity;
							quantity -= qty;
							item.Quantity += qty;
							if (quantity == 0.0M) 
								break;
						}
						else
						{// Sales - no need to match quantities for Serial No. and BBD selections, just stop at this point since we have a single match
							break;
						}
					}
				}
			}
			catch (Exception ex)
			{
				_sageWrap.LogError(traceableTransaction, ex, Sage200Rsrc.TRACE_ITEM_ERROR);
				// Abort and Continue both rethrow, which fails the whole transfer in CreateEntry;
				// RejectRecord logs and skips only this traceable record.
				switch (_errAction)
				{
					case eTransformErrorAction.eTransformErrorActionAbort:
					case eTransformErrorAction.eTransformErrorActionContinue:
						throw;
					case eTransformErrorAction.eTransformErrorActionRejectRecord:
						break;
					default:
						break;
				}
			}
		}

		#endregion


		/// <summary>
		/// Runs once per import before the record loop; the collections are reused for every
		/// transfer and released in Dispose.
		/// </summary>
		private void CacheTransactionFields(Transaction transaction)
		{
			_stockItems = new StockItems();
			_writeOffCategories = new WriteOffCategories();
            _binItemWarehouseViews = new BinItemWarehouseViews();
		}
		private void CacheTraceableEntry(Transaction transaction)
		{
			_hasTraceableBatchSerialFld = transaction.HasField("IdentificationNo");
			_hasTraceableSellByFld = transaction.HasField("SellByDate");
			_hasCachedTraceable = true;
		}

		#region IDisposable Members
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
			Dispose(false);
		}
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		/// <summary>
		/// Disposes the cached collections and the wrapper from Initialise; the finalizer path
		/// passes false and releases nothing.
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
