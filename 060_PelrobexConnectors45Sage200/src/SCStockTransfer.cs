/*
 * Imports stock transfers into Sage 200 from a transaction iterator, posting each top-level record
 * as a LocationMovementTransfer of one stock item between two warehouse bins. Initialise stores
 * the iterator, error action and API wrapper, and CreateTransactions then checks the first
 * record's type, builds the lookup collections and calls CreateEntry for each record. CreateEntry
 * resolves the item and both bins, sets the quantity, and for traceable items calls
 * ProcessTraceableDetail, which steps into child records and selects batches or serials through
 * AddAdjustOutTraceableItem. The shared iterator position is restored after child traversal, and
 * the configured error action decides whether a failure ends the run or only skips a record.
 */
using Pelrobex.Data.Transform.InteropThunk;
using Pelrobex.Resources;
using Sage.Accounting.PurchaseOrderProcessing;
using Sage.Accounting.Stock;
using Sage.Accounting.Stock.Views;
using System;

namespace Pelrobex.Connectors45.Sage200
{
	internal class SCStockTransfer : ISage200Import, IDisposable
	{
		/// <summary>
		/// Record type expected at the top level; it is checked on the first record, and
		/// CreateEntry compares against it to tell whether the iterator was left on a child record.
		/// </summary>
		private const string SAGE200_STK_TFR = "StockTransfer";
		private const string SAGE200_STK_TFR_TRACEABLE_ITEM = "TraceableAdjustmentItem";
		private const string FIELD_AUTO_GEN_SERIALS = "AutoGenerateSerials";
		private const string FIELD_AUTO_GEN_SERIAL_START = "AutoGenerateSerialStart";
		private const string FIELD_WRITE_OFF_CATEGORY = "WriteOffCategory";
		private const string FIELD_WAREHOUSE = "Warehouse";
		private const string FIELD_BIN_FROM = "BinFrom";
		private const string FIELD_BIN_TO = "BinTo";
		/// <summary>
		/// Bin name used when BinFrom or BinTo is null or empty, so a transfer without a bin still
		/// matches the warehouse's default bin.
		/// </summary>
		private const string DEFAULT_UNSPECIFIED_BIN = "Unspecified";

		#region ISage200Import Initialisation
		/// <summary>
		/// Must run before CreateTransactions; wrapper must be non-null because its Application is
		/// read here.
		/// </summary>
		void ISage200Import.Initialise(String transformId, TransactionIterator iterator, eERPUpdateOperation updateOperation,
										eTransformErrorAction errorAction, Sage200APIWrapper wrapper)
		{
			_transformId = transformId;
			_iterator = iterator;
			_errAction = errorAction;
			_sageWrap = wrapper;
			_application = wrapper.Application;
		}
		#endregion

		#region ISage200Import Members
		Boolean ISage200Import.IsPrintJob
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Only the first record's type is validated; later records are assumed to share it. The
		/// lookup collections are created only when the iterator is not already at EOF.
		/// </summary>
		void ISage200Import.CreateTransactions()
		{
			String entryType = String.Empty;
			int i = 0;

			if (!_iterator.EOF)
			{
				_iterator.MoveFirst();

				Transaction transaction = _iterator.Item;
				entryType = transaction.TransactionId();
				CacheTransactionFields(transaction);

				if (entryType != Pelrobex.Connectors45.Sage200.SCStockTransfer.SAGE200_STK_TFR)
				{
					throw new Exception(string.Format(Sage200Rsrc.INVALID_ENTRY_TRAN_ID,
											entryType, Pelrobex.Connectors45.Sage200.SCStockTransfer.SAGE200_STK_TFR));
				}
			}

			while (_iterator.Read())
			{
				var item = _iterator.Item;
				string transformId = _transformId;
				var auditItem = item;
				// Copies are passed by ref so the audit controller cannot replace the loop's item
				// or the stored transform id.
				_sageWrap.AuditController.OnProcess(ref transformId, ref auditItem);

				CreateEntry(item);

				i++;
				// The running count is passed by ref, so MemoryManager may read or reset it to
				// decide when to release memory.
				MemoryManager.UpdateReleaseMemory(ref i);
			}
		}

		/// <summary>
		/// Each transfer is posted inside CreateEntry, so there is no batch post step.
		/// </summary>
		void ISage200Import.Post()
		{
			throw new NotSupportedException();
		}
		#endregion

		#region Private Methods
		/// <summary>
		/// Builds, validates and posts one transfer. Any failure is logged, and the finally block
		/// disposes the Sage objects and returns the iterator to the transfer level whatever the
		/// outcome.
		/// </summary>
		private void CreateEntry(Transaction transaction)
		{
			LocationMovementTransfer transfer = new LocationMovementTransfer();
			BinItemWarehouseViews fromBinItems = null;
			BinItemWarehouseViews toBinItems = null;

			try
			{
				_sageWrap.SetField(transfer, "TransferDate", transaction);
				_sageWrap.SetField(transfer, "Reference", transaction);
				_sageWrap.SetField(transfer, "SecondReference", transaction);

				string stockCode = transaction.GetValueNullReturn("StockItem") as String;
				// The stock code indexes the cached StockItems collection; its resolved primary
				// key then filters both bin lookups.
				StockItem item = _stockItems[stockCode];
				_sageWrap.SetField(transfer, "StockItem", item);

				String moveFrom = transaction.GetValueNullReturn("LocationFrom") as String;
				String binFrom = transaction.GetValueNullReturn(FIELD_BIN_FROM) as String;

				binFrom = String.IsNullOrEmpty(binFrom) ? DEFAULT_UNSPECIFIED_BIN : binFrom;

				fromBinItems
					= new BinItemWarehouseViews();

				// Matches a bin holding of this item by warehouse Name and BinName; only the first
				// match is used.
				Sage.ObjectStore.Query fromBinQry = new Sage.ObjectStore.Query();
				fromBinQry.Filters.Add(new Sage.ObjectStore.Filter("ItemDbKey",
					item.PrimaryKey.GetDbKey()));

				fromBinQry.Filters.Add(new Sage.ObjectStore.Filter("Name", moveFrom));
				fromBinQry.Filters.Add(new Sage.ObjectStore.Filter("BinName", binFrom));

				fromBinItems.Find(fromBinQry);

				if (fromBinItems.First == null)
				{
					throw new Sage200ImportException(string.Format(
						Sage200Rsrc.SC_STK_TFR_INVALID_LOCATION,
						moveFrom, binFrom, stockCode));
				}

				_sageWrap.SetField(transfer, "LocationFrom", fromBinItems.First.BinItem);

				String moveTo = transaction.GetValueNullReturn("LocationTo") as String;
				String binTo = transaction.GetValueNullReturn(FIELD_BIN_TO) as String;

				binTo = String.IsNullOrEmpty(binTo) ? DEFAULT_UNSPECIFIED_BIN : binTo;

                toBinItems
                    = new BinItemWarehouseViews();

                Sage.ObjectStore.Query toBinQry = new Sage.ObjectStore.Query();
                toBinQry.Filters.Add(new Sage.ObjectStore.Filter("ItemDbKey",
                    item.PrimaryKey.GetDbKey()));

                toBinQry.Filters.Add(new Sage.ObjectStore.Filter("Name", moveTo));
                toBinQry.Filters.Add(new Sage.ObjectStore.Filter("BinName", binTo));

                toBinItems.Find(toBinQry);

                if (toBinItems.First == null)
                {
                    throw new Sage200ImportException(string.Format(
                        Sage200Rsrc.SC_STK_TFR_INVALID_LOCATION,
                        moveTo, binTo, stockCode));
                }

                _sageWrap.SetField(transfer, "LocationTo", toBinItems.First.BinItem);
								
				// Warnings for stock rising above maximum or falling below reorder level are
				// allowed so they do not block the transfer.
				Sage.Accounting.Application.AllowableWarnings.Add(transfer, 
                    typeof(Sage.Accounting.Exceptions.StockItemHoldingExceedsMaximumException));
				Sage.Accounting.Application.AllowableWarnings.Add(transfer, 
                    typeof(Sage.Accounting.Exceptions.StockItemHoldingBelowReorderLevelException));

				try
				{
					// Setting the quantity can raise accounting exceptions; a below-reorder-level
					// one is swallowed and the transfer continues, and any other is rethrown to
					// the outer handler.
					_sageWrap.SetFieldDecimal(transfer, "TransferQuantity", transaction, 6);
				}
                catch (Sage.Accounting.Exceptions.SageAccountingException ex)
				{
					if (ex != null && !(ex is Sage.Accounting.Exceptions.StockItemHoldingBelowReorderLevelException))
						throw;
				}

                // Batch and serial items need their traceable detail chosen before Post;
                // non-traceable items skip this.
                TraceableTypeEnum tType = transfer.StockItem.TraceableType;
                if (tType != TraceableTypeEnum.NonTraceable)
                    ProcessTraceableDetail(transfer, transaction, tType);

                transfer.Post();
                string transformId = _transformId;
                Transaction auditTransaction = transaction;
                _sageWrap.AuditController.OnInsert(ref transformId, ref auditTransaction);
            }
			catch (Exception ex)
			{
				_sageWrap.LogError(transaction, ex, Sage200Rsrc.SC_STK_TFR_ERR);

				// With Abort, the error escapes and ends CreateTransactions. With Continue or RejectRecord,
				// the transfer is logged and not posted, and the loop moves on to the next record.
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
				DisposeObj(transfer);
				DisposeObj(fromBinItems);
				DisposeObj(toBinItems);

				// If traceable processing left the iterator on a child record, moving to the
				// parent lets the outer Read continue with the next transfer.
				if (_iterator.Item.TransactionId() != Pelrobex.Connectors45.Sage200.SCStockTransfer.SAGE200_STK_TFR)
					_iterator.MoveParent();
			}
		}
        /// <summary>
        /// A null or empty code, or one for which the wrapper builds no spec, leaves the field
        /// unchanged.
        /// </summary>
        private void SetNominalCodes(StockMovementActivity adjustment, String fieldName,
            Transaction transaction)
        {
            String nominalCode = transaction.GetValueNullReturn(fieldName) as String;

            if (!String.IsNullOrEmpty(nominalCode))
            {
                var nominals = Sage.Accounting.NominalLedger.NominalModuleFactory.Factory.Fetch().NominalCodes;
                var nominalSpec = _sageWrap.CreateNonimalSpec(nominalCode);
                
				if (nominalSpec != null)
				{
					_sageWrap.SetField(adjustment, fieldName, nominals.FindNominalCode(nominalSpec));
                }
            }
        }
        #region CreateTraceableDetail

        private const string FIELD_TRACEABLE_LOT_NO = "LotNumber";

		private Boolean _hasTraceableBatchSerialFld;
		private Boolean _hasTraceableSellByFld;

		private bool _hasCachedTraceable;

        /// <summary>
        /// For serial items flagged AutoGenerateSerials, AutoSelect picks serials and the method
        /// returns without reading children or calling Confirm. Otherwise each
        /// TraceableAdjustmentItem child selects stock, then Confirm runs. Populate loads the
        /// adjustment's items first so the children have something to match against.
        /// </summary>
        public void ProcessTraceableDetail(LocationMovementTransfer transfer, Transaction detailTransaction, TraceableTypeEnum traceableType)
        {
			TraceableAdjustment tAdjustment = transfer.TraceableAdjustment;
			Sage.Accounting.Application.AllowableWarnings.Add(tAdjustment, typeof(Sage.Accounting.Exceptions.Ex20602Exception));

			var tItems = ((TraceableGoodsOutAdjustment)transfer.TraceableAdjustment).AdjustmentItems;

			// HACK: Populate the tItems
			tAdjustment.Populate();

			bool useChild = false;
			try
			{
				// If we want to auto generate serials then we don't have to add them here
				if (traceableType == TraceableTypeEnum.TraceableSerial)
				{
					bool autoGenSerials = false;
					object autoGen = detailTransaction.GetValueNullReturn(
						Pelrobex.Connectors45.Sage200.SCStockTransfer.FIELD_AUTO_GEN_SERIALS);

					// The flag must parse as a bool; values such as "1" or "yes" fail TryParse and
					// fall through to child-record selection.
					if (autoGen != null && bool.TryParse(autoGen.ToString(), out autoGenSerials) && autoGenSerials)
					{
						tAdjustment.AutoSelect();
						return;
					}
				}

				if (_iterator.HasChild(Pelrobex.Connectors45.Sage200.SCStockTransfer.SAGE200_STK_TFR_TRACEABLE_ITEM))
				{
					if (_iterator.MoveChild(Pelrobex.Connectors45.Sage200.SCStockTransfer.SAGE200_STK_TFR_TRACEABLE_ITEM))
					{
						useChild = true;

						while (_iterator.Read())
						{
							AddAdjustOutTraceableItem(tAdjustment.AdjustmentItems, traceableType, _iterator.Item);
						}
					}
				}

				tAdjustment.Confirm();
			}
			finally
			{
				// Only moves back up if MoveChild succeeded, so the caller sees the iterator on
				// the transfer record.
				if (useChild)
					_iterator.MoveParent();
			}
        }


		/// <summary>
		/// Matches a child row to loaded items by IdentificationNo and/or SellByDate; with neither
		/// set, matchEntered stays false and nothing is selected. Serial rows select the first
		/// match. Batch rows spread the absolute quantity over matching batches: 10 wanted against
		/// batch A with 6 available and batch B with 8 gives A 6 and B 4, then returns. If matching
		/// batches hold less than requested, the remainder is left unallocated here.
		/// </summary>
		private void AddAdjustOutTraceableItem(ITraceableItems traceableItems, TraceableTypeEnum traceableType, Transaction traceableTransaction)
        {
			try
			{
                // Field presence is read from the first traceable row only and reused for later
                // rows on this instance.
                if (!_hasCachedTraceable)
                    CacheTraceableEntry(traceableTransaction);

                string sIdNo = string.Empty;
				DateTime dtSellBy = DateTime.MinValue;

				if (_hasTraceableBatchSerialFld && traceableTransaction.IsFieldSet("IdentificationNo"))
					sIdNo = traceableTransaction.GetFieldValues<string>("IdentificationNo");

				if (_hasTraceableSellByFld && traceableTransaction.IsFieldSet("SellByDate"))
					dtSellBy = traceableTransaction.GetFieldValues<DateTime>("SellByDate").Date;

				decimal quantity = Math.Abs(traceableTransaction.GetFieldValues<decimal>("Quantity"));

				foreach (TraceableAdjustmentItem it in traceableItems)
				{
					bool match = true;
					bool matchEntered = false;

					if (!string.IsNullOrEmpty(sIdNo))
					{
						match = it.IdentificationNo == sIdNo && match;
						matchEntered = true;
					}

					if (dtSellBy != DateTime.MinValue)
					{
						match = (it.SellByDate == dtSellBy && match);
						matchEntered = true;
					}

					if (match & matchEntered)
					{
						it.IsSelected = true;

						if (traceableType == TraceableTypeEnum.TraceableBatch)
						{
							decimal adjQty = quantity > it.AvailableQuantity ? it.AvailableQuantity : quantity;
							quantity -= adjQty;

							it.Quantity += adjQty;

							if (quantity == 0) return;
						}
                        else
                            return;
					}
				}
            }
			catch (Exception ex)
			{
				_sageWrap.LogError(traceableTransaction, ex, Sage200Rsrc.TRACE_ITEM_ERROR);

				// With Abort or RejectRecord, the error reaches CreateEntry and the whole transfer
				// fails. With Continue, only this traceable line is dropped and Confirm still runs.
				switch (_errAction)
				{
					case eTransformErrorAction.eTransformErrorActionAbort:
					case eTransformErrorAction.eTransformErrorActionRejectRecord:
						throw;
				}
			}
        }
		#endregion

		#region Caching
		private void CacheTransactionFields(Transaction transaction)
		{
			_stockItems = new StockItems();
			_writeOffCategories = new WriteOffCategories();
			_binItemWarehouseViews = new BinItemWarehouseViews();
		}

		/// <summary>
		/// Sets the flags that AddAdjustOutTraceableItem checks before reading the optional
		/// IdentificationNo and SellByDate fields.
		/// </summary>
		private void CacheTraceableEntry(Transaction transaction)
		{
			_hasTraceableBatchSerialFld = transaction.HasField("IdentificationNo");
			_hasTraceableSellByFld = transaction.HasField("SellByDate");
			_hasCachedTraceable = true;
		}
		#endregion

		#region Cleanup
		private Sage.Accounting.Application _application;
		private string _transformId;
		private TransactionIterator _iterator;
		private eTransformErrorAction _errAction;
		private Sage200APIWrapper _sageWrap;
		private WriteOffCategories _writeOffCategories;
		private StockItems _stockItems;
		private BinItemWarehouseViews _binItemWarehouseViews;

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
		/// Only an explicit Dispose releases the cached collections and the API wrapper passed to
		/// Initialise; the finalizer path releases nothing. The wrapper is owned from then on and
		/// should not be used after this object is disposed.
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
		#endregion
	}
}
