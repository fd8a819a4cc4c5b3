/*
 * Imports sales ledger receipts and payments from a transaction iterator into the accounting
 * system and then allocates each one against the customer's outstanding items. CreateTransactions
 * checks that the first record is a receipt header, then passes each header to CreateEntry.
 * CreateEntry builds and commits a bank instrument through SetReceiptValues, unless NetValue is
 * empty or zero, in which case only an allocation is made. AllocateReceipt then steps the shared
 * iterator into the header's allocation child records, fills each line through CreateDetailEntry,
 * balances the totals, and returns the iterator to the parent. The error action set in Initialise
 * decides at every level whether a failure stops the import, skips the record or saves what was
 * built.
 */
using Sage.Accounting;
using Sage.Accounting.CashBook;
using Sage.Accounting.Common;
using Sage.Accounting.Exceptions;
using Sage.Accounting.SalesLedger;
using Sage.Accounting.TradeLedger;
using Sage.Common.DataAccess;
using Sage.ObjectStore;
using Sage.Utils;
using System;
using System.Collections.Generic;
using Pelrobex.Data.Transform.InteropThunk;
using Pelrobex.Resources;
using Sage.Accounting.Financials;
using Pelrobex.Connectors;

namespace Pelrobex.Connectors45.Sage200
{
    /// <summary>
    /// Import handler for one transform run; Initialise must be called before CreateTransactions,
    /// because every other member reads the iterator, wrapper and error action it stores.
    /// </summary>
    internal class SLReceipt : ISage200Import, IDisposable
    {
        /// <summary>
        /// Record id the first record must carry; CreateTransactions throws if it differs.
        /// </summary>
        private const string SAGE200_SL_RCP_HDR = "SLReceipt";
        /// <summary>
        /// Child record id whose rows hold the per-document allocation lines under each header.
        /// </summary>
        private const string SAGE200_SL_RCP_DTL = "SLReceiptAllocation";
        /// <summary>
        /// Field that may hold either a numeric instrument type or one of the two text values
        /// below.
        /// </summary>
        private const string FIELD_INSTRUMENT_TYPE = "InstrumentType";
        private const string FIELD_ALLOCATION_AMT = "AllocateThisTime";
        private const string FIELD_GEN_DISC_INSTRUMENT = "GenerateDiscountInstrument";
        /// <summary>
        /// When this field parses as true, the API's automatic allocation is used instead of the
        /// child rows.
        /// </summary>
        private const string FIELD_AUTO_ALLOC = "AutomaticAllocation";
        /// <summary>
        /// Text forms accepted for InstrumentType besides the numeric enum values; the match is
        /// exact and case-sensitive.
        /// </summary>
        private const string RECEIPT_TEXT_INSTR_TYPE = "RECEIPT";
        private const string PAYMENT_TEXT_INSTR_TYPE = "PAYMENT";
        #region Members
        private Sage.Accounting.Application _application;
        private eTransformErrorAction    _errAction;
        private TransactionIterator _iterator;
        /// <summary>
        /// Wrapper passed in at Initialise; Dispose(true) disposes it, so this class owns it from
        /// then on.
        /// </summary>
        private Sage200APIWrapper _sageWrap;
        private string _transformId;
        private bool _tranAllocationDateFld;
        private bool _tranAutoAllocationFld;
        /// <summary>
        /// Taken from the first record only and then applied to every record, so every record is
        /// expected to share that field layout.
        /// </summary>
        private bool _tranHasURNFld;

        #endregion

        /// <summary>
        /// Only stores its arguments; the update operation argument is not kept.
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

        /// <summary>
        /// A non-empty iterator is rewound with MoveFirst so the first record can be validated and
        /// its fields cached before the read loop starts. An empty iterator skips the check.
        /// </summary>
        void ISage200Import.CreateTransactions()
        {
            string transactionId = string.Empty;
            int memManageCount = 0;

            if (!_iterator.EOF)
            {
                _iterator.MoveFirst();
                Transaction transaction = _iterator.Item;
                transactionId = transaction.TransactionId();
                CacheTransactionFields(transaction);

                // Only the first record's id is checked; later records are passed to CreateEntry
                // without this test.
                if (transactionId != SAGE200_SL_RCP_HDR)
                    throw new Sage200ImportException(string.Format(Sage200Rsrc.INVALID_ENTRY_TRAN_ID, transactionId, SAGE200_SL_RCP_HDR));
            }

            while (_iterator.Read())
            {
                Transaction transaction = _iterator.Item;
                // OnProcess is reported before each record and OnInsert only after a successful or
                // saved one, so the audit can tell attempted records from inserted ones.
                _sageWrap.AuditController.OnProcess(_transformId, transaction);
                CreateEntry(transaction);
                memManageCount++;
                // The running count is passed by reference to the memory helper after every
                // record.
                MemoryManager.UpdateReleaseMemory(ref memManageCount);
            }
        }

        void ISage200Import.Post()
        {
        }

        /// <summary>
        /// Builds one receipt or payment from a header record and allocates it. Every failure is
        /// handled here according to the error action, and the instrument is always disposed, even
        /// on failure.
        /// </summary>
        private void CreateEntry(Transaction transaction)
        {
            SalesBankInstrument salesReceipt = null;

            try
            {
                try
                {
                    var instrumentType = GetInstrumentType(transaction);
                    // A missing or zero NetValue marks an overpayment-only record, for example
                    // "0.00" gives true and "150" gives false. A non-numeric value makes
                    // Convert.ToDecimal throw, and the catch below handles it.
                    bool isOverPayment = transaction.GetValueNullReturn("NetValue") == null || Convert.ToDecimal(transaction.GetValueNullReturn("NetValue")) == 0.00M;
                    // Create payment and then allocation if not an overpayment
                    if (!isOverPayment)
                    {
#pragma warning disable 618
                        // The instrument type chosen by GetInstrumentType makes the factory return
                        // either a receipt or a payment instrument; both are handled through the
                        // shared SalesBankInstrument base.
                        salesReceipt = (SalesBankInstrument)((Sage.Accounting.Common.Module)SalesModuleFactory.Factory.Fetch()).CreateInstrument(instrumentType);
                        // Bank instruments need the cash book module; without it the record fails
                        // with NotSupportedException, which the Continue branch treats as not
                        // saved.
                        if (CashBookModule.IsModuleEnabled())
                        {
                            // The bank is set before the other values so that the values are
                            // applied to an instrument that already has its bank.
                            _sageWrap.SetField(salesReceipt, "Bank", _sageWrap.GetBankByReference(transaction.GetValueNullReturn("Bank") as string));
                            SetReceiptValues(transaction, salesReceipt, _sageWrap);

                            // The instrument is committed before allocating because
                            // AllocateReceipt finds the instrument's own allocation line by its
                            // posting reference URN, which exists only once it is saved.
                            using (PersistentObjectTransaction trans = new PersistentObjectTransaction())
                            {
                                salesReceipt.Update();
                                trans.Commit();
                            }

                            // This overload takes the customer, instrument date and gross value
                            // from the saved instrument, so the whole gross value is offered for
                            // allocation.
                            AllocateReceipt(salesReceipt, transaction, _iterator, _sageWrap, _errAction, _transformId, SAGE200_SL_RCP_DTL);
                        }
                        else
                        {
                            throw new NotSupportedException(Sage200Rsrc.NOM_BANK_TRAN_NOT_SUPPORTED);
                        }

                        // Writes the new posting URN back to the source record so the caller can
                        // see which instrument was created.
                        if (_tranHasURNFld)
                            transaction.SetFieldValue("URN", salesReceipt.PostingReference.URN);
#pragma warning restore 618
                    }
                    else // This is an overpayment only so skip creation and just allocate
                    {

                        // With no instrument, the customer has to be resolved here, because the
                        // allocation cannot take it from an instrument.
                        string customerRef = transaction.GetValueNullReturn("Customer") as string;
                        Customer customerByRef = _sageWrap.GetCustomerByRef(customerRef);

                        if (customerByRef == null)
                        {
                            throw new CustomerNotFoundException(string.Format(Sage200Rsrc.SL_INVALID_CUSTOMER, customerRef), null);
                        }
                        // Passes a null instrument, today's date and a value of zero. The zero
                        // makes AllocateReceipt skip the instrument line and allocate only
                        // existing items.
                        AllocateReceipt(salesReceipt, transaction, _iterator, _sageWrap, _errAction, _transformId, SAGE200_SL_RCP_DTL, customerByRef,DateTime.Today, 0);
                    }
                    _sageWrap.AuditController.OnInsert(_transformId, transaction);

                }
                catch (Exception exc)
                {
                    // Abort logs and rethrows, which stops the import. Continue and RejectRecord log
                    // the error and move on to the next record.
                    switch (_errAction)
                    {
                        // Abort logs the failure and rethrows, so CreateTransactions stops at this
                        // record.
                        case eTransformErrorAction.eTransformErrorActionAbort:
                            _sageWrap.LogError(transaction, exc, Sage200Rsrc.SL_RECEIPT_IMP_ERR);
                            throw;
                        case eTransformErrorAction.eTransformErrorActionContinue:
                            // A validation error takes this path unless the receipt has no customer
                            // or bank. The instrument is saved again, its URN is written back, the log
                            // marks it as saved and the record counts as inserted. Those are only logged.
                            if (salesReceipt != null && !(exc is CustomerNotFoundException) && !(exc is BankNotFoundException) && !(exc is NotSupportedException))
                            {
                                // We've wrote the instrument to the database so
                                // we need to update the URN field so the data corresponds to reality
                                using (PersistentObjectTransaction trans = new PersistentObjectTransaction())
                                {
                                    salesReceipt.Update();
                                    trans.Commit();
                                }
                                if (_tranHasURNFld)
                                    transaction.SetFieldValue("URN", salesReceipt.PostingReference.URN);

                                _sageWrap.LogError(transaction, exc, Sage200Rsrc.SL_RECEIPT_IMP_ERR_SAVED);
                                _sageWrap.AuditController.OnInsert(_transformId, transaction);
                            }
                            else
                            {
                                _sageWrap.LogError(transaction, exc, Sage200Rsrc.SL_RECEIPT_IMP_ERR);
                            }

                            break;
                        // RejectRecord only logs; the instrument is not saved again and the record
                        // is not counted as inserted.
                        case eTransformErrorAction.eTransformErrorActionRejectRecord:
                            _sageWrap.LogError(transaction, exc, Sage200Rsrc.SL_RECEIPT_IMP_ERR);
                            break;
                    }
                }
            }
            finally
            {
                // The instrument is disposed per record whether creation, allocation or error
                // handling succeeded or not.
                if (salesReceipt != null)
                {
                    salesReceipt.Dispose();
                    salesReceipt = null;
                }
            }
        }

        /// <summary>
        /// Copies header values onto an unsaved instrument. It sets flags first so that a credit
        /// limit breach or an empty-transactions warning does not stop the later Update. It throws
        /// CustomerNotFoundException when the Customer reference does not resolve.
        /// </summary>
        public static void SetReceiptValues(Transaction transaction, SalesBankInstrument salesReceipt, Sage200APIWrapper sageWrap)

        {
            salesReceipt.SuppressExceedsCreditLimitException = true;
            salesReceipt.NoTransactionsWarningProcessed = true;
            string customerRef = transaction.GetValueNullReturn("Customer") as string;
            Customer customerByRef = sageWrap.GetCustomerByRef(customerRef);
            if (customerByRef == null)
                throw new CustomerNotFoundException(string.Format(Sage200Rsrc.SL_INVALID_CUSTOMER, customerRef), null);

            sageWrap.SetField(salesReceipt, "Customer", customerByRef);
            // This overload of SetField reads the source field that has the same name as the
            // target property.
            sageWrap.SetField(salesReceipt, "InstrumentDate", transaction);
            sageWrap.SetField(salesReceipt, "InstrumentNo", transaction);
            sageWrap.SetField(salesReceipt, "SecondReferenceNo", transaction);
            // Monetary fields are set through SetFieldDecimal with 2 as its precision argument,
            // and currency fields further down with 5.
            sageWrap.SetFieldDecimal(salesReceipt, "NetValue", transaction, 2);
            sageWrap.SetFieldDecimal(salesReceipt, "DiscountValue", transaction, 2);

            // Cheque currency and exchange rates are handled only for customers whose account
            // currency is not the base currency.
            if (!customerByRef.CustomerAccount.Currency.ThisIsBaseCurrency)
            {
                sageWrap.SetField(salesReceipt, "ChequeCurrency", sageWrap.GetCurrencyByCode(transaction.GetValueNullReturn("ChequeCurrency") as string));
                sageWrap.SetFieldDecimal(salesReceipt, "TraderChequeValue", transaction, 5);

                // When the cheque currency differs from the account currency, the bank and trader
                // cheque values are both read from the record.
                if ((salesReceipt.ChequeCurrency.CurrencyISOCode != customerByRef.CustomerAccount.Currency.CurrencyISOCode))
                {
                    sageWrap.SetFieldDecimal(salesReceipt, "BankChequeValue", transaction, 5);
                    sageWrap.SetFieldDecimal(salesReceipt.CurrencyCoordinator, "DefinedCurrencyToRate", transaction, 5);
                    salesReceipt.BankChequeToBaseCurrencyRate.Copy(salesReceipt.CurrencyCoordinator.CalculateCurrencyRates());
                    // The account rate is the ratio of the two cheque values; for example, a bank
                    // value of 120 and a trader value of 100 give 1.2. A zero TraderChequeValue
                    // makes this division throw.
                    salesReceipt.CurrencyCoordinator.CurrencyToRate = (salesReceipt.BankChequeValue / salesReceipt.TraderChequeValue);
                    salesReceipt.ChequeToAccountCurrencyRate.CopyRates(salesReceipt.CurrencyCoordinator.CalculateCurrencyRates());
                }
                else
                {
                    
                    // When the cheque is in the account currency, a rate is applied only if
                    // DefinedCurrencyToRate is a string that parses as a positive decimal.
                    // Otherwise this branch is skipped and the API defaults stand.
                    string rate = transaction.GetValueNullReturn("DefinedCurrencyToRate") as string;
                    decimal rateAsDecimal = default(decimal);
                    if(!string.IsNullOrEmpty(rate) && decimal.TryParse(rate, out rateAsDecimal) && rateAsDecimal > 0)
                    {
                        // Worked example: a NetValue of 100 with a rate of 1.25 gives a
                        // BankChequeValue of 80.
                        decimal BankChequeValue = (salesReceipt.NetValue / rateAsDecimal);
                        sageWrap.SetFieldDecimal(salesReceipt, "BankChequeValue", (System.Object)BankChequeValue, 5);
                        salesReceipt.BankChequeToBaseCurrencyRate.CurrencyToRate = Decimal.One;
                        sageWrap.SetFieldDecimal(salesReceipt.CurrencyCoordinator, "DefinedCurrencyFromRate", (System.Object)rateAsDecimal, 5);
                        salesReceipt.ChequeToAccountCurrencyRate.Copy(salesReceipt.CurrencyCoordinator.CalculateCurrencyRates());
                    
                    }

                }

            }
        }

        /// <summary>
        /// Applies the same test AllocateReceipt uses to decide whether to build an allocation:
        /// either the AutomaticAllocation flag is true, or the current record has child rows of the
        /// given id.
        /// </summary>
        public static bool RequiresAllocation(Transaction transaction, TransactionIterator iterator, string receiptDetailRecId)
        {
            // Check to see if automatic allocation is required
            bool automatic = false;

            if(transaction.HasField(FIELD_AUTO_ALLOC))
                bool.TryParse(transaction.GetValueNullReturn(FIELD_AUTO_ALLOC) as string, out automatic);

            return (automatic || iterator.HasChild(receiptDetailRecId));
        }

        /// <summary>
        /// Convenience overload for a saved instrument: its customer, date and gross value become
        /// the allocation's customer, date and amount.
        /// </summary>
        public static void AllocateReceipt(SalesBankInstrument salesReceipt, Transaction transaction, TransactionIterator iterator, Sage200APIWrapper sageWrap,
                                              eTransformErrorAction errAction, string transformId, string receiptDetailRecId)
        {
            AllocateReceipt(salesReceipt, transaction, iterator, sageWrap, errAction, transformId, receiptDetailRecId, salesReceipt.Customer, salesReceipt.InstrumentDate, salesReceipt.GrossValue);
        }

        /// <summary>
        /// Builds, balances and commits one allocation adjustment for a customer. The allocation
        /// can cover the instrument's own line, the child rows or automatic matching, and the
        /// iterator is always returned to the parent when it was moved into the children.
        /// </summary>
        public static void AllocateReceipt(SalesBankInstrument salesReceipt, Transaction transaction, TransactionIterator iterator, Sage200APIWrapper sageWrap,
                                              eTransformErrorAction errAction, string transformId, string receiptDetailRecId, Customer customer, DateTime allocateDate, decimal allocationValue)
        {
            bool iterated = false;

            // With no instrument, as in the overpayment path, the side comes from the record's
            // InstrumentType field instead of the instrument's class.
            bool isReceipt = salesReceipt != null ? (salesReceipt is SalesBankReceiptInstrument) : IsReceiptInstrumentType(transaction);
            SalesAllocationAdjustment salesAllocation = null;
            bool hasGenerateDiscountFld = transaction.HasField(FIELD_GEN_DISC_INSTRUMENT);
            bool hasAllocationDateFld = transaction.HasField("AllocationDate");
            bool automatic = false;

            if (transaction.HasField(FIELD_AUTO_ALLOC))
                bool.TryParse(transaction.GetValueNullReturn(FIELD_AUTO_ALLOC) as string, out automatic);

            try
            {
                // When automatic allocation is off and there are no child rows, nothing is built
                // or saved.
                if (automatic || iterator.HasChild(receiptDetailRecId))
                {
                    salesAllocation = SalesAllocationAdjustmentFactory.Factory.CreateNew() as SalesAllocationAdjustment;
                    salesAllocation.Customer = customer;

                    // The record's InstrumentDate takes priority as the allocation date;
                    // allocateDate is used only when that field is absent or unset.
                    if (transaction.HasField("InstrumentDate") && transaction.IsFieldSet("InstrumentDate"))
                    {
                        sageWrap.SetField(salesAllocation, "AllocationDate", transaction, "InstrumentDate");
                    }
                    else
                    {
                        salesAllocation.AllocationDate = allocateDate;
                    }

                    // Create the line to credit all the amount based on the top level values.
                    TradingAllocationEntryView receiptDetail = null;
                    // A zero value means that only existing outstanding items are matched; this is
                    // the overpayment path, or an instrument whose gross value is zero.
                    bool creditAllocationOnly = (allocationValue == 0);
                    if (!creditAllocationOnly && salesReceipt != null)
                    {
                        // A receipt appears among the credit entries and a payment among the debit
                        // entries, so the instrument's own line is looked up on that side by its
                        // URN and set to allocate the full value, for example 500 for a receipt of
                        // 500.
                        if (isReceipt)
                        {
                            receiptDetail = FindDetailByURN(salesAllocation.SalesCreditEntries, salesReceipt.PostingReference.URN);
                            salesAllocation.ResetCreditAllocationHandler(salesAllocation.SalesCreditEntries);
                        }
                        else
                        {
                            receiptDetail = FindDetailByURN(salesAllocation.SalesDebitEntries, salesReceipt.PostingReference.URN);
                            salesAllocation.ResetDebitAllocationHandler(salesAllocation.SalesDebitEntries);
                        }
                        receiptDetail.AllocateThisTime = allocationValue;
                    }

                    // Allocate first if possible
                    if (automatic)
                    {
                        salesAllocation.Automatic();
                    }
                    else
                    {
                        // iterated records that the iterator has moved into the child rows, so the
                        // finally block moves it back even when a detail fails.
                        if (iterator.MoveChild(receiptDetailRecId))
                        {
                            iterated = true;

                            while (iterator.Read())
                            {
                                // Each child row sets one allocation line; under Continue a
                                // failing row is logged inside CreateDetailEntry and the loop goes
                                // on.
                                CreateDetailEntry(salesAllocation, iterator.Item, sageWrap, errAction, transformId, receiptDetailRecId, isReceipt);
                            }

                            decimal allocatedDebit = salesAllocation.DebitAllocateThisTimeTotal;
                            decimal allocatedCredit = salesAllocation.CreditAllocateThisTimeTotal;

                            if (!creditAllocationOnly)
                            {
                                decimal newAllocation = receiptDetail.AllocateThisTime;
                                // The instrument line's amount is added to the debit total when
                                // its sign is opposite to the instrument's side (negative for a
                                // receipt, positive for a payment), and to the credit total
                                // otherwise.
                                if (isReceipt && newAllocation < 0 || !isReceipt && newAllocation > 0)
                                {
                                    allocatedDebit += newAllocation;
                                }
                                else
                                {
                                    allocatedCredit += newAllocation;
                                }
                            }

                            sageWrap.WriteTrace("Payment Allocation Debit Total - " + allocatedDebit.ToString());
                            sageWrap.WriteTrace("Payment Allocation Credit Total - " + allocatedCredit.ToString());

                            // When the instrument side exceeds what was allocated against it, the
                            // instrument line is reduced to match. For example, a receipt of 500
                            // against invoice lines totalling 300 is cut to 300, and the remaining
                            // 200 stays unallocated on the receipt.
                            if ((isReceipt && allocatedCredit > allocatedDebit) || (!isReceipt && allocatedCredit < allocatedDebit))
                            {
                                if (receiptDetail == null)
                                {
                                    // Only existing items are matched, so there is no receipt line to cut down.
                                }
                                else if (isReceipt)
                                {
                                    receiptDetail.AllocateThisTime = allocatedDebit;
                                }
                                else
                                {
                                    receiptDetail.AllocateThisTime = allocatedCredit;
                                }
                            }
                            else if ((isReceipt && allocatedCredit < allocatedDebit) || (!isReceipt && allocatedCredit > allocatedDebit)) // Generate a discount if needed
                            {
                                sageWrap.WriteTrace("Payment Allocation Generating Discount");

                                bool genDiscount = false;

                                if (hasGenerateDiscountFld && bool.TryParse(transaction.GetValueNullReturn(FIELD_GEN_DISC_INSTRUMENT) as string, out genDiscount) && genDiscount)
                                {
                                    salesAllocation.GenerateDiscountInstrument();
                                    sageWrap.WriteTrace("Payment Allocation Generate Discount");
                                }
                                else
                                {
                                    throw new Ex10280Exception();
                                }
                            }
                            sageWrap.WriteTrace("Payment Allocation Debit Total #2 - " + allocatedDebit.ToString());
                            sageWrap.WriteTrace("Payment Allocation Credit Total #2 - " + allocatedCredit.ToString());
                        }
                    }

                    bool valid = salesAllocation.Validate();

                    // Allocate runs inside a persistent transaction so the adjustment is saved
                    // only when Commit is reached.
                    using (PersistentObjectTransaction trans = new PersistentObjectTransaction())
                    {
                        salesAllocation.Allocate();
                        trans.Commit();
                    }
                }
            }
            catch (Exception exc)
            {
                switch (errAction)
                {
                    // Abort logs here and rethrows; CreateEntry's own Abort case then logs the
                    // same exception again and stops the import.
                    case eTransformErrorAction.eTransformErrorActionAbort:
                        sageWrap.LogError(transaction, exc, Sage200Rsrc.SL_RECEIPT_IMP_ALLOC_ERR);
                        throw;
                    case eTransformErrorAction.eTransformErrorActionContinue:
                        // Under Continue the allocation is still validated and committed with
                        // whatever lines were set, and the log records it as saved. RejectRecord
                        // rethrows to the caller, which logs it under its own policy.
                        salesAllocation.Validate();

                        using (PersistentObjectTransaction trans = new PersistentObjectTransaction())
                        {
                            salesAllocation.Allocate();
                            trans.Commit();
                        }

                        sageWrap.LogError(transaction, exc, Sage200Rsrc.SL_RECEIPT_IMP_ALLOC_ERR_SAVED);
                        break;
                    case eTransformErrorAction.eTransformErrorActionRejectRecord:
                        sageWrap.LogError(transaction, exc, Sage200Rsrc.SL_RECEIPT_IMP_ALLOC_ERR);
                        throw;
                }
            }
            finally
            {
                // The allocation is disposed and the iterator is moved back to the parent header,
                // so the next Read in CreateTransactions continues with headers, not child rows.
                if (salesAllocation != null)
                {
                    salesAllocation.Dispose();
                    salesAllocation = null;
                }

                if (iterated)
                {
                    iterator.MoveParent();
                }
            }
        }

        /// <summary>
        /// Turns one child row into an allocation amount on an outstanding item. The item is found
        /// by InstrumentNo on the debit or credit side, chosen by the amount's sign after it has
        /// been adjusted for receipt or payment.
        /// </summary>
        private static void CreateDetailEntry(SalesAllocationAdjustment allocationAdjustment, Transaction transaction, Sage200APIWrapper sageWrap, eTransformErrorAction errAction,
                                                    string transformId, string receiptDetailRecId, bool isReceiptDocument)
        {
            TradingAllocationEntryView allocationEntry = null;
            TradingAllocationEntryViews allocationEntries = null;
            // A multiplier of -1 flips the signs for payments, so the same sign rule picks the
            // side for both instrument kinds.
            int sideMultiplier = (isReceiptDocument) ? 1 : -1;
            Filter detailFilter = null;

            sageWrap.AuditController.OnProcess(transformId, transaction);

            try
            {
                string documentNo = transaction.GetValueNullReturn("InstrumentNo") as string;
                // A missing or empty InstrumentNo fails the row, because no outstanding item can
                // be matched without it.
                if (string.IsNullOrEmpty(documentNo))
                {
                    throw new Sage200ImportException(string.Format(Sage200Rsrc.PL_SL_INVALID_INSTRUMENT_NO, documentNo));
                }

                string allocAmount = transaction.GetValueNullReturn(FIELD_ALLOCATION_AMT) as string;
                decimal allocDecAmount = 0;

                // An empty or non-numeric AllocateThisTime fails the row with FormatException; a
                // missing amount is never treated as zero.
                if (string.IsNullOrEmpty(allocAmount) || !decimal.TryParse(allocAmount, out allocDecAmount))
                {
                    throw new FormatException(string.Format(Sage200Rsrc.GENERIC_DEC_CONV_ERROR, allocAmount, FIELD_ALLOCATION_AMT, receiptDetailRecId));
                }

                allocDecAmount *= sideMultiplier;

                // Zero or positive amounts go to the debit entries. Negative amounts go to the
                // credit entries as their absolute value: for a receipt, +100 allocates 100 to a
                // debit item and -40 allocates 40 to a credit item; for a payment, +100 allocates
                // 100 to a credit item.
                if (allocDecAmount >= 0)
                {
                    allocationEntries = allocationAdjustment.DebitEntries;
                }
                else
                {
                    allocationEntries = allocationAdjustment.CreditEntries;
                    allocDecAmount = Math.Abs(allocDecAmount);
                }

                // Only items already listed in the adjustment for this customer can be matched; an
                // unknown number fails the row.
                allocationEntry = FindDetailByInstrumentNo(allocationEntries, documentNo);

                if (allocationEntry == null)
                {
                    throw new Sage200ImportException(string.Format(Sage200Rsrc.PL_SL_INVALID_INSTRUMENT_NO, documentNo));
                }

                sageWrap.SetFieldDecimal(allocationEntry, FIELD_ALLOCATION_AMT, allocDecAmount, 2);
                sageWrap.WriteTrace("Found Payment Detail");

                // OnInsert is reported only for rows whose amount was set.
                sageWrap.AuditController.OnInsert(transformId, transaction);
            }
            catch (Exception exc)
            {
                // Every detail failure is logged here. Under Continue the next detail line is still
                // processed; otherwise the error goes up to AllocateReceipt.
                sageWrap.LogError(transaction, exc, Sage200Rsrc.SL_RECEIPT_IMP_ALLOC_DTL_ERR);
                switch (errAction)
                {
                    case eTransformErrorAction.eTransformErrorActionContinue:
                        break;
                    case eTransformErrorAction.eTransformErrorActionAbort:
                    case eTransformErrorAction.eTransformErrorActionRejectRecord:
                        throw;
                }
            }
            finally
            {
                if (detailFilter != null)
                {
                    allocationEntries.Query.Filters.Remove(detailFilter);
                }
            }
        }

        private void AddOnlineCardPayment(SalesBankReceiptInstrument salesReceipt, Transaction transaction)
        {
            var paymentMethods = new Sage.Accounting.SOP.SOPPaymentMethods(true);
            paymentMethods.Query.Filters.Add(new Filter("Name", "Online Card Payment"));
        }

        /// <summary>
        /// Only the presence of the URN field is cached, and only from the first record.
        /// </summary>
        private void CacheTransactionFields(Transaction transaction)
        {
            _tranHasURNFld = transaction.HasField("URN");
        }

            #region Utils

            /// <summary>
            /// Linear scan that returns the first entry whose InstrumentNo matches exactly, or null
            /// when none does.
            /// </summary>
            private static TradingAllocationEntryView FindDetailByInstrumentNo(TradingAllocationEntryViews allocationEntries, string documentNo)
        {
            for (int i = 0; i < allocationEntries.Count; i++)
            {
                var allocationEntry = allocationEntries[i];
                if (allocationEntry.InstrumentNo == documentNo)
                {
                    return allocationEntry;
                }
            }

            return null;
        }

        /// <summary>
        /// Temporarily replaces the collection's query with a UniqueReferenceNumber filter, runs
        /// Find, and takes the first hit. It then restores the previous query and runs Find again,
        /// so the collection holds the full list again before the caller resets the allocation
        /// handler with it. It returns null when nothing matches.
        /// </summary>
        private static TradingAllocationEntryView FindDetailByURN(TradingAllocationEntryViews allocationEntries, long URN)
        {
            var oldQuery = allocationEntries.Query;
            var newQuery = new Query();
            newQuery.Filters.Add(new Filter("UniqueReferenceNumber", URN));
            allocationEntries.Query = newQuery;
            allocationEntries.Find();

            TradingAllocationEntryView view = null;

            if (allocationEntries.Count > 0)
            {
                // Get the first one, should be the 1 and only that matches the URN
                view = allocationEntries.First;
            }

            allocationEntries.Query.Filters.Clear();
            allocationEntries.Query = oldQuery;
            allocationEntries.Find();
            return view;
        }

        /// <summary>
        /// Returns true for an empty value, the text RECEIPT, or the numeric SalesReceipt value;
        /// PAYMENT, other numbers and any other text count as a payment side.
        /// </summary>
        private static bool IsReceiptInstrumentType(Transaction transaction)
        {
            string read = transaction.GetValueNullReturn(FIELD_INSTRUMENT_TYPE) as string;
            int value;
            return string.IsNullOrEmpty(read) || read == RECEIPT_TEXT_INSTR_TYPE
                || (int.TryParse(read, out value) && value == (int)CreateInstrumentTypeEnum.SalesReceipt);
        }

        /// <summary>
        /// Maps InstrumentType to a factory type: empty gives SalesReceipt, and RECEIPT or PAYMENT
        /// map directly. A defined number other than receipt or payment throws, as does any other
        /// text. An integer that is not a defined enum value falls through and returns the enum's
        /// zero value.
        /// </summary>
        private CreateInstrumentTypeEnum GetInstrumentType(Transaction transaction)
        {
            string read = transaction.GetValueNullReturn(FIELD_INSTRUMENT_TYPE) as string;

            if (string.IsNullOrEmpty(read))
                return CreateInstrumentTypeEnum.SalesReceipt;

            int instrumentTypeAsInt = 0;
            CreateInstrumentTypeEnum result = 0;

            if (int.TryParse(read, out instrumentTypeAsInt))
            {
                if (Enum.IsDefined(typeof(CreateInstrumentTypeEnum), instrumentTypeAsInt))
                {
                    result = (CreateInstrumentTypeEnum)instrumentTypeAsInt;

                    if (result != CreateInstrumentTypeEnum.SalesReceipt && result != CreateInstrumentTypeEnum.SalesPayment)
                        throw new Sage200ImportException(string.Format(Sage200Rsrc.INVALID_INSTRUMENT_TYPE, read));
                }
            }
            else
            {
                switch (read)
                {
                    case RECEIPT_TEXT_INSTR_TYPE:
                        return CreateInstrumentTypeEnum.SalesReceipt;
                    case PAYMENT_TEXT_INSTR_TYPE:
                        return CreateInstrumentTypeEnum.SalesPayment;
                    default:
                        throw new Sage200ImportException(string.Format(Sage200Rsrc.INVALID_INSTRUMENT_TYPE, read));
                }
            }

            return result;
        }

        #endregion

        #region IDisposable

        private void DisposeObj(IDisposable obj)
        {
            if (obj != null)
            {
                obj.Dispose();
                obj = null;
            }
        }
        /// <summary>
        /// The finalizer passes false, so no managed object is touched from the finalizer thread.
        /// </summary>
        ~SLReceipt()
        {
            Dispose(false);
        }

        /// <summary>
        /// Disposes the wrapper and suppresses the finalizer.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the wrapper is released, and only on an explicit Dispose; the iterator and
        /// application are not disposed here.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                DisposeObj(_sageWrap);
            }
        }

        #endregion
    }
}
