using Pelrobex.Resources;
using Sage.Accounting.CashBook;
using Sage.Accounting.Common;
using Sage.Accounting.PurchaseLedger;
using Sage.Accounting.SalesLedger;
using Sage.Accounting.TradeLedger;
using Sage.Common.Collections.Generic;
using System;
using System.Collections.Generic;
using System.Reflection;
using Pelrobex.Data.Transform;
using BankBatchTypeEnum = Sage.Accounting.BankBatchTypeEnum;

namespace Pelrobex.Connectors.Sage200
{
    /// <summary>
    /// Imports bank batch records: each top-level "BankBatch" record becomes one Sage trade bank
    /// batch, its "BatchEntry" children become batch items, and "EntryAllocation" children under
    /// those drive allocations.
    /// </summary>
    internal class CBGroupedTransaction : ISage200Import, IDisposable
    {
        #region - private members -

        //  XML element name constants
        private const string SAGE200_CB_BATCH = "BankBatch";
        private const string SAGE200_CB_ENTRY = "BatchEntry";
        private const string SAGE200_CB_ENTRY_ALLOCATION = "EntryAllocation";
        //  instrument type
        private const string FIELD_INSTRUMENT_TYPE = "InstrumentType";
        private const string SL_RECEIPT_TEXT_INSTR_TYPE = "SALESRECEIPT";
        private const string SL_PAYMENT_TEXT_INSTR_TYPE = "SALESPAYMENT";
        private const string PL_RECEIPT_TEXT_INSTR_TYPE = "PURCHASERECEIPT";
        private const string PL_PAYMENT_TEXT_INSTR_TYPE = "PURCHASEPAYMENT";


        private Sage.Accounting.Application _application;
        private Pelrobex.Resources.eTransformErrorAction _errAction;
        private TransactionIterator _iterator;
        private Sage200APIWrapper _sageWrap;
        private bool _tranHasURNFld = false;
        private string _transformId;

        #endregion


        #region - ISage200Import members -

        void ISage200Import.Initialise(string transformId, TransactionIterator iterator,
                                        Resources.eERPUpdateOperation updateOperation,
                                        Resources.eTransformErrorAction errorAction,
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
        /// The first record must be a BankBatch or the whole import is rejected. Each record is
        /// then audited and imported one by one, with memory released periodically by the running
        /// count.
        /// </summary>
        void ISage200Import.CreateTransactions()
        {
            string transactionId = string.Empty;

            if (!_iterator.EOF)
            {
                // MoveFirst repositions to the start so the Read loop below also visits the record
                // inspected here.
                _iterator.MoveFirst();
                Transaction trn = _iterator.Item();
                transactionId = trn.TransactionId;
                CacheTransactionFields(trn);

                //  check if Batch
                if (transactionId != SAGE200_CB_BATCH)
                {
                    throw new Sage200ImportException(string.Format(Sage200Rsrc.INVALID_ENTRY_TRAN_ID, transactionId, SAGE200_CB_BATCH));
                }
            }

            int i = 0;
            while(_iterator.Read())
            {
                Transaction trn = _iterator.Item();
                _sageWrap.AuditController.OnProcess(_transformId, trn);
                CreateEntry(trn);
                i++;
                MemoryManager.UpdateReleaseMemory(ref i);
            }
        }

        void ISage200Import.Post()
        {
            throw new NotImplementedException();
        }

        #endregion


        #region - entry processing -

        /// <summary>
        /// Builds, fills and posts one bank batch. On failure it reacts by _errAction. The iterator
        /// is always returned to the parent level, and the factory is always disposed.
        /// </summary>
        private void CreateEntry(Transaction transaction)
        {
            bool moveParentRequired = false;
            UnspecifiedBankBatch specBatchFactory = null;
            TradeBankBatch bankBatch = null;
            try
            {
                specBatchFactory = UnspecifiedBankBatchFactory.Factory.CreateNew();
                specBatchFactory.BatchType = GetInstrumentType(transaction);
                // SpecifiedBatch yields the concrete batch for the BatchType set just above, so
                // the type must be set before this cast.
                bankBatch = (TradeBankBatch)specBatchFactory.SpecifiedBatch;
                //  look for fields at this level - we dont care about
                _sageWrap.SetField(bankBatch, "Bank", _sageWrap.GetBankByReference(transaction.GetValue<string>("Bank")));
                _sageWrap.SetField(bankBatch, "BatchDate", transaction);
                _sageWrap.SetField(bankBatch, "BatchReference", transaction);
                _sageWrap.SetField(bankBatch, "BatchDescription", transaction);
                // The currency rate is written to 5 decimal places.
                _sageWrap.SetFieldDecimal(bankBatch.CurrencyCoordinator, "DefinedCurrencyToRate", transaction, 5);

                if (_iterator.MoveChild(SAGE200_CB_ENTRY))
                {
                    // Recorded so the finally block can restore the iterator level if an entry
                    // throws mid-loop.
                    moveParentRequired = true;

                    //  process child detail
                    while (_iterator.Read())
                    {
                        Transaction batchEntry = _iterator.Item();

                        //  we need to check if this is a receipt or payment;  Power Journal
                        //  to do this check just check for sales/purchase receipt
                        if (bankBatch is SalesBankReceiptBatch)
                        {
                            SalesBankReceiptBatch receiptBatch = (SalesBankReceiptBatch)bankBatch;
                            SalesBankReceiptBatchItem batchItem = (SalesBankReceiptBatchItem)receiptBatch.CreateBatchItem();
                            SalesBankBatchItemReceiptInstrument instrument = (SalesBankBatchItemReceiptInstrument)batchItem.TradeInstrument;

                            //  set receipt values on batch item
                            SLReceipt.SetReceiptValues(batchEntry, instrument, _sageWrap);

                            if (!SLReceipt.RequiresAllocation(batchEntry, _iterator, SAGE200_CB_ENTRY_ALLOCATION))
                            {
                                batchItem.Update();
                                //  add item to batch
                                receiptBatch.Items.Add(batchItem);
                            }
                            else
                            {
                                //  NOTE:   we are calling allocate against the sales/purch receipt batch as we cannot call allocate against template;  
                                //          this only uses the information against the allocation and not the tempalte (bank, date, reference etc.)
                                //  allocate batch before committing batch
                                //  call commit against batch item as we need for allocation
                                batchItem.GetType().GetMethod("Commit", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(batchItem, null);
                                batchItem.Update();
                                receiptBatch.Items.Add(batchItem);
                                // Marks the item as allocated, and PostBatch relies on this flag
                                // when deciding whether an error batch is deleted or committed.
                                batchItem.ItemAllocated = true;
                                //  allocate the receipt
                                SLReceipt.AllocateReceipt(instrument, batchEntry, _iterator, _sageWrap, _errAction, SAGE200_CB_ENTRY_ALLOCATION);
                                if (_tranHasURNFld)
                                {
                                    // Written back to the parent batch record, so with several
                                    // entries the last allocated entry's URN wins.
                                    transaction.SetFieldValue("URN", instrument.PostingReference.URN, true);
                                }
                            }
                        }
                        else if (bankBatch is SalesBankPaymentBatch)
                        {
                            SalesBankPaymentBatch receiptBatch = (SalesBankPaymentBatch)bankBatch;
                            SalesBankPaymentBatchItem batchItem = (SalesBankPaymentBatchItem)receiptBatch.CreateBatchItem();
                            SalesBankBatchItemPaymentInstrument instrument = batchItem.Instrument;

                            //  set receipt values on batch item
                            SLReceipt.SetReceiptValues(batchEntry, instrument, _sageWrap);
                            if (!SLReceipt.RequiresAllocation(batchEntry, _iterator, SAGE200_CB_ENTRY_ALLOCATION))
                            {
                                batchItem.Update();
                                //  add item to batch
                                receiptBatch.Items.Add(batchItem);
                            }
                            else
                            {
                                //  NOTE:   we are calling allocate against the sales/purch receipt batch as we cannot call allocate against template;  
                                //          this only uses the information against the allocation and not the tempalte (bank, date, reference etc.)
                                //  allocate batch before committing batch
                                //  call commit against batch item as we need for allocation
                                batchItem.GetType().GetMethod("Commit", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(batchItem, null);
                                batchItem.Update();
                                receiptBatch.Items.Add(batchItem);
                                //  allocate the receipt
                                SLReceipt.AllocateReceipt(instrument, batchEntry, _iterator, _sageWrap, _errAction, SAGE200_CB_ENTRY_ALLOCATION);
                                if (_tranHasURNFld)
                                {
                                    transaction.SetFieldValue("URN", instrument.PostingReference.URN, true);
                                }
                            }
                        }
                        else if (bankBatch is PurchaseBankPaymentBatch)
                        //  purchase payment
                        {
                            PurchaseBankPaymentBatch receiptBatch = (PurchaseBankPaymentBatch)bankBatch;
                            PurchaseBankPaymentBatchItem batchItem = (PurchaseBankPaymentBatchItem)receiptBatch.CreateBatchItem();
                            PurchaseBankBatchItemPaymentInstrument instrument = (PurchaseBankBatchItemPaymentInstrument)batchItem.TradeInstrument;

                            //  set receipt values on batch item
                            PLPayment.SetPaymentValues(batchEntry, instrument, _sageWrap);
                            if (!PLPayment.RequiresAllocation(batchEntry, _iterator, SAGE200_CB_ENTRY_ALLOCATION))
                            {
                                batchItem.Update();
                                if (batchEntry.HasField("URN") && instrument.PostingReference != null)
                                {
                                    // Without allocation the URN goes onto the entry record, and
                                    // only if the posting reference exists. The allocated path
                                    // below writes it to the parent batch record instead.
                                    batchEntry.SetFieldValue("URN", instrument.PostingReference.URN, true);
                                }
                                //  add item to batch
                                receiptBatch.Items.Add(batchItem);
                            }
                            else
                            {
                                //  NOTE:   we are calling allocate against the sales/purch receipt batch as we cannot call allocate against template;  
                                //          this only uses the information against the allocation and not the tempalte (bank, date, reference etc.)
                                //  allocate batch before committing batch
                                //  call commit against batch item as we need for allocation
                                batchItem.GetType().GetMethod("Commit", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(batchItem, null);
                                batchItem.Update();
                                receiptBatch.Items.Add(batchItem);
                                batchItem.ItemAllocated = true;
                                //  allocate the payment
                                PLPayment.AllocatePayment(instrument, batchEntry, _iterator, _sageWrap, _errAction, SAGE200_CB_ENTRY_ALLOCATION);
                                if (_tranHasURNFld)
                                {
                                    transaction.SetFieldValue("URN", instrument.PostingReference.URN, true);
                                }
                            }
                        }
                    }

                    // Returns to the batch level before posting. Clearing the flag stops finally
                    // from moving up a second time.
                    _iterator.MoveParent();
                    moveParentRequired = false;
                }

                //  post batch
                PostBatch(bankBatch, false);
                _sageWrap.AuditController.OnInsert(_transformId, transaction);
            }
            catch (Exception ex)
            {
                try
                {
                    // RejectRecord and Abort both post as an error batch (the failed items left out).
                    // Continue posts the failures too, on hold, and audits the record as inserted.
                    switch (_errAction)
                    {
                        //  save batch with errors
                        case eTransformErrorAction.eTransformErrorActionRejectRecord:
                            {
                                PostBatch(bankBatch, true);
                                _sageWrap.LogError(transaction, ex, Sage200Rsrc.CB_BATCH_IMP_ERR);
                                break;
                            }

                        //  rollback the transaction and stop - we raise error again
                        case eTransformErrorAction.eTransformErrorActionAbort:
                            {
                                PostBatch(bankBatch, true);
                                _sageWrap.LogError(transaction, ex, Sage200Rsrc.CB_BATCH_IMP_ERR);
                                //  throw exception - stop the transformation but perform a rollback
                                throw;
                            }

                        //  process next and save failures
                        case eTransformErrorAction.eTransformErrorActionContinue:
                            {
                                //  post the error batch as we need to record the results - if not just delete
                                PostBatch(bankBatch, false);
                                _sageWrap.LogError(transaction, ex, Sage200Rsrc.CB_BATCH_IMP_ERR_SAVED);
                                _sageWrap.AuditController.OnInsert(_transformId, transaction);
                                break;
                            }
                    }
                }
                catch (Exception)
                {
                    //  we only log the orginal exception too simpilfy the process
                    throw ex;
                }
            }
            finally
            {
                if (moveParentRequired)
                {
                    _iterator.MoveParent();
                }

                //  tidy up
                DisposeObj(specBatchFactory);
            }
        }

        //  check instrument type;  this could be number or string - need to make provision foor both
        private BankBatchTypeEnum GetInstrumentType(Transaction transaction)
        {
            // A non-string value gives null through "as", so numeric field types fall back to the
            // sales receipt default.
            string instrType = transaction.GetValueNullReturn(CBGroupedTransaction.FIELD_INSTRUMENT_TYPE) as string;
            if (string.IsNullOrEmpty(instrType))
            {
                //  default to SLR;  its still a good failsafe
                return BankBatchTypeEnum.SalesBankReceiptBatch;
            }

            int instrTypeNo = 0;
            var ret = BankBatchTypeEnum.SalesBankPaymentBatch;
            //  check what the value is; could be SALESRECEIPT or SALESPAYMENT as string or number
            if (int.TryParse(instrType, out instrTypeNo))
            {
                if (Enum.IsDefined(typeof(BankBatchTypeEnum), instrTypeNo))
                {
                    ret = (BankBatchTypeEnum)instrTypeNo;
                    if (ret != BankBatchTypeEnum.SalesBankReceiptBatch &&
                        ret != BankBatchTypeEnum.SalesBankPaymentBatch)
                    {
                        throw new Sage200ImportException(string.Format(Sage200Rsrc.INVALID_INSTRUMENT_TYPE, instrType));
                    }
                }
            }
            else
            {
                switch (instrType)
                {
                    case SL_RECEIPT_TEXT_INSTR_TYPE: return BankBatchTypeEnum.SalesBankReceiptBatch;
                    case SL_PAYMENT_TEXT_INSTR_TYPE: return BankBatchTypeEnum.SalesBankPaymentBatch;
                    case PL_PAYMENT_TEXT_INSTR_TYPE: return BankBatchTypeEnum.PurchaseBankPaymentBatch;
                    // PurchaseBankReceiptBatch is accepted here, but CreateEntry and PostBatch
                    // have no branch for it.
                    case PL_RECEIPT_TEXT_INSTR_TYPE: return BankBatchTypeEnum.PurchaseBankReceiptBatch;
                    default:
                        {
                            throw new Sage200ImportException(string.Format(Sage200Rsrc.INVALID_INSTRUMENT_TYPE, instrType));
                        }
                }
            }
            return ret;
        }

        //  Possible that an allocation exception could cause this method to fail along with batch post
        //  need to code defensively here;  cannot pass transaction here (as this would fail batch)
        private void PostBatch(TradeBankBatch bankBatch, bool errorBatch)
        {
            //  if we are processing an error batch - do not commit the batch if no allocations have been made - just
            //  reverse the batch item
            //  get a list of batch items containing in error
            bool batchHasProcessedItems = true;
            bool batchHasUnprocessedItems = false;
            if (errorBatch)
            {
                List<int> batchItemsInException = new List<int>();
                //  iterate the batch items checking the by batched
                if (bankBatch is SalesBankReceiptBatch)
                {
                    SalesBankReceiptBatch bb = bankBatch as SalesBankReceiptBatch;
                    for (int i = 0; i < bb.Items.Count; i++)
                    {
                        //  only interested in exceptions 
                        if (!bb.Items[i].ItemAllocated)
                        {
                            batchItemsInException.Add(i);
                            // OR with false leaves the value unchanged, so only the else branch
                            // can set the flag, once any item is allocated.
                            batchHasUnprocessedItems = batchHasUnprocessedItems || false;
                        }
                        else
                        {
                            batchHasUnprocessedItems = batchHasUnprocessedItems || batchHasProcessedItems;
                        }
                    }
                }
                else if (bankBatch is PurchaseBankPaymentBatch)
                {
                    PurchaseBankPaymentBatch bb = bankBatch as PurchaseBankPaymentBatch;
                    for (int i = 0; i < bb.Items.Count; i++)
                    {
                        //  only interested in exceptions 
                        if (!bb.Items[i].ItemAllocated)
                        {
                            batchItemsInException.Add(i);
                            batchHasUnprocessedItems = batchHasUnprocessedItems || false;
                        }
                        else
                        {
                            batchHasUnprocessedItems = batchHasUnprocessedItems || batchHasProcessedItems;
                        }
                    }
                }
            }

            //  sales receipt batch supports allocations - we can therefore call allocate before commit in this case - we need to
            //  remove the batch items created first and replace post allocations however
            if (bankBatch is SalesBankReceiptBatch)
            {
                if (errorBatch && !batchHasUnprocessedItems)
                {
                    (bankBatch as SalesBankReceiptBatch).Delete();
                }
                else
                {
                    (bankBatch as SalesBankReceiptBatch).Commit();
                }
            }
            else if (bankBatch is SalesBankPaymentBatch)
            {
                (bankBatch as SalesBankPaymentBatch).Commit();
            }

            //  purchase payment batch supports allocations - we can therefore call allocate before commit in this case - we need to
            //  remove the batch items created first and replace post allocations however
            if (bankBatch is PurchaseBankPaymentBatch)
            {
                if (errorBatch && !batchHasUnprocessedItems)
                {
                    (bankBatch as PurchaseBankPaymentBatch).Delete();
                }
                else
                {
                    (bankBatch as PurchaseBankPaymentBatch).Commit();
                }
            }
        }

        #endregion

        #region - AC/Lookup Cache -

        private void CacheTransactionFields(Transaction trn)
        {
        }

        #endregion

        #region - dispose -

        private void DisposeObj(IDisposable obj)
        {
            if (obj != null)
            {
                obj.Dispose();
                obj = null;
            }
        }

        #endregion

        #region - dtor -

        ~CBGroupedTransaction()
        {
            Dispose(false);
        }
        #endregion

        #region - IDispose -

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The wrapper passed in at Initialise is disposed here, so this importer owns it
                // once initialised.
                DisposeObj(_sageWrap);
            }
        }
        #endregion

    }
}
