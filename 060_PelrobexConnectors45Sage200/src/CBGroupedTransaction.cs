/*
 * Imports cash book bank batches into Sage 200 from a transform iterator whose top-level rows must
 * be BankBatch transactions. Initialise stores the iterator, error action and API wrapper, and
 * must run before CreateTransactions, which walks each batch row, audits it and hands it to
 * CreateEntry. CreateEntry builds the typed Sage batch from the row's instrument type and steps
 * into the BatchEntry child rows to create receipt or payment items and allocate them. It then
 * commits or deletes the batch through PostBatch according to the error action. The iterator
 * position is shared state: CreateEntry moves into the child level and returns to the parent level
 * before it ends.
 */
using System;
using System.Collections.Generic;
using Sage.Accounting.Common;
using Sage.Accounting.Financials;
using Pelrobex.Resources;
using Pelrobex.Data.Transform.InteropThunk;
using TransactionIterator = Pelrobex.Data.Transform.InteropThunk.TransactionIterator;
using Transaction = Pelrobex.Data.Transform.InteropThunk.Transaction;
using Sage.ObjectStore;
using Sage.ObjectStore.Builder;
using System.Reflection;
using Sage.Common.Syndication;
using Pelrobex.Data.ObjectStore;
using TransformAuditThunker = Pelrobex.Data.Transform.InteropThunk.TransformAuditThunker;

namespace Pelrobex.Connectors45.Sage200
{
    /// <summary>
    /// Owns the Sage200APIWrapper given to Initialise: Dispose disposes it, so callers must not
    /// keep using the wrapper after disposing this object.
    /// </summary>
    internal class CBGroupedTransaction : ISage200Import, IDisposable
    {
        #region Constants
        /// <summary>
        /// Transaction id the first row of the iterator must carry; any other id makes
        /// CreateTransactions throw before any row is imported.
        /// </summary>
        private const string SAGE200_CB_BATCH = "BankBatch";
        /// <summary>
        /// Child collection name the iterator steps into for the items of each batch.
        /// </summary>
        private const string SAGE200_CB_ENTRY = "BatchEntry";
        /// <summary>
        /// Name of the allocation rows under each entry, passed to the ledger helpers that decide
        /// on and perform allocation of an item.
        /// </summary>
        private const string SAGE200_CB_ENTRY_ALLOCATION = "EntryAllocation";
        /// <summary>
        /// Field on the batch row naming its kind, read by GetInstrumentType as either a number or
        /// one of the four text codes below.
        /// </summary>
        private const string FIELD_INSTRUMENT_TYPE = "InstrumentType";

        /// <summary>
        /// Text codes are matched case-sensitively; the two purchase codes map to PurchasePayment
        /// and PurchaseRefund respectively.
        /// </summary>
        private const string SL_RECEIPT_TEXT_INSTR_TYPE = "SALESRECEIPT";
        private const string SL_PAYMENT_TEXT_INSTR_TYPE = "SALESPAYMENT";
        private const string PL_RECEIPT_TEXT_INSTR_TYPE = "PURCHASERECEIPT";
        private const string PL_PAYMENT_TEXT_INSTR_TYPE = "PURCHASEPAYMENT";
        #endregion Constants

        #region Fields
        private Sage.Accounting.Application     _application;
        private eTransformErrorAction           _errAction;
        /// <summary>
        /// Shared cursor: CreateEntry moves it down to entry rows and back, so the Read loop in
        /// CreateTransactions carries on at the batch level.
        /// </summary>
        private TransactionIterator             _iterator;
        private Sage200APIWrapper               _sageWrap;
        /// <summary>
        /// When true, the URN of each allocated item's posting reference is written into the batch
        /// row's URN field.
        /// </summary>
        private bool                            _tranHasURNFld;
        private string                          _transformId;
        #endregion Fields

        #region Methods

        #region ISage200Import Implementation
        /// <summary>
        /// Must be called before CreateTransactions; it keeps both the wrapper and the wrapper's
        /// Application.
        /// </summary>
        void ISage200Import.Initialise(string transformId, TransactionIterator iterator, eERPUpdateOperation updateOperation,
            eTransformErrorAction errorAction, Sage200APIWrapper wrapper)
        {
            _transformId = transformId;
            _iterator = iterator;
            _errAction = errorAction;
            _sageWrap = wrapper;
            _application = wrapper.Application;
        }

        bool ISage200Import.IsPrintJob
        {
            // This import produces no print job.
            get { return false; }
        }

        void ISage200Import.CreateTransactions()
        {
            string tranId = string.Empty;
            int nMemedUp = 0;

            // Only the first row's transaction id is checked; an empty iterator skips the check.
            if (_iterator.EOF == false)
            {
                _iterator.MoveFirst();
                Transaction trn;
                trn = _iterator.Item;
                tranId = trn.TransactionId();
                CacheTransactionFields(trn);
                if (tranId != SAGE200_CB_BATCH)
                {
                    throw new Sage200ImportException(string.Format(Sage200Rsrc.INVALID_ENTRY_TRAN_ID, tranId, SAGE200_CB_BATCH));

                }
            }
            while (_iterator.Read())
            {
                Transaction trnCurrent = _iterator.Item;

                // Copies go by ref to the audit controller, so it cannot overwrite _transformId or
                // the row the loop still uses.
                string auditId = _transformId;
                Transaction auditTran = trnCurrent;
                _sageWrap.AuditController.OnProcess(ref auditId, ref auditTran);
                // Each batch is committed or rejected inside CreateEntry; its errors stop this
                // loop only when the error action is Abort.
                CreateEntry(trnCurrent);

                // Counts processed batches and passes the count by ref to MemoryManager for its
                // memory release check.
                nMemedUp++;
                MemoryManager.UpdateReleaseMemory(ref nMemedUp);
            }
        }

        void ISage200Import.Post()
        {
            // Posting already happens per batch in CreateEntry through PostBatch, so there is no
            // separate post step.
            throw new NotSupportedException();
        }

        #endregion ISage200Import Implementation

        /// <summary>
        /// Builds one Sage cash book batch from a BankBatch row and its BatchEntry children, then
        /// commits it; on failure it applies _errAction, and finally it restores the iterator level
        /// and disposes the unspecified batch.
        /// </summary>
        private void CreateEntry(Transaction transaction)
        {
            // Tracks whether the iterator is inside the child level, so finally can move back up
            // if an exception leaves the item loop early.
            bool moveparent = false;
            // Declared outside the try so the catch and finally blocks can reach them; they stay
            // null until created.
            Sage.Accounting.CashBook.UnspecifiedBankBatch ba = null;
            Sage.Accounting.CashBook.TradeBankBatch bankBatch = null;

            try
            {

                #region unspecified batch
                // create an unspec batch 
                ba = Sage.Accounting.CashBook.UnspecifiedBankBatchFactory.Factory.CreateNew();
                // get the instrument type from the trans
                ba.BatchType = GetInstrumentType(transaction);
                // create the real batch type (SL, PL, etc)
                bankBatch = ba.SpecifiedBatch;
                // hard fields
                _sageWrap.SetField(bankBatch, "Bank", _sageWrap.GetBankByReference(
                    transaction.GetFieldValues<string>("Bank")));
                _sageWrap.SetField(bankBatch, "BatchDate", transaction);
                _sageWrap.SetField(bankBatch, "BatchReference", transaction);
                _sageWrap.SetField(bankBatch, "BatchDescription", transaction);

                _sageWrap.SetFieldDecimal(bankBatch.CurrencyCoordinator, "DefinedCurrencyToRate", transaction, 5);

                #endregion unspecified batch

                #region Batch Item
                string childId = SAGE200_CB_ENTRY;
                // When MoveChild fails, no items are created and the empty batch still goes to
                // PostBatch.
                if (_iterator.MoveChild(ref childId))
                {
                    moveparent = true;
                    while (_iterator.Read())
                    {
                        Transaction trnChild = _iterator.Item;

                        // The concrete batch class returned by SpecifiedBatch picks the branch;
                        // each branch casts the created item and its trade instrument to the
                        // matching ledger types.
                        if (bankBatch is Sage.Accounting.CashBook.SalesBankReceiptBatch)
                        {
                            Sage.Accounting.CashBook.SalesBankReceiptBatch batch = (Sage.Accounting.CashBook.SalesBankReceiptBatch) bankBatch;
                            Sage.Accounting.CashBook.SalesBankReceiptBatchItem item = (Sage.Accounting.CashBook.SalesBankReceiptBatchItem) bankBatch.CreateBatchItem();
                            // do the standard receipt stuff
                            Sage.Accounting.SalesLedger.SalesBankBatchItemReceiptInstrument instr = (Sage.Accounting.SalesLedger.SalesBankBatchItemReceiptInstrument)item.TradeInstrument;

                            SLReceipt.SetReceiptValues(trnChild, instr, _sageWrap);
                            // do we have to allocate? if not, we can add and exit, else...
                            if (SLReceipt.RequiresAllocation(trnChild, _iterator, SAGE200_CB_ENTRY_ALLOCATION) == false)
                            {
                                item.Update();
                                batch.Items.Add(item);
                            }
                            else
                            {
                                // With allocation, the item's non-public Commit is invoked by
                                // reflection first, then the item is updated and added, and only
                                // after that is the instrument allocated against the allocation
                                // rows.
                                var method = item.GetType().GetMethod("Commit", BindingFlags.NonPublic | BindingFlags.Instance);
                                method.Invoke(item, null);

                                item.Update();
                                batch.Items.Add(item);
                                // Marks the item so that PostBatch commits this batch instead of
                                // deleting it if a later item fails.
                                item.ItemAllocated = true; 
                                SLReceipt.AllocateReceipt(instr, trnChild, _iterator, _sageWrap, _errAction, _transformId, SAGE200_CB_ENTRY_ALLOCATION);
                                // Writes this item's posting URN back to the parent batch row;
                                // with several allocated items the last one's URN remains.
                                if (_tranHasURNFld)
                                {
                                    string urnField = "URN";
                                    object urn = instr.PostingReference.URN;
                                    transaction.SetFieldValue(ref urnField, ref urn);
                                }
                            }
                        }
                        else if (bankBatch is Sage.Accounting.CashBook.SalesBankPaymentBatch)
                        {
                            Sage.Accounting.CashBook.SalesBankPaymentBatch batch = (Sage.Accounting.CashBook.SalesBankPaymentBatch)bankBatch;
                            Sage.Accounting.CashBook.SalesBankPaymentBatchItem item = (Sage.Accounting.CashBook.SalesBankPaymentBatchItem)bankBatch.CreateBatchItem();
                            // do the standard receipt stuff
                            Sage.Accounting.SalesLedger.SalesBankBatchItemPaymentInstrument instr = (Sage.Accounting.SalesLedger.SalesBankBatchItemPaymentInstrument)item.TradeInstrument; 
                            SLReceipt.SetReceiptValues(trnChild, instr, _sageWrap);
                            // Same flow as the receipt branch; PostBatch never reads ItemAllocated
                            // for sales payment batches.
                            if (SLReceipt.RequiresAllocation(trnChild, _iterator, SAGE200_CB_ENTRY_ALLOCATION) == false)
                            {
                                item.Update();
                                batch.Items.Add(item);

                            }
                            else
                            {
                                var method = item.GetType().GetMethod("Commit", BindingFlags.NonPublic | BindingFlags.Instance);
                                method.Invoke(item, null);

                                item.Update();
                                batch.Items.Add(item);

                                SLReceipt.AllocateReceipt(instr, trnChild, _iterator, _sageWrap, _errAction, _transformId, SAGE200_CB_ENTRY_ALLOCATION);
                                if (_tranHasURNFld)
                                {
                                    string urnField = "URN";
                                    object urn = instr.PostingReference.URN;
                                    transaction.SetFieldValue(ref urnField, ref urn);
                                }
                            }
                        }
                        else if (bankBatch is Sage.Accounting.CashBook.PurchaseBankPaymentBatch)
                        {
                            Sage.Accounting.CashBook.PurchaseBankPaymentBatch batch = (Sage.Accounting.CashBook.PurchaseBankPaymentBatch)bankBatch;
                            Sage.Accounting.CashBook.PurchaseBankPaymentBatchItem item = (Sage.Accounting.CashBook.PurchaseBankPaymentBatchItem)bankBatch.CreateBatchItem();
                            // do the standard payment stuff
                            Sage.Accounting.PurchaseLedger.PurchaseBankBatchItemPaymentInstrument instr = (Sage.Accounting.PurchaseLedger.PurchaseBankBatchItemPaymentInstrument)item.TradeInstrument;

                            PLPayment.SetPaymentValues(trnChild, instr, _sageWrap);
                            // do we have to allocate? if not, we can add and exit, else...
                            if (PLPayment.RequiresAllocation(trnChild, _iterator, _transformId, SAGE200_CB_ENTRY_ALLOCATION) == false)
                            {
                                item.Update();
                                batch.Items.Add(item);

                            }
                            else
                            {
                                var method = item.GetType().GetMethod("Commit", BindingFlags.NonPublic | BindingFlags.Instance);
                                method.Invoke(item, null);

                                item.Update();
                                batch.Items.Add(item);
                                item.ItemAllocated = true;
                                PLPayment.AllocatePayment(instr, trnChild, _iterator, _sageWrap, _errAction, _transformId, SAGE200_CB_ENTRY_ALLOCATION);
                                if (_tranHasURNFld)
                                {
                                    string urnField = "URN";
                                    object urn = instr.PostingReference.URN;
                                    transaction.SetFieldValue(ref urnField, ref urn);
                                }
                            }
                        }
                    }
                    // Return to the batch level after the last entry and clear the flag so finally
                    // does not move up a second time.
                    _iterator.MoveParent();
                    moveparent = false;
                }
                #endregion Batch Item

                // Normal path: commit the batch, then record the row as inserted in the audit.
                PostBatch(bankBatch, false);
                string auditId = _transformId;
                Transaction auditTran = transaction;
                _sageWrap.AuditController.OnInsert(ref auditId, ref auditTran);
            }
            catch (Exception ex)
            {
                // Any exception raised while handling the error, including the rethrow for Abort,
                // ends up thrown as the original exception.
                try
                {
                    switch (_errAction)
                    {
                        case eTransformErrorAction.eTransformErrorActionRejectRecord:
                            // RejectRecord posts it as an error batch, which is deleted unless
                            // some item was already allocated; the row is logged and the next
                            // batch follows. A failure before SpecifiedBatch leaves bankBatch
                            // null, and PostBatch then matches no type and does nothing.
                            PostBatch(bankBatch, true);
                            _sageWrap.LogError(transaction, ex, Sage200Rsrc.CB_BATCH_IMP_ERR);
                            break;
                        case eTransformErrorAction.eTransformErrorActionAbort:
                            // Abort does the same cleanup and logging, then the rethrow reaches
                            // the inner catch, which throws ex out through CreateTransactions and
                            // ends the import.
                            PostBatch(bankBatch, true);
                            _sageWrap.LogError(transaction, ex, Sage200Rsrc.CB_BATCH_IMP_ERR);
                            throw;
                        case eTransformErrorAction.eTransformErrorActionContinue:
                            // Continue commits whatever items were added before the failure, logs
                            // with the saved message and audits the row as inserted.
                            PostBatch(bankBatch, false);
                            _sageWrap.LogError(transaction, ex, Sage200Rsrc.CB_BATCH_IMP_ERR_SAVED);
                            string savedAuditId = _transformId;
                            Transaction savedAuditTran = transaction;
                            _sageWrap.AuditController.OnInsert(ref savedAuditId, ref savedAuditTran);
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
                // Set only while the entry loop runs, so this moves up only when an exception left
                // the iterator at the child level.
                if (moveparent)
                {
                    _iterator.MoveParent();
                }
                // dispose of any sage objects...
                DisposeObj(ba);
            }
        }

        // the instrument type is sourced from the trans field
        private Sage.Accounting.BankBatchTypeEnum GetInstrumentType(Transaction transaction)
        {
            // Local copy because GetValueNullReturn takes the field name by ref.
            string fieldName = FIELD_INSTRUMENT_TYPE;
            var instrTransVal = transaction
                .GetValueNullReturn(ref fieldName) as string;

            // A missing or empty field defaults to Sales.
            if (string.IsNullOrEmpty(instrTransVal))
            {
                return Sage.Accounting.BankBatchTypeEnum.Sales;
            }
            else
            {
                var instTypeNu = 0;
                Sage.Accounting.BankBatchTypeEnum instTypeEnum = Sage.Accounting.BankBatchTypeEnum.SalesPayment;

                // Numeric values must be defined BankBatchTypeEnum members, and only Sales or
                // SalesPayment pass; for example the number for PurchasePayment throws, although
                // the text PURCHASEPAYMENT is accepted.
                if (int.TryParse(instrTransVal, out instTypeNu))
                {
                    // test if valid, ...
                    if (Enum.IsDefined(typeof(Sage.Accounting.BankBatchTypeEnum), instTypeNu))
                    {
                        instTypeEnum = (Sage.Accounting.BankBatchTypeEnum)instTypeNu;
                        if (instTypeEnum != Sage.Accounting.BankBatchTypeEnum.Sales && instTypeEnum != Sage.Accounting.BankBatchTypeEnum.SalesPayment)
                        {
                            throw new Sage200ImportException(string.Format(Sage200Rsrc.INVALID_INSTRUMENT_TYPE, instrTransVal));
                        }
                    }
                }
                else
                {
                    // Exact text match, so a lower-case code such as salesreceipt reaches the
                    // default and throws.
                    switch (instrTransVal)
                    {
                        case SL_RECEIPT_TEXT_INSTR_TYPE:
                            return Sage.Accounting.BankBatchTypeEnum.Sales;
                        case SL_PAYMENT_TEXT_INSTR_TYPE:
                            return Sage.Accounting.BankBatchTypeEnum.SalesPayment;
                        case PL_PAYMENT_TEXT_INSTR_TYPE:
                            return Sage.Accounting.BankBatchTypeEnum.PurchasePayment;
                        case PL_RECEIPT_TEXT_INSTR_TYPE:
                            return Sage.Accounting.BankBatchTypeEnum.PurchaseRefund;
                        default:
                            throw new Sage200ImportException(string.Format(Sage200Rsrc.INVALID_INSTRUMENT_TYPE, instrTransVal));
               
                    }
                }
                return instTypeEnum;
            }
        }

        /// <summary>
        /// commits the batch, or deletes it when it is an error batch holding no allocated item
        /// </summary>
        /// <param name="bankBatch">the batch to post</param>
        /// <param name="errorBatch">true when the batch failed to import</param>
        private void PostBatch(Sage.Accounting.CashBook.TradeBankBatch bankBatch, bool errorBatch)
        {
            // hasAlloc is always true, so nofAlloc ends up true exactly when the error scan finds
            // at least one allocated item.
            bool hasAlloc = true, nofAlloc=false;
            if (errorBatch)
            {
                List<int> entryAllocs = new List<int>();
                if (bankBatch is Sage.Accounting.CashBook.SalesBankReceiptBatch)
                {
                    Sage.Accounting.CashBook.SalesBankReceiptBatch receiptBatch = (Sage.Accounting.CashBook.SalesBankReceiptBatch) bankBatch;
                    // Only sales receipt and purchase payment batches are scanned; other batch
                    // types keep nofAlloc false.
                    for (int item = 0; item < receiptBatch.Items.Count; item++)
                    {
                        if (!receiptBatch.Items[item].ItemAllocated)
                        {
                            entryAllocs.Add(item);
                        }
                        else
                        {
                            nofAlloc |= hasAlloc;
                        }
                    }
                }
                else if (bankBatch is Sage.Accounting.CashBook.PurchaseBankPaymentBatch)
                {
                    Sage.Accounting.CashBook.PurchaseBankPaymentBatch paymentBatch = (Sage.Accounting.CashBook.PurchaseBankPaymentBatch) bankBatch;
                    for (int item = 0; item < paymentBatch.Items.Count; item++)
                    {
                        if (!paymentBatch.Items[item].ItemAllocated)
                        {
                            entryAllocs.Add(item);
                        }
                        else
                        {
                            nofAlloc |= hasAlloc;
                        }
                    }
                }
            }

            // Example: an error batch of three items where the second was allocated has nofAlloc
            // true and is committed; with none allocated it is deleted. Calls with errorBatch
            // false always commit.
            if (bankBatch is Sage.Accounting.CashBook.SalesBankReceiptBatch)
            {
                if (errorBatch && !nofAlloc)
                {
                    (bankBatch as Sage.Accounting.CashBook.SalesBankReceiptBatch).Delete();
                }
                else
                {
                    (bankBatch as Sage.Accounting.CashBook.SalesBankReceiptBatch).Commit();
                }
            }
            else if (bankBatch is Sage.Accounting.CashBook.SalesBankPaymentBatch)
            {
                (bankBatch as Sage.Accounting.CashBook.SalesBankPaymentBatch).Commit();
            }
            else if (bankBatch is Sage.Accounting.CashBook.PurchaseBankPaymentBatch)
            {
                // Purchase payment batches follow the same delete-or-commit rule; a null batch or
                // any other type matches no branch and is neither committed nor deleted.
                if (errorBatch && !nofAlloc)
                {
                    (bankBatch as Sage.Accounting.CashBook.PurchaseBankPaymentBatch).Delete();
                }
                else
                {
                    (bankBatch as Sage.Accounting.CashBook.PurchaseBankPaymentBatch).Commit();
                }
            }
        }

        private void CacheTransactionFields(Transaction trn)
        {
        }

        /// <summary>
        /// Null-tolerant dispose helper shared by CreateEntry and Dispose.
        /// </summary>
        private void DisposeObj(IDisposable obj)
        {
            if (obj != null)
            {
                obj.Dispose();
                obj = null;
            }
        }

        #endregion Methods

        #region IDisposable Members
        /// <summary>
        /// The finalizer passes false, so nothing is disposed from the finalizer.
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
        /// With disposing true this disposes the wrapper received in Initialise.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // dispose managed resources
                DisposeObj(_sageWrap);
            }
        }
        #endregion

    }
}
