/*
 * Turns imported stock adjustment records into Sage 200 stock movements. CreateTransactions checks
 * that the first record is a StockAdjustment and creates the stock item, write-off category and
 * bin view collections. It then passes each top-level record to CreateEntry. A positive quantity
 * becomes a discovery goods-in movement and anything else a write-off of the negated quantity,
 * placed at the bin found for the item, warehouse and bin name. ProcessTraceableDetail handles
 * traceable items and can move the shared iterator into child records and back. Failures are
 * logged, then rethrown or skipped according to the configured error action.
 */
using Pelrobex.Data.Transform;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Sage.Accounting;
using Sage.Accounting.Exceptions;
using Sage.Accounting.NominalLedger;
using Sage.Accounting.ProjectCosting;
using Sage.Accounting.Stock;
using Sage.Accounting.Stock.Views;
using Sage.Common.Collections.Generic;
using Sage.ObjectStore;
using System;

namespace Pelrobex.Connectors.Sage200
{
	class SCAdjustment : ISage200Import, IDisposable
	{
		private const string SAGE200_STK_ADJ             = "StockAdjustment";
		private const string SAGE200_STK_ADJ_TRACEABLE_ITEM  = "TraceableAdjustmentItem";

		private const string FIELD_AUTO_GEN_SERIALS = "AutoGenerateSerials";
		private const string FIELD_AUTO_GEN_SERIAL_START = "AutoGenerateSerialStart";

		private const string FIELD_WRITE_OFF_CATEGORY = "WriteOffCategory";
		private const string FIELD_WAREHOUSE = "Warehouse";
		private const string FIELD_BIN = "Bin";
		private const string DEFAULT_UNSPECIFIED_BIN = "Unspecified";

		private Application _application;
		private BinItemWarehouseViews _binItemWarehouseViews;
		private eTransformErrorAction _errAction;
		private TransactionIterator _iterator;
		private Sage200APIWrapper _sageWrap;
		private StockItems _stockItems;
		private string _transformId;
		private WriteOffCategories _writeOffCategories;

		/// <summary>
		/// Set from the first traceable child record seen by this instance and reused for all later
		/// ones; they say whether child records carry IdentificationNo and SellByDate columns.
		/// </summary>
		private bool _hasTraceableBatchSerialFld;
		private bool _hasTraceableSellByFld;
		private bool _hasCachedTraceable;

		#region "Private Methods"

		void ISage200Import.Initialise(string transformId, TransactionIterator iterator, Resources.eERPUpdateOperation updateOperation, Resources.eTransformErrorAction errorAction, Sage200APIWrapper wrapper)
		{
			_transformId		= transformId;
			_iterator			= iterator;
			_errAction			= errorAction;
			_sageWrap			= wrapper;
			_application		= wrapper.Application;
		}

		bool ISage200Import.IsPrintJob
		{
			get
			{
				return false;
			}
		}

		void ISage200Import.CreateTransactions()
		{
			string tranId = string.Empty;

			// Only a non-empty input is checked and cached; CacheTransactionFields has to run
			// before CreateEntry, which indexes _stockItems and searches _writeOffCategories.
			if (!_iterator.EOF)
			{
				_iterator.MoveFirst();
				Transaction transaction = _iterator.Item();
				tranId = transaction.TransactionId;

				CacheTransactionFields(transaction);
				if (tranId != SAGE200_STK_ADJ)
				{
					throw new Exception(
						string.Format(Sage200Rsrc.INVALID_ENTRY_TRAN_ID, tranId, SAGE200_STK_ADJ));
				}
			}

			int iCount = 0;
			while (_iterator.Read())
			{
				Transaction transaction = _iterator.Item();
				_sageWrap.AuditController.OnProcess(_transformId, transaction);
				this.CreateEntry(transaction);

				// Increment count and potentially clean up memory
				iCount++;
				MemoryManager.UpdateReleaseMemory(ref iCount);
			}
		}

		void ISage200Import.Post()
		{
			throw new System.NotImplementedException();
		}

		private void CreateEntry(Transaction transaction)
		{
			// The sign picks the movement type: 5 gives a goods-in of 5, while -5 gives a
			// write-off of 5. A quantity of 0 also falls to the write-off branch because it is not
			// above zero.
			decimal quantity = transaction.GetValue<decimal>("Quantity");
			bool adjustmentInwards = quantity > decimal.Zero;

			StockMovementActivity adjustment = null;
			if (adjustmentInwards)
			{
				adjustment = new StockDiscoveryGoodsInMovementActivity();
			} // if
			else
			{
				adjustment = new StockWriteOffMovementActivity();
				quantity = -quantity;
			} // else

			try
			{
				string stockItemCode = transaction.GetValueNullReturn("StockItem") as string;
				StockItem item = _stockItems[stockItemCode];
				_sageWrap.SetField(adjustment, "StockItem", item);

				Application.AllowableWarnings.Add(adjustment, typeof(StockItemHoldingExceedsMaximumException));
				Application.AllowableWarnings.Add(adjustment, typeof(StockItemHoldingBelowReorderLevelException));
				Application.AllowableWarnings.Add(adjustment, typeof(StockItemHoldingBelowMinimumLevelException));
				Application.AllowableWarnings.Add(adjustment, typeof(StockLevelBelowZeroException));
				Application.AllowableWarnings.Add(adjustment, typeof(InsufficientFreeStockException));

				string warehouseName = transaction.GetValueNullReturn(FIELD_WAREHOUSE) as string;
				string binName = transaction.GetValueNullReturn(FIELD_BIN) as string;
				// A missing or empty bin name falls back to the bin called Unspecified.
				binName = string.IsNullOrEmpty(binName) ? DEFAULT_UNSPECIFIED_BIN : binName;

				Query query = new Query();
				// The location must match the item key, warehouse name and bin name together; with
				// no matching row the record fails with an error naming all three.
				query.Filters.Add(new Filter("ItemDbKey", item.PrimaryKey.GetDbKey()));
				query.Filters.Add(new Filter("Name", warehouseName));
				query.Filters.Add(new Filter("BinName", binName));

				// A new view collection replaces the previous one on every record; the field keeps
				// the latest one for Dispose.
				_binItemWarehouseViews = new BinItemWarehouseViews();
				_binItemWarehouseViews.Find(query);

				BinItemWarehouseView view = _binItemWarehouseViews.First;
				if (view == null)
				{
					throw new Sage200ImportException(
						string.Format(Sage200Rsrc.SC_STK_TFR_INVALID_LOCATION, warehouseName, binName, stockItemCode));
				}

				_sageWrap.SetField(adjustment, "Location", view.BinItem);
				// Quantity is a positive magnitude in both directions, since the write-off branch
				// already negated it.
				_sageWrap.SetFieldDecimal(adjustment, "Quantity", quantity, 6);

				// Cost price applies only to goods in; a write-off instead needs a recipient
				// category, looked up by Name among the write-off categories.
				if (adjustmentInwards)
				{
					_sageWrap.SetFieldDecimal(adjustment, "CostPrice", transaction, 6);
				}
				else
				{
					_sageWrap.SetFieldForeignKeyObject(
						transaction, FIELD_WRITE_OFF_CATEGORY, "Recipient", adjustment, _writeOffCategories, string.Empty, "Name", true);
				}

				_sageWrap.SetField(adjustment, "ActivityDate", transaction);
				_sageWrap.SetField(adjustment, "Reference", transaction);
				_sageWrap.SetField(adjustment, "SecondReference", transaction);

				this.SetNominalCodes(adjustment, "StockNominalCode", transaction);
				this.SetNominalCodes(adjustment, "PLNominalCode", transaction);

				_sageWrap.SetField(adjustment, "DefaultNarrative", transaction);
				_sageWrap.SetField(adjustment, "Memo", transaction);
				_sageWrap.SetAnalysisFields(transaction, typeof(StockMovementActivity), adjustment);

				// Read from the item assigned above; traceable detail is filled in before Update
				// so it is saved with the movement.
				TraceableTypeEnum traceableType = adjustment.StockItem.TraceableType;
				if (traceableType != TraceableTypeEnum.None)
				{
					this.ProcessTraceableDetail(adjustment, transaction, traceableType, adjustmentInwards);
				}

				adjustment.Update();
				_sageWrap.AuditController.OnInsert(_transformId, transaction);
			}
			catch (Exception exc)
			{
				_sageWrap.LogError(transaction, exc, Sage200Rsrc.SC_STK_ADJ_ERR);

				// Abort stops the whole import; RejectRecord and Continue leave this adjustment
				// unsaved and carry on with the next record.
				switch (_errAction)
				{
					case eTransformErrorAction.eTransformErrorActionAbort:
						throw;

					case eTransformErrorAction.eTransformErrorActionRejectRecord:
					case eTransformErrorAction.eTransformErrorActionContinue:
					default:
						break;
				}
			}
			finally
			{
				this.DisposeObj(adjustment);

				// If a failure left the iterator on a traceable child record, for example Populate
				// throwing after MoveChild but before done is set, move back up so the outer Read
				// continues with the next adjustment.
				if (_iterator.Item().TransactionId != SAGE200_STK_ADJ)
				{
					_iterator.MoveParent();
				}
			}
		}

		private void SetNominalCodes(StockMovementActivity adjustment, string fieldName, Transaction transaction)
		{
			// An empty nominal specification, or one the wrapper does not turn into a spec, leaves
			// the field unset; otherwise the fetched nominal code goes into the activity field of
			// the same name.
			string nominalSpec = transaction.GetValueNullReturn(fieldName) as string;
			if (!string.IsNullOrEmpty(nominalSpec))
			{
				Sage.Accounting.Common.NominalSpecification spec = _sageWrap.CreateNonimalSpec(nominalSpec);
				NominalCodeFactory factory = NominalCodeFactory.Factory;
				if (spec != null)
				{
					_sageWrap.SetField(adjustment, fieldName, factory.Fetch(spec));
				}
			}
		}

		/// <summary>
		/// Processes the traceable items within the stock adjustment.
		/// For auto-generation the transaction will include a Quantity field to specify number of generated serial numbers
		/// required.
		/// </summary>
		public void ProcessTraceableDetail(StockMovementActivity adjustment, Transaction detailTransaction, TraceableTypeEnum traceableType, bool adjustInwards)
		{
			TraceableAdjustment traceableAdjustment = adjustment.TraceableAdjustment;
			Application.AllowableWarnings.Add(traceableAdjustment, typeof(Ex20602Exception));

			TraceableAdjustmentItems traceableItems = null;
			if (adjustInwards)
			{
				traceableItems = ((TraceableGoodsInAdjustment)adjustment.TraceableAdjustment).AdjustmentItems;
			}
			else
			{
				traceableItems = (TraceableAdjustmentItems)(traceableAdjustment as TraceableGoodsOutAdjustment).AdjustmentItems;
			}

			bool done = false;
			try
			{
				// Auto-generate numbers for adjust-ins, auto-select for adjust-outs
				if (traceableType == TraceableTypeEnum.SerialNo)
				{
					bool autoGenerate = false;
					object autoObj = detailTransaction.GetValueNullReturn(FIELD_AUTO_GEN_SERIALS);
					if (autoObj != null && bool.TryParse(autoObj.ToString(), out autoGenerate) && autoGenerate)
					{
						if (adjustInwards)
						{
							object startObj = detailTransaction.GetValueNullReturn(FIELD_AUTO_GEN_SERIAL_START);
							decimal start = default(decimal);
							if (startObj != null)
							{
								decimal.TryParse(startObj.ToString(), out start);
							}

							((TraceableGoodsInAdjustment)traceableAdjustment).AutoGenerateNumbers(start, adjustment.Quantity);
						} // if
						else
						{
							traceableAdjustment.AutoSelect();
						} // else

						return;
					} // if
				} // if

				// Both checks are needed: the iterator only moves when a traceable child exists.
				if (_iterator.HasChild(SAGE200_STK_ADJ_TRACEABLE_ITEM) && _iterator.MoveChild(SAGE200_STK_ADJ_TRACEABLE_ITEM))
				{
					if (!adjustInwards)
					{
						// Write-offs load the item's existing traceable entries so the child
						// records can select from them; goods in add new entries instead.
						traceableAdjustment.Populate();
					}

					// Set after Populate, so from here on the finally block returns the iterator
					// to the parent; a failure before this point leaves that step to CreateEntry.
					done = true;
					while (_iterator.Read())
					{
						Transaction traceableTransaction = _iterator.Item();

						if (!_hasCachedTraceable)
						{
							this.CacheTraceableEntry(traceableTransaction);
						}

						if (adjustInwards)
						{
							this.AddTraceableItem(traceableItems, traceableType, traceableTransaction);
						}
						else
						{
							this.AddAdjustOutTraceableItem(traceableAdjustment.AdjustmentItems, traceableType, traceableTransaction);
						}
					}
				}

				// Confirm runs whether or not any child records were present.
				traceableAdjustment.Confirm();
			}
			finally
			{
				if (done) _iterator.MoveParent();
			}
		}

		private void AddTraceableItem(TraceableAdjustmentItems traceableItems, TraceableTypeEnum traceableType, Transaction traceableTransaction)
		{
			try
			{
				// Each goods-in record becomes a new, selected entry. A batch takes the record's
				// quantity as a magnitude, so -4 becomes 4, plus an optional sell-by date with its
				// time dropped. Serial numbers and other types count 1.
				TraceableAdjustmentItem traceableItem = (TraceableAdjustmentItem)traceableItems.AddNew();
				_sageWrap.SetField(traceableItem, "IsSelected", true);
				_sageWrap.SetField(traceableItem, "IdentificationNo", traceableTransaction);

				if (traceableType == TraceableTypeEnum.BatchNo)
				{
					if (_hasTraceableSellByFld && traceableTransaction.IsFieldSet("SellByDate"))
					{
						DateTime sellBy = traceableTransaction.GetValue<DateTime>("SellByDate").Date;
						_sageWrap.SetField(traceableItem, "SellByDate", sellBy);
					}

					if (traceableType == TraceableTypeEnum.BatchNo)
					{
						decimal quantity = traceableTransaction.GetValue<decimal>("Quantity");
						quantity = Math.Abs(quantity);

						_sageWrap.SetFieldDecimal(traceableItem, "Quantity", quantity, 5);
					} //  if
					else
					{
						_sageWrap.SetFieldDecimal(traceableItem, "Quantity", decimal.One, 5);
					} // else
				} // if
				else
				{
					// TraceableTypeEnum.SerialNo
					_sageWrap.SetFieldDecimal(traceableItem, "Quantity", decimal.One, 5);
				} // else

				traceableItem.AddGoodsInItem(true, false, true);
			}
			catch (Exception exc)
			{
				_sageWrap.LogError(traceableTransaction, exc, Sage200Rsrc.TRACE_ITEM_ERROR);

				// Unlike CreateEntry, RejectRecord rethrows here, so CreateEntry's handler rejects
				// the whole adjustment; under Continue only this traceable line is dropped.
				switch (_errAction)
				{
					case eTransformErrorAction.eTransformErrorActionAbort:
					case eTransformErrorAction.eTransformErrorActionRejectRecord:
						throw;

					case eTransformErrorAction.eTransformErrorActionContinue:
					default:
						break;
				}
			}
		}

		private void AddAdjustOutTraceableItem(ITraceableItems traceableItems, TraceableTypeEnum traceableType, Transaction traceableTransaction)
		{
			try
			{
				string identNo = string.Empty;
				// MinValue stands for no sell-by filter; an empty identification number likewise
				// means no filter.
				DateTime sellByDate = DateTime.MinValue;

				if (_hasTraceableBatchSerialFld && traceableTransaction.IsFieldSet("IdentificationNo"))
				{
					identNo = traceableTransaction.GetValue<string>("IdentificationNo");
				}

				if (_hasTraceableSellByFld && traceableTransaction.IsFieldSet("SellByDate"))
				{
					sellByDate = traceableTransaction.GetValue<DateTime>("SellByDate").Date;
				}

				decimal quantity = Math.Abs(traceableTransaction.GetValue<decimal>("Quantity"));

				// Only entries meeting every given criterion are taken, and with no criteria
				// nothing is selected. Batches are filled in order up to their available quantity:
				// asking for 10 across matches with 6 and 8 available adds 6, then 4, and stops. A
				// serial record selects its first match only. Quantity left after the matches run
				// out stays unallocated.
				foreach (TraceableAdjustmentItem traceableItem in traceableItems)
				{
					bool match = true;
					bool haveCriteria = false;

					if (!string.IsNullOrEmpty(identNo))
					{
						match = match && traceableItem.IdentificationNo == identNo;
						haveCriteria = true;
					}

					if (sellByDate != DateTime.MinValue)
					{
						match = match && traceableItem.SellByDate == sellByDate;
						haveCriteria = true;
					}

					if (match && haveCriteria)
					{
						traceableItem.IsSelected = true;
						if (traceableType == TraceableTypeEnum.BatchNo)
						{
							decimal val = (quantity > traceableItem.AvailableQuantity) ? traceableItem.AvailableQuantity : quantity;
							quantity -= val;
							traceableItem.Quantity += val;

							if (quantity == decimal.Zero)
							{
								break;
							}
							else
							{
								continue;
							}
						} // if

						break;
					} // if
				} // foreach
			}
			catch (Exception exc)
			{
				_sageWrap.LogError(traceableTransaction, exc, Sage200Rsrc.TRACE_ITEM_ERROR);

				switch (_errAction)
				{
					case eTransformErrorAction.eTransformErrorActionAbort:
					case eTransformErrorAction.eTransformErrorActionRejectRecord:
						throw;

					case eTransformErrorAction.eTransformErrorActionContinue:
					default:
						break;
				}
			}
		}

		private void CacheTransactionFields(Transaction transaction)
		{
			// Creates the lookups that CreateEntry uses; CreateTransactions calls this before any
			// record is processed.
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

		private void DisposeObj(IDisposable obj)
		{
			if (obj != null)
			{
				obj.Dispose();
				obj = null;
			}
		}
		#endregion

		#region "IDisposable"
		
		~SCAdjustment()
		{
			this.Dispose(false);
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			// Only an explicit Dispose releases the collections and the wrapper handed to
			// Initialise, so this importer disposes that wrapper as well; the finalizer path
			// releases nothing.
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
