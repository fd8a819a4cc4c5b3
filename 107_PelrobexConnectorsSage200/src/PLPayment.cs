using System;

using Pelrobex.Data.Transform;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Sage.Accounting;
using Sage.Accounting.CashBook;
using Sage.Accounting.Common;
using Sage.Accounting.Exceptions;
using Sage.Accounting.PurchaseLedger;
using Sage.Accounting.TradeLedger;
using Sage.Common.DataAccess;
using Sage.ObjectStore;
using Currency = Sage.Accounting.Financials.Currency;

namespace Pelrobex.Connectors.Sage200
{
	/// <summary>
	/// Imports supplier payments or receipts and allocates them to documents given as child detail
	/// records, or automatically. Only the URN field's presence is cached, from the first record.
	/// </summary>
	internal class PLPayment : ISage200Import, IDisposable
	{
		//constants
		private const string SAGE200_PL_PAY_HDR = "PLPayment" ;
		private const string SAGE200_PL_PAY_DTL = "PLPaymentAllocation";

		//header
		private const string FIELD_INSTRUMENT_TYPE        = "InstrumentType";

		//detail
		private const string FIELD_ALLOCATION_AMT         = "AllocateThisTime";
		private const string FIELD_GEN_DISC_INSTRUMENT    = "GenerateDiscountInstrument";

        //payment detail
		private const string FIELD_AUTO_ALLOC = "AutomaticAllocation";
        private const string FIELD_ALLOCATE_BY_URN = "AllocateByURN";

		//enum strings
		private const string PAYMENT_TEXT_INSTR_TYPE = "PAYMENT";
		private const string RECEIPT_TEXT_INSTR_TYPE = "RECEIPT";

		//fields
		private Application _application;
		private eTransformErrorAction _errAction;
		private TransactionIterator _iterator;
		private Sage200APIWrapper _sageWrap;
		private bool _tranAllocationDateFld;
		private bool _tranAutoAllocationFld;
		private bool _tranHasURNFld;
		private string _transformId;

		#region ISage200Import Members

		public void Initialise(string transformId, TransactionIterator iterator, eERPUpdateOperation updateOperation, 
			eTransformErrorAction errorAction, Sage200APIWrapper wrapper)
		{
            _transformId = transformId;
            _iterator = iterator;
            _errAction = errorAction;
			_sageWrap			= wrapper;
			_application		= wrapper.Application;
			
		}

		public bool IsPrintJob
		{
			get {return false;}
		}

		public void CreateTransactions()
		{
			// Only the first record is checked for the PLPayment header type.
			if(!_iterator.EOF)
			{
				_iterator.MoveFirst();
				var firstTran		= _iterator.Item();
				var tranId	        = firstTran.TransactionId;
				CacheTransactionFields(firstTran);
				if(tranId != SAGE200_PL_PAY_HDR)
				{
					throw new Sage200ImportException(string.Format(Sage200Rsrc.INVALID_ENTRY_TRAN_ID, tranId, SAGE200_PL_PAY_HDR));
				}
			}

			var i = 0;
			while(_iterator.Read())
			{
				var transaction	= _iterator.Item();
				_sageWrap.AuditController.OnProcess(_transformId, transaction);
				CreateEntry(transaction);
				i++;
				MemoryManager.UpdateReleaseMemory(ref i);
			}
		}


		public void Post()
		{
		}
		#endregion

        private void CreateEntry(Transaction transaction)
        {
            PurchaseBankInstrument purchasePayment = null;

            // A missing or zero NetValue creates no instrument. The record then only allocates
            // documents already on the supplier account, as an on-account allocation dated today.
            try
            {
                // get the EntryType
                var instrType = GetInstrumentType(transaction);

                // Get the transaction net value (i.e. the gross-discount value) - is the payment being allocated, or do we need to create a payment instrument?
                if ((transaction.GetValueNullReturn("NetValue") != null) && (Convert.ToDecimal(transaction.GetValueNullReturn("NetValue")) != decimal.Zero))
                {
                    //create payment instrument
                    purchasePayment = (PurchaseBankInstrument)PurchaseModuleFactory.Factory.Fetch().CreateInstrument(instrType);

                    // ensure the cashbook module is enabled
                    if (CashBookModule.IsModuleEnabled())
                    {
                        //Set Bank
                        _sageWrap.SetField(purchasePayment, "Bank", _sageWrap.GetBankByReference(transaction.GetValueNullReturn("Bank") as string));
                        // set the payment values
                        SetPaymentValues(transaction, purchasePayment, _sageWrap);
                        // The payment commits in its own transaction before any allocation, so a
                        // later allocation failure leaves the posted payment in place.
                        using (var suppCashTran = new PersistentObjectTransaction())
                        {
                            purchasePayment.Update();
                            suppCashTran.Commit();
                        }

                        // do any allocations - automatic allocations will not reference any allocation detail
                        AllocatePayment(purchasePayment, transaction, _iterator, _sageWrap, _errAction, SAGE200_PL_PAY_DTL);
                    }
                    else
                    {
                        throw new NotSupportedException(Sage200Rsrc.NOM_BANK_TRAN_NOT_SUPPORTED);
                    }

                    // if updating URN in the transaction
                    if (_tranHasURNFld)
                    {
                        // Reached only after allocation returns, so a failed allocation leaves the
                        // URN field unwritten.
                        transaction.SetFieldValue("URN", purchasePayment.PostingReference.URN, true);
                    }
                }
                else
                {
                    //When zero net value then we try to allocate transaction found
                    var supplierCode = (transaction.GetValueNullReturn("Supplier") as string);
                    var supplier = _sageWrap.GetSupplierByRef(supplierCode);
                    if (supplier == null)
                    {
                        throw new SupplierNotFoundException(String.Format(Sage200Rsrc.PL_INVALID_SUPPLIER, supplierCode), null);
                    }
                    AllocatePayment(null, transaction, _iterator, _sageWrap, _errAction, SAGE200_PL_PAY_DTL, supplier, DateTime.Today, decimal.Zero);
                }
                
                _sageWrap.AuditController.OnInsert(_transformId, transaction);
            }
            catch (Exception ex)
            {
                // Allocation errors are logged inside AllocatePayment and rethrown, so they are
                // logged again here. Only Exit stops the batch.
                _sageWrap.LogError(transaction, ex, Sage200Rsrc.PL_PAYMENT_IMP_ERR);
                switch (_errAction)
                {
                    case eTransformErrorAction.eTransformErrorActionAbort:
                        throw;
                    case eTransformErrorAction.eTransformErrorActionContinue:
                    case eTransformErrorAction.eTransformErrorActionRejectRecord:              
                        // Dont do anything because already logged by LogError
                        break;
                }
            }
            finally
            {
                // Disposed whether the record succeeds or fails, including when the cashbook check
                // throws after the instrument was created.
                if (purchasePayment != null)
                {
                    purchasePayment.Dispose();
                    purchasePayment = null;
                }
            }
        }

        /// <summary>
        /// Net and discount values are rounded to 2 decimal places, cheque values to 5. Currency
        /// fields are set only when the supplier account is not in base currency.
        /// </summary>
        public static void SetPaymentValues(Transaction transaction, PurchaseBankInstrument purchasePayment, Sage200APIWrapper sageWrap)
        {
            // turn off unimportant check - otherwise get error if credit limit exceeded
            purchasePayment.SuppressExceedsCreditLimitException = true;
            purchasePayment.NoTransactionsWarningProcessed = true;

            //Set account
            var supplierCode = (transaction.GetValueNullReturn("Supplier") as string);
            var supplier = sageWrap.GetSupplierByRef(supplierCode);
            if (supplier == null)
            {
                throw new SupplierNotFoundException(String.Format(Sage200Rsrc.PL_INVALID_SUPPLIER, supplierCode), null);
            }

            sageWrap.SetField(purchasePayment, "Supplier", supplier);
            sageWrap.SetField(purchasePayment, "InstrumentDate", transaction);
            sageWrap.SetField(purchasePayment, "InstrumentNo", transaction);
            sageWrap.SetField(purchasePayment, "SecondReferenceNo", transaction);
            sageWrap.SetFieldDecimal(purchasePayment, "NetValue", transaction, 2); //gets base curr value here
            sageWrap.SetFieldDecimal(purchasePayment, "DiscountValue", transaction, 2);

            // handle the foreign currency - need to check here for base currencies as the supplier account may have a specific currency set, set the payment currency accordingly
            var accountCurrency = supplier.SupplierAccount.Currency;
            if (!accountCurrency.ThisIsBaseCurrency)
            {
                sageWrap.SetField(purchasePayment, "ChequeCurrency", sageWrap.GetCurrencyByCode(transaction.GetValueNullReturn("ChequeCurrency") as string));
                sageWrap.SetFieldDecimal(purchasePayment, "TraderChequeValue", transaction, 5);

                //is foreign currency for both credit note and bank so we need the supplier exchange rate
                if (purchasePayment.ChequeCurrency.CurrencyISOCode != accountCurrency.CurrencyISOCode)
                {
                    // calculate the two currency conversion rates from cheque to the base and the account currency

                    sageWrap.SetFieldDecimal(purchasePayment, "BankChequeValue", transaction, 5);//same as traderchequevalue

                    //calculate cheque to bank currency rate i.e. defined the same
                    sageWrap.SetFieldDecimal(purchasePayment.CurrencyCoordinator, "DefinedCurrencyToRate", transaction, 5);
                    // The cheque currency differs from the account currency, so two rates are
                    // kept: cheque to base from the supplied DefinedCurrencyToRate, and cheque to
                    // account from the ratio of the two cheque values. Example: BankChequeValue
                    // 120 over TraderChequeValue 100 gives 1.2. A zero TraderChequeValue throws
                    // DivideByZeroException.
                    purchasePayment.BankChequeToBaseCurrencyRate.Copy(purchasePayment.CurrencyCoordinator.CalculateCurrencyRates());

                    //calculate bank currency to cheque
                    purchasePayment.CurrencyCoordinator.CurrencyToRate = purchasePayment.BankChequeValue / purchasePayment.TraderChequeValue;
                    purchasePayment.ChequeToAccountCurrencyRate.CopyRates(purchasePayment.CurrencyCoordinator.CalculateCurrencyRates());
                }
                else
                {
                    // only need rate between cheque and base currencies as same as account's curr

                    var currRate = transaction.GetValueNullReturn("DefinedCurrencyToRate") as string;

                    //calculate the cheque to bank and account rates
                    decimal CurrencyRate;
                    // The rate must arrive as a string holding a positive decimal in the current
                    // culture. An empty, non-numeric, zero or negative rate, or a non-string
                    // value, sets no rates here. Example: NetValue 150 at rate 1.5 gives a
                    // BankChequeValue of 100.
                    if (!string.IsNullOrEmpty(currRate) && decimal.TryParse(currRate, out CurrencyRate) && CurrencyRate > decimal.Zero)
                    {
                        //can ignore the cheque value as coordinator will set it correctly
                        var baseChequeValue = purchasePayment.NetValue / CurrencyRate; //net value is actually gross - discount
                        sageWrap.SetFieldDecimal(purchasePayment, "BankChequeValue", baseChequeValue, 5);

                        //set the cheque to bank currency rates the same
                        purchasePayment.BankChequeToBaseCurrencyRate.CurrencyToRate = 1;

                        // set properties that calculate the rates for cheque to account;then copy the rate as it might differ
                        sageWrap.SetFieldDecimal(purchasePayment.CurrencyCoordinator, "DefinedCurrencyFromRate", CurrencyRate, 5);
                        purchasePayment.ChequeToAccountCurrencyRate.Copy(purchasePayment.CurrencyCoordinator.CalculateCurrencyRates());
                    }
                    // else We got a zero currency rate so will need do implicitly calculation for BankChequeValue

                }

            }

        }

        /// <summary>
        /// Uses the same entry condition as AllocatePayment: true when AutomaticAllocation parses
        /// as true or the record has detail children. Values bool.TryParse rejects, such as "1" or
        /// "yes", count as false.
        /// </summary>
        public static bool RequiresAllocation(Transaction transaction, TransactionIterator iterator, string paymentDetailRecId)
        {
            var autoAlloc = false;
            if (transaction.HasField(FIELD_AUTO_ALLOC))
            {
                bool.TryParse(transaction.GetValueNullReturn(FIELD_AUTO_ALLOC) as string, out autoAlloc);
            }

            return autoAlloc || iterator.HasChild(paymentDetailRecId);
        }


        public static void AllocatePayment(PurchaseBankInstrument purchasePayment, Transaction transaction, TransactionIterator iterator, Sage200APIWrapper sageWrap, eTransformErrorAction errAction, string paymentDetailRecId)
        {
            // Allocates the payment's full gross value against its own supplier, dated on its
            // instrument date. purchasePayment must not be null.
            AllocatePayment(purchasePayment, transaction, iterator, sageWrap, errAction, paymentDetailRecId, purchasePayment.Supplier, purchasePayment.InstrumentDate, purchasePayment.GrossValue);
        }

        /// <summary>
        /// An allocationValue of zero means no payment document is involved: no payment line is
        /// located, and details keep their own sign. Nothing happens unless allocation is automatic
        /// or detail children exist.
        /// </summary>
        public static void AllocatePayment(PurchaseBankInstrument purchasePayment, Transaction transaction, TransactionIterator iterator, Sage200APIWrapper sageWrap, eTransformErrorAction errAction, string paymentDetailRecId, Supplier supplier, DateTime allocateDate, decimal allocationValue)
        {
            var childrenMoved = false;
            PurchaseAllocationAdjustment allocAdjustment = null;
            var genDiscountInstrument = transaction.HasField(FIELD_GEN_DISC_INSTRUMENT);
            var hasAllocationDate = transaction.HasField("AllocationDate");
            var paymentOnAccount = allocationValue == decimal.Zero;
            var isAutomatic = false;
            if (transaction.HasField(FIELD_AUTO_ALLOC))
            {
                bool.TryParse(transaction.GetValueNullReturn(FIELD_AUTO_ALLOC) as string, out isAutomatic);
            }
            
            try
            {
                if ((isAutomatic) || (iterator.HasChild(paymentDetailRecId)))
                {
                    // create the allocation object 
                    allocAdjustment = PurchaseAllocationAdjustmentFactory.Factory.CreateNew();
                    
                    // set the adjustment properties (account, date, value)
                    allocAdjustment.Supplier = supplier;
                    if (hasAllocationDate && transaction.IsFieldSet("AllocationDate"))
                    {
                        sageWrap.SetField(allocAdjustment, "AllocationDate", transaction);
                    }
                    else
                    {
                        allocAdjustment.AllocationDate = allocateDate;
                    }

                    TradingAllocationEntryView paymentAllocationItem = null;
                    var isPayment = true;
                    // A payment is found among credit entries and a receipt among debit entries,
                    // by the URN it was posted with.
                    if (!paymentOnAccount && purchasePayment != null)
                    {
                        isPayment = purchasePayment is PurchaseBankPaymentInstrument;
                        if (isPayment)
                        {
                            // find the allocation item for the payment document - allocate a partial amount of the document if requested
                            paymentAllocationItem = FindDetailByURN(allocAdjustment.PurchaseCreditEntries, purchasePayment.PostingReference.URN);
                            allocAdjustment.ResetCreditAllocationHandler(allocAdjustment.PurchaseCreditEntries);
                        }
                        else
                        {
                            // find the allocation item for the payment document - allocate a partial amount of the document if requested
                            paymentAllocationItem = FindDetailByURN(allocAdjustment.PurchaseDebitEntries, purchasePayment.PostingReference.URN);
                            allocAdjustment.ResetDebitAllocationHandler(allocAdjustment.PurchaseDebitEntries);
                        }
                        // set the payment allocation to partially allocate the payment document
                        paymentAllocationItem.AllocateThisTime = allocationValue;
                    }

                    // Automatic allocation ignores any detail children the record has.
                    if (isAutomatic)
                    {
                        // if allocate automatically is selected then we do not need to specify the allocation details here
                        allocAdjustment.Automatic();
                    }
                    else
                    {
                        // get the datails of the allocation (e.g. invoice being paid)
                        if (iterator.MoveChild(paymentDetailRecId))
                        {
                            childrenMoved = true;
                            // Reads each detail record until the children run out.
                            while (iterator.Read())
                            {
                                CreateDetailEntry(allocAdjustment, iterator.Item(), sageWrap, errAction, paymentDetailRecId, isPayment);
                            }
                            // check to see if any part of the payment is still to be allocated - whenever possible produce a pre-payment on the main payment document e.g. invoices allocated
                            // not matching payment value
                            var debitAllocation = allocAdjustment.DebitAllocateThisTimeTotal;
                            var creditAllocation = allocAdjustment.CreditAllocateThisTimeTotal;
                            
                            if(!paymentOnAccount)
                            {
                                // A negative payment line counts towards debits and a positive one
                                // towards credits before the totals are compared.
                                if (paymentAllocationItem.AllocateThisTime < 0)
                                {
                                    debitAllocation += paymentAllocationItem.AllocateThisTime;
                                }
                                else
                                {
                                    creditAllocation += paymentAllocationItem.AllocateThisTime;
                                }
                            }
                            // Overpaid example: a payment line of 500 against details allocating
                            // 300 of debits and no credits is cut to 300, and the remaining 200
                            // stays unallocated on the account. An on-account allocation is never
                            // capped.
                            if (!paymentOnAccount && creditAllocation > debitAllocation)
                            {
                                // overpaid so only apply what is needed to clear the debits - apply the difference to the payment outside the details (on account payment)
                                paymentAllocationItem.AllocateThisTime = debitAllocation;
                            }
                            else if (creditAllocation < debitAllocation)
                            {
                                // underpaid
                                var allocatePrepay = false;
                                // Underpaid: the gap is covered by a discount instrument only when
                                // GenerateDiscountInstrument parses as true. A missing, false or
                                // unparseable value fails the allocation.
                                if (genDiscountInstrument && bool.TryParse(transaction.GetValueNullReturn(FIELD_GEN_DISC_INSTRUMENT) as string, out allocatePrepay) && allocatePrepay) //Defect 21734 - No Discount generated on invalid input.
                                {
                                    // generate the pre-payment to clear the difference - the infomation for pre-pay due is held with payment
                                    allocAdjustment.GenerateDiscountInstrument();
                                }
                                else
                                {
                                    throw new Ex10280Exception();
                                }
                            }                            
                        }
                    }

                    // once all set run the validation
                    allocAdjustment.Validate();

                    // actually do the allocation
                    using (var allocTran = new PersistentObjectTransaction())
                    {
                        // Validation has already run, and the allocation commits in its own
                        // transaction, separate from the payment's.
                        allocAdjustment.Allocate();
                        allocTran.Commit();
                    }
                }
            }
            catch (Exception ex)
            {
                // Logged here, then rethrown for every listed error action so the caller decides
                // whether the batch continues.
                sageWrap.LogError(transaction, ex, Sage200Rsrc.PL_PAYMENT_IMP_ALLOC_ERR);

                switch (errAction)
                {
                    case eTransformErrorAction.eTransformErrorActionAbort:
                    case eTransformErrorAction.eTransformErrorActionContinue:
                    case eTransformErrorAction.eTransformErrorActionRejectRecord:
                        throw;
                }
            }
            finally
            {
                if (allocAdjustment != null)
                {
                    allocAdjustment.Dispose();
                    allocAdjustment = null;
                }

                // leave the transaction in the state of peeking at the details (no transactions state)
                if (childrenMoved)
                {
                    // Returns the iterator to header level so the caller's Read moves on to the
                    // next payment record. Skipped when MoveChild found no children.
                    iterator.MoveParent();
                }
            }
        }

        /// <summary>
        /// dcAdj is 1 for payment documents and -1 otherwise. After adjustment, a non-negative
        /// value goes to debit entries and a negative one to credit entries as its absolute value.
        /// Example: a receipt detail of 100 becomes -100 and allocates 100 from the credit entries.
        /// </summary>
        private static void CreateDetailEntry(PurchaseAllocationAdjustment allocationAdjustment, Transaction transaction, Sage200APIWrapper sageWrap, eTransformErrorAction errAction, string paymentDetailRecId, bool isPaymentDocument)
        {
            TradingAllocationEntryView newAllocationEntry = null;
            TradingAllocationEntryViews allocationEntries = null;
            var transformId = transaction.Definition.TransformDefinition.TransformId;

            // get the sign of the allocation (whether need to adjust the allocation value from a debit to a credit
            var dcAdj = (isPaymentDocument?1:-1);

            // used for reporting errors in import - done here as transformId may not be set by then
            sageWrap.AuditController.OnProcess(transformId, transaction);
            try
            {
                // Get the transaction instrument no (identify the allocation item) - this is an essential field
                var documentNo = transaction.GetValueNullReturn("InstrumentNo") as string;
                if (string.IsNullOrEmpty(documentNo))
                {
                    throw new Sage200ImportException(String.Format(Sage200Rsrc.PL_SL_INVALID_INSTRUMENT_NO, documentNo));
                }
                // Get the allocation value for the detail (i.e. the invoice being paid)
                var allocationValue = transaction.GetValueNullReturn(FIELD_ALLOCATION_AMT) as string;
                decimal val;
                val = default(decimal);
                // AllocateThisTime must arrive as a string holding a decimal in the current
                // culture. A missing or non-string value throws FormatException.
                if (string.IsNullOrEmpty(allocationValue) || !decimal.TryParse(allocationValue, out val))
                {
                    throw new FormatException(string.Format(Sage200Rsrc.GENERIC_DEC_CONV_ERROR, allocationValue, FIELD_ALLOCATION_AMT, paymentDetailRecId));
                }

                // correct the sign of the allocation value as needed
                val *= dcAdj;

                // use debit or credit collection depending on the sign (+ve = debit)
                if (val >= decimal.Zero)
                {
                    allocationEntries = allocationAdjustment.DebitEntries;
                }
                else
                {
                    allocationEntries = allocationAdjustment.CreditEntries;
                    val = Math.Abs(val);
                }

                // With AllocateByURN true, InstrumentNo is read as the URN of the posted document
                // instead of an instrument number.
                if (transaction.HasField(FIELD_ALLOCATE_BY_URN) && (transaction.IsFieldSet(FIELD_ALLOCATE_BY_URN)) &&
                    (transaction.GetValue<bool>(FIELD_ALLOCATE_BY_URN)))
                {
                    // If transaction has the URN field and value is set and it is true
                    newAllocationEntry = FindDetailByPostedSupplierTran(allocationEntries, Converter.ConvertTo<long>(documentNo));
                }
                else
                {
                    newAllocationEntry = FindDetailByInstrumentNo(allocationEntries, documentNo);
                }

                if (newAllocationEntry == null)
                {
                    // the instrument cannot be found cannot do the allocation
                    throw new Sage200ImportException(string.Format(Sage200Rsrc.PL_SL_INVALID_INSTRUMENT_NO, documentNo));
                }

                // set the value to be allocated - do the allocation entry is valid now as is tied up to the parent record
                sageWrap.SetFieldDecimal(newAllocationEntry, FIELD_ALLOCATION_AMT, val, 2);
                sageWrap.AuditController.OnInsert(transformId, transaction);
            }
            catch (Exception ex)
            {
                sageWrap.LogError(transaction, ex, Sage200Rsrc.PL_PAYMENT_IMP_ALLOC_DTL_ERR);
                // Exit and Report rethrow, which abandons the whole allocation in AllocatePayment.
                // Log skips only this detail line, which can leave the totals underpaid.
                switch (errAction)
                {
                    case eTransformErrorAction.eTransformErrorActionAbort:
                        throw;
                    case eTransformErrorAction.eTransformErrorActionContinue:
                        throw;
                    case eTransformErrorAction.eTransformErrorActionRejectRecord:
                        break;
                }
            }
        }

        private void CacheTransactionFields(Transaction transaction)
        {
            _tranHasURNFld = transaction.HasField("URN");
        }

        /// <summary>
        /// Exact, case-sensitive match on InstrumentNo; the first match wins.
        /// </summary>
        private static TradingAllocationEntryView FindDetailByInstrumentNo(TradingAllocationEntryViews allocationEntries, string documentNo)
        {
            for (var i = 0; i < allocationEntries.Count; i++)
            {
                var entry = allocationEntries[i];
                if (entry.InstrumentNo == documentNo)
                {
                    return entry;
                }
            }

            return null;
        }

        /// <summary>
        /// Looks up the posted supplier entry with this URN and matches entries on its
        /// PLPostedSupplierTran id, compared as strings. Returns null when no entry matches.
        /// </summary>
        private static TradingAllocationEntryView FindDetailByPostedSupplierTran(TradingAllocationEntryViews allocationEntries, long URN)
        {
            var postedEntries =PostedPurchaseAccountEntriesFactory.Factory.CreateNew();
            var filter = new Query
                         {
                             Owner = postedEntries.Owner,
                             Filters =
                             {
                                 new Filter("URN", URN)
                             }
                         };
            postedEntries.Query = filter;
            filter.Find();
            try
            {
                var targetId = postedEntries.First.PLPostedSupplierTran.ToString();
                for (var i = 0; i < allocationEntries.Count; i++)
                {
                    var entry = allocationEntries[i];
                    var bobjId = entry.Fields["PLPostedSupplierTranID"].Value.ToString();
                    if (targetId == bobjId)
                    {
                        return entry;
                    }
                }
                return null;
            }
            finally
            {
                if (postedEntries != null)
                {
                    postedEntries.Query = null;
                    DisposeObj(postedEntries);
                }
            }
        }


        /// <summary>
        /// Swaps in a URN filter temporarily, then restores the saved query and finds again, so the
        /// collection holds its full set when the caller goes on. Returns the first match, or null
        /// when none.
        /// </summary>
        private static TradingAllocationEntryView FindDetailByURN(TradingAllocationEntryViews allocationEntries, long URN)
        {
            var savedQuery = allocationEntries.Query;
            var query = new Query();
            query.Filters.Add(new Filter("UniqueReferenceNumber", URN));
            allocationEntries.Query = query;
            allocationEntries.Find();
            TradingAllocationEntryView transAllocEntry = null;
            if (allocationEntries.Count > 0)
            {
                transAllocEntry = allocationEntries.First;
            }
            allocationEntries.Query.Filters.Clear();
            allocationEntries.Query = savedQuery;
            allocationEntries.Find();
            return transAllocEntry;
        }

        /// <summary>
        /// An empty value defaults to Payment. A defined numeric value other than Receipt or
        /// Payment throws. Text must be exactly "RECEIPT" or "PAYMENT" in upper case.
        /// </summary>
        private CreateInstrumentTypeEnum GetInstrumentType(Transaction transaction)
        {
            // default to payment - but should generally be passed in.
            var stringType = transaction.GetValueNullReturn(FIELD_INSTRUMENT_TYPE) as string;
            if (string.IsNullOrEmpty(stringType))
            {
                return CreateInstrumentTypeEnum.Payment;
            }

            var intType = 0;
            var instrType = default(CreateInstrumentTypeEnum);
            if (int.TryParse(stringType, out intType))
            {
                if (Enum.IsDefined(typeof(CreateInstrumentTypeEnum), intType))
                {
                    instrType = (CreateInstrumentTypeEnum)intType;
                    if (instrType != CreateInstrumentTypeEnum.Receipt && instrType != CreateInstrumentTypeEnum.Payment)
                    {
                        throw new Sage200ImportException(string.Format(Sage200Rsrc.INVALID_INSTRUMENT_TYPE, stringType));
                    }
                }
            }
            else
            {
                // try to convert text to enum
                switch (stringType)
                {
                    case RECEIPT_TEXT_INSTR_TYPE: //"RECEIPT":
                        return CreateInstrumentTypeEnum.Receipt;
                    case PAYMENT_TEXT_INSTR_TYPE: //"PAYMENT":
                        return CreateInstrumentTypeEnum.Payment;
                    default:
                        // invalid type
                        throw new Sage200ImportException(String.Format(Sage200Rsrc.INVALID_INSTRUMENT_TYPE, stringType));
                }
            }
            return instrType;

        }

        #region IDisposable Members

        private static void DisposeObj(IDisposable obj)
        {
            if (obj != null)
            {
                obj.Dispose();
                obj = null;
            }
        }

        ~PLPayment()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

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
