/*
 * Imports sales ledger receipts and cash book payments into Sage 200 from a TransactionIterator,
 * posting one bank instrument per header record and then allocating it against existing ledger
 * entries. CreateTransactions checks that the first record is an SLReceipt header, then feeds each
 * top-level record to CreateEntry. CreateEntry builds the instrument through SetReceiptValues,
 * commits it and hands over to AllocateReceipt. AllocateReceipt builds a
 * SalesAllocationAdjustment, pins the instrument's own entry, then either runs automatic
 * allocation or walks the SLReceiptAllocation child records through CreateDetailEntry, and finally
 * balances, validates and commits. The eTransformErrorAction chosen at Initialise decides at each
 * level whether a failure stops the run, saves what was built or only logs the record. The public
 * static members take every input as a parameter and touch no instance state.
 */
#region Using Directives
using System;
using System.Data;
using Sage.Accounting;
using Sage.Accounting.Common;
using Sage.Accounting.CashBook;
using Sage.Accounting.Exceptions;
using Sage.Accounting.SalesLedger;
using Sage.Accounting.SalesLedger.DataSets;
using Sage.Common.DataAccess;
using Sage.Common.Syndication;
using Sage.ObjectStore;
using Pelrobex.Resources;
using Pelrobex.Data.Transform;
using Pelrobex.Logging;
using System.Collections.Generic;
using System.Reflection;
using Sage.Accounting.TradeLedger;
using Sage.Accounting.Contracts.TimesheetsAndExpenses;
using Sage.Accounting.People;
using System.Linq;
using Sage.Accounting.SOP;
#endregion

namespace Pelrobex.Connectors.Sage200
{
    /// <summary>
    /// Holds the run settings from Initialise and one flag, read from the first header, telling
    /// whether records carry a URN field to receive the posting reference. Disposing it also
    /// disposes the wrapper passed to Initialise.
    /// </summary>
    internal class SLReceipt : ISage200Import, IDisposable
    {
        #region Constants
        /// <summary>
        /// Transaction id the run must start with; every record read at the top level is then
        /// handled as a receipt header by CreateEntry.
        /// </summary>
        private const String SAGE200_SL_RCP_HDR = "SLReceipt";
        /// <summary>
        /// Child record id with one allocation line per record; passed to AllocateReceipt as the
        /// detail record id.
        /// </summary>
        private const String SAGE200_SL_RCP_DTL = "SLReceiptAllocation";

        private const String FIELD_INSTRUMENT_TYPE = "InstrumentType";
        /// <summary>
        /// Also the property name set on the matched allocation entry through the wrapper, so the
        /// record field and the entry property share this name.
        /// </summary>
        private const String FIELD_ALLOCATION_AMT = "AllocateThisTime";
        private const String FIELD_GEN_DISC_INSTRUMENT = "GenerateDiscountInstrument";
        /// <summary>
        /// When this field parses as true, automatic allocation is used and the child allocation
        /// lines are not read.
        /// </summary>
        private const String FIELD_AUTO_ALLOC = "AutomaticAllocation";

        /// <summary>
        /// Text values accepted in InstrumentType besides the numeric enum value; an empty value
        /// counts as a receipt.
        /// </summary>
        private const String RECEIPT_TEXT_INSTR_TYPE = "RECEIPT";
        private const String PAYMENT_TEXT_INSTR_TYPE = "PAYMENT";
        #endregion

        #region Data Members
        // construction data

        private String _transformId;
        private Application _application;
        private Sage200APIWrapper _sageWrap;
        private eTransformErrorAction _errAction;
        private TransactionIterator _iterator;

        // caching transform fields
        private bool _tranHasURNFld;

        // values extracted from field values
        private bool _tranAllocationDateFld;
        private bool _tranAutoAllocationFld;

        #endregion

        #region ISage200Import Members

        /// <summary>
        /// Must run before CreateTransactions, since CreateEntry relies on the iterator, wrapper,
        /// error action and transform id stored here.
        /// </summary>
        void ISage200Import.Initialise(
            String transformId,
            TransactionIterator iterator,
            eERPUpdateOperation updateOperation,
            eTransformErrorAction errorAction,
            Pelrobex.Connectors.Sage200.Sage200APIWrapper wrapper
            )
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

        // Post the instrument, and then create the allocation data

        void ISage200Import.CreateTransactions()
        {
            String tranId = String.Empty;

            // Only the first record is inspected: a non-header first record stops the run before
            // anything is posted, and on an empty iterator the check is skipped.
            if (!_iterator.EOF)
            {
                _iterator.MoveFirst();

                Transaction currentTran = _iterator.Item();

                tranId = currentTran.TransactionId;

                // Cached from the first record only; every later header reuses this flag when
                // deciding whether to write back the URN.
                CacheTransactionFields(currentTran);

                // Validate the initial transaction - it should be the header transaction
                if (tranId != SAGE200_SL_RCP_HDR)
                {
                    throw new Sage200ImportException(
                        String.Format(Sage200Rsrc.INVALID_ENTRY_TRAN_ID, tranId, SAGE200_SL_RCP_HDR)
                        );
                }
            }

            // Counts processed headers and is handed to MemoryManager by reference after each one.
            int memCounter = 0;

            while (_iterator.Read())
            {
                Transaction currentTran = _iterator.Item();

                // Processing is audited before the entry is built, so a record that then fails
                // still shows as processed; OnInsert follows only on success or a saved-with-error
                // outcome.
                _sageWrap.AuditController.OnProcess(_transformId, currentTran);
                CreateEntry(currentTran);

                memCounter++;
                MemoryManager.UpdateReleaseMemory(ref memCounter);
            } // end while
        }

        void ISage200Import.Post()
        {
            throw new NotImplementedException();
        }

        #endregion

        #region Processing Methods

        private void CreateEntry(Transaction transaction)
        {
            // Declared outside the try so the catch can still post it and the finally block can
            // dispose it.
            SalesBankInstrument bankInstrument = null;

            try
            {
                // The type is parsed first, so an invalid InstrumentType throws before any Sage
                // object exists and, under Continue, is only logged.
                CreateInstrumentTypeEnum type = GetInstrumentType(transaction);
                // A missing or zero NetValue means no new instrument: the record only allocates
                // existing entries for its customer. A non-numeric value makes Convert.ToDecimal
                // throw into the catch with no instrument.
                object netValue = transaction.GetValueNullReturn("NetValue");

                if (netValue != null && Convert.ToDecimal(netValue) != Decimal.Zero)
                {
                    bankInstrument = (SalesBankInstrument)SalesModuleFactory.Factory.Fetch().CreateInstrument(type);

                    // Instruments are created only while the Cash Book module is enabled;
                    // otherwise NotSupportedException is thrown, which the Continue branch leaves
                    // unsaved.
                    if (CashBookModule.IsModuleEnabled())
                    {
                        _sageWrap.SetField(bankInstrument, "Bank", _sageWrap.GetBankByReference(transaction.GetValueNullReturn("Bank") as String));
                        SLReceipt.SetReceiptValues(transaction, bankInstrument, _sageWrap);

                        // The instrument is committed before allocation because AllocateReceipt
                        // looks up its ledger entry by PostingReference.URN, and that lookup runs
                        // after this commit.
                        using (PersistentObjectTransaction trans = new PersistentObjectTransaction())
                        {
                            bankInstrument.Update();
                            trans.Commit();
                        } // end transaction

                        // This overload takes the instrument's customer, date and gross value as
                        // the amount for its own entry.
                        SLReceipt.AllocateReceipt(
                            bankInstrument,
                            transaction,
                            _iterator,
                            _sageWrap,
                            _errAction,
                            SAGE200_SL_RCP_DTL
                            );
                    }
                    else
                    {
                        throw new NotSupportedException(Sage200Rsrc.NOM_BANK_TRAN_NOT_SUPPORTED);
                    } // end if

                    // Cache URN if copying back. 
                    if (_tranHasURNFld)
                    {
                        transaction.SetFieldValue("URN", bankInstrument.PostingReference.URN, true);
                    }
                }
                else // process allocation only; 
                {
                    // so find the customer and create itby reference.
                    String customerRef = transaction.GetValueNullReturn("Customer") as String;
                    // Without an instrument the customer has to be looked up here, since there is
                    // nothing to take it from.
                    Customer customer = _sageWrap.GetCustomerByRef(customerRef);

                    if (customer == null)
                    {
                        throw new CustomerNotFoundException(
                            String.Format(Sage200Rsrc.SL_INVALID_CUSTOMER, customerRef),
                            null
                            );
                    } // end if

                    // With no instrument and a zero value, AllocateReceipt skips the main entry,
                    // dates the allocation today unless AllocationDate is set, and reads receipt
                    // or payment from InstrumentType.
                    SLReceipt.AllocateReceipt(
                        bankInstrument,
                        transaction,
                        _iterator,
                        _sageWrap,
                        _errAction,
                        SAGE200_SL_RCP_DTL,
                        customer,
                        DateTime.Today,
                        Decimal.Zero
                        );
                }

                // Reached only when creation and allocation both return; under Continue that
                // includes allocation failures AllocateReceipt has already logged and saved.
                _sageWrap.AuditController.OnInsert(_transformId, transaction);
            }
            catch (Exception ex)
            {
                // Abort logs and rethrows to stop the run; RejectRecord logs and moves on to the
                // next header. An instrument committed before a rejected allocation stays posted,
                // and that allocation error is logged both in AllocateReceipt and here.
                switch (_errAction)
                {
                    case eTransformErrorAction.eTransformErrorActionAbort:
                        _sageWrap.LogError(transaction, ex, Sage200Rsrc.SL_RECEIPT_IMP_ERR);
                        throw;

                    case eTransformErrorAction.eTransformErrorActionContinue:
                        // Under Save, the instrument is posted despite a validation error, unless
                        // the receipt has no customer or bank; those are just logged as unsaved.
                        if (bankInstrument != null
                            && !(ex is CustomerNotFoundException)
                            && !(ex is BankNotFoundException)
                            && !(ex is NotSupportedException))
                        {
                            using (PersistentObjectTransaction trans = new PersistentObjectTransaction())
                            {
                                // post the instrument.
                                bankInstrument.Update();
                                trans.Commit();
                            }

                            // Cache URN if copying back. 
                            if (_tranHasURNFld)
                            {
                                transaction.SetFieldValue("URN", bankInstrument.PostingReference.URN, true);
                            }

                            // Logged with the saved message so the log shows the record was posted
                            // despite the error.
                            _sageWrap.LogError(transaction, ex, Sage200Rsrc.SL_RECEIPT_IMP_ERR_SAVED);

                            _sageWrap.AuditController.OnInsert(_transformId, transaction);
                        }
                        else
                        {
                            // Customer, bank and module failures, and any failure before the
                            // instrument was created, are only logged.
                            _sageWrap.LogError(transaction, ex, Sage200Rsrc.SL_RECEIPT_IMP_ERR);
                        } // end if

                        break;

                    case eTransformErrorAction.eTransformErrorActionRejectRecord:
                        _sageWrap.LogError(transaction, ex, Sage200Rsrc.SL_RECEIPT_IMP_ERR);
                        break;
                }
            }
            finally
            {
                // Runs in every outcome, including after a rethrow, so each header's instrument is
                // released before the next is read.
                if (bankInstrument != null)
                {
                    bankInstrument.Dispose();
                    bankInstrument = null;
                }
            }
        }

        // Static so that other Receipts - specifically for POS - can use the code

        static public void SetReceiptValues(
            Transaction transaction,
            SalesBankInstrument salesReceipt,
            Sage200APIWrapper sageWrap
            )
        {
            // Both flags are set before any value so credit-limit and no-transactions checks do
            // not interrupt the import.
            salesReceipt.SuppressExceedsCreditLimitException = true;
            salesReceipt.NoTransactionsWarningProcessed = true;

            // customer
            String customerRef = transaction.GetValueNullReturn("Customer") as String;
            // A missing customer throws CustomerNotFoundException, which CreateEntry's Continue
            // branch never saves.
            Customer customer = sageWrap.GetCustomerByRef(customerRef);

            if (customer == null)
            {
                throw new CustomerNotFoundException(
                    String.Format(Sage200Rsrc.SL_INVALID_CUSTOMER, customerRef),
                    null
                    );
            } // end if

            sageWrap.SetField(salesReceipt, "Customer", customer);

            // Date and reference fields are set through the wrapper by field name, passing the
            // whole transaction.
            sageWrap.SetField(salesReceipt, "InstrumentDate", transaction);
            sageWrap.SetField(salesReceipt, "InstrumentNo", transaction);
            sageWrap.SetField(salesReceipt, "SecondReferenceNo", transaction);

            // Amounts use 2 as the last argument here, while the cheque values and rates below use
            // 5.
            sageWrap.SetFieldDecimal(salesReceipt, "NetValue", transaction, 2);
            sageWrap.SetFieldDecimal(salesReceipt, "DiscountValue", transaction, 2);

            // Currency: is not the base currency
            if (customer.CustomerAccount.Currency.ThisIsBaseCurrency == false)
            {
                // Currency and Conversion information
                // https://community.sageone.com/developer/f/33/t/9201
                // Start with Currency.

                sageWrap.SetField(
                    salesReceipt,
                    "ChequeCurrency",
                    sageWrap.GetCurrencyByCode(transaction.GetValueNullReturn("ChequeCurrency") as String)
                    );

                // Amount in Chq Currency
                sageWrap.SetFieldDecimal(salesReceipt, "TraderChequeValue", transaction, 5);

                // Cheque currency differs from the account currency, so both the trader and bank
                // cheque values are needed.
                if (salesReceipt.ChequeCurrency.CurrencyISOCode != customer.CustomerAccount.Currency.CurrencyISOCode)
                {
                    sageWrap.SetFieldDecimal(salesReceipt, "BankChequeValue", transaction, 5);

                    // intialise currency coordinator; it calculates the rates
                    sageWrap.SetFieldDecimal(salesReceipt.CurrencyCoordinator, "DefinedCurrencyToRate", transaction, 5);
                    // The coordinator's rates go first into the bank-to-base rate; its
                    // CurrencyToRate is then replaced by BankChequeValue / TraderChequeValue and
                    // recalculated for the cheque-to-account rate. Example: bank 120.00 and trader
                    // 100.00 give 1.2. A zero TraderChequeValue raises DivideByZeroException,
                    // which reaches CreateEntry's catch.
                    salesReceipt.BankChequeToBaseCurrencyRate.Copy(salesReceipt.CurrencyCoordinator.CalculateCurrencyRates());

                    salesReceipt.CurrencyCoordinator.CurrencyToRate = salesReceipt.BankChequeValue / salesReceipt.TraderChequeValue;
                    // Update fields manually so they don't have to be recalculated
                    salesReceipt.ChequeToAccountCurrencyRate.CopyRates(salesReceipt.CurrencyCoordinator.CalculateCurrencyRates());
                }
                else
                {
                    // Cheque and account currency match; the rate arrives as text, and a missing,
                    // unparsable, zero or negative rate leaves the bank value and rates untouched.
                    String rateTo = transaction.GetValueNullReturn("DefinedCurrencyToRate") as String;
                    Decimal defCurRate;

                    if (
                        !String.IsNullOrEmpty(rateTo)
                        && Decimal.TryParse(rateTo, out defCurRate)
                        && defCurRate > Decimal.Zero
                        )
                    {                       
                        // Get the value in the account currency and use that as the value
                        Decimal baseBankVal = salesReceipt.NetValue / defCurRate;

                        sageWrap.SetFieldDecimal(salesReceipt, "BankChequeValue", baseBankVal, 5);

                        // Bank-to-base is fixed at 1, and the parsed rate goes in as
                        // DefinedCurrencyFromRate before the coordinator's results are copied into
                        // the cheque-to-account rate.
                        salesReceipt.BankChequeToBaseCurrencyRate.CurrencyToRate = Decimal.One;

                        sageWrap.SetFieldDecimal(salesReceipt.CurrencyCoordinator, "DefinedCurrencyFromRate", defCurRate, 5);
                        // don't bother setting rate as will be calced
                        salesReceipt.ChequeToAccountCurrencyRate.Copy(salesReceipt.CurrencyCoordinator.CalculateCurrencyRates());
                    }
                }
            } // end if
        }

        /// <summary>
        /// Same test AllocateReceipt uses before building an allocation: AutomaticAllocation
        /// parsing as true, or a child record with the detail id. An absent or unparsable flag
        /// counts as false, because TryParse leaves false on failure.
        /// </summary>
        static public bool RequiresAllocation(
            Transaction transaction,
            TransactionIterator iterator,
            String receiptDetailRecId
            )
        {
            bool allocateDoc = false;

            if (transaction.HasField(FIELD_AUTO_ALLOC))
            {
                Boolean.TryParse(transaction.GetValueNullReturn(FIELD_AUTO_ALLOC) as String, out allocateDoc);
            } // end if

            return (
                allocateDoc
                || iterator.HasChild(receiptDetailRecId)
                );
        }

        /// <summary>
        /// Overload for a posted instrument that takes customer, date and GrossValue from it, so
        /// salesReceipt must not be null here.
        /// </summary>
        static public void AllocateReceipt(
            SalesBankInstrument salesReceipt,
            Transaction transaction,
            TransactionIterator iterator,
            Sage200APIWrapper sageWrap,
            eTransformErrorAction errAction,
            String receiptDetailRecId
            )
        {
            AllocateReceipt(
                salesReceipt,
                transaction,
                iterator,
                sageWrap,
                errAction,
                receiptDetailRecId,
                salesReceipt.Customer,
                salesReceipt.InstrumentDate,
                salesReceipt.GrossValue
                );
        }

        /// <summary>
        /// Builds nothing unless automatic allocation is requested or child records exist. A zero
        /// allocationValue or a null salesReceipt skips pinning the instrument's own entry, and
        /// only the child lines are allocated.
        /// </summary>
        static public void AllocateReceipt(
            SalesBankInstrument salesReceipt,
            Transaction transaction,
            TransactionIterator iterator,
            Sage200APIWrapper sageWrap,
            eTransformErrorAction errAction,
            String receiptDetailRecId,
            Customer customer,
            DateTime allocateDate,
            Decimal allocationValue
            )
        {
            // Set once the iterator has stepped into the child records, so the finally block steps
            // back out even after an exception.
            bool moveParent = false;
            // Receipt or payment decides which side holds the instrument's entry and the sign of
            // child amounts. Without an instrument it comes from InstrumentType, where empty,
            // "RECEIPT" or the SalesBankReceipt number mean receipt.
            bool isReceiptDocument = salesReceipt != null
                ? salesReceipt is SalesBankReceiptInstrument
                : IsReceiptInstrumentType(transaction);

            SalesAllocationAdjustment receiptAllocation = null;

            bool genDiscInstrumentFld = transaction.HasField(FIELD_GEN_DISC_INSTRUMENT);
            bool allocationDateFld = transaction.HasField("AllocationDate");
            bool allocateDoc = false;

            if (transaction.HasField(FIELD_AUTO_ALLOC))
            {
                Boolean.TryParse(transaction.GetValueNullReturn(FIELD_AUTO_ALLOC) as String, out allocateDoc);
            }

            try
            {
                // Check for 'Automatic Allocation'
                if (allocateDoc
                    || iterator.HasChild(receiptDetailRecId)
                    )
                {
                    // Create Receipt Allocation Object
                    receiptAllocation = SalesAllocationAdjustmentFactory.Factory.CreateNew();

                    // Fields
                    receiptAllocation.Customer = customer;

                    // The record's AllocationDate wins only when the field exists and is set;
                    // otherwise allocateDate is used, which is the instrument date or today from
                    // the allocation-only path.
                    if (allocationDateFld
                        && transaction.IsFieldSet("AllocationDate"))
                    {
                        sageWrap.SetField(receiptAllocation, "AllocationDate", transaction);
                    }
                    else
                    {
                        receiptAllocation.AllocationDate = allocateDate;
                    }

                    // Always allocate manually
                    // Find Main Receipt Instrument Entry and set state here so don't have to 
                    // rely on the default allocation rules. 

                    TradingAllocationEntryView documentEntry = null;
                    bool zeroDocValue = (allocationValue == Decimal.Zero);

                    if (!zeroDocValue &&
                        salesReceipt != null)
                    {
                        // A receipt's own entry is searched among the credit entries and a
                        // payment's among the debit entries, each by the instrument's URN.
                        if (isReceiptDocument)
                        {
                            documentEntry = SLReceipt.FindDetailByURN(
                                receiptAllocation.SalesCreditEntries,
                                salesReceipt.PostingReference.URN
                            );

                            receiptAllocation.ResetCreditAllocationHandler(receiptAllocation.SalesCreditEntries);
                        }
                        else
                        {
                            documentEntry = SLReceipt.FindDetailByURN(
                                receiptAllocation.SalesDebitEntries,
                                salesReceipt.PostingReference.URN
                            );

                            // Additional call required to set the column back to editable
                            receiptAllocation.ResetDebitAllocationHandler(receiptAllocation.SalesDebitEntries);
                        } // end if

                        // The main entry starts fully allocated at allocationValue; the balance
                        // check below may reduce it.
                        documentEntry.AllocateThisTime = allocationValue;
                    }

                    // Automatic allocation takes precedence, so child lines are ignored whenever
                    // AutomaticAllocation is true.
                    if (allocateDoc)
                    {
                        receiptAllocation.Automatic();
                    }
                    else
                    {
                        // If MoveChild fails, only the main entry is set before validation and
                        // allocation.
                        if (iterator.MoveChild(receiptDetailRecId))
                        {
                            moveParent = true;

                            // Iterator has child transactions; Process each line in the transaction
                            while (iterator.Read())
                            {
                                // Under Continue a failing line is logged and skipped inside
                                // CreateDetailEntry, so the remaining lines still run.
                                CreateDetailEntry(
                                    receiptAllocation,
                                    iterator.Item(),
                                    sageWrap,
                                    errAction,
                                    receiptDetailRecId,
                                    isReceiptDocument
                                );
                            } // end while

                            // Totals from the adjustment, to which the main entry's amount is
                            // added by sign: for a receipt a negative value counts as debit and
                            // anything else as credit; for a payment a positive value counts as
                            // debit.
                            Decimal debitAllocTot = receiptAllocation.DebitAllocateThisTimeTotal;
                            Decimal creditAllocTot = receiptAllocation.CreditAllocateThisTimeTotal;

                            if (!zeroDocValue)
                            {
                                Decimal mainAllocVal = documentEntry.AllocateThisTime;

                                if ((isReceiptDocument && mainAllocVal < Decimal.Zero) ||
                                    (isReceiptDocument == false && mainAllocVal > Decimal.Zero))
                                {

                                    debitAllocTot += mainAllocVal;
                                }
                                else
                                {
                                    creditAllocTot += mainAllocVal;
                                }
                            } // end if

                            TraceWriter.WriteTrace("Payment Allocation Debit Total - " + debitAllocTot.ToString());
                            TraceWriter.WriteTrace("Payment Allocation Credit Total - " + creditAllocTot.ToString());

                            // Check if out of balance

                            if ((isReceiptDocument &&   creditAllocTot > debitAllocTot) ||
                                (isReceiptDocument == false && creditAllocTot < debitAllocTot))
                            {

                                // check is the main receipt values if it exists 
                                // reduce by the difference as have said that the main item should be held back; does the 
                                // main item get set back

                                if (documentEntry == null)
                                {
                                    // Only existing items are matched, so there is no main entry to cut down.
                                }
                                else if (isReceiptDocument)
                                {
                                    documentEntry.AllocateThisTime = debitAllocTot;
                                }
                                else
                                {
                                    documentEntry.AllocateThisTime = creditAllocTot;
                                }
                            }
                            else if ((isReceiptDocument 
                                        && creditAllocTot < debitAllocTot)
                                    || (isReceiptDocument == false 
                                        && creditAllocTot > debitAllocTot)
                                    )
                            {
                                TraceWriter.WriteTrace("Payment Allocation Generating Discount");
                                bool genDiscInstrument = false;

                                // Can be triggered by a field
                                if (genDiscInstrumentFld
                                    && Boolean.TryParse(transaction.GetValueNullReturn(FIELD_GEN_DISC_INSTRUMENT) as String, out genDiscInstrument)
                                )
                                {
                                    receiptAllocation.GenerateDiscountInstrument();
                                    TraceWriter.WriteTrace("Payment Allocation Generate Discount");
                                }
                                else
                                {
                                    throw new Ex10280Exception();
                                }
                            }

                            TraceWriter.WriteTrace("Payment Allocation Debit Total #2 - " + debitAllocTot.ToString());
                            TraceWriter.WriteTrace("Payment Allocation Credit Total #2 - " + creditAllocTot.ToString());
                        }
                    } // end if

                    // Validate Entries
                    receiptAllocation.Validate();

                    // Allocate Entries
                    using (PersistentObjectTransaction trans = new PersistentObjectTransaction())
                    {
                        // Validate runs first, and Allocate runs inside a
                        // PersistentObjectTransaction that is committed only if Allocate returns.
                        receiptAllocation.Allocate();
                        trans.Commit();
                    }
                }
            }
            catch (Exception ex)
            {
                // Abort logs and rethrows, so CreateEntry logs and rethrows as well.
                switch (errAction)
                {
                    case eTransformErrorAction.eTransformErrorActionAbort:
                        sageWrap.LogError(transaction, ex, Sage200Rsrc.SL_RECEIPT_IMP_ALLOC_ERR);
                        throw;

                    case eTransformErrorAction.eTransformErrorActionContinue:

                        // Continue validates and allocates whatever amounts were set before the
                        // failure, then logs the record as saved; an exception raised here
                        // propagates to the caller.
                        receiptAllocation.Validate();
                        using (PersistentObjectTransaction trans = new PersistentObjectTransaction())
                        {
                            receiptAllocation.Allocate();
                            trans.Commit();
                        }

                        sageWrap.LogError(transaction, ex, Sage200Rsrc.SL_RECEIPT_IMP_ALLOC_ERR_SAVED);

                        break;

                    // RejectRecord rethrows after logging, so CreateEntry's own error handling
                    // also runs for the header.
                    case eTransformErrorAction.eTransformErrorActionRejectRecord:
                        sageWrap.LogError(transaction, ex, Sage200Rsrc.SL_RECEIPT_IMP_ALLOC_ERR);
                        throw;
                }
            }
            finally
            { 
                if (receiptAllocation != null)
                {
                    receiptAllocation.Dispose();
                    receiptAllocation = null;
                }

                if (moveParent)
                {
                    // Returns the iterator to the header level so the loop in CreateTransactions
                    // continues with the next header.
                    iterator.MoveParent();
                }
            }
        }

        private static void CreateDetailEntry(
            SalesAllocationAdjustment allocationAdjustment,
            Transaction transaction,
            Sage200APIWrapper sageWrap,
            eTransformErrorAction errAction,
            String receiptDetailRecId,
            bool isReceiptDocument
            )
        {
            TradingAllocationEntryView findEntry = null;
            TradingAllocationEntryViews allocEntries = null;

            // The audit id comes from the child record's own transform definition, so detail lines
            // are audited under that id rather than the importer's.
            String tranId = transaction.Definition.TransformDefinition.TransformId;            
            // Receipts keep the sign of AllocateThisTime and payments flip it, so one sign rule
            // below picks debits or credits for both.
            int multiplier = isReceiptDocument ? 1 : -1;

            Filter filter = null;

            sageWrap.AuditController.OnProcess(tranId, transaction);

            try
            {
                String docNo = transaction.GetValueNullReturn("InstrumentNo") as String;

                // InstrumentNo names the existing ledger entry to allocate, so an empty value
                // throws at once.
                if (String.IsNullOrEmpty(docNo))
                {
                    throw new Sage200ImportException(
                        String.Format(
                            Sage200Rsrc.PL_SL_INVALID_INSTRUMENT_NO,
                            docNo
                        )
                    );
                }

                // The amount is read as text; a missing or non-decimal value throws
                // FormatException, naming the field and the detail record id.
                String convtStr = transaction.GetValueNullReturn(FIELD_ALLOCATION_AMT) as String;
                Decimal allocAmt;

                if (String.IsNullOrEmpty(convtStr)
                    || Decimal.TryParse(convtStr, out allocAmt) == false
                )
                {
                    throw new FormatException(
                        String.Format(
                            Sage200Rsrc.GENERIC_DEC_CONV_ERROR,
                            convtStr,
                            FIELD_ALLOCATION_AMT,
                            receiptDetailRecId
                        )
                    );
                } // end if

                // Match debits with credits
                allocAmt *= multiplier;

                // Example: a receipt line of "50" stays 50 and goes to the debit entries; "-20"
                // goes to the credit entries as 20; a payment line of "30" becomes -30 and goes to
                // the credit entries as 30. Zero counts as debit, and the amount set is never
                // negative.
                if (allocAmt >= Decimal.Zero)
                {
                    allocEntries = allocationAdjustment.DebitEntries;
                }
                else
                {
                    allocEntries = allocationAdjustment.CreditEntries;
                    allocAmt = System.Math.Abs(allocAmt);
                } // end if

                // The first entry with an exactly equal InstrumentNo on the chosen side is used;
                // no match throws.
                findEntry = SLReceipt.FindDetailByInstrumentNo(allocEntries, docNo);

                if (findEntry == null)
                {
                    throw new Sage200ImportException(
                        String.Format(
                            Sage200Rsrc.PL_SL_INVALID_INSTRUMENT_NO,
                            docNo
                        )
                    );
                }

                // The field is called "AllocateThisTime"
                // assume all data for the allocation is in the transaction
                sageWrap.SetFieldDecimal(findEntry, FIELD_ALLOCATION_AMT, allocAmt, 2);

                TraceWriter.WriteTrace("Found Payment Detail");

                sageWrap.AuditController.OnInsert(tranId, transaction);
            }
            catch (Exception ex)
            {
                // Every failure is logged here first. Abort and RejectRecord then rethrow into
                // AllocateReceipt, which logs again under its own message, while Continue skips
                // just this line.
                sageWrap.LogError(transaction, ex, Sage200Rsrc.SL_RECEIPT_IMP_ALLOC_DTL_ERR);

                switch (errAction)
                {
                    case eTransformErrorAction.eTransformErrorActionAbort:
                        throw;
                    case eTransformErrorAction.eTransformErrorActionRejectRecord:
                        throw;
                    case eTransformErrorAction.eTransformErrorActionContinue:
                    default:
                        break;
                }
            }
            finally
            {
                if (filter != null)
                {
                    allocEntries.Query.Filters.Remove(filter);
                }         
            }
        }

        private void AddOnlineCardPayment(
            SalesBankReceiptInstrument salesReceipt,
            Transaction transaction
            )
        {
            PersistentObjectCollection allPayMthds = new SOPPaymentMethods(true);

            Query payMthdQry = allPayMthds.Query;
            Filter filter = new Filter("Name", "Online Card Payment");

            payMthdQry.Filters.Add(filter);
        }
        #endregion

        #region Utility methods
        private void CacheTransactionFields(Transaction transaction)
        {
            // Only the presence of the field is recorded, not its value.
            _tranHasURNFld = transaction.HasField("URN");
        }

        /// <summary>
        /// Mirrors the receipt cases of GetInstrumentType without throwing: any other value,
        /// including "PAYMENT" or an invalid one, counts as a payment.
        /// </summary>
        private static bool IsReceiptInstrumentType(Transaction transaction)
        {
            String transType = transaction.GetValueNullReturn(FIELD_INSTRUMENT_TYPE) as String;
            int typeVal;

            return String.IsNullOrEmpty(transType)
                || transType == RECEIPT_TEXT_INSTR_TYPE
                || (Int32.TryParse(transType, out typeVal)
                    && typeVal == (int)CreateInstrumentTypeEnum.SalesBankReceipt);
        }

        /// <summary>
        /// Find a Data Row in the Transaction Entry Views by the Document No. 
        /// </summary>
        /// <param name="allocationEntries">a pointer to an array of transaction entry lines</param>
        /// <param name="documentNo">the transaction document no</param>
        /// <returns>the row pointer or null if not found</returns>
        static private TradingAllocationEntryView FindDetailByInstrumentNo(
            TradingAllocationEntryViews allocationEntries,
            String documentNo
            )
        {
            // Linear scan with ordinal, case-sensitive string equality; the first match wins, and
            // null is returned for no match or an empty collection.
            for (int i = 0; i < allocationEntries.Count; i++)
            {
                TradingAllocationEntryView entry = allocationEntries[i];

                if (entry.InstrumentNo == documentNo)
                {
                    return entry;
                } // end if
            } // end loop

            return null;
        }

        static private TradingAllocationEntryView FindDetailByURN(
            TradingAllocationEntryViews allocationEntries,
            long URN
            )
        {
            // A URN-only query is swapped in to load just the matching entry. The original query
            // is then restored and reloaded so the collection shows its original rows again.
            Query oldQuery = allocationEntries.Query;


            Query newQuery = new Query();
            newQuery.Filters.Add(new Filter("UniqueReferenceNumber", URN));
            allocationEntries.Query = newQuery;
            allocationEntries.Find();

            TradingAllocationEntryView transEntry = null;

            if (allocationEntries.Count > 0)
            {
                // If several rows match, the first is taken; null is returned when none match.
                transEntry = allocationEntries.First;
            }

            // tidy up
            allocationEntries.Query.Filters.Clear();
            allocationEntries.Query = oldQuery;
            allocationEntries.Find();


            return transEntry;
        }

        /// <summary>
        /// Empty means SalesBankReceipt. A defined number is allowed only for SalesBankReceipt or
        /// CashBookPayment and otherwise throws. Text must be exactly "RECEIPT" or "PAYMENT", so
        /// "PAYMENT" gives CashBookPayment while "Receipt" throws.
        /// </summary>
        private CreateInstrumentTypeEnum GetInstrumentType(Transaction transaction)
        {
            String transType = transaction.GetValueNullReturn(FIELD_INSTRUMENT_TYPE) as String;

            if (String.IsNullOrEmpty(transType))
            {
                return CreateInstrumentTypeEnum.SalesBankReceipt;
            } // end if

            int typeVal = 0;
            CreateInstrumentTypeEnum type = 0;

            if (Int32.TryParse(transType, out typeVal))
            {
                if (Enum.IsDefined(typeof(CreateInstrumentTypeEnum), typeVal))
                {
                    type = (CreateInstrumentTypeEnum)typeVal;

                    if (type != CreateInstrumentTypeEnum.SalesBankReceipt &&
                        type != CreateInstrumentTypeEnum.CashBookPayment)
                    {
                        throw new Sage200ImportException(String.Format(Sage200Rsrc.INVALID_INSTRUMENT_TYPE, transType));
                    }
                } // end if
            }
            else
            {
                switch (transType)
                {
                    case RECEIPT_TEXT_INSTR_TYPE:
                        return CreateInstrumentTypeEnum.SalesBankReceipt;
                    case PAYMENT_TEXT_INSTR_TYPE:
                        return CreateInstrumentTypeEnum.CashBookPayment;
                    default:
                        throw new Sage200ImportException(String.Format(Sage200Rsrc.INVALID_INSTRUMENT_TYPE, transType));
                } // end switch
            } // end if

            return type;
        }

        #endregion

        #region Dispose methods

        private void DisposeObj(IDisposable obj)
        {
            if (obj != null)
            {
                obj.Dispose();
                obj = null;
            }
        }

        /// <summary>
        /// Dispose(false) releases nothing, since only the managed wrapper is disposed and that
        /// happens only on the disposing path.
        /// </summary>
        ~SLReceipt()
        {
            Dispose(false);
        }

        /// <summary>
        /// Disposes the wrapper and suppresses the finalizer, so the finalizer runs only for
        /// instances never disposed.
        /// </summary>
        public void Dispose()
        {
            // Call Dispose with true flag
            Dispose(true);

            // Prevent finalizer from running
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose the data members and pool objects
        /// </summary>
        /// <param name="disposing">true when Dispose called, false when Garbage Collector running</param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            { 
                // The wrapper given to Initialise is disposed here, so callers should not use it
                // after disposing this importer.
                DisposeObj(_sageWrap);
            }
        }

        #endregion
    }
    
}
