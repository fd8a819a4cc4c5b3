/*
 * Imports sales receipts and payments into the Sage 200 sales ledger from rows read through a
 * TransactionIterator, then allocates them against the customer's outstanding items.
 * CreateTransactions checks that the first row is a receipt header, then hands each header row to
 * CreateEntry. CreateEntry builds and saves a bank instrument through SetReceiptValues, or skips
 * the instrument when the net value is zero, and then calls AllocateReceipt. AllocateReceipt steps
 * the shared iterator into the header's allocation child rows, passes each one to
 * CreateDetailEntry, balances the receipt's own entry against them and commits the allocation.
 * Every stage reports through the wrapper's audit controller and logger, and reacts to failures
 * according to the configured error action.
 */
using System;
using System.Collections.Generic;
using Pelrobex.Resources;
using Sage.ObjectStore;
using Sage.Accounting.SalesLedger;
using Sage.Accounting.TradeLedger;
using Sage.Accounting;
using Sage.Accounting.CashBook;
using Sage.Accounting.Financials;
using Sage.Accounting.SOP;
using Sage.Accounting.Exceptions;
using Sage.Utils.Types;
using Pelrobex.Connectors45.Sage200;
using Pelrobex.Data.Transform;

namespace Pelrobex.Connectors45.Sage200
{
    /// <summary>
    /// Enter Sales Receipts
    /// </summary>
	internal class SLReceipt : ISage200Import, IDisposable
	{
        private Sage.Accounting.Application _application;
        private eTransformErrorAction _errAction;
        /// <summary>
        /// Shared cursor over the import rows. CreateTransactions reads header rows from it, and
        /// AllocateReceipt moves it into each header's child rows and back, so it must be left at
        /// the parent level between headers.
        /// </summary>
        private TransactionIterator _iterator;
        /// <summary>
        /// Wrapper handed in by Initialise. It supplies customer, bank and currency lookups, field
        /// setting, logging and auditing, and Dispose disposes it, so this object ends the
        /// wrapper's lifetime.
        /// </summary>
        private Sage200APIWrapper _sageWrap;
        /// <summary>
        /// Set from the first row only, by CacheTransactionFields. When true, the URN of each saved
        /// receipt is written back into the row.
        /// </summary>
        private Boolean _tranHasURNFld;
        private Boolean _tranAllocationDateFld;
        private Boolean _tranAutoAllocationFld;
        private String _transformId;

        /// <summary>
        /// Transaction id the first row must carry; any other id makes CreateTransactions reject
        /// the whole import.
        /// </summary>
        private const String SAGE200_SL_RCP_HDR = "SLReceipt";
        /// <summary>
        /// Record id of the allocation child rows below each receipt header, passed to
        /// AllocateReceipt as receiptDetailRecId.
        /// </summary>
        private const String SAGE200_SL_RCP_DTL = "SLReceiptAllocation";
        /// <summary>
        /// Row field that selects a receipt or a payment, given either as an enum number or as the
        /// RECEIPT or PAYMENT text below.
        /// </summary>
        private const String FIELD_INSTRUMENT_TYPE = "InstrumentType";
        /// <summary>
        /// Field name used both to read each detail row's amount and to set that amount on the
        /// matching allocation entry.
        /// </summary>
        private const String FIELD_ALLOCATION_AMT = "AllocateThisTime";
        private const String FIELD_GEN_DISC_INSTRUMENT = "GenerateDiscountInstrument";
        private const String FIELD_AUTO_ALLOC = "AutomaticAllocation";
        private const String RECEIPT_TEXT_INSTR_TYPE = "RECEIPT";
        private const String PAYMENT_TEXT_INSTR_TYPE = "PAYMENT";

        #region ISage200Import

        /// <summary>
        /// Must be called before CreateTransactions, since the other members rely on the iterator,
        /// wrapper and error action stored here. The updateOperation argument is not kept.
        /// </summary>
        void ISage200Import.Initialise(String transformId, TransactionIterator iterator, eERPUpdateOperation updateOperation, eTransformErrorAction errorAction, Sage200APIWrapper wrapper)
        {
            _transformId = transformId;
            _iterator = iterator;
            _errAction = errorAction;
            _sageWrap = wrapper;
            _application = wrapper.Application;
        }

        /// <summary>
        /// Receipts produce no print output, so the caller is never told to treat this import as a
        /// print job.
        /// </summary>
        Boolean ISage200Import.IsPrintJob
        {
	        get { return false; }
        }

        void ISage200Import.CreateTransactions()
        {
            String sTransactionId = String.Empty;
            // The first row is checked before the read loop. Its field layout is cached and its
            // transaction id must match the receipt header, so a file of another type fails before
            // anything is saved.
            if (!_iterator.EOF)
            {
                _iterator.MoveFirst();
                Transaction transaction = _iterator.Item();
                sTransactionId = transaction.TransactionId;
                CacheTransactionFields(transaction);

                if (sTransactionId != SAGE200_SL_RCP_HDR)
                {
                    throw new Sage200ImportException(String.Format(Sage200Rsrc.INVALID_ENTRY_TRAN_ID, sTransactionId, SAGE200_SL_RCP_HDR));
                }
            }

            // Each header row is audited as processed before CreateEntry runs. CreateEntry handles
            // its own errors according to the error action, so this loop stops only when an error
            // is rethrown.
            int iCounter = 0;
            while (_iterator.Read())
            {
                Transaction transaction = _iterator.Item();
                _sageWrap.AuditController.OnProcess(_transformId, transaction);
                CreateEntry(transaction);

                iCounter++;
                // The row count is passed by reference, so the memory manager can act on the
                // running total and change it.
                MemoryManager.UpdateReleaseMemory(ref iCounter);
            }
        }

        void ISage200Import.Post()
        {
            throw new NotImplementedException();
        }

        #endregion

        /// <summary>
        /// Creates one receipt or payment from a header row, saves it, allocates it and audits it
        /// as inserted. When NetValue is missing or zero, no instrument is created. Only the
        /// allocation step runs, for the named customer, dated today and with a zero value, so
        /// existing items can be matched against each other. The receipt is disposed in every case.
        /// </summary>
        private void CreateEntry(Transaction transaction)
        {
            SalesBankInstrument salesReceipt = null;
            try
            {
                // Done first, so an invalid InstrumentType fails before any Sage object is
                // created.
                Sage.Accounting.CreateInstrumentTypeEnum instrType = this.GetInstrumentType(transaction);
                Boolean netValueZero = transaction.GetValueNullReturn("NetValue") == null || Convert.ToDecimal(transaction.GetValueNullReturn("NetValue")) == Decimal.Zero;
                if (netValueZero == false)
                {
                    SalesModule salesModule = SalesModuleFactory.Factory.Fetch();
                    salesReceipt = (SalesBankInstrument)salesModule.CreateInstrument(instrType);

                    // Bank receipts need the Cash Book module. Without it the row fails with
                    // NotSupportedException, and SaveAndContinue does not save the receipt in that
                    // case.
                    if ( CashBookModule.IsModuleEnabled() )
                    {
                        _sageWrap.SetField(salesReceipt, "Bank", _sageWrap.GetBankByReference(transaction.GetValueNullReturn("Bank") as String));

                        // Throws CustomerNotFoundException for an unknown customer reference, and
                        // that exception also stops SaveAndContinue from saving the receipt.
                        SetReceiptValues(transaction, salesReceipt, _sageWrap);

                        // The receipt is saved and committed before allocation because
                        // AllocateReceipt looks up the receipt's own ledger entry by its posting
                        // URN.
                        using (PersistentObjectTransaction persistentTran = new PersistentObjectTransaction())
                        {
                            salesReceipt.Update();

                            persistentTran.Commit();
                        }

                        // This overload takes the receipt's customer, instrument date and gross
                        // value as the allocation inputs.
                        AllocateReceipt(salesReceipt, transaction, _iterator, _sageWrap, _errAction, SAGE200_SL_RCP_DTL);
                    }
                    else
                    {
                        throw new NotSupportedException(Sage200Rsrc.NOM_BANK_TRAN_NOT_SUPPORTED);
                    }

                    // The URN is read after Update, once the receipt has been saved.
                    if ( _tranHasURNFld )
                    {
                        transaction.SetFieldValue("URN", salesReceipt.PostingReference.URN, true);
                    }
                }
                else
                {
                    // The customer is checked here because, with no instrument, there is no
                    // receipt to take the customer from.
                    String customerRef = transaction.GetValueNullReturn("Customer") as String;
                    Customer customer = _sageWrap.GetCustomerByRef(customerRef);
                    if (customer == null)
                    {
                        throw new CustomerNotFoundException(String.Format(Sage200Rsrc.SL_INVALID_CUSTOMER, customerRef), null);
                    }
                    // Can raise errors must log
                    AllocateReceipt(salesReceipt, transaction, _iterator, _sageWrap, _errAction, SAGE200_SL_RCP_DTL, 
                        customer, DateTime.Today, Decimal.Zero);
                }

                // Reached only when no exception escaped, so a failed row is audited as inserted
                // only through the SaveAndContinue branch below.
                _sageWrap.AuditController.OnInsert(_transformId, transaction);
            }
            catch (Exception ex)
            {
                // Rethrow logs the error and stops the import. Ignore logs it and moves on to the
                // next row. SaveAndContinue saves the receipt anyway when one exists and the
                // failure was not a missing customer, a missing bank or an unsupported setup. An
                // error that AllocateReceipt rethrows under Ignore also lands here and is logged
                // with the receipt message.
                switch (_errAction)
                {
                    case eTransformErrorAction.Rethrow:
                        {
                            _sageWrap.LogError(transaction, ex, Sage200Rsrc.SL_RECEIPT_IMP_ERR);
                            throw;
                        }
                    case eTransformErrorAction.SaveAndContinue:
                        {
                            // Validation Error - Save Anyway, unless the receipt has no customer or bank
                            if (salesReceipt != null && !(ex is CustomerNotFoundException) && !(ex is BankNotFoundException) && !(ex is NotSupportedException))
                            {
                                // The receipt is written even though validation or allocation
                                // failed, and the log entry records that it was saved.
                                using (PersistentObjectTransaction persistentTran = new PersistentObjectTransaction())
                                {
                                    salesReceipt.Update();

                                    persistentTran.Commit();
                                }

                                if ( _tranHasURNFld )
                                {
                                    transaction.SetFieldValue("URN", salesReceipt.PostingReference.URN, true);
                                }

                                _sageWrap.LogError(transaction, ex, Sage200Rsrc.SL_RECEIPT_IMP_ERR_SAVED);
                                _sageWrap.AuditController.OnInsert(_transformId, transaction);
                            }
                            else
                            {
                                _sageWrap.LogError(transaction, ex, Sage200Rsrc.SL_RECEIPT_IMP_ERR);
                            }

                            break;
                        }
                    case eTransformErrorAction.Ignore:
                        {
                            _sageWrap.LogError(transaction, ex, Sage200Rsrc.SL_RECEIPT_IMP_ERR);
                            break;
                        }
                }
            }
            finally
            {
                // Disposed whatever happened above, including after a rethrow.
                if (salesReceipt != null)
                {
                    salesReceipt.Dispose();
                    salesReceipt = null;
                }
            }
        }

        /// <summary>
        /// Copies the header row onto a new receipt. The customer is resolved first, and
        /// CustomerNotFoundException is thrown when the reference matches none. The method is
        /// public and static, so other importers can call it with their own wrapper.
        /// </summary>
        public static void SetReceiptValues(Transaction transaction, SalesBankInstrument salesReceipt, Sage200APIWrapper sageWrap)
        {
            // Set before the values are assigned, so giving the receipt its customer and amounts
            // raises no credit limit exception and no no-transactions warning.
            salesReceipt.SuppressExceedsCreditLimitException = true;
            salesReceipt.NoTransactionsWarningProcessed = true;

            String customerRef = transaction.GetValueNullReturn("Customer") as String;
            Customer customer = sageWrap.GetCustomerByRef(customerRef);
            if (customer == null)
            {
                throw new CustomerNotFoundException(String.Format(Sage200Rsrc.SL_INVALID_CUSTOMER, customerRef), null);
            }

            sageWrap.SetField(salesReceipt, "Customer", customer);
            sageWrap.SetField(salesReceipt, "InstrumentDate", transaction);
            sageWrap.SetField(salesReceipt, "InstrumentNo", transaction);
            sageWrap.SetField(salesReceipt, "SecondReferenceNo", transaction);

            sageWrap.SetFieldDecimal(salesReceipt, "NetValue", transaction, 2);
            sageWrap.SetFieldDecimal(salesReceipt, "DiscountValue", transaction, 2);


            // Currency fields are read only for customers whose account is not in base currency;
            // for base currency customers they are ignored.
            if (!customer.CustomerAccount.Currency.ThisIsBaseCurrency)
            {
                sageWrap.SetField(salesReceipt, "ChequeCurrency", sageWrap.GetCurrencyByCode(transaction.GetValueNullReturn("ChequeCurrency") as String));
                sageWrap.SetFieldDecimal(salesReceipt, "TraderChequeValue", transaction, 5);

                // For a cheque in a third currency, the row supplies both cheque values and the
                // rate. The coordinator's CurrencyToRate is then set to BankChequeValue divided by
                // TraderChequeValue: 125 in the bank and 100 to the account gives 1.25. A zero
                // TraderChequeValue makes the decimal division throw.
                if (salesReceipt.ChequeCurrency.CurrencyISOCode != customer.CustomerAccount.Currency.CurrencyISOCode)
                {
                    sageWrap.SetFieldDecimal(salesReceipt, "BankChequeValue", transaction, 5);

                    sageWrap.SetFieldDecimal(salesReceipt.CurrencyCoordinator, "DefinedCurrencyToRate", transaction, 5);
                    salesReceipt.BankChequeToBaseCurrencyRate.Copy(salesReceipt.CurrencyCoordinator.CalculateCurrencyRates());
                    salesReceipt.CurrencyCoordinator.CurrencyToRate = salesReceipt.BankChequeValue / salesReceipt.TraderChequeValue;
                    salesReceipt.ChequeToAccountCurrencyRate.CopyRates(salesReceipt.CurrencyCoordinator.CalculateCurrencyRates());
                }
                else
                {
                    // For a cheque in the account currency, the rate is read as text. A missing,
                    // unparsable, zero or negative rate leaves the bank cheque value and the rates
                    // unset.
                    String receiptRate = transaction.GetValueNullReturn("DefinedCurrencyToRate") as String;
                    Decimal rate = 0;
                    if (!String.IsNullOrEmpty(receiptRate) && Decimal.TryParse(receiptRate, out rate))
                    {
                        if (rate > 0)
                        {
                            // Converts the net value into the bank value: NetValue 120 with rate
                            // 1.2 gives a BankChequeValue of 100. The bank-to-base rate is fixed
                            // at 1, and DefinedCurrencyFromRate takes the imported rate.
                            Decimal impReceiptValue = salesReceipt.NetValue / rate;
                            sageWrap.SetFieldDecimal(salesReceipt, "BankChequeValue", impReceiptValue, 5);
                            salesReceipt.BankChequeToBaseCurrencyRate.CurrencyToRate = 1;
                            sageWrap.SetFieldDecimal(salesReceipt.CurrencyCoordinator, "DefinedCurrencyFromRate", rate, 5);
                            salesReceipt.ChequeToAccountCurrencyRate.Copy(salesReceipt.CurrencyCoordinator.CalculateCurrencyRates());
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when AutomaticAllocation parses as true or the iterator has child rows of
        /// the given record id. AllocateReceipt uses the same test to decide whether to allocate at
        /// all. A value Boolean.TryParse rejects, such as "1" or "yes", counts as false.
        /// </summary>
        public static Boolean RequiresAllocation(Transaction transaction, TransactionIterator iterator, String receiptDetailRecId)
        {
            Boolean isAutomatic = false;
            if (transaction.HasField(FIELD_AUTO_ALLOC))
            {
                Boolean.TryParse(transaction.GetValueNullReturn(FIELD_AUTO_ALLOC) as String, out isAutomatic);
            }

            return isAutomatic || iterator.HasChild(receiptDetailRecId);
        }

        /// <summary>
        /// Convenience overload that takes customer, date and value from a saved receipt, so
        /// salesReceipt must not be null here.
        /// </summary>
        public static void AllocateReceipt(SalesBankInstrument salesReceipt, Transaction transaction, TransactionIterator iterator, Sage200APIWrapper sageWrap, eTransformErrorAction errAction, String receiptDetailRecId)
        {
            AllocateReceipt(salesReceipt, transaction, iterator, sageWrap, errAction, receiptDetailRecId, salesReceipt.Customer, salesReceipt.InstrumentDate, salesReceipt.GrossValue);
        }

        /// <summary>
        /// Allocates one receipt or payment, or, with a null salesReceipt, a customer's existing
        /// items. This happens only when automatic allocation is requested or the header has child
        /// detail rows; otherwise the method does nothing. The receipt's own ledger entry is set to
        /// allocationValue and the detail rows then set their matching entries. The own entry is
        /// then trimmed, or a discount is generated, so the two sides agree before Allocate
        /// commits.
        /// </summary>
        public static void AllocateReceipt(SalesBankInstrument salesReceipt, Transaction transaction, TransactionIterator iterator, Sage200APIWrapper sageWrap, eTransformErrorAction errAction, String receiptDetailRecId, Customer customer, DateTime allocateDate, Decimal allocationValue)
        {
            bool isMoveChild = false;
            // Without a receipt, the side comes from the row's InstrumentType, so a missing or
            // unrecognised type counts as a receipt.
            bool isReceiptDoc = salesReceipt != null ? salesReceipt is SalesBankReceiptInstrument : !IsPaymentRow(transaction);
            SalesAllocationAdjustment allocAdjustement = null;
            Boolean hasGenDisc = transaction.HasField(FIELD_GEN_DISC_INSTRUMENT);
            Boolean hasAllocationDateFld = transaction.HasField("AllocationDate");
            Boolean isAutomatic = false;
            if (transaction.HasField(FIELD_AUTO_ALLOC))
            {
                Boolean.TryParse(transaction.GetValueNullReturn(FIELD_AUTO_ALLOC) as String, out isAutomatic);
            }

            try
            {
                if (isAutomatic || iterator.HasChild(receiptDetailRecId))
                {
                    allocAdjustement = SalesAllocationAdjustmentFactory.Factory.CreateNew();

                    allocAdjustement.Customer = customer;
                    // Use the imported allocation date when it is set
                    if ( hasAllocationDateFld && transaction.IsFieldSet("AllocationDate"))
                    {
                        sageWrap.SetField(allocAdjustement, "AllocationDate", transaction);
                    }
                    else
                    {
                        allocAdjustement.AllocationDate = allocateDate;
                    }


                    // Find the only debit/credit entry outstanding for the value of the receipt
                    TradingAllocationEntryView theOnlyEntry = null;
                    // A zero value, as passed when CreateEntry has no instrument, skips the
                    // own-entry lookup.
                    Boolean hasTransactionValue = allocationValue != decimal.Zero;
                    if (hasTransactionValue && salesReceipt != null)
                    {
                        if (isReceiptDoc)
                        {
                            // A receipt's own entry is looked up on the credit side and a
                            // payment's on the debit side.
                            theOnlyEntry = FindDetailByURN(allocAdjustement.SalesCreditEntries, salesReceipt.PostingReference.URN);
                            allocAdjustement.ResetCreditAllocationHandler(allocAdjustement.SalesCreditEntries);
                        }
                        else
                        {
                            theOnlyEntry = FindDetailByURN(allocAdjustement.SalesDebitEntries, salesReceipt.PostingReference.URN);
                            allocAdjustement.ResetDebitAllocationHandler(allocAdjustement.SalesDebitEntries);
                        }

                        // The full value is allocated first; it may be reduced below once the
                        // detail totals are known.
                        theOnlyEntry.AllocateThisTime = allocationValue;
                    }

                    // Automatic allocation ignores any child rows, and only the manual path moves
                    // the iterator.
                    if (isAutomatic)
                    {
                        allocAdjustement.Automatic();
                    }
                    else
                    {
                        // isMoveChild records the move, so the finally block returns the iterator
                        // to the parent level.
                        if (iterator.MoveChild(receiptDetailRecId))
                        {
                            isMoveChild = true;
                            while (iterator.Read())
                            {
                                CreateDetailEntry(allocAdjustement, iterator.Item(), sageWrap, errAction, receiptDetailRecId, isReceiptDoc);
                            }
                            // These are the totals set by the detail rows; the receipt's own entry
                            // is added to one of them next.
                            Decimal debitAllocThisTimeTotal = allocAdjustement.DebitAllocateThisTimeTotal;
                            Decimal creditAllocThisTimeTotal = allocAdjustement.CreditAllocateThisTimeTotal;

                            // Add the entry row's value to the side it has been allocated to
                            if (hasTransactionValue)
                            {
                                // For a receipt a negative own entry counts as debit, and for a
                                // payment a positive one does; otherwise it counts as credit.
                                Decimal onlyEntryValue = theOnlyEntry.AllocateThisTime;
                                if ((isReceiptDoc && onlyEntryValue < 0) || (!isReceiptDoc && onlyEntryValue > 0))
                                {
                                    debitAllocThisTimeTotal += onlyEntryValue;
                                }
                                else
                                {
                                    creditAllocThisTimeTotal += onlyEntryValue;
                                }
                            }

                            TraceWriter.WriteTrace("Payment Allocation Debit Total - " + debitAllocThisTimeTotal);
                            TraceWriter.WriteTrace("Payment Allocation Credit Total - " + creditAllocThisTimeTotal);
                                                
                            // When the receipt's side exceeds the other side, the own entry is cut
                            // to the other side's total. For example, a receipt of 100 against
                            // invoice rows of 80 gives credit 100 and debit 80, so only 80 of the
                            // receipt is allocated this time.
                            if ((isReceiptDoc && creditAllocThisTimeTotal > debitAllocThisTimeTotal) || (!isReceiptDoc && creditAllocThisTimeTotal < debitAllocThisTimeTotal))
                            {
                                if (isReceiptDoc)
                                {
                                    theOnlyEntry.AllocateThisTime = debitAllocThisTimeTotal;
                                }
                                else
                                {
                                    theOnlyEntry.AllocateThisTime = creditAllocThisTimeTotal;
                                }
                            }
                            else if ((isReceiptDoc && creditAllocThisTimeTotal < debitAllocThisTimeTotal) || (!isReceiptDoc && creditAllocThisTimeTotal > debitAllocThisTimeTotal))
                            {
                                // Generate a discount for the difference
                                TraceWriter.WriteTrace("Payment Allocation Generating Discount");

                                // When the other side exceeds the receipt's side, only a discount
                                // can cover the shortfall. For example, a receipt of 95 against
                                // invoices of 100 leaves 5. GenerateDiscountInstrument covers it
                                // when the row's field parses as true. A missing, false or
                                // unparsable field throws Ex10280Exception, which the catch then
                                // handles according to the error action.
                                Boolean genDisc = false;
                                if (hasGenDisc && Boolean.TryParse(transaction.GetValueNullReturn(FIELD_GEN_DISC_INSTRUMENT) as String, out genDisc) && genDisc)
                                {
                                    allocAdjustement.GenerateDiscountInstrument();
                                    TraceWriter.WriteTrace("Payment Allocation Generate Discount");
                                }
                                else if (hasGenDisc == false || !genDisc)
                                {
                                    // Force Error - When Generate Discount is turned Off
                                    throw new Ex10280Exception();
                                }
                            }

                            TraceWriter.WriteTrace("Payment Allocation Debit Total #2 - " + debitAllocThisTimeTotal);
                            TraceWriter.WriteTrace("Payment Allocation Credit Total #2 - " + creditAllocThisTimeTotal);
                        }
                    }

                    // Validation runs before the persistent transaction; only Allocate is
                    // committed inside it.
                    Boolean isValidate = allocAdjustement.Validate();

                    using (PersistentObjectTransaction persistentTran = new PersistentObjectTransaction())
                    {
                        allocAdjustement.Allocate();

                        persistentTran.Commit();
                    }
                }
            }
            catch (Exception ex)
            {
                // Rethrow and Ignore both log and rethrow, so CreateEntry applies its own error
                // action. SaveAndContinue validates and commits the allocation as it stands, logs
                // that it was saved and lets the receipt import continue.
                switch (errAction)
                {
                    case eTransformErrorAction.Rethrow:
                        {
                            sageWrap.LogError(transaction, ex, Sage200Rsrc.SL_RECEIPT_IMP_ALLOC_ERR);
                            throw;
                        }
                    case eTransformErrorAction.SaveAndContinue:
                        {
                            allocAdjustement.Validate();

                            using (PersistentObjectTransaction persistentTran = new PersistentObjectTransaction())
                            {
                                allocAdjustement.Allocate();

                                persistentTran.Commit();
                            }

                            sageWrap.LogError(transaction, ex, Sage200Rsrc.SL_RECEIPT_IMP_ALLOC_ERR_SAVED);

                            break;
                        }
                    case eTransformErrorAction.Ignore:
                        {
                            sageWrap.LogError(transaction, ex, Sage200Rsrc.SL_RECEIPT_IMP_ALLOC_ERR);
                            throw;
                        }
                }
            }
            finally
            {
                // The adjustment is released on every path.
                if (allocAdjustement != null)
                {
                    allocAdjustement.Dispose();
                    allocAdjustement = null;
                }

                // Always Move Parent Back 1 (Allows Customer Document to allow next doc to Move Child)
                if (isMoveChild)
                {
                    // Runs even when an error was rethrown, so the next header read by
                    // CreateTransactions starts from the parent level.
                    iterator.MoveParent();
                }
            }
        }

        /// <summary>
        /// Applies one allocation child row to the matching outstanding entry, found by instrument
        /// number. A missing InstrumentNo raises an error, and so does an AllocateThisTime that
        /// does not parse as a decimal. Errors are logged here. Under SaveAndContinue the row is
        /// skipped and the remaining rows still run; otherwise the error is rethrown to
        /// AllocateReceipt.
        /// </summary>
        private static void CreateDetailEntry(SalesAllocationAdjustment allocationAdjustment, Transaction transaction, Sage200APIWrapper sageWrap, eTransformErrorAction errAction, String receiptDetailRecId, Boolean isReceiptDocument)
        {
            TradingAllocationEntryView allocationEntry = null;
            TradingAllocationEntryViews allocationEntries = null;
            String transformId = transaction.Definition.TransformDefinition.TransformId;
            Filter queryFilter = null;

            // Payments flip the sign of the row amounts, so the same debit or credit choice below
            // serves both document types.
            int sideMultiply = isReceiptDocument ? 1 : -1;
            // The transform id comes from the detail row's own definition, not from the one given
            // to Initialise.
            sageWrap.AuditController.OnProcess(transformId, transaction);
            try
            {
                String instrRef = transaction.GetValueNullReturn("InstrumentNo") as String;
                if (String.IsNullOrEmpty(instrRef))
                {
                    throw new Sage200ImportException(String.Format(Sage200Rsrc.PL_SL_INVALID_INSTRUMENT_NO, instrRef));
                }

                String receiptAllocValue = transaction.GetValueNullReturn(FIELD_ALLOCATION_AMT) as String;
                Decimal decReceiptAllocValue = 0;
                if ( String.IsNullOrEmpty(receiptAllocValue) || !Decimal.TryParse(receiptAllocValue, out decReceiptAllocValue))
                {
                    throw new FormatException( String.Format( Sage200Rsrc.GENERIC_DEC_CONV_ERROR, receiptAllocValue, FIELD_ALLOCATION_AMT, receiptDetailRecId ) );
                }

                // The sign picks the side. After flipping, zero or positive goes to debit entries,
                // and negative goes to credit entries as an absolute value. For example, a receipt
                // row of -30 sets 30 on a credit entry, while a payment row of 50 becomes -50 and
                // also sets 50 on a credit entry.
                decReceiptAllocValue *= sideMultiply;

                // Find Allocation Entry to allocate
                if (decReceiptAllocValue >= Decimal.Zero)
                {
                    allocationEntries = allocationAdjustment.DebitEntries;
                }
                else
                {
                    allocationEntries = allocationAdjustment.CreditEntries;
                    decReceiptAllocValue = Math.Abs(decReceiptAllocValue);
                }

                // The lookup searches only what the entries collection currently holds, so an
                // instrument number outside those entries is not found and raises an error.
                allocationEntry = FindDetailByInstrumentNo(allocationEntries, instrRef);

                if (allocationEntry == null)
                {
                    throw new Sage200ImportException(String.Format(Sage200Rsrc.PL_SL_INVALID_INSTRUMENT_NO, instrRef));
                }

                sageWrap.SetFieldDecimal(allocationEntry, FIELD_ALLOCATION_AMT, decReceiptAllocValue, 2);
                TraceWriter.WriteTrace("Found Payment Detail");

                sageWrap.AuditController.OnInsert(transformId, transaction);
            }
            catch (Exception ex)
            {
                sageWrap.LogError(transaction, ex, Sage200Rsrc.SL_RECEIPT_IMP_ALLOC_DTL_ERR);
                switch (errAction)
                {
                    case eTransformErrorAction.Rethrow:
                        {
                            throw;
                        }
                    case eTransformErrorAction.SaveAndContinue:
                        {
                            break;
                        }
                    case eTransformErrorAction.Ignore:
                        {
                            throw;
                        }
                }
            }
            finally
            {
                // Remove Filter To Retain Customer Doc Scope
                if (queryFilter != null)
                {
                    allocationEntries.Query.Filters.Remove(queryFilter);
                }
            }
        }

        private void AddOnlineCardPayment(SalesBankReceiptInstrument salesReceipt, Transaction transaction)
        {
            SOPPaymentMethods paymentMethods = new SOPPaymentMethods(true);
            paymentMethods.Query.Filters.Add(new Filter("Name", "Online Card Payment"));
        }

        private void CacheTransactionFields(Transaction transaction)
        {
            _tranHasURNFld = transaction.HasField("URN");
        }

        /// <summary>
        /// Linear search that returns the first entry whose InstrumentNo equals the given text
        /// exactly, using ordinal and case-sensitive comparison, or null when none does.
        /// </summary>
        private static TradingAllocationEntryView FindDetailByInstrumentNo(TradingAllocationEntryViews allocationEntries, String documentNo)
        {
            for (Int32 iLoop = 0; iLoop < allocationEntries.Count; iLoop++)
            {
                TradingAllocationEntryView allocationEntry = allocationEntries[iLoop];
                if (allocationEntry.InstrumentNo == documentNo)
                {
                    return allocationEntry;
                }
            }

            return null;
        }

        /// <summary>
        /// Temporarily swaps the collection's query for a URN filter and takes the first entry
        /// found. It then restores the previous query and refreshes the collection, so later
        /// lookups by instrument number see the full list again. Returns null when no entry has the
        /// URN.
        /// </summary>
        private static TradingAllocationEntryView FindDetailByURN(TradingAllocationEntryViews allocationEntries, Int64 URN)
        {
            Query backupQuery = allocationEntries.Query;

            Query q = new Query();
            q.Filters.Add(new Filter("UniqueReferenceNumber", URN));
            allocationEntries.Query = q;

            allocationEntries.Find();

            TradingAllocationEntryView entry = null;
            if (allocationEntries.Count > 0)
            {
                entry = allocationEntries.First;
            }

            // Remove Filter Ready For Customer Allocation
            allocationEntries.Query.Filters.Clear();
            allocationEntries.Query = backupQuery;
            allocationEntries.Find();

            return entry;
        }

        /// <summary>
        /// Reads InstrumentType. An empty value means a receipt. A number must be CreateReceipt or
        /// CreatePayment when it is a defined enum value. Text must be exactly RECEIPT or PAYMENT,
        /// case-sensitive. Anything else throws Sage200ImportException.
        /// </summary>
        private CreateInstrumentTypeEnum GetInstrumentType(Transaction transaction)
        {
            String instrType = transaction.GetValueNullReturn(FIELD_INSTRUMENT_TYPE) as String;
            if (String.IsNullOrEmpty(instrType))
            {
                return CreateInstrumentTypeEnum.CreateReceipt;
            }

            Int32 tryInstrType = 0;
            CreateInstrumentTypeEnum receiptType = 0;

            // A number that is not a defined enum value is not rejected: receiptType keeps its
            // initial zero value and is returned.
            if (Int32.TryParse(instrType, out tryInstrType))
            {
                if (Enum.IsDefined(typeof(CreateInstrumentTypeEnum), tryInstrType))
                {
                    receiptType = (CreateInstrumentTypeEnum)tryInstrType;
                    if (receiptType != CreateInstrumentTypeEnum.CreateReceipt && receiptType != CreateInstrumentTypeEnum.CreatePayment)
                    {
                        throw new Sage200ImportException(String.Format(Sage200Rsrc.INVALID_INSTRUMENT_TYPE, instrType));
                    }
                }
            }
            else
            {
                switch (instrType)
                {
                    case RECEIPT_TEXT_INSTR_TYPE:
                        return CreateInstrumentTypeEnum.CreateReceipt;
                    case PAYMENT_TEXT_INSTR_TYPE:
                        return CreateInstrumentTypeEnum.CreatePayment;

                    default:
                        {
                            throw new Sage200ImportException(String.Format(Sage200Rsrc.INVALID_INSTRUMENT_TYPE, instrType));
                        }
                }
            }

            return receiptType;
        }

        /// <summary>
        /// Mirrors GetInstrumentType without throwing. It returns true only for the PAYMENT text or
        /// the CreatePayment number, so empty or invalid values count as a receipt.
        /// </summary>
        private static Boolean IsPaymentRow(Transaction transaction)
        {
            String instrType = transaction.GetValueNullReturn(FIELD_INSTRUMENT_TYPE) as String;
            Int32 tryInstrType;
            return instrType == PAYMENT_TEXT_INSTR_TYPE || (Int32.TryParse(instrType, out tryInstrType) && tryInstrType == (Int32)CreateInstrumentTypeEnum.CreatePayment);
        }

        private void DisposeObj(IDisposable obj)
        {
            if (obj != null)
            {
                obj.Dispose();
                obj = null;
            }
        }

        ~SLReceipt()
        {
            Dispose(false);
        }

        #region IDisposable Members

        /// <summary>
        /// Disposing the importer also disposes the wrapper passed to Initialise, so that wrapper
        /// must not be used afterwards.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the wrapper is released, and only when called from Dispose. The finalizer path
        /// passes false and releases nothing.
        /// </summary>
        protected virtual void Dispose(Boolean disposing)
        {
            if (disposing)
            {
                DisposeObj(_sageWrap);
            }
        }

        #endregion
    }
}
