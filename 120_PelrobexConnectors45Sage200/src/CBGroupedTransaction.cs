/*
 * Imports Sage 200 cash book bank batches. Each top-level BankBatch record becomes one receipt or
 * payment batch whose type comes from its InstrumentType field, and each BatchEntry child becomes
 * a batch item filled by the SLReceipt or PLPayment helpers. Entries that need allocation are
 * committed early through reflection and then allocated against their EntryAllocation children.
 * PostBatch commits the batch on success; on error it deletes or commits depending on the error
 * action and on whether any item was allocated. The iterator is moved into the entry level and
 * back, and every exit path returns it to the batch level.
 */
using System;
using System.Reflection;

using Pelrobex.Data.Transform;
using Pelrobex.Resources;

using Sage.Accounting;
using Sage.Accounting.CashBook;
using Sage.Accounting.Exceptions;
using Sage.Accounting.Financials;
using Sage.Accounting.Nominal;
using Sage.Accounting.PurchaseLedger;
using Sage.Accounting.SalesLedger;
using Sage.Common.DataAccess;
using Sage.Common.Resources;

namespace Pelrobex.Connectors45.Sage200
{
  /// <summary>
  /// Must be initialised before CreateTransactions; disposing it also disposes the wrapper handed
  /// to Initialise.
  /// </summary>
  internal class CBGroupedTransaction : ISage200Import, IDisposable
  {
    #region Constants

    /// <summary>
    /// Record names: the top-level batches, their entry children, and each entry's allocation
    /// children, which are read by the SLReceipt and PLPayment helpers.
    /// </summary>
    private const string SAGE200_CB_BATCH = "BankBatch";
    private const string SAGE200_CB_ENTRY = "BatchEntry";
    private const string SAGE200_CB_ENTRY_ALLOCATION = "EntryAllocation";

    /// <summary>
    /// Besides enum numbers, InstrumentType accepts these four text values, matched exactly and
    /// case-sensitively.
    /// </summary>
    private const string FIELD_INSTRUMENT_TYPE = "InstrumentType";
    private const string SL_RECEIPT_TEXT_INSTR_TYPE = "SALESRECEIPT";
    private const string SL_PAYMENT_TEXT_INSTR_TYPE = "SALESPAYMENT";
    private const string PL_RECEIPT_TEXT_INSTR_TYPE = "PURCHASERECEIPT";
    private const string PL_PAYMENT_TEXT_INSTR_TYPE = "PURCHASEPAYMENT";
    #endregion Constants

    #region Member Variables

    private Sage.Accounting.Application _application;
    private eTransformErrorAction _errAction;
    private TransactionIterator _iterator;
    private Sage200APIWrapper _sageWrap;
    /// <summary>
    /// When true, the posting URN of an allocated entry is written back onto the batch record.
    /// </summary>
    private bool _tranHasURNFld;
    private string _transformId;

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
    /// Only the first record's id is checked before the loop; a mismatch stops the run with an
    /// import exception before any batch is created, and an empty iterator skips both the check and
    /// the loop.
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
        if(tranId != SAGE200_CB_BATCH)
          throw new Sage200ImportException(string.Format(Sage200Rsrc.INVALID_ENTRY_TRAN_ID, tranId, SAGE200_CB_BATCH));
      }

      int transactionsCompleted = 0;

      while (_iterator.Read())
      {
        Transaction transaction = _iterator.Item();
        this._sageWrap.AuditController.OnProcess(this._transformId, transaction);

        this.CreateEntry(transaction);

        transactionsCompleted ++;
        MemoryManager.UpdateReleaseMemory(ref transactionsCompleted);
      }
    }

    /// <summary>
    /// Batches are committed inside CreateEntry, so there is no separate post step and calling this
    /// throws.
    /// </summary>
    void ISage200Import.Post()
    {
      throw new NotSupportedException();
    }

    /// <summary>
    /// Builds one bank batch from a top-level record and its BatchEntry children. The unspecified
    /// batch turns the instrument type into a specific trade batch, whose header comes from the
    /// record, with the currency rate set with 5 passed as its decimal precision. Each entry is
    /// added as a receipt or payment item, and the batch is then posted, or handled in the catch
    /// block according to the error action.
    /// </summary>
    private void CreateEntry(Transaction transaction)
    {
      bool inEntryAllocation = false;
      UnspecifiedBankBatch unspecifiedBankBatch = null;
      TradeBankBatch bankBatch = null;

      try
      {
        unspecifiedBankBatch = UnspecifiedBankBatchFactory.Factory.CreateNew();
        unspecifiedBankBatch.BatchType = this.GetInstrumentType(transaction);
        bankBatch = unspecifiedBankBatch.SpecifiedBatch;
        // The Bank field holds a bank reference, which the wrapper looks up to get the bank object
        // that is set on the batch.
        _sageWrap.SetField(bankBatch, "Bank", _sageWrap.GetBankByReference(transaction.GetValue<string>("Bank")));
        _sageWrap.SetField(bankBatch, "BatchDate", transaction);
        _sageWrap.SetField(bankBatch, "BatchReference", transaction);
        _sageWrap.SetField(bankBatch, "BatchDescription", transaction);
        _sageWrap.SetFieldDecimal(bankBatch.CurrencyCoordinator, "DefinedCurrencyToRate", transaction, 5);

        if (_iterator.MoveChild(SAGE200_CB_ENTRY))
        {
          // Set before reading entries so the finally block can return the iterator to the batch
          // level if an entry fails.
          inEntryAllocation = true;

          while (_iterator.Read())
          {
            Transaction entryTransaction = _iterator.Item();

            // Only sales receipt, sales payment and purchase payment batches add items; entries of
            // any other batch type are read past and the batch is posted without them.
            if (bankBatch is SalesBankReceiptBatch)
            {
              SalesBankReceiptBatch salesBankReceiptBatch = (SalesBankReceiptBatch)bankBatch;
              SalesBankReceiptBatchItem salesInstrumentBatchItem = (SalesBankReceiptBatchItem)((SalesBankReceiptBatch)bankBatch).CreateBatchItem();
              SalesBankBatchItemReceiptInstrument salesInstrument = (SalesBankBatchItemReceiptInstrument)salesInstrumentBatchItem.TradeInstrument;
              SLReceipt.SetReceiptValues(entryTransaction, salesInstrument, _sageWrap);

              // An entry with no allocation children is just updated and added to the batch.
              if (!SLReceipt.RequiresAllocation(entryTransaction, _iterator, SAGE200_CB_ENTRY_ALLOCATION))
              {
                salesInstrumentBatchItem.Update();
                salesBankReceiptBatch.Items.Add(salesInstrumentBatchItem);
              }
              else
              {
                // An entry needing allocation is first committed by calling the item's non-public
                // instance Commit method, found by reflection. It is then updated and added to the
                // batch before allocation runs against its instrument.
                MethodInfo commitForBatchEntry = salesInstrumentBatchItem.GetType().GetMethod("Commit",
                  BindingFlags.Instance | BindingFlags.NonPublic);
                commitForBatchEntry.Invoke(salesInstrumentBatchItem, null);

                salesInstrumentBatchItem.Update();
                salesBankReceiptBatch.Items.Add(salesInstrumentBatchItem);

                // Flagging the item as allocated lets PostBatch keep the batch rather than delete
                // it if a later error occurs.
                salesInstrumentBatchItem.ItemAllocated = true;
                SLReceipt.AllocateReceipt(salesInstrument, entryTransaction, _iterator, _sageWrap, _errAction, SAGE200_CB_ENTRY_ALLOCATION);

                if (_tranHasURNFld)
                {
                  // The URN is written onto the top-level batch record, so when several entries
                  // are allocated the last one's URN is the value that remains.
                  transaction.SetFieldValue("URN", salesInstrument.PostingReference.URN, true);
                }
              }
            }
            else if (bankBatch is SalesBankPaymentBatch)
            {
              // Sales payments use the same SLReceipt helpers as receipts, applied to the payment
              // instrument.
              SalesBankPaymentBatch salesBankPmtBatch = (SalesBankPaymentBatch)bankBatch;
              SalesBankPaymentBatchItem salesInstrumentBatchItem = (SalesBankPaymentBatchItem)((SalesBankPaymentBatch)bankBatch).CreateBatchItem();
              SalesBankBatchItemPaymentInstrument salesInstrument = salesInstrumentBatchItem.Instrument;
              SLReceipt.SetReceiptValues(entryTransaction, salesInstrument, _sageWrap);

              if (!SLReceipt.RequiresAllocation(entryTransaction, _iterator, SAGE200_CB_ENTRY_ALLOCATION))
              {
                salesInstrumentBatchItem.Update();
                salesBankPmtBatch.Items.Add(salesInstrumentBatchItem);
              }
              else
              {
                MethodInfo commitForBatchEntry = salesInstrumentBatchItem.GetType().GetMethod("Commit",
                  BindingFlags.Instance | BindingFlags.NonPublic);
                commitForBatchEntry.Invoke(salesInstrumentBatchItem, null);

                salesInstrumentBatchItem.Update();
                salesBankPmtBatch.Items.Add(salesInstrumentBatchItem);

               SLReceipt.AllocateReceipt(salesInstrument, entryTransaction, _iterator, _sageWrap, _errAction, SAGE200_CB_ENTRY_ALLOCATION);

                if (_tranHasURNFld)
                {
                  transaction.SetFieldValue("URN", salesInstrument.PostingReference.URN, true);
                }
              }
            }
            else if (bankBatch is PurchaseBankPaymentBatch)
            {
              // Purchase payments follow the sales receipt path, using the PLPayment helpers.
              PurchaseBankPaymentBatch payableBankPmtBatch = (PurchaseBankPaymentBatch)bankBatch;
              PurchaseBankPaymentBatchItem payableInstrumentBatchItem = (PurchaseBankPaymentBatchItem)((PurchaseBankPaymentBatch)bankBatch).CreateBatchItem();
              PurchaseBankBatchItemPaymentInstrument payableInstrument = (PurchaseBankBatchItemPaymentInstrument)payableInstrumentBatchItem.TradeInstrument;
              PLPayment.SetPaymentValues(entryTransaction, payableInstrument, _sageWrap);

              if (!PLPayment.RequiresAllocation(entryTransaction, _iterator, SAGE200_CB_ENTRY_ALLOCATION))
              {
                payableInstrumentBatchItem.Update();
                payableBankPmtBatch.Items.Add(payableInstrumentBatchItem);
              }
              else
              {
                MethodInfo commitForBatchEntry = payableInstrumentBatchItem.GetType().GetMethod("Commit",
                  BindingFlags.Instance | BindingFlags.NonPublic);
                commitForBatchEntry.Invoke(payableInstrumentBatchItem, null);

                payableInstrumentBatchItem.Update();
                payableBankPmtBatch.Items.Add(payableInstrumentBatchItem);

                payableInstrumentBatchItem.ItemAllocated = true;

                PLPayment.AllocatePayment(payableInstrument, entryTransaction, _iterator, _sageWrap, _errAction, SAGE200_CB_ENTRY_ALLOCATION);

                if (_tranHasURNFld)
                {
                  transaction.SetFieldValue("URN", payableInstrument.PostingReference.URN, true);
                }
              }
            }
          }

          // Back at batch level after the last entry; clearing the flag keeps the finally block
          // from moving up a second time.
          _iterator.MoveParent();;
          inEntryAllocation = false;
        }

        // Posted as a normal batch and only then audited as inserted.
        this.PostBatch(bankBatch, false);
        _sageWrap.AuditController.OnInsert(_transformId, transaction);
      }
      catch (Exception ex)
      {
        // If anything in this block throws, including the rethrow for ExceptionOnError, the inner
        // catch rethrows the original exception ex.
        try
        {
          switch (_errAction)
          {
            // IgnoreOnError cleans up the batch through PostBatch, logs, and carries on with the
            // next record.
            case eTransformErrorAction.IgnoreOnError:
              this.PostBatch(bankBatch, true);
              _sageWrap.LogError(transaction, ex, Sage200Rsrc.CB_BATCH_IMP_ERR);
              break;

            case eTransformErrorAction.ExceptionOnError:
              this.PostBatch(bankBatch, true);
              _sageWrap.LogError(transaction, ex, Sage200Rsrc.CB_BATCH_IMP_ERR);
              throw;

            // QuarantineOnError commits the batch with whatever items it holds, logs it as saved,
            // and audits the record as inserted.
            case eTransformErrorAction.QuarantineOnError:
              this.PostBatch(bankBatch, false);
              _sageWrap.LogError(transaction, ex, Sage200Rsrc.CB_BATCH_IMP_ERR_SAVED);
              _sageWrap.AuditController.OnInsert(_transformId, transaction);
              break;
          }
        }
        catch (Exception)
        {
          throw ex;
        }
      }
      finally
      {
        // Returns the iterator to the batch level only if an error happened while it was inside
        // the entries.
        if(inEntryAllocation)
          _iterator.MoveParent();
        
        // Only the unspecified batch is disposed; bankBatch was obtained from it.
        this.DisposeObj(unspecifiedBankBatch);
      }
    }

    #region Helpers

    /// <summary>
    /// Maps InstrumentType to a batch type. An empty or missing value gives BankReceipt. A number
    /// that is a defined BankBatchTypeEnum value must be BankReceipt or BankPayment or the import
    /// fails, and a number that is not defined falls back to BankPayment. Text must be one of the
    /// four constants, so PURCHASEPAYMENT gives PurchaseBankPayment, and any other text fails.
    /// </summary>
    private BankBatchTypeEnum GetInstrumentType(Transaction transaction)
    {
      string instrType = transaction.GetValueNullReturn(FIELD_INSTRUMENT_TYPE) as String;

      if (String.IsNullOrEmpty(instrType))
        return BankBatchTypeEnum.BankReceipt;

      int instrTypeNo = 0;
      BankBatchTypeEnum instrumentType = BankBatchTypeEnum.BankPayment;

      if (int.TryParse(instrType, out instrTypeNo))
      {
        if (Enum.IsDefined(typeof(BankBatchTypeEnum), instrTypeNo))
        {
          instrumentType = (BankBatchTypeEnum)instrTypeNo;

          if (instrumentType != BankBatchTypeEnum.BankReceipt && instrumentType != BankBatchTypeEnum.BankPayment)
          {
            throw new Sage200ImportException(string.Format(Sage200Rsrc.INVALID_INSTRUMENT_TYPE, instrType));
          }
        }
      }
      else
      {
        switch (instrType)
        {
          case SL_RECEIPT_TEXT_INSTR_TYPE:
            return BankBatchTypeEnum.BankReceipt;

          case SL_PAYMENT_TEXT_INSTR_TYPE:
            return BankBatchTypeEnum.BankPayment;

          case PL_PAYMENT_TEXT_INSTR_TYPE:
            return BankBatchTypeEnum.PurchaseBankPayment;

          case PL_RECEIPT_TEXT_INSTR_TYPE:
            return BankBatchTypeEnum.PurchaseBankReceipt;

          default:
            throw new Sage200ImportException(string.Format(Sage200Rsrc.INVALID_INSTRUMENT_TYPE, instrType));
        }
      }

      return instrumentType;
    }

    /// <summary>
    /// Commits or deletes the batch. With errorBatch false, each of the three handled batch types
    /// is committed. With errorBatch true, a sales receipt or purchase payment batch is committed
    /// if at least one item is flagged allocated and deleted otherwise: items [not allocated,
    /// allocated] commit and [not allocated] deletes. A sales payment batch is committed either
    /// way.
    /// </summary>
    private void PostBatch(TradeBankBatch bankBatch, bool errorBatch)
    {
      bool errorBatchClean = true;
      bool errorAlloc = false;

      if (errorBatch)
      {
        System.Collections.Generic.List<int> entriesToRemove = new System.Collections.Generic.List<int>();

        if (bankBatch is SalesBankReceiptBatch)
        {
          SalesBankReceiptBatch tmpBatch = bankBatch as SalesBankReceiptBatch;

          for (int i = 0; i < tmpBatch.Items.Count; i++)
          {
            SalesBankReceiptBatchItem tmpEntry = tmpBatch.Items[i];

            // Items flagged allocated went through the early Commit in CreateEntry; finding one
            // sets errorAlloc, which keeps the batch.
            if(!tmpEntry.ItemAllocated)
            {
              entriesToRemove.Add(i);
            }
            else
              errorAlloc = errorBatchClean;
          }
        }
        else if (bankBatch is PurchaseBankPaymentBatch)
        {
          PurchaseBankPaymentBatch tmpBatch = bankBatch as PurchaseBankPaymentBatch;

          for (int i = 0; i < tmpBatch.Items.Count; i++)
          {
            PurchaseBankPaymentBatchItem tmpEntry = tmpBatch.Items[i];

            if (!tmpEntry.ItemAllocated)
            {
              entriesToRemove.Add(i);
            }
            else
              errorAlloc = errorBatchClean;
          }
        }
      }


      if (bankBatch is SalesBankReceiptBatch)
      {
        if (errorBatch && !errorAlloc)
          (bankBatch as SalesBankReceiptBatch).Delete();
        else
          (bankBatch as SalesBankReceiptBatch).Commit();
      }
      else if (bankBatch is SalesBankPaymentBatch)
      {
        (bankBatch as SalesBankPaymentBatch).Commit();
      }
      else if (bankBatch is PurchaseBankPaymentBatch)
      {
        if (errorBatch && !errorAlloc)
          (bankBatch as PurchaseBankPaymentBatch).Delete();
        else
          (bankBatch as PurchaseBankPaymentBatch).Commit();
      }
    }

    #endregion Helpers Helper methods

    #region Misc Helpers

    private void CacheTransactionFields(Transaction trn)
    {
    }

    #endregion Misc Helpers

    #region Disposal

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
    /// The finalizer passes false, which disposes nothing, because the wrapper may already have
    /// been finalized.
    /// </summary>
    ~CBGroupedTransaction()
    {
      Dispose(false);
    }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Disposes the wrapper received in Initialise along with this import.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
      if (disposing)
      {
        this.DisposeObj(this._sageWrap);
      }
    }

    #endregion Disposal
  }
}
