/*
 * Imports direct-delivery goods receipts against the purchase orders linked to a Sage 200 sales
 * order, and posts them as receipt adjustments. CreateTransactions checks that the first header
 * has the expected transaction ID, caches per-run objects, then passes each header to CreateEntry.
 * CreateEntry finds the sales order named in the header, loads its linked receipt lines and locks
 * every purchase order involved. It then steps the iterator into the header's detail children,
 * where UpdateDetailEntry sets each matched line's quantity and traceable data, and finally posts.
 * Header, line and traceable-item errors are logged, then rethrown or swallowed according to the
 * error action given in Initialise.
 */
using System;
using Sage.ObjectStore;
using Sage.Accounting.POP;
using Sage.Accounting.Common;
using Sage.Accounting.SOP;
using Sage.Accounting.Stock;
using Sage.Accounting.Exceptions;
using Sage.Accounting.PurchaseLedger;

namespace Pelrobex.Connectors.Sage200
{
  /// <summary>
  /// Purchases Receipt of Outstanding Goods Adjustment (Direct Delivery) - POPDirectDeliveryReceiptAdjustment
  /// </summary>
  class POPPurchaseReceiptConfirmDirectDelivery : ISage200Import, IDisposable
  {
    /// <summary>
    /// Transaction IDs for the header, its detail children and the traceable children of a detail.
    /// The header ID is checked against the first record; the other two select child levels in the
    /// iterator.
    /// </summary>
    private const string SAGE200_POP_RCP_RTN_DIR_DEL_HDR         = "POPDirectDeliveryReceiptAdjustment";
    private const string SAGE200_POP_RCP_RTN_DIR_DEL_DTL         = "POPReceiptReturnItem";
    private const string SAGE200_POP_RCP_RTN_DTL_DIR_DEL_TRACEABLE_ITEM = "TraceableAdjustmentItem";

    /// <summary>
    /// Field names read from the header and detail transactions; the detail fields decide how an
    /// imported line is matched and whether serial numbers are generated.
    /// </summary>
    private const string FIELD_HDR_SALES_ORDER                  = "SalesOrderNo";
    private const string FIELD_HDR_LATEST_DEL_DATE              = "LatestDeliveryDate";
    private const string FIELD_DTL_SOP_ORDER_RETURN_LINE_ID     = "SOPOrderReturnLineID";
    private const string FIELD_DTL_POP_STOCK_ITEM               = "StockItem";
    private const string FIELD_DTL_POP_AUTO_GEN_SERIALS         = "AutoGenerateSerials";
    private const string FIELD_DTL_POP_AUTO_GEN_SERIAL_START    = "AutoGenerateSerialStart";

    /// <summary>
    /// State filled by Initialise and the Cache methods and shared by every record of one run. The
    /// two flags record whether optional fields exist in the transaction layout, so each record
    /// doesn't have to test for them.
    /// </summary>
    private Sage.Accounting.Application           _application;
    private bool                                  _cachedDetailFields;
    private Pelrobex.Resources.eTransformErrorAction   _errAction;
    private Pelrobex.Data.Transform.TransactionIterator _iterator;
    private Sage.Accounting.POP.POPLedger         _popLedger;
    private Sage200APIWrapper                     _sageWrap;
    private Suppliers                             _suppliers;
    private bool                                  _tranHasDocumentNoFld;
    private bool                                  _tranHasMatchMethodFld;
    private string                                _transformId;
    private Warehouses                            _warehouses;

    /// <summary>
    /// Init class
    /// </summary>
    void ISage200Import.Initialise(string transformId, Pelrobex.Data.Transform.TransactionIterator iterator, Pelrobex.Resources.eERPUpdateOperation updateOperation, Pelrobex.Resources.eTransformErrorAction errorAction, Sage200APIWrapper wrapper)
    {
      // Stores the arguments for CreateTransactions; updateOperation is not kept.
      _transformId = transformId;
      _iterator    = iterator;
      _errAction   = errorAction;
      _sageWrap    = wrapper;
      _application = wrapper.Application;
    }

    /// <summary>
    /// Is Print job
    /// </summary>
    bool ISage200Import.IsPrintJob { get { return false; } }

    /// <summary>
    /// Create and Post Confirmation
    /// </summary>
    void ISage200Import.CreateTransactions()
    {
      string hdrTransactionId = string.Empty;

      // When the iterator has any record, the first one is inspected before the read loop. Its
      // fields are cached once, and a transaction ID other than the header ID stops the whole run
      // with an exception.
      if (!_iterator.EOF)
      {
        _iterator.MoveFirst();
        Pelrobex.Data.Transform.Transaction transaction = _iterator.Item();
        hdrTransactionId = transaction.TransactionId;

        CacheTransactionFields(transaction);

        if (hdrTransactionId != SAGE200_POP_RCP_RTN_DIR_DEL_HDR)
          throw new Exception(string.Format(Sage200Rsrc.INVALID_ENTRY_TRAN_ID, hdrTransactionId, SAGE200_POP_RCP_RTN_DIR_DEL_HDR));
      }

      int recordCount = 0;
      // Each header goes through CreateEntry, which handles its own errors unless the error action
      // is abort; in that case the exception ends this loop. The counter is passed by reference,
      // so MemoryManager can change it.
      while (_iterator.Read())
      {
        Pelrobex.Data.Transform.Transaction transaction = _iterator.Item();
        _sageWrap.AuditController.OnProcess(_transformId, transaction);
        CreateEntry(transaction);

        recordCount++;
        MemoryManager.UpdateReleaseMemory(ref recordCount);
      }
    }

    /// <summary>
    /// Post Transactions
    /// </summary>
    void ISage200Import.Post()
    {
    }

    /// <summary>
    /// Create Entry
    /// </summary>
    private void CreateEntry(Pelrobex.Data.Transform.Transaction transaction)
    {
      // One adjustment object per header; the finally block clears its locks and disposes it
      // whatever happens.
      Sage.Accounting.POP.POPDirectDeliveryReceiptAdjustment receiptReturn = new POPDirectDeliveryReceiptAdjustment();
      try
      {
        // Throws when the header's sales order number matches no order, and that error lands in
        // the catch below like any other record error.
        SOPOrder sopOrder = RetrieveMatchingSalesOrder(transaction);

        // Set up the properties.
        _sageWrap.SetField(receiptReturn, "DoConfirmOnReceipt", false);
        // AdjustmentDate, SupplierGRNNo and LatestDeliveryDate take their values from the
        // transaction, while DoConfirmOnReceipt and DoGoodsReceived are fixed for every record.
        _sageWrap.SetField(receiptReturn, "AdjustmentDate", transaction);
        _sageWrap.SetField(receiptReturn, "DoGoodsReceived", true);
        _sageWrap.SetField(receiptReturn, "SupplierGRNNo", transaction);
        _sageWrap.SetField(receiptReturn, FIELD_HDR_LATEST_DEL_DATE, transaction);

        // Create criteria
        IPOPReceiptReturnViewBuilder viewBuilder = SalesOrderCriteria(sopOrder, transaction);

        // Populate the purchase order returns view (this is where the locking occurs).
        receiptReturn.PopulateReceiptReturns(viewBuilder);

        // If the sales order has no linked receipt lines, nothing is locked, posted or audited,
        // and the record ends without an error.
        if (!receiptReturn.ReceiptReturnItems.IsEmpty)
        {
          // Writing the Lock information.
          foreach (POPReceiptReturnItem item in receiptReturn.ReceiptReturnItems)
          {
            // Each receipt line adds a lock keyed on its purchase order ID, with the order's
            // number, date, account and value attached; lines of the same order produce the same
            // key.
            ConcurrencyLockKey key = new ConcurrencyLockKey("POPOrder", item.POPOrderReturnID.ToString());
            ConcurrencyLock entryLock = receiptReturn.LockingCoordinator.CreateConcurrencyLock(key);
            entryLock.AddFieldValue(item.OrderReturnNo);
            entryLock.AddFieldValue(item.DocumentDate.ToShortDateString());
            entryLock.AddFieldValue(item.AccountNumber);
            entryLock.AddFieldValue(item.AccountName);
            entryLock.AddFieldValue(item.DocumentValue.ToString());
          }

          // Perform the Lock.
          receiptReturn.LockingCoordinator.Lock();

          // Posting only goes ahead when every requested lock was taken; otherwise the record
          // fails with a could-not-lock error that the catch handles.
          if (receiptReturn.LockingCoordinator.AllEntriesAreLocked)
          {
            if (!receiptReturn.ReceiptReturnItems.IsEmpty)
            {
              // Detail rows are optional: without them the receipt is posted with the lines as
              // PopulateReceiptReturns loaded them. With them, the iterator steps into the child
              // level, each row updates one matched line, and MoveParent returns to the header
              // level before posting.
              if (_iterator.HasChild(SAGE200_POP_RCP_RTN_DIR_DEL_DTL))
              {
                if (_iterator.MoveChild(SAGE200_POP_RCP_RTN_DIR_DEL_DTL))
                {
                  while (_iterator.Read())
                  {
                    UpdateDetailEntry(receiptReturn, sopOrder, _iterator.Item());
                  }
                  _iterator.MoveParent();
                }
              }

              receiptReturn.Post();
            }
            else
            {
              System.Diagnostics.Debug.WriteLine("There are no items to receive.");
            }
          }
          else
          {
            throw new Sage200ImportException(Sage200Rsrc.POP_RCP_COULD_NOT_LOCK);
          }

          // Auditing and the write-back of the generated AdjustmentGRNNo happen only after a
          // successful post, and the write-back only when the transaction layout has that field.
          _sageWrap.AuditController.OnInsert(_transformId, transaction);
          if (_tranHasDocumentNoFld)
            transaction.SetFieldValue("AdjustmentGRNNo", receiptReturn.AdjustmentGRNNo, true);
        }
      }
      catch(Exception e)
      {
        // Abort rethrows to stop the run; Continue and RejectRecord both drop this header and let
        // the read loop go on to the next one.
        _sageWrap.LogError(transaction, e, Sage200Rsrc.POP_PO_RCP_DD_CONF_ERR);

        switch (_errAction)
        {
          case Pelrobex.Resources.eTransformErrorAction.eTransformErrorActionAbort:
            throw;

          case Pelrobex.Resources.eTransformErrorAction.eTransformErrorActionContinue:
          case Pelrobex.Resources.eTransformErrorAction.eTransformErrorActionRejectRecord:
            break;
        }
      }
      finally
      {
        // If an exception escaped while the iterator was on the detail level, the iterator is
        // still on a child record here. Moving up one level puts it back among headers, so the
        // outer Read continues over headers.
        receiptReturn.LockingCoordinator.Clear();
        receiptReturn.Dispose();

        if (_iterator.Item().TransactionId != SAGE200_POP_RCP_RTN_DIR_DEL_HDR)
          _iterator.MoveParent();
      }
    }

    /// <summary>
    /// Criteria For Purchase Orders
    /// </summary>
    public IPOPReceiptReturnViewBuilder SalesOrderCriteria(SOPOrder sopOrder, Pelrobex.Data.Transform.Transaction transaction)
    {
      // The criteria come only from the sales order, selecting the purchase receipt lines linked
      // to it.
      POPLinkedSalesOrderReceiptReturnViewbuilder builder = new POPLinkedSalesOrderReceiptReturnViewbuilder();
      builder.SOPOrder = sopOrder;
      
      return builder;
    }

    /// <summary>
    /// Retrieve referenced sales order
    /// </summary>
    /// <returns>SOPOrder</returns>
    private static SOPOrder RetrieveMatchingSalesOrder(Pelrobex.Data.Transform.Transaction transaction)
    {
      // Looks the order up by DocumentNo equal to the header's SalesOrderNo. When several orders
      // match, the first found is used; when none match, this throws.
      string salesOrderNo = transaction.GetValue<string>(FIELD_HDR_SALES_ORDER);

      SOPOrders sopOrders = new SOPOrders();
      sopOrders.Query.Filters.Add(new Filter("DocumentNo", salesOrderNo));
      sopOrders.Find();

      if (sopOrders.Count == 0)
      {
        throw new Sage200ImportException(string.Format(Sage200Rsrc.POP_PUR_RCP_DIR_DEL_NO_SOP_ORDER, salesOrderNo));
      }

      return sopOrders.First;
    }
    
    /// <summary>
    /// Update Line
    /// </summary>
    private void UpdateDetailEntry(POPReceiptReturnAdjustment receiptReturn, SOPOrder sopOrder, Pelrobex.Data.Transform.Transaction dtlTransaction)
    {
      // The first detail row seen in the run decides whether the match-method field exists; later
      // rows are taken to share that layout.
      if (!_cachedDetailFields)
        CacheDetailFields(dtlTransaction);

      // FindReceiptDetailLine throws when nothing matches. Otherwise LineUnitQuantity is copied
      // from the row, and Ex20655Exception is registered as an allowable warning for the item
      // first.
      POPReceiptReturnItem popOrderItem = null;
      try
      {
        // find item
        popOrderItem = FindReceiptDetailLine(sopOrder.Lines, receiptReturn.ReceiptReturnItems, dtlTransaction);

        // Add allowable warning
        Sage.Accounting.Application.AllowableWarnings.Add(popOrderItem, typeof(Ex20655Exception));

        // Quantity
        _sageWrap.SetField(popOrderItem, "LineUnitQuantity", dtlTransaction);

        // Traceable
        if (popOrderItem.TraceableType != TraceableTypeEnum.NotSet)
        {
          // Only lines whose item is traceable go on to batch or serial handling.
          ProcessTraceableDetail(popOrderItem, dtlTransaction);
        }
      }
      catch(Exception e)
      {
        // Unlike the header handler, Continue rethrows here, so the whole header is abandoned.
        // Only RejectRecord skips just this line and lets the remaining rows and the post go
        // ahead.
        _sageWrap.LogError(dtlTransaction, e, Sage200Rsrc.POP_PO_RCP_DD_CONF_LINE_ERR);

        switch (_errAction)
        {
          case Pelrobex.Resources.eTransformErrorAction.eTransformErrorActionAbort:
          case Pelrobex.Resources.eTransformErrorAction.eTransformErrorActionContinue:
            throw;

          case Pelrobex.Resources.eTransformErrorAction.eTransformErrorActionRejectRecord:
            break;
        }
      }
    }

    /// <summary>
    /// Processes traceable detail
    /// </summary>
    /// <param name="popReceiptReturnItem">Line to be processed</param>
    /// <param name="detailTransaction">Transaction to be processed</param>
    public void ProcessTraceableDetail(POPReceiptReturnItem popReceiptReturnItem, Pelrobex.Data.Transform.Transaction detailTransaction)
    {
      /*
       * When no line quantity is imported, the default behaviour is to update the
       * Stock Unit Quantity according to the Stock Unit Outstanding Quantity.
       */
      if (!(detailTransaction.HasField("LineUnitQuantity") && detailTransaction.IsFieldSet("LineUnitQuantity")))
        popReceiptReturnItem.StockUnitQuantity = popReceiptReturnItem.StockUnitOutstandingQuantity;

      // Add allowable warnings.
      TraceablePOPGoodsInAdjustment traceableItem = (TraceablePOPGoodsInAdjustment)popReceiptReturnItem.TraceableAdjustment;
      // Registers the Ex20602Exception type as an allowable warning on the item's traceable
      // adjustment.
      Sage.Accounting.Application.AllowableWarnings.Add(traceableItem, typeof(Ex20602Exception));

      TraceableAdjustmentItems traceableItems = (TraceableAdjustmentItems)popReceiptReturnItem.TraceableAdjustment.AdjustmentItems;

      TraceableTypeEnum traceableType = popReceiptReturnItem.TraceableType;

      // Records whether this method moved the iterator into the traceable child level. The finally
      // block moves back up only in that case, including when an exception or the early return
      // leaves the try.
      bool traceableDetailMoved = false;
      try
      {
        if (traceableType == TraceableTypeEnum.Serial)
        {
          bool autoGenerateSerials = false;
          // Serial numbers are generated only when AutoGenerateSerials parses as a bool and is
          // true. bool.TryParse accepts "True" or "true" but not "1" or "Y"; those fall through to
          // the imported traceable rows. A start that is missing or not a number becomes 0. For
          // example, AutoGenerateSerials "true" with no start calls AutoGenerateNumbers with 0 and
          // the line quantity.
          if (bool.TryParse(detailTransaction.GetValueNullReturn(FIELD_DTL_POP_AUTO_GEN_SERIALS)?.ToString(), out autoGenerateSerials) && autoGenerateSerials)
          {
            decimal start;
            if (!decimal.TryParse(detailTransaction.GetValueNullReturn(FIELD_DTL_POP_AUTO_GEN_SERIAL_START)?.ToString(), out start)) start = 0L;

            traceableItem.AutoGenerateNumbers(start, popReceiptReturnItem.LineUnitQuantity);
            // Returning here skips both the traceable child rows and Confirm.
            return;
          }
        }

        // perform prior to traceable iterator processing
        if (_iterator.HasChild(SAGE200_POP_RCP_RTN_DTL_DIR_DEL_TRACEABLE_ITEM))
        {
          // Each traceable child row becomes one adjustment item; Confirm is called even when
          // there are no child rows.
          if (_iterator.MoveChild(SAGE200_POP_RCP_RTN_DTL_DIR_DEL_TRACEABLE_ITEM))
          {
            traceableDetailMoved = true;
            while (_iterator.Read())
            {
              AddTraceableItem(traceableItems, traceableType, _iterator.Item());
            }
          }
        }

        traceableItem.Confirm();
      }
      finally
      {
        if (traceableDetailMoved)
        {
          _iterator.MoveParent();
        }
      }
    }

    /// <summary>
    /// Populates the traceable items collection
    /// </summary>
    /// <param name="traceableItems">collection of traceable items to add to</param>
    /// <param name="traceableType">type of traceable item</param>
    /// <param name="traceableTransaction">transaction with traceable details to add</param>
    private void AddTraceableItem(TraceableAdjustmentItems traceableItems, TraceableTypeEnum traceableType, Pelrobex.Data.Transform.Transaction traceableTransaction)
    {
      try
      {
        // Each traceable row adds one new, selected item carrying the row's identification number.
        TraceableAdjustmentItem adjustmentItem = (TraceableAdjustmentItem)traceableItems.AddNew();
        _sageWrap.SetField(adjustmentItem, "IsSelected", true);
        _sageWrap.SetField(adjustmentItem, "IdentificationNo", traceableTransaction);
        // Batch rows carry their own sell-by date and quantity; any other traceable type, such as
        // serial, uses a quantity of one per row, with 5 passed to SetFieldDecimal in both cases.
        if (traceableType == TraceableTypeEnum.Batch)
        {
          _sageWrap.SetField(adjustmentItem, "SellByDate", traceableTransaction);
          _sageWrap.SetFieldDecimal(adjustmentItem, "Quantity", traceableTransaction, 5);
        }
        else
        {
          _sageWrap.SetFieldDecimal(adjustmentItem, "Quantity", decimal.One, 5);
        }

        // AddGoodsInItem is called only after all of the item's fields are set.
        adjustmentItem.AddGoodsInItem();
      }
      catch(Exception e)
      {
        // As for lines, Continue rethrows, and only RejectRecord skips the single traceable row.
        _sageWrap.LogError(traceableTransaction, e, Sage200Rsrc.POP_PO_ORDER_LINE_ERR);

        switch (_errAction)
        {
          case Pelrobex.Resources.eTransformErrorAction.eTransformErrorActionAbort:
          case Pelrobex.Resources.eTransformErrorAction.eTransformErrorActionContinue:
            throw;

          case Pelrobex.Resources.eTransformErrorAction.eTransformErrorActionRejectRecord:
            break;
        }
      }
    }

    /// <summary>
    /// finds select item
    /// </summary>
    private POPReceiptReturnItem FindReceiptDetailLine(SOPOrderReturnLines sopOrderReturnLines, POPReceiptReturnItems receiptReturnItems, Pelrobex.Data.Transform.Transaction dtlTransaction)
    {
      // The match uses the SOP line ID unless the layout has the match-method field, that field is
      // set on this row, and its value is non-zero; then the line is matched on item code. For
      // example, a match value of 0 or unset reads SOPOrderReturnLineID, while 1 reads StockItem.
      bool bMatchStockItem = (!_tranHasMatchMethodFld || !dtlTransaction.IsFieldSet(Pelrobex.Resources.GlobalResources.SAGE_200_FLD_DTL_MATCH_BY_FLD)) ||
                             (dtlTransaction.GetValue<int>(Pelrobex.Resources.GlobalResources.SAGE_200_FLD_DTL_MATCH_BY_FLD) == 0);
      
      string transactionField = (bMatchStockItem) ? FIELD_DTL_SOP_ORDER_RETURN_LINE_ID : FIELD_DTL_POP_STOCK_ITEM;

      string matchingValue = string.Empty;
      // The chosen field must exist and be set on the row; otherwise the line fails with a message
      // naming that field.
      if (dtlTransaction.HasField(transactionField) && dtlTransaction.IsFieldSet(transactionField))
      {
        matchingValue = dtlTransaction.GetValue<string>(transactionField);
      }
      else
      {
        throw new Sage200ImportException(string.Format(Sage200Rsrc.MATCH_FLD_NOT_SET, transactionField));
      }

      POPOrderReturnLine popOrderReturnLine = null;

      // The loop does not stop at the first hit, so when several sales lines share a value, such
      // as two lines with one item code, the last one wins.
      foreach (SOPOrderReturnLine sopLine in sopOrderReturnLines)
      {
        if (bMatchStockItem)
        {
          if ((sopLine.SOPOrderReturnLine).ToString() == matchingValue)
          {
            popOrderReturnLine = sopLine.POPOrderReturnLine;
          }
        }
        else
        {
          if (sopLine.ItemCode == matchingValue)
          {
            popOrderReturnLine = sopLine.POPOrderReturnLine;
          }
        }
      }

      // if still null, throw exception
      if (popOrderReturnLine == null)
      {
        throw new Sage200ImportException(string.Format(Sage200Rsrc.NO_MATCHING_LINE, transactionField, matchingValue));
      }

      // Now match on the POP Order return that we found
      foreach (POPReceiptReturnItem item in receiptReturnItems)
      {
        if (item.POPOrderReturnLineID == popOrderReturnLine.POPOrderReturnLine)
        {
          return item;
        }
      }

      throw new Sage200ImportException(string.Format(Sage200Rsrc.NO_MATCHING_LINE, transactionField, matchingValue));
    }

    /// <summary>
    /// Cache Transaction Fields
    /// </summary>
    private void CacheTransactionFields(Pelrobex.Data.Transform.Transaction transaction)
    {
      // Created once from the first header. Dispose releases the ledger and warehouses, and the
      // AdjustmentGRNNo flag gates the write-back in CreateEntry.
      _popLedger            = Sage.Accounting.POP.POPLedger.CreateNew();

      _tranHasDocumentNoFld = transaction.HasField("AdjustmentGRNNo");

      _warehouses           = new Sage.Accounting.Stock.Warehouses();
      _suppliers            = SuppliersFactory.Factory.CreateNew();
    }

    /// <summary>
    /// Cache Detail Fields
    /// </summary>
    private void CacheDetailFields(Pelrobex.Data.Transform.Transaction transaction)
    {
      _tranHasMatchMethodFld = transaction.HasField(Pelrobex.Resources.GlobalResources.SAGE_200_FLD_DTL_MATCH_BY_FLD);
      _cachedDetailFields = true;
    }

    /// <summary>
    /// Dispose Object
    /// </summary>
    private void DisposeObj(IDisposable obj)
    {
      // Tolerates null, so Dispose works even when Initialise or the field caching never ran.
      if (obj != null)
      {
        obj.Dispose();
        obj = null;
      }
    }

    /// <summary>
    /// Dispose Destructor
    /// </summary>
    ~POPPurchaseReceiptConfirmDirectDelivery()
    {
      // The finalizer path disposes nothing.
      Dispose(false);
    }

    /// <summary>
    /// Dispose
    /// </summary>
    public void Dispose()
    {
      Dispose(true);

      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Dispose
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
      // Disposes the wrapper received in Initialise as well as the cached ledger and warehouses,
      // so the wrapper is disposed along with this object.
      if (disposing)
      {
        DisposeObj(_popLedger);
        DisposeObj(_warehouses);
        DisposeObj(_sageWrap);
      }
    }

  }
}
