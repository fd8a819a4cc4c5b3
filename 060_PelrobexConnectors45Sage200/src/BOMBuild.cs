/*
 * Imports BOMBuild transactions into Sage 200 Manufacturing. For each record it reserves and
 * allocates the components of the latest active bill of materials for the record's stock code, and
 * it can also record the build. CreateTransactions checks the first record's transaction id, then
 * reads each record, audits it and hands it to CreateEntry. Errors are logged and either rethrown
 * or skipped, depending on the error action stored by Initialise, which must run first. The shared
 * iterator is moved into child records and back by CreateEntry and ProcessTraceableDetail, and
 * traceable field flags are cached from the first traceable item.
 */
using System;
using Sage.Accounting.Exceptions;
using Sage.Accounting.Exceptions.Financials;
using Sage.Accounting.Stock;
using Sage.Common.Collections.Generic;
using Sage.Common.DataAccess;
using Sage.Manufacturing.BusinessObjects;
using Sage.Manufacturing.BusinessObjects.BillOfMaterials;
using Sage.Manufacturing.BusinessObjects.BillOfMaterials.Coordinators;
using Sage.Manufacturing.BusinessObjects.BillOfMaterials.Factories;
using System.Linq;
using Sage.Manufacturing.BusinessObjects.Stock;
using Sage.Manufacturing.BusinessObjects.Stock.Factories;
using Pelrobex.Data.Transform.InteropThunk;
using Pelrobex.Resources;
using Sage.ObjectStore;
using Sage.Accounting.Exceptions.TSE;
using System.Threading;

namespace Pelrobex.Connectors45.Sage200
{
	/// <summary>
	/// Bill Of Materials (BOM) build import
	/// </summary>
	internal class BOMBuild :
		ISage200Import, IDisposable
	{
		#region " Fields "

		/// <summary>
		/// BOM Build Tran Id
		/// </summary>
		private const string SAGE200_BOM_BUILD = "BOMBuild";

		/// <summary>
		/// Goods Out/In Traceable Item Tran Id
		/// </summary>
        private const string SAGE200_STK_TFR_TRACEABLE_ITEM = "TraceableAdjustmentItem";

		private Sage.Accounting.Application _application;
		private eTransformErrorAction _errAction;
        /// <summary>
        /// Shared cursor over the transactions; any step into a child record must be matched by
        /// MoveParent so that the next Read in CreateTransactions stays on top-level records.
        /// </summary>
        private TransactionIterator _iterator;
		private Sage200APIWrapper _sageWrap;
		/// <summary>
		/// Disposed in Dispose(true) when not null.
		/// </summary>
		private StockItems _stockItems;
		private string _transformId;
		/// <summary>
		/// Disposed in Dispose(true) when not null.
		/// </summary>
		private WriteOffCategories _writeOffCategories;

		/// <summary>
		/// Traceable item has batch/serial number field
		/// </summary>
		private bool _hasTraceableBatchSerialFld = false;

		/// <summary>
		/// Has cached traceable item
		/// </summary>
		private bool _hasCachedTraceable = false;

		/// <summary>
		/// Traceable item has sell by field
		/// </summary>
		private bool _hasTraceableSellByFld = false;

		#endregion

        #region " Sage Fields "

        /// <summary>
        /// Read by ProcessTraceableDetail for serial items; a value that parses as true makes Sage
        /// auto-select the serials instead of matching child lines.
        /// </summary>
        private const string FIELD_AUTO_GEN_SERIALS = "AutoGenerateSerials";

        private const string FIELD_AUTO_GEN_SERIAL_START = "AutoGenerateSerialStart";
        private const string FIELD_WRITE_OFF_CATEGORY = "WriteOffCategory";
        /// <summary>
        /// Comma-separated warehouse names; when this field is set, allocation is limited to
        /// warehouses whose Name matches one of them exactly.
        /// </summary>
        private const string FIELD_WAREHOUSE = "Warehouse";
        /// <summary>
        /// Optional bool; when it is absent or unset, CreateEntry only allocates stock and does not
        /// build.
        /// </summary>
        private const string FIELD_BUILD_BOM = "BuildBOM";
        private const string DEFAULT_UNSPECIFIED_BIN = "Unspecified";

        #endregion

        #region " ISage200Import Implementation "

        /// <summary>
        /// Initialise the transaction
        /// </summary>
        /// <param name="transformId">transform id</param>
        /// <param name="iterator">transaction iterator state</param>
        /// <param name="updateOperation">update operation</param>
        /// <param name="errorAction">error action</param>
        /// <param name="wrapper">wrapper</param>
        void ISage200Import.Initialise(string transformId, TransactionIterator iterator,
            eERPUpdateOperation updateOperation, eTransformErrorAction errorAction,
            Sage200APIWrapper wrapper)
		{
			// Every field that CreateTransactions and CreateEntry rely on is set here, so
			// Initialise must be called before them.
			_transformId = transformId;
			_iterator = iterator;
			_errAction = errorAction;
			_sageWrap = wrapper;
			_application = wrapper.Application;
		}

        /// <summary>
        /// Is this a print job
        /// </summary>
        bool ISage200Import.IsPrintJob
        {
            get { return false; }
        }

        /// <summary>
        /// Create transactions
        /// </summary>
        void ISage200Import.Post()
        {
        }

        void ISage200Import.CreateTransactions()
		{
			string transId = string.Empty;

			// Only the first record's id is validated, and a mismatch fails the whole run before
			// any record is processed; with an empty iterator the check is skipped and the loop
			// reads nothing.
			if (!_iterator.EOF)
			{
				_iterator.MoveFirst();
				Transaction tran = _iterator.Item;
				transId = tran.TransactionId();
				CacheTransactionFields(tran);

				if (transId != SAGE200_BOM_BUILD)
				{
					throw new Exception(
						string.Format(Sage200Rsrc.INVALID_ENTRY_TRAN_ID,
						transId, SAGE200_BOM_BUILD));
				}
			}

			int recordCount = 0;

			while (_iterator.Read())
			{
				Transaction tran = _iterator.Item;
				string transformId = _transformId;
				Transaction auditTran = tran;
                // The audit call takes ref parameters, so local copies are passed; anything it
                // writes back leaves _transformId and tran unchanged.
                _sageWrap.AuditController.OnProcess(ref transformId, ref auditTran);

				// CreateEntry rethrows only under Abort, so with any other error action a failed
				// record is logged and the loop moves on.
				CreateEntry(tran);
				recordCount++;

				// recordCount is passed by ref, so the memory manager can change the running
				// count.
				MemoryManager.UpdateReleaseMemory(ref recordCount);
			}
		}

		/// <summary>
		/// Create a BOM build entry
		/// </summary>
		/// <param name="transaction">transaction</param>
		private void CreateEntry(Transaction transaction)
		{
			// Declared before the try so that the catch can reset the coordinator and the finally
			// can dispose whatever was created, whichever step failed.
			AllocationCoordinator allocationCoordinator = null;
			BomRecord record = null;
			BomProcessingTask task = null;
			BomBuildCoordinator bomBuild = null;
			MseWarehouseCollection warehouses = null;

			try
			{
				allocationCoordinator = AllocationCoordinatorFactory.Factory.CreateNew();
				// The allocation reference comes from the transaction field of the same name, set
				// through the wrapper.
				_sageWrap.SetField(allocationCoordinator.BomAllocation, "AllocationReference", transaction);
				allocationCoordinator.BomAllocation.AllocationDateTime = DateTime.Now;
				allocationCoordinator.BomAllocation.ShortageFoundAction = BomShortageAction.Cancel;
				// Negative traceable stock counts as a shortage and stock on order is not treated
				// as available, so only stock actually held can cover the build.
				allocationCoordinator.Options.TreatNegativeTraceableStockAsShortage = true;
                allocationCoordinator.Options.TreatQuantityOnOrderAsAvailable = false;
				allocationCoordinator.Options.ShortageFoundAction = BomShortageAction.Cancel;
				allocationCoordinator.Options.SubassemblyTreatment = BomSubassemblyStockLevelTreatment.KeepStockParentQuantity;

				// The latest active BOM for StockCode; a null result becomes an import error that
				// the catch logs.
				record = BomRecordFactory.Factory.FetchLatestActive(transaction.GetFieldValues<string>("StockCode"));

				if (record == null)
                {
                    throw new Sage200ImportException("Stock record does not exist");
                }

				task = BomProcessingTaskFactory.Factory.CreateNew();
				task.BomRecord = record;
				// The same Quantity field is read again as a decimal when the build sets
				// QuantityToProcess.
				_sageWrap.SetField(task, "Quantity", transaction);
				allocationCoordinator.Tasks.Add(task);

				// Starts as all warehouses and is narrowed below only when the Warehouse field is
				// set.
				allocationCoordinator.Options.AllWarehouses = true;

				if (transaction.HasField(FIELD_WAREHOUSE) &&
					transaction.IsFieldSet(FIELD_WAREHOUSE))
				{
					// For example, "A,,B" gives A and B; names are not trimmed and are compared
					// exactly, so "A, B" matches A and " B".
					string[] warehouseNames =
						transaction.GetFieldValues<string>(FIELD_WAREHOUSE).
						Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

					allocationCoordinator.Options.AllWarehouses = false;

					// All warehouses are loaded and filtered in memory; a name matching no
					// warehouse is ignored, and if none match, no warehouse is added even though
					// AllWarehouses is false.
					warehouses = MseWarehouseCollectionFactory.Factory.CreateNew();

					foreach (MseWarehouse mseWarehouse in warehouses)
					{
						if (warehouseNames.FirstOrDefault(i => i == mseWarehouse.Name) != null)
						{
							allocationCoordinator.Options.Warehouses.Add(mseWarehouse);
						}
					}
				}

				// Reserve runs before Allocate so that shortages are found and reported before any
				// stock is allocated.
				allocationCoordinator.Reserve();

				// A result counts as uncovered when QuantityShort > 0 and it is a Unit, or it is a
				// Subassembly while SubassemblyTreatment equals the enum's default value; && binds
				// tighter than ||, so the treatment test applies only to the Subassembly case.
				var notCovered = allocationCoordinator.ReservationResults.OfType<BomProcessingResult>()
					.Where(r => r.QuantityShort > 0
						&& (r.ResultType == BomProcessingResultType.Unit
						|| r.ResultType == BomProcessingResultType.Subassembly
						&& allocationCoordinator.Options.SubassemblyTreatment
						== default(BomSubassemblyStockLevelTreatment)));

				if (notCovered.Any())
				{
					// Joins the shortages into one message, for example "Item P100 - Short 2,Item
					// P200 - Short 5".
					string error = string.Join(",", notCovered.Select(s =>  
					    string.Format("Item {0} - Short {1}", s.StockItem.StockCode, s.QuantityShort)
					    ).ToArray());

					throw new Sage200ImportException(
						string.Format(Sage200Rsrc.BOM_BUILD_COULD_NOT_ALLOCATE, error));
				}

				allocationCoordinator.Allocate();

				// A missing or unset BuildBOM field gives false.
				bool buildBom = transaction.HasField(FIELD_BUILD_BOM)
					&& transaction.IsFieldSet(FIELD_BUILD_BOM)
					? transaction.GetFieldValues<bool>(FIELD_BUILD_BOM) : false;

				if (buildBom)
				{
					bomBuild = BomBuildCoordinatorFactory.Factory.CreateNew();
					bomBuild.RecordBuiltItemsMode = true;
                    bomBuild.BomAllocation = allocationCoordinator.BomAllocation;
                    bomBuild.BuildNumber = allocationCoordinator.BomAllocation.AllocationNumber;
					// Only the first finished item receives the quantity to process.
					BomAllocationFinishedItem item = bomBuild.BomBuildFinishedItems.First;
					decimal quantity = transaction.GetFieldValues<decimal>("Quantity");
					_sageWrap.SetFieldDecimal(item, "QuantityToProcess", quantity, 0);
					// Prepare runs before Build; the allocation is then marked Built and saved.
					bomBuild.Prepare();
                    bomBuild.Build();

					allocationCoordinator.BomAllocation.BomAllocationStatus = BomAllocationStatus.Built;
					allocationCoordinator.BomAllocation.Update();
				}

				string transformId = _transformId;
				Transaction auditTran = transaction;
				// Reached only when every earlier step succeeded, so the insert audit covers
				// completed records only.
				_sageWrap.AuditController.OnInsert(ref transformId, ref auditTran);
			}
			catch (Exception ex)
			{
				// The coordinator is reset before the error is logged, and only if it was created
				// before the failure.
				if (allocationCoordinator != null)
				{
					allocationCoordinator.ResetState();
				}

				_sageWrap.LogError(transaction, ex, Sage200Rsrc.SC_STK_TFR_ERR);

				// With Abort the exception is rethrown with its stack intact. Any other
				// action logs the error and goes on to the next record.
				switch (_errAction)
				{
					case eTransformErrorAction.eTransformErrorActionAbort:
						throw;
				}
			}
			finally
			{
				// Runs on success and on failure; DisposeObj skips objects that were never
				// created.
				DisposeObj(allocationCoordinator);
				DisposeObj(record);
				DisposeObj(task);
				DisposeObj(bomBuild);
				DisposeObj(warehouses);

				// Brings the iterator back to the parent record so that the next Read in
				// CreateTransactions continues at the top level.
				if (_iterator.Item.TransactionId() != SAGE200_BOM_BUILD)
				{
					//Tran Id is not match, then move to parent
					_iterator.MoveParent();
				}
			}
		}
		#endregion

        #region " Async Method "

        /// <summary>
        /// Invokes the delegate once to get the progress manager, then polls it every 500 ms until
        /// it reports finished; the calling thread is blocked the whole time and there is no
        /// timeout.
        /// </summary>
        public void RunAsyncProcess(Func<IProgressManager> asyncProcess)
        {
            var iprogressMgr = asyncProcess.Invoke();
            bool isRunning = true;

            do
            {
                ProgressData progress = iprogressMgr.GetProgress();

                // The cast requires the progress object to be PersistentSYSProgressData; any other
                // type throws InvalidCastException.
                if (((PersistentSYSProgressData)progress).IsFinished)
                {
                    isRunning = false;
                }
                else
                {
                    // sleep for 0.5 second
                    var waitHandle = new ManualResetEvent(false);
                    // The event is never set, so WaitOne always waits the full 500 ms timeout.
                    waitHandle.WaitOne(500);
                }
            }
            while (isRunning);
        }

        #region " Traceable Processing "

        /// <summary>
        /// Process a NG traceable detail item
        /// </summary>
        /// <param name="transfer"></param>
        /// <param name="detailTransaction"></param>
        public void ProcessTraceableDetail(LocationMovementTransfer transfer, Transaction detailTransaction,
            TraceableTypeEnum traceableType)
        {
            TraceableAdjustment adjustment = transfer.TraceableAdjustment;
            Sage.Accounting.Application.AllowableWarnings.Add(adjustment, typeof(Ex20602Exception));

            // The cast requires the transfer's adjustment to be a goods-out adjustment, or it
            // throws.
            ITraceableItems adjustItems = ((TraceableGoodsOutAdjustment)transfer.TraceableAdjustment).AdjustmentItems;
            // Populate loads the candidate traceable items before the child lines are matched
            // against them.
            adjustment.Populate();

            bool traceableMoved = false;

            try
            {
                // if Auto Allocate traceable then none of the child items should be set.
                // No need to manually match the Identification flags
                object var = null; bool traceableAuto = false;

                // Only serial items can be auto-selected; batch items always go through child-line
                // matching.
                if (traceableType == TraceableTypeEnum.Serial)
                {
                    traceableAuto = false;

                    // Format is True or False
                    if ((var = detailTransaction.GetValueNullReturn(FIELD_AUTO_GEN_SERIALS)) != null
                        && bool.TryParse(var.ToString(), out traceableAuto)
                        && traceableAuto)
                    {
                        adjustment.AutoSelect();
                        adjustment.Confirm();
                        // Returning here skips the child lines. traceableMoved is still false, so
                        // the finally block leaves the iterator alone.
                        return;
                    }

                }

                // traceableMoved is set only after MoveChild succeeds, so the finally moves back
                // to the parent only when the iterator actually entered the child records.
                if (_iterator.HasChild(SAGE200_STK_TFR_TRACEABLE_ITEM))
                {
                    if (_iterator.MoveChild(SAGE200_STK_TFR_TRACEABLE_ITEM))
                    {
                        traceableMoved = true;

                        while (_iterator.Read())
                        {
                            AddAdjustOutTraceableItem(adjustment.AdjustmentItems, traceableType, _iterator.Item);
                        }
                    }
                }

                adjustment.Confirm();
            }
            finally
            {
                if (traceableMoved)
                {
                    _iterator.MoveParent();
                }
            }
        }
        /// <summary>
        /// Add a NG trace item to SAGE
        /// </summary>
        /// <param name="traceableItems"></param>
        /// <param name="traceableType"></param>
        /// <param name="traceableTransaction"></param>
        private void AddAdjustOutTraceableItem(ITraceableItems traceableItems,
            TraceableTypeEnum traceableType, Transaction traceableTransaction)
        {
            try
            {
                // Lazy cache of fields isset
                if (!_hasCachedTraceable)
                {
                    // The field flags are taken from the first traceable transaction and reused
                    // for every later one.
                    CacheTraceableEntry(traceableTransaction);
                }

                string idNo = string.Empty;
                // MinValue means no sell-by filter; an empty idNo means no identification filter.
                DateTime sellByDate = DateTime.MinValue;

                //Determine what decides the match
                if (_hasTraceableBatchSerialFld && traceableTransaction.IsFieldSet("IdentificationNo"))
                {
                    idNo = traceableTransaction.GetFieldValues<string>("IdentificationNo");
                }

                if (_hasTraceableSellByFld && traceableTransaction.IsFieldSet("SellByDate"))
                {
                    sellByDate = traceableTransaction.GetFieldValues<DateTime>("SellByDate").Date;
                }

                // The sign is dropped, so a quantity of -5 is matched as 5.
                decimal quantity = Math.Abs(traceableTransaction.GetFieldValues<decimal>("Quantity"));

                foreach (TraceableAdjustmentItem item in traceableItems)
                {
                    bool foundMatch = true;
                    // decidingField keeps an item from being selected when neither an
                    // identification number nor a sell-by date was given; in that case no item is
                    // selected.
                    bool decidingField = false;

                    if (!string.IsNullOrEmpty(idNo))
                    {
                        // With bool operands, & gives the same result as && but evaluates both
                        // sides.
                        foundMatch = item.IdentificationNo == idNo & foundMatch;
                        decidingField = true;
                    }

                    if (sellByDate != DateTime.MinValue)
                    {
                        foundMatch = item.SellByDate == sellByDate & foundMatch;
                        decidingField = true;
                    }

                    if (foundMatch && decidingField)
                    {
                        item.IsSelected = true;

                        if (traceableType == TraceableTypeEnum.Batch)
                        {
                            // Example: needing 5 from an item with 3 available takes 3, leaves 2
                            // and moves on to the next matching item; if the matching items run
                            // out first, the loop ends with the rest unassigned.
                            decimal available = quantity > item.AvailableQuantity ? item.AvailableQuantity : quantity;
                            quantity -= available;
                            item.Quantity += available;

                            if (quantity == 0M)
                            {
                                return;
                            }
                        }
                        else
                        {
                            // A serial line selects only the first matching item.
                            return;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                _sageWrap.LogError(traceableTransaction, ex, Sage200Rsrc.TRACE_ITEM_ERROR);

                // Here both Abort and RejectRecord rethrow. Only Continue swallows a failed
                // traceable line.
                switch (_errAction)
                {
                    case eTransformErrorAction.eTransformErrorActionAbort:
                    case eTransformErrorAction.eTransformErrorActionRejectRecord:
                        throw;
                }
            }
        }

        #endregion

        #endregion

        private void CacheTransactionFields(Transaction transaction)
        {
        }

        /// <summary>
        /// Cache traceable entry transaction fields
        /// </summary>
        /// <param name="transaction">traceable field</param>
        private void CacheTraceableEntry(Transaction transaction)
        {
            // HasField checks only whether the field is present; whether it is set is checked for
            // each item.
            _hasTraceableBatchSerialFld = transaction.HasField("IdentificationNo");
            _hasTraceableSellByFld = transaction.HasField("SellByDate");
            _hasCachedTraceable = true;
        }

        #region " Discard "

        /// <summary>
		/// Class destructor
		/// </summary>
		~BOMBuild()
		{
			// The finalizer passes false, so managed members are not touched during finalization.
			Dispose(false);
		}

		/// <summary>
		/// Dispose of the object
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Dispose of the object
		/// </summary>
		/// <param name="disposing">disposing</param>
		protected virtual void Dispose(bool disposing)
		{
			// Managed members are released only on an explicit Dispose call.
			if (disposing)
			{
				DisposeObj(_writeOffCategories);
				DisposeObj(_stockItems);

				// The wrapper received in Initialise is disposed here, so it cannot be reused
				// after this import is disposed.
				DisposeObj(_sageWrap);
			}
		}

		/// <summary>
		/// Dispose of the object
		/// </summary>
		/// <param name="obj">object to dispose</param>
		private void DisposeObj(IDisposable obj)
		{
			if (obj != null)
			{
				obj.Dispose();
				obj = null;
			}
		}

		#endregion
	}
}
