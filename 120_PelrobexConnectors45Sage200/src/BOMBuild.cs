/*
 * Turns each top-level BOMBuild record from a transaction iterator into a Sage 200 Manufacturing
 * bill-of-materials allocation for the record's stock code, and builds it when asked. Initialise
 * stores the iterator, wrapper and error action. CreateTransactions checks the first record's id
 * and then hands each record to CreateEntry. CreateEntry reserves stock, rejects the record if a
 * new allocation is short, allocates, and builds when BuildBOM is true. Failures are logged
 * through the wrapper and then rethrown or skipped according to the error action.
 * ProcessTraceableDetail and AddAdjustOutTraceableItem select batch or serial items on a traceable
 * stock adjustment from child records, caching which identifying fields those records carry.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Pelrobex.Data.Transform;
using Pelrobex.Resources;

using Sage.Manufacturing.BusinessObjects;
using Sage.Manufacturing.BusinessObjects.BillOfMaterials.Coordinators;
using Sage.Manufacturing.BusinessObjects.BillOfMaterials;
using Sage.Manufacturing.BusinessObjects.BillOfMaterials.Factories;
using Sage.Manufacturing.BusinessObjects.Stock.Factories;
using Sage.Manufacturing.BusinessObjects.Stock;
using Sage.Accounting.Stock;
using Sage.Accounting;
using Sage.Accounting.Exceptions;
using System.Collections;

namespace Pelrobex.Connectors45.Sage200
{
  /// <summary>
  /// Holds per-run state set by Initialise, which must be called before CreateTransactions;
  /// disposing an instance also disposes the wrapper it was given.
  /// </summary>
  internal class BOMBuild : ISage200Import, IDisposable
  {

    #region Constants

    /// <summary>
    /// Transaction id the first top-level record must carry; CreateEntry's finally block also
    /// compares the current record with it to tell whether the iterator was left on a child level.
    /// </summary>
    private const string SAGE200_BOM_BUILD = "BOMBuild";
    /// <summary>
    /// Name of the child records under the current record that ProcessTraceableDetail reads as
    /// traceable adjustment lines.
    /// </summary>
    private const string SAGE200_STK_TFR_TRACEABLE_ITEM = "TraceableAdjustmentItem";
    private const string FIELD_AUTO_GEN_SERIALS = "AutoGenerateSerials";
    private const string FIELD_AUTO_GEN_SERIAL_START = "AutoGenerateSerialStart";
    private const string FIELD_WRITE_OFF_CATEGORY = "WriteOffCategory";
    private const string FIELD_WAREHOUSE = "Warehouse";
    private const string FIELD_BUILD_BOM = "BuildBOM";


    private const string DEFAULT_UNSPECIFIED_BIN = "Unspecified";

    #endregion Constants

    #region Member Variables

    private Sage.Accounting.Application _application;
    private eTransformErrorAction _errAction;
    private TransactionIterator _iterator;
    private Sage200APIWrapper _sageWrap;
    private StockItems _stockItems;
    private string _transformId;
    private WriteOffCategories _writeOffCategories;

    // // Cached field values
    private bool _hasTraceableBatchSerialFld;
    /// <summary>
    /// With _hasTraceableBatchSerialFld and _hasCachedTraceable, set once by CacheTraceableEntry
    /// from the first traceable record seen and reused for every later one, so later records are
    /// read as if they had that record's field layout.
    /// </summary>
    private bool _hasTraceableSellByFld;
    private bool _hasCachedTraceable;

    #endregion Member Variables


    /// <summary>
    /// Only stores its arguments; updateOperation is not kept.
    /// </summary>
    void ISage200Import.Initialise(string transformId, TransactionIterator iterator, eERPUpdateOperation updateOperation, eTransformErrorAction errorAction, Sage200APIWrapper wrapper)
    {
      this._transformId = transformId;
      this._iterator = iterator;
      this._errAction = errorAction;
      this._sageWrap = wrapper;
      this._application = wrapper.Application;
    }

    bool ISage200Import.IsPrintJob
    { get { return false; } }

    /// <summary>
    /// The first record is checked before the loop: if its id is not BOMBuild the whole run stops
    /// with an exception before any entry is created, and an empty iterator skips both the check
    /// and the loop.
    /// </summary>
    void ISage200Import.CreateTransactions()
    {
      string tranId = string.Empty;
      if (!_iterator.EOF)
      {
        _iterator.MoveFirst();
        Transaction transaction = _iterator.Item();
        tranId = transaction.TransactionId;

        this.CacheTransactionFields(transaction);
        if (tranId != SAGE200_BOM_BUILD)
          throw new Exception(string.Format(Sage200Rsrc.INVALID_ENTRY_TRAN_ID, tranId, SAGE200_BOM_BUILD));
      }

      int transactionsCompleted = 0;
      while (_iterator.Read())
      {
        Transaction transaction = _iterator.Item();
        // Each record is audited as processed before the attempt, and CreateEntry audits it as
        // inserted only if it reaches its end without error.
        this._sageWrap.AuditController.OnProcess(this._transformId, transaction);

        this.CreateEntry(transaction);

        transactionsCompleted ++;
        // The running count is passed by reference so the memory helper can act on it and change
        // it between records.
        MemoryManager.UpdateReleaseMemory(ref transactionsCompleted);
      }
    }

    /// <summary>
    /// Entries are committed while CreateTransactions runs, so there is no separate post step and
    /// calling this throws.
    /// </summary>
    void ISage200Import.Post()
    {
      throw new NotSupportedException();
    }

    #region Entry Creation

    /// <summary>
    /// Builds one allocation from a record: a new allocation coordinator with a single processing
    /// task for the latest active BOM of StockCode and the record's Quantity, then reserve,
    /// shortfall check, allocate and an optional build. Every Sage object created here is disposed
    /// in the finally block whether or not the record succeeds.
    /// </summary>
    private void CreateEntry(Transaction transaction)
    {
      Sage.Manufacturing.BusinessObjects.BillOfMaterials.Coordinators.AllocationCoordinator allocationCoordinator = null;
      Sage.Manufacturing.BusinessObjects.BillOfMaterials.BomRecord bomRecord = null;
      Sage.Manufacturing.BusinessObjects.BillOfMaterials.BomProcessingTask bomProcessingTask = null;
      Sage.Manufacturing.BusinessObjects.BillOfMaterials.Coordinators.BomBuildCoordinator bomBuildCoordinator = null;
      Sage.Manufacturing.BusinessObjects.Stock.MseWarehouseCollection warehouseCollection = null;

      try
      {
        allocationCoordinator = Sage.Manufacturing.BusinessObjects.BillOfMaterials.Factories.AllocationCoordinatorFactory.Factory.CreateNew();
        _sageWrap.SetField(allocationCoordinator.BomAllocation, "AllocationReference", transaction);
        // The allocation is stamped with the local current time rather than a date from the
        // record; shortfalls are allowed and reported during reservation, and the check after
        // ReserveAsync decides whether to go on.
        allocationCoordinator.BomAllocation.AllocationDateTime = DateTime.Now;
        allocationCoordinator.BomAllocation.ShortageFoundAction = Sage.Manufacturing.BusinessObjects.BomShortageAction.AllowAndNotifyOfShortfall;
        
        // Stock is sought in all warehouses unless the Warehouse field narrows it below; quantity
        // on order does not count as available and negative traceable stock counts as a shortage.
        allocationCoordinator.Options.AllWarehouses = true;
        allocationCoordinator.Options.TreatNegativeTraceableStockAsShortage = true;
        allocationCoordinator.Options.TreatQuantityOnOrderAsAvailable = false;
        allocationCoordinator.Options.ShortageFoundAction = Sage.Manufacturing.BusinessObjects.BomShortageAction.AllowAndNotifyOfShortfall;
        allocationCoordinator.Options.SubassemblyTreatment = Sage.Manufacturing.BusinessObjects.BomSubassemblyStockLevelTreatment.UseAvailableQuantitySalesAndBuildRequirements;

        // A stock code with no active BOM gives null here and fails with an import exception,
        // handled by the catch block like any other error.
        bomRecord = Sage.Manufacturing.BusinessObjects.BillOfMaterials.Factories.BomRecordFactory.Factory.FetchLatestActive(transaction.GetValue<string>("StockCode"));

        if (bomRecord == null)
          throw new Sage200ImportException("Stock record does not exist");

        bomProcessingTask = Sage.Manufacturing.BusinessObjects.BillOfMaterials.Factories.BomProcessingTaskFactory.Factory.CreateNew();
        bomProcessingTask.BomRecord = bomRecord;
        _sageWrap.SetField(bomProcessingTask, "Quantity", transaction);
        allocationCoordinator.Tasks.Add(bomProcessingTask);

        // Limit warehouse
        if (transaction.HasField(FIELD_WAREHOUSE) && transaction.IsFieldSet(FIELD_WAREHOUSE))
        {
          // The field is a comma-separated list of warehouse names with empty pieces dropped, so
          // "WH1,,Main" gives WH1 and Main; each name must equal a warehouse's Name exactly,
          // case-sensitively and without trimming spaces.
          string[] warehouses = transaction.GetValue<string>(FIELD_WAREHOUSE).Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
          IEnumerable<string> temp = null;

          // Set to false as soon as the field is present, so if no listed name matches a warehouse
          // the Warehouses list stays empty.
          allocationCoordinator.Options.AllWarehouses = false;

          warehouseCollection = Sage.Manufacturing.BusinessObjects.Stock.Factories.MseWarehouseCollectionFactory.Factory.CreateNew();


          foreach (MseWarehouse mseWarehouse in warehouseCollection)
          {
            temp = from i in warehouses
                   where i == mseWarehouse.Name
                   select i;

            if (temp.FirstOrDefault() != null)
            {
              allocationCoordinator.Options.Warehouses.Add(mseWarehouse);
            }
          }
        }

        // Reservation runs first so its results can be checked for shortfall before anything is
        // allocated.
        _sageWrap.RunAsyncProcess(allocationCoordinator.ReserveAsync);

        // With SubassemblyTreatment set to UseAvailableQuantitySalesAndBuildRequirements above,
        // only CreateNewAllocation results with QuantityShort above zero pass this filter, and a
        // single such result fails the whole record.
        IEnumerable<BomProcessingResult> resultsCollection = allocationCoordinator.ReservationResults.OfType<BomProcessingResult>()
          .Where(r => r.QuantityShort > 0 && (r.ResultType == BomProcessingResultType.CreateNewAllocation || r.ResultType == BomProcessingResultType.ItemIsSubassembly && allocationCoordinator.Options.SubassemblyTreatment == BomSubassemblyStockLevelTreatment.UseGrossSalesRequirementsAndNoBuildRequirements));

        if (resultsCollection.Count() > 0)
        {
          throw new Sage200ImportException("Could not allocate");
        }

        // Reached only when the shortfall check found nothing.
        _sageWrap.RunAsyncProcess(allocationCoordinator.AllocateAsync);

        // If auto build 
        if (transaction.HasField(FIELD_BUILD_BOM) && transaction.IsFieldSet(FIELD_BUILD_BOM) && transaction.GetValue<bool>(FIELD_BUILD_BOM) == true)
        {
          // Building is opt-in: a missing, unset or false BuildBOM field leaves the allocation in
          // place without a build.
          bomBuildCoordinator = BomBuildCoordinatorFactory.Factory.CreateNew();

          bomBuildCoordinator.BomAllocation = allocationCoordinator.BomAllocation;
          // The build reuses the allocation just made and takes its allocation number as the build
          // number.
          bomBuildCoordinator.BuildNumber = allocationCoordinator.BomAllocation.AllocationNumber;

          // The first finished item is processed with a quantity of one, independent of the
          // Quantity given to the processing task.
          bomBuildCoordinator.BomBuildFinishedItems.First.QuantityToProcess = 1; 
                 

          bomBuildCoordinator.Prepare();
          _sageWrap.RunAsyncProcess(bomBuildCoordinator.BuildAsync);

          // After the build the allocation is marked Processed and saved.
          allocationCoordinator.BomAllocation.BomAllocationStatus = BomAllocationStatus.Processed;
          allocationCoordinator.BomAllocation.Update();
        }

        _sageWrap.AuditController.OnInsert(_transformId, transaction);
      }
      catch (Exception ex)
      {
        // ResetState runs on the coordinator, if it was created, before the error is logged and
        // the object disposed.
        if (allocationCoordinator != null)
        {
          allocationCoordinator.ResetState();
        }

        _sageWrap.LogError(transaction, ex, Sage200Rsrc.SC_STK_TFR_ERR);

        // ExceptionOnError rethrows and stops the run; IgnoreOnError and QuarantineOnError both
        // leave the record logged and let CreateTransactions carry on with the next one.
        switch (_errAction)
        {
          case eTransformErrorAction.ExceptionOnError:
            throw;

          case eTransformErrorAction.IgnoreOnError:
            break;

          case eTransformErrorAction.QuarantineOnError:
            break;
        }
      }
      finally
      {
        DisposeObj(allocationCoordinator);
        DisposeObj(bomRecord);
        DisposeObj(bomProcessingTask);
        DisposeObj(bomBuildCoordinator);
        DisposeObj(warehouseCollection);

        // If the iterator was left on a child record, this moves it back to the parent level so
        // the next Read in CreateTransactions sees top-level records.
        if (_iterator.Item().TransactionId != SAGE200_BOM_BUILD)
          _iterator.MoveParent();
      }
    }

    /// <summary>
    /// Selects what goes out on a transfer's traceable adjustment. Serial-numbered items are
    /// auto-selected when the record's AutoGenerateSerials parses as true. Otherwise each
    /// TraceableAdjustmentItem child of the current record is matched against the adjustment's
    /// items, and the adjustment is then confirmed.
    /// </summary>
    public void ProcessTraceableDetail(LocationMovementTransfer transfer, Transaction detailTransaction, TraceableTypeEnum traceableType)
    {
      TraceableAdjustment tmpTraceableAdj = transfer.TraceableAdjustment;
      // Registers Ex20602Exception as an allowed warning for this adjustment before Populate fills
      // its item list.
      Sage.Accounting.Application.AllowableWarnings.Add(tmpTraceableAdj, typeof(Sage.Accounting.Exceptions.Ex20602Exception));
      ITraceableItems traceableItems = ((TraceableGoodsOutAdjustment)transfer.TraceableAdjustment).AdjustmentItems;

      tmpTraceableAdj.Populate();

      bool isInTraceableChild = false;

      try
      {
        // Serial auto generate config
        if (traceableType == TraceableTypeEnum.SerialNumbered)
        {
          bool autoGen = false;
          object autoGenValue = detailTransaction.GetValueNullReturn("AutoGenerateSerials");

          // The value is parsed from its string form, so a bool true or the text "True" or "true"
          // enables auto generation, while anything unparsable counts as false.
          if (autoGenValue != null && bool.TryParse(autoGenValue.ToString(), out autoGen) && autoGen)
          {
            tmpTraceableAdj.AutoSelect();
            tmpTraceableAdj.Confirm();
            // Returning here still runs the finally block, which does nothing because no child
            // level was entered.
            return;
          }
        }

        if (_iterator.HasChild(SAGE200_STK_TFR_TRACEABLE_ITEM))
        {
          if (_iterator.MoveChild(SAGE200_STK_TFR_TRACEABLE_ITEM))
          {
            isInTraceableChild = true;
            while (_iterator.Read())
            {
              AddAdjustOutTraceableItem(tmpTraceableAdj.AdjustmentItems, traceableType, _iterator.Item());
            }
          }
        }

        tmpTraceableAdj.Confirm();
      }
      finally
      {
        // The iterator is moved back to the parent only if MoveChild succeeded, including when a
        // traceable item fails partway through the children.
        if (isInTraceableChild)
          _iterator.MoveParent();
      }
    }

    /// <summary>
    /// Marks the adjustment items that match one traceable record. An item matches only when it
    /// equals every identifier the record supplies (IdentificationNo, SellByDate or both), so a
    /// record supplying neither selects nothing. Batch-numbered stock spreads the absolute quantity
    /// over matching items in order, each taking at most its AvailableQuantity: 10 over items with
    /// 6 and 8 available adds 6, then 4, and stops. Serial-numbered stock selects only the first
    /// match.
    /// </summary>
    private void AddAdjustOutTraceableItem(ITraceableItems traceableItems, TraceableTypeEnum traceableType, Transaction traceableTransaction)
    {
      try
      {
        // Field presence is read from the first traceable record only and reused for the rest.
        if (!_hasCachedTraceable)
          CacheTraceableEntry(traceableTransaction);

        string identificationNo = string.Empty;
        DateTime tranSellByDate = DateTime.MinValue;

        if (_hasTraceableBatchSerialFld && traceableTransaction.IsFieldSet("IdentificationNo"))
        {
          identificationNo = traceableTransaction.GetValue<string>("IdentificationNo");
        }

        if (_hasTraceableSellByFld && traceableTransaction.IsFieldSet("SellByDate"))
        {
          // The time of day is dropped before the value is compared with each item's SellByDate.
          tranSellByDate = traceableTransaction.GetValue<DateTime>("SellByDate").Date;
        }

        // The sign is dropped, so -5 and 5 both take 5 units.
        decimal remainingQty = Math.Abs(traceableTransaction.GetValue<decimal>("Quantity"));

        foreach (TraceableAdjustmentItem traceableItem in traceableItems)
        {
          bool isTraceableMatch = true;
          bool fieldMatcher = false;

          if (!String.IsNullOrEmpty(identificationNo))
          {
            isTraceableMatch = traceableItem.IdentificationNo == identificationNo && isTraceableMatch;
            fieldMatcher = true;
          }

          if (tranSellByDate != DateTime.MinValue)
          {
            isTraceableMatch = traceableItem.SellByDate == tranSellByDate && isTraceableMatch;
            fieldMatcher = true;
          }

          if (isTraceableMatch && fieldMatcher)
          {
            traceableItem.IsSelected = true;
            if (traceableType == TraceableTypeEnum.BatchNumbered)
            {
              var adjustQty = remainingQty > traceableItem.AvailableQuantity ? traceableItem.AvailableQuantity : remainingQty;

              remainingQty -= adjustQty;
              traceableItem.Quantity += adjustQty;

              if (remainingQty == 0)
                break;
            }
            else
            {
              break;
            }
          }
        }
      }
      catch (Exception ex)
      {
        _sageWrap.LogError(traceableTransaction, ex, Sage200Rsrc.TRACE_ITEM_ERROR);
        // QuarantineOnError logs and carries on with the next traceable record; the other two
        // actions rethrow after logging.
        switch (_errAction)
        {
          case eTransformErrorAction.QuarantineOnError:
            break;

          case eTransformErrorAction.ExceptionOnError:
          case eTransformErrorAction.IgnoreOnError:
            throw;
        }
      }
    }

    #endregion Entry Creation

    #region Cache Methods

    private void CacheTransactionFields(Transaction transaction)    {}

    /// <summary>
    /// Records whether traceable records carry IdentificationNo and SellByDate, and sets the flag
    /// that keeps this from running again.
    /// </summary>
    private void CacheTraceableEntry(Transaction transaction)
    {
      this._hasTraceableBatchSerialFld = transaction.HasField("IdentificationNo");
      this._hasTraceableSellByFld = transaction.HasField("SellByDate");

      this._hasCachedTraceable = true;
    }

    #endregion Cache Methods

    #region Dispose

    /// <summary>
    /// Disposes the object when it is not null; a null argument is ignored.
    /// </summary>
    private void DisposeObj(IDisposable obj)
    {
      if (obj != null)
      {
        obj.Dispose();
        obj = null;
      }
    }

    /// <summary>
    /// The finalizer passes false, which disposes nothing, because the managed objects it would
    /// reach may already have been finalized.
    /// </summary>
    ~BOMBuild()
    {
      Dispose(false);
    }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Disposes the write-off categories, the stock items and the Sage wrapper received in
    /// Initialise, so the wrapper passed in is disposed together with this import.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
      if (disposing)
      {
        DisposeObj(this._writeOffCategories);
        DisposeObj(this._stockItems);
        DisposeObj(this._sageWrap);
      }
    }

    #endregion Dispose
  }
}
