/*
 * Imports purchase ledger payments and receipts into Sage 200 from a transaction iterator, one
 * header row at a time. The head entry must carry the payment record id; each header then gets a
 * bank instrument, built by SetPaymentValues and committed. Its allocation follows, either
 * automatic or driven by the header's allocation child rows. A header with no or zero NetValue
 * creates no instrument and only allocates the supplier's existing entries. AllocatePayment moves
 * the shared iterator into the child rows and back to the parent, so the header loop resumes where
 * it left off. Failures are logged and then rethrown or skipped according to the configured error
 * action.
 */
using Pelrobex.Data.Transform;
using Pelrobex.Resources;
using Sage.Accounting;
using Sage.Accounting.Common;
using Sage.Accounting.Exceptions;
using Sage.Accounting.Exceptions.Financials;
using Sage.Accounting.PurchaseLedger;
using Sage.Accounting.TradeLedger;
using Sage.Common.DataAccess;
using Sage.ObjectStore;
using System;
using System.Collections.Generic;

namespace Pelrobex.Connectors45.Sage200
{
	/// <summary>
	/// Holds the iterator, wrapper and error action given by Initialise, which must run before
	/// CreateTransactions.
	/// </summary>
	class PLPayment : ISage200Import, IDisposable
	{
		/// <summary>
		/// Record id the head entry must carry, checked before any row is processed.
		/// </summary>
		const string SAGE200_PL_PAY_HDR = "PLPayment";
		/// <summary>
		/// Child record id under a header whose rows name the documents to allocate against.
		/// </summary>
		const string SAGE200_PL_PAY_DTL = "PLPaymentAllocation";
		const string FIELD_INSTRUMENT_TYPE = "InstrumentType";
		const string FIELD_ALLOCATION_AMT = "AllocateThisTime";
		const string FIELD_GEN_DISC_INSTRUMENT = "GenerateDiscountInstrument";
		const string FIELD_AUTO_ALLOC = "AutomaticAllocation";
		/// <summary>
		/// Text forms accepted in InstrumentType; the switch compares them case-sensitively, so
		/// "payment" is rejected.
		/// </summary>
		const string PAYMENT_TEXT_INSTR_TYPE = "PAYMENT";
		const string RECEIPT_TEXT_INSTR_TYPE = "RECEIPT";

		Application _application;
		eTransformErrorAction _errAction;
		TransactionIterator _iterator;
		Sage200APIWrapper _sageWrap;
		bool _tranAllocationDateFld = false;
		bool _tranAutoAllocationFld = false;
		/// <summary>
		/// Set once from the head entry and then applied to every header row.
		/// </summary>
		bool _tranHasURNFld = false;
		string _transformId = null;

		/// <summary>
		/// Stores the settings for later calls; the application handle is taken from the wrapper.
		/// </summary>
		void ISage200Import.Initialise(string transformId, TransactionIterator iterator, eERPUpdateOperation updateOperation, eTransformErrorAction errorAction, Sage200APIWrapper wrapper)
		{
			_transformId = transformId;
			_iterator = iterator;
			_errAction = errorAction;
			_sageWrap = wrapper;
			_application = wrapper.Application;
		}

		bool ISage200Import.IsPrintJob { get { return false; } }

		void ISage200Import.CreateTransactions()
		{
			string transactionId = string.Empty;

			// The head entry check runs only when the iterator has entries.
			if (!_iterator.EOF)
			{
				_iterator.MoveFirst(); //move to the head entry
				Transaction transaction = _iterator.Item();
				transactionId = transaction.TransactionId;
				CacheTransactionFields(transaction);

				// Any other record id stops the whole import before anything is written.
				if (transactionId != SAGE200_PL_PAY_HDR)
					throw new Sage200ImportException(string.Format(Sage200Rsrc.INVALID_ENTRY_TRAN_ID, transactionId, SAGE200_PL_PAY_HDR));
			}

			int recordsRead = 0;
			while (_iterator.Read())
			{
				Transaction transaction = _iterator.Item();
				_sageWrap.AuditController.OnProcess(_transformId, transaction);
				CreateEntry(transaction);
				recordsRead++;
				// The counter is passed by reference so the memory helper can change it.
				MemoryManager.UpdateReleaseMemory(ref recordsRead);
			}
		}

		void ISage200Import.Post()
		{
			// Instruments are committed as each header is created, so there is no separate post
			// step.
			throw new NotSupportedException();
		}

		/// <summary>
		/// Creates the payment header entry as well as any associated details.
		/// </summary>
		/// <param name="transaction">The header entry transaction.</param>
		void CreateEntry(Transaction transaction)
		{
			PurchaseBankInstrument purchasePayment = null;
			try
			{
				// The type is parsed before the NetValue test, so an invalid type fails even on an
				// allocation-only row.
				CreateInstrumentTypeEnum instrumentType = GetInstrumentType(transaction);

				// Missing or zero NetValue takes the allocation-only branch; for example NetValue
				// "0" creates no instrument. Text that won't convert throws here and is handled by
				// the catch below.
				if (!(transaction.GetValueNullReturn("NetValue") == null || Convert.ToDecimal(transaction.GetValueNullReturn("NetValue")) == 0))
				{
					purchasePayment = (PurchaseBankInstrument)((PurchaseModule)PurchaseModuleFactory.Factory.Fetch()).CreateInstrument(instrumentType);

					// Without the Cash Book module the row fails with NotSupportedException, which
					// the catch below handles like any other error.
					if (Sage.Accounting.CashBook.CashBookModule.IsModuleEnabled())
					{
						_sageWrap.SetField(purchasePayment, "Bank", _sageWrap.GetBankByReference(transaction.GetValueNullReturn("Bank") as string));
						SetPaymentValues(transaction, purchasePayment, _sageWrap);
						// The instrument is saved and committed before AllocatePayment runs,
						// because allocation finds it by its posting URN among the supplier's
						// entries.
						using (PersistentObjectTransaction objTran = new PersistentObjectTransaction())
						{
							purchasePayment.Update();
							objTran.Commit();
						}
						AllocatePayment(purchasePayment, transaction, _iterator, _sageWrap, _errAction, SAGE200_PL_PAY_DTL);
					}
					else
					{
						throw new NotSupportedException(Sage200Rsrc.NOM_BANK_TRAN_NOT_SUPPORTED);
					}

					// The URN is written back only when the head entry had a URN field.
					if (_tranHasURNFld)
					{
						// Write the URN back to the table
						transaction.SetFieldValue("URN", purchasePayment.PostingReference.URN, true);
					}
				}
				else
				{
					// Allocation-only path: the supplier is looked up here because there is no
					// instrument to take it from.
					string supplierRef = transaction.GetValueNullReturn("Supplier") as string;
					Supplier supplier = _sageWrap.GetSupplierByRef(supplierRef);
					if (supplier == null)
					{
						throw new SupplierNotFoundException(String.Format(Sage200Rsrc.PL_INVALID_SUPPLIER, supplierRef), null);
					}
					// A zero value tells AllocatePayment there is no payment entry, so only the
					// child rows' existing documents are allocated, dated today unless the row
					// gives a date.
					AllocatePayment(purchasePayment, transaction, _iterator, _sageWrap, _errAction, SAGE200_PL_PAY_DTL, supplier, DateTime.Today, 0);
				}

				// Reached only when the instrument and its allocation both succeeded.
				_sageWrap.AuditController.OnInsert(_transformId, transaction);
			}
			catch (Exception ex)
			{
				// Every failure is logged. Abort rethrows and ends CreateTransactions; Ignore and
				// Log both move on to the next header. AllocatePayment rethrows its own errors, so
				// they arrive here too.
				_sageWrap.LogError(transaction, ex, Sage200Rsrc.PL_PAYMENT_IMP_ERR);
				switch (_errAction)
				{
					case eTransformErrorAction.Abort:
						throw;
					case eTransformErrorAction.Ignore:
						break;
					case eTransformErrorAction.Log:
						break;
				}
			}
			finally
			{
				// The instrument is disposed whether or not the row succeeded; it stays null on
				// the allocation-only path.
				if (purchasePayment != null)
				{
					purchasePayment.Dispose();
					purchasePayment = null;
				}
			}
		}

		/// <summary>
		/// Sets the values of the Payment or Receipt intrument.
		/// </summary>
		/// <param name="transaction">The transaction.</param>
		/// <param name="purchasePayment">The purchase payment.</param>
		public static void SetPaymentValues(Transaction transaction, PurchaseBankInstrument purchasePayment, Sage200APIWrapper sageWrap)
		{
			// Lets the import save payments that would otherwise raise the credit limit or
			// no-transactions warnings.
			purchasePayment.SuppressExceedsCreditLimitException = true;
			purchasePayment.NoTransactionsWarningProcessed = true;

			string supplierRef = transaction.GetValueNullReturn("Supplier") as string;
			Supplier supplier = sageWrap.GetSupplierByRef(supplierRef);
			if (supplier == null)
			{
				// A missing or unknown supplier reference fails the row before any field is set.
				throw new SupplierNotFoundException(String.Format(Sage200Rsrc.PL_INVALID_SUPPLIER, supplierRef), null);
			}

			sageWrap.SetField(purchasePayment, "Supplier", supplier);
			sageWrap.SetField(purchasePayment, "InstrumentDate", transaction);
			sageWrap.SetField(purchasePayment, "InstrumentNo", transaction);
			sageWrap.SetField(purchasePayment, "SecondReferenceNo", transaction);
			// Base values are rounded to 2 places; the currency values below use 5.
			sageWrap.SetFieldDecimal(purchasePayment, "NetValue", transaction, 2);
			sageWrap.SetFieldDecimal(purchasePayment, "DiscountValue", transaction, 2);
			// Currency fields are set only for suppliers whose account is not in base currency.
			if (!supplier.SupplierAccount.Currency.ThisIsBaseCurrency)
			{
				sageWrap.SetField(purchasePayment, "ChequeCurrency", sageWrap.GetCurrencyByCode(transaction.GetValueNullReturn("ChequeCurrency") as string));
				sageWrap.SetFieldDecimal(purchasePayment, "TraderChequeValue", transaction, 5);
				// When the cheque is in a third currency, the bank value and defined rate come
				// from the row. The account rate is then the ratio of bank to trader value; for
				// example bank 110 and trader 100 give 1.1.
				if (!(purchasePayment.ChequeCurrency.CurrencyISOCode == supplier.SupplierAccount.Currency.CurrencyISOCode))
				{
					sageWrap.SetFieldDecimal(purchasePayment, "BankChequeValue", transaction, 5);
					sageWrap.SetFieldDecimal(purchasePayment.CurrencyCoordinator, "DefinedCurrencyToRate", transaction, 5);
					purchasePayment.BankChequeToBaseCurrencyRate.Copy(purchasePayment.CurrencyCoordinator.CalculateCurrencyRates());
					purchasePayment.CurrencyCoordinator.CurrencyToRate = purchasePayment.BankChequeValue / purchasePayment.TraderChequeValue;
					purchasePayment.ChequeToAccountCurrencyRate.CopyRates(purchasePayment.CurrencyCoordinator.CalculateCurrencyRates());
				}
				else
				{
					// Cheque in the account currency: only a rate that parses to a value above
					// zero is applied; otherwise no bank value or rate is set.
					string definedCurrencyToRateStr = transaction.GetValueNullReturn("DefinedCurrencyToRate") as string;

					decimal definedCurrencyToRate;
					definedCurrencyToRate = 0.0M;

					if (!string.IsNullOrEmpty(definedCurrencyToRateStr) && decimal.TryParse(definedCurrencyToRateStr, out definedCurrencyToRate) && definedCurrencyToRate > 0)
					{
						// For example NetValue 120 with rate 1.2 gives a bank cheque value of 100.
						decimal bankChequeValue = purchasePayment.NetValue / definedCurrencyToRate;

						sageWrap.SetFieldDecimal(purchasePayment, "BankChequeValue", bankChequeValue, 5);

						purchasePayment.BankChequeToBaseCurrencyRate.CurrencyToRate = 1;
						sageWrap.SetFieldDecimal(purchasePayment.CurrencyCoordinator, "DefinedCurrencyFromRate", definedCurrencyToRate, 5);
						purchasePayment.ChequeToAccountCurrencyRate.Copy(purchasePayment.CurrencyCoordinator.CalculateCurrencyRates());
					}
				}
			}
		}

		/// <summary>
		/// Determines whether a payment will be auto-allocated.
		/// </summary>
		/// <returns></returns>
		public static bool RequiresAllocation(Transaction transaction, TransactionIterator iterator, string paymentDetailRecId)
		{
			// AutomaticAllocation counts only when the field exists and parses as true or false
			// text; missing or other text gives false. This matches the test AllocatePayment uses
			// to decide whether to allocate at all.
			bool autoAlloc = false;
			if (transaction.HasField(FIELD_AUTO_ALLOC))
				bool.TryParse(transaction.GetValueNullReturn(FIELD_AUTO_ALLOC) as string, out autoAlloc);
			return autoAlloc || iterator.HasChild(paymentDetailRecId);
		}

		/// <summary>
		/// Allocates the payment.
		/// </summary>
		/// <param name="purchasePayment">The purchase payment being processed.</param>
		/// <param name="transaction">The current transaction.</param>
		/// <param name="iterator">The transaction iterator.</param>
		/// <param name="sageWrap">The sage200 API wrapper.</param>
		/// <param name="errAction">The error action to be taken</param>
		public static void AllocatePayment(PurchaseBankInstrument purchasePayment, Transaction transaction, TransactionIterator iterator, Sage200APIWrapper sageWrap, eTransformErrorAction errAction, string paymentDetailRecId)
		{
			// Takes the supplier, date and gross value from the committed instrument, so it must
			// not be given a null instrument.
			AllocatePayment(purchasePayment, transaction, iterator, sageWrap, errAction, paymentDetailRecId, purchasePayment.Supplier, purchasePayment.InstrumentDate, purchasePayment.GrossValue);
		}

		/// <summary>
		/// Allocates the payment.
		/// </summary>
		/// <param name="purchasePayment">The purchase payment being processed.</param>
		/// <param name="transaction">The current transaction.</param>
		/// <param name="iterator">The transaction iterator.</param>
		/// <param name="sageWrap">The sage200 API wrapper.</param>
		/// <param name="errAction">The error action to be taken</param>
		public static void AllocatePayment(PurchaseBankInstrument purchasePayment, Transaction transaction, TransactionIterator iterator, Sage200APIWrapper sageWrap, eTransformErrorAction errAction, string paymentDetailRecId, Supplier supplier, DateTime allocateDate, decimal allocationValue)
		{
			// Records whether the iterator entered the child rows, so the finally block can return
			// it to the header.
			bool moveParent = false;
			PurchaseAllocationAdjustment purchasePaymentAllocation = null;
			bool genDiscInstrumentFldExists = transaction.HasField(FIELD_GEN_DISC_INSTRUMENT);
			bool allocDateFldExists = transaction.HasField("AllocationDate");
			// A zero value marks allocation-only mode: no payment entry is looked up or balanced.
			bool zeroPaymentValue = allocationValue == 0;
			bool autoAlloc = false;
			if (transaction.HasField(FIELD_AUTO_ALLOC))
				bool.TryParse(transaction.GetValueNullReturn(FIELD_AUTO_ALLOC) as string, out autoAlloc);
			try
			{
				// With neither automatic allocation nor child rows, nothing is created or
				// allocated.
				if (autoAlloc || iterator.HasChild(paymentDetailRecId))
				{
					purchasePaymentAllocation = PurchaseAllocationAdjustmentFactory.Factory.CreateNew();

					purchasePaymentAllocation.Supplier = supplier;

					// A set AllocationDate on the row wins; otherwise the instrument date, or
					// today on the allocation-only path, is used.
					if (allocDateFldExists && transaction.IsFieldSet("AllocationDate"))
						sageWrap.SetField(purchasePaymentAllocation, "AllocationDate", transaction);
					else
						purchasePaymentAllocation.AllocationDate = allocateDate;

					TradingAllocationEntryView paymentEntry = null;
					// Stays true in allocation-only mode; CreateDetailEntry uses it to choose the
					// sign of each row.
					bool isPaymentDocument = true;

					if (!zeroPaymentValue && purchasePayment != null)
					{
						// Payments are looked up on the credit side and any other instrument type
						// on the debit side.
						isPaymentDocument = purchasePayment is PurchaseBankPaymentInstrument;

						// Find the instrument in the collection
						if (isPaymentDocument)
						{
							paymentEntry = FindDetailByURN(purchasePaymentAllocation.PurchaseCreditEntries, purchasePayment.PostingReference.URN);
							purchasePaymentAllocation.ResetCreditAllocationHandler(purchasePaymentAllocation.PurchaseCreditEntries);
						}
						else
						{
							paymentEntry = FindDetailByURN(purchasePaymentAllocation.PurchaseDebitEntries, purchasePayment.PostingReference.URN);
							purchasePaymentAllocation.ResetDebitAllocationHandler(purchasePaymentAllocation.PurchaseDebitEntries);
						}
						// The whole payment value is offered for allocation before the detail rows
						// are applied.
						paymentEntry.AllocateThisTime = allocationValue;
					}

					bool valid = false;
					// Automatic allocation ignores any child rows.
					if (autoAlloc)
						purchasePaymentAllocation.Automatic();
					else
					{
						if (iterator.MoveChild(paymentDetailRecId))
						{
							moveParent = true;

							// Each child row sets the allocation on one outstanding document.
							while (iterator.Read())
							{
								CreateDetailEntry(purchasePaymentAllocation, iterator.Item(), sageWrap, errAction, paymentDetailRecId, isPaymentDocument);
							}

							// To handle variations in the debit and credit totals across lines, so that they balance
							decimal totalDebits = purchasePaymentAllocation.DebitAllocateThisTimeTotal;
							decimal totalCredits = purchasePaymentAllocation.CreditAllocateThisTimeTotal;

							if (!zeroPaymentValue)
							{
								if (paymentEntry.AllocateThisTime < 0)
									totalDebits += paymentEntry.AllocateThisTime;
								else
									totalCredits += paymentEntry.AllocateThisTime;
							}

							// A zero-value allocation with credits above debits is left as it is.
							if (!zeroPaymentValue && totalCredits > totalDebits)
								paymentEntry.AllocateThisTime = totalDebits;
							else if (totalCredits < totalDebits)
							{
								// There is going to be a variance. Check to see if we are required to generate a discount instrument.
								bool GenerateDiscountInstrument = false;
								if (genDiscInstrumentFldExists && bool.TryParse(transaction.GetValueNullReturn(FIELD_GEN_DISC_INSTRUMENT) as string, out GenerateDiscountInstrument) && GenerateDiscountInstrument)
									purchasePaymentAllocation.GenerateDiscountInstrument();
								else
									throw new Ex10280Exception();
							}
						}
					}
					// Allocate and its commit run inside one persistent transaction.
					valid = purchasePaymentAllocation.Validate();
					using (PersistentObjectTransaction objTran = new PersistentObjectTransaction())
					{
						purchasePaymentAllocation.Allocate();
						objTran.Commit();
					}
				}
			}
			catch (Exception ex)
			{
				// Logs with the allocation message, then rethrows for Abort, Ignore and Log,
				// leaving the decision to the caller.
				sageWrap.LogError(transaction, ex, Sage200Rsrc.PL_PAYMENT_IMP_ALLOC_ERR);
				switch (errAction)
				{
					case eTransformErrorAction.Abort:
						throw;
					case eTransformErrorAction.Ignore:
					case eTransformErrorAction.Log:
						throw;
				}
			}
			finally
			{
				// Disposes the allocation and returns the iterator to the header even when
				// allocation failed.
				if (purchasePaymentAllocation != null)
				{
					purchasePaymentAllocation.Dispose();
					purchasePaymentAllocation = null;
				}

				if (moveParent)
					iterator.MoveParent();
			}
		}

		/// <summary>
		/// Creates plpayment allocation
		/// </summary>
		/// <param name="allocationAdjustment">The payment allocation adjustment</param>
		/// <param name="transaction">The current transaction.</param>
		/// <param name="sageWrap">The sage200 API wrapper.</param>
		/// <param name="errAction">The error action to be taken</param>
		static void CreateDetailEntry(PurchaseAllocationAdjustment allocationAdjustment, Transaction transaction, Sage200APIWrapper sageWrap, eTransformErrorAction errAction, string paymentDetailRecId, bool isPaymentDocument)
		{
			TradingAllocationEntryView allocationEntry = null;
			TradingAllocationEntryViews invoiceDetails = null;
			// The transform id is read from the row's own definition rather than passed in.
			string transformId = transaction.Definition.TransformDefinition.TransformId;
			// Receipts flip the sign. For a receipt, "50" becomes -50, so it goes to the credit
			// side as 50. For a payment, "-20" goes to credits as 20 and "30" goes to debits as
			// 30.
			int multiplier = isPaymentDocument ? 1 : -1;
			Filter filter = null;

			sageWrap.AuditController.OnProcess(transformId, transaction);
			try
			{
				// An empty InstrumentNo fails the row, since the document can't be matched.
				string documentNo = transaction.GetValueNullReturn("InstrumentNo") as string;
				if (string.IsNullOrEmpty(documentNo))
				{
					throw new Sage200ImportException(String.Format(Sage200Rsrc.PL_SL_INVALID_INSTRUMENT_NO, documentNo));
				}

				string toAllocate = transaction.GetValueNullReturn(FIELD_ALLOCATION_AMT) as string;
				decimal allocationValue = default(decimal);
				// A missing or non-numeric AllocateThisTime raises FormatException; parsing
				// follows the current culture.
				if (string.IsNullOrEmpty(toAllocate) || !decimal.TryParse(toAllocate, out allocationValue))
				{
					throw new FormatException(string.Format(Sage200Rsrc.GENERIC_DEC_CONV_ERROR, toAllocate, FIELD_ALLOCATION_AMT, paymentDetailRecId));
				}

				allocationValue = allocationValue * multiplier;

				if (allocationValue >= 0)
				{
					invoiceDetails = allocationAdjustment.DebitEntries;
				}
				else
				{
					invoiceDetails = allocationAdjustment.CreditEntries;
					allocationValue = Math.Abs(allocationValue);
				}

				// Only the chosen side is searched, so a sign that doesn't fit the document's side
				// reports it as not found.
				allocationEntry = FindDetailByInstrumentNo(invoiceDetails, documentNo);
				if (allocationEntry == null)
				{
					throw new Sage200ImportException(String.Format(Sage200Rsrc.PL_SL_INVALID_INSTRUMENT_NO, documentNo));
				}

				sageWrap.SetFieldDecimal(allocationEntry, FIELD_ALLOCATION_AMT, allocationValue, 2);
				sageWrap.AuditController.OnInsert(transformId, transaction);
			}
			catch (Exception ex)
			{
				// Abort and Ignore rethrow, which ends the whole allocation; Log skips this row
				// and keeps reading the others.
				sageWrap.LogError(transaction, ex, Sage200Rsrc.PL_PAYMENT_IMP_ALLOC_DTL_ERR);
				switch (errAction)
				{
					case eTransformErrorAction.Abort:
						throw;
					case eTransformErrorAction.Ignore:
						throw;
					case eTransformErrorAction.Log:
						break;
				}
			}
			finally
			{
				if (filter != null)
				{
					invoiceDetails.Query.Filters.Remove(filter);
				}
			}
		}

		/// <summary>
		/// Caches some transaction information that is used multiple places in this class.
		/// </summary>
		/// <param name="transaction"></param>
		void CacheTransactionFields(Transaction transaction)
		{
			// Only the head entry is checked; later rows are assumed to have the same fields.
			_tranHasURNFld = transaction.HasField("URN");
		}

		/// <summary>
		/// Finds the detail by instrument no.
		/// </summary>
		/// <param name="allocationEntries">The allocation entries.</param>
		/// <param name="documentNo">The document no.</param>
		/// <returns></returns>
		static TradingAllocationEntryView FindDetailByInstrumentNo(TradingAllocationEntryViews allocationEntries, string documentNo)
		{
			// Linear scan that returns the first entry whose InstrumentNo matches exactly, or null
			// when none does.
			var count = allocationEntries.Count;
			for (int index = 0; index < count; index++)
			{
				TradingAllocationEntryView allocationEntry = allocationEntries[index];
				if (allocationEntry.InstrumentNo == documentNo)
				{
					return allocationEntry;
				}
			}
			return null;
		}

		/// <summary>
		/// Finds the detail by URN.
		/// </summary>
		/// <param name="allocationEntries">The allocation entries.</param>
		/// <param name="URN">The unique reference number.</param>
		/// <returns></returns>
		static TradingAllocationEntryView FindDetailByURN(TradingAllocationEntryViews allocationEntries, long URN)
		{
			// Find the payment instrument attached to the Payment Allocation
			Query tmpQry = allocationEntries.Query;
			// Temporarily swaps in a query filtered on the URN, so Find loads only the matching
			// entry.
			Query newQry = new Query();
			newQry.Filters.Add(new Filter("UniqueReferenceNumber", URN));

			allocationEntries.Query = newQry;
			allocationEntries.Find();

			TradingAllocationEntryView paymentEntry = null;
			// Returns null when no entry has that URN.
			if (allocationEntries.Count > 0)
				paymentEntry = allocationEntries.First;

			// Clean up query
			allocationEntries.Query.Filters.Clear();
			// The original query is restored and Find run again, so later lookups by instrument
			// number see every entry.
			allocationEntries.Query = tmpQry;
			allocationEntries.Find();// Reset collection to contain all entries

			return paymentEntry;
		}

		/// <summary>
		/// Gets the type of the instrument.
		/// </summary>
		/// <param name="transaction">The transaction.</param>
		/// <returns></returns>
		CreateInstrumentTypeEnum GetInstrumentType(Transaction transaction)
		{
			// As from v1.7 you can still specify a numerical enum value or alternatively the text value of the enum - RECEIPT or PAYMENT.
			// This gives us backwards compatibility and human readable values. Will also do the conversion from text to number, to save end user errors.
			string instrumentInEnumEquivalentValue = transaction.GetValueNullReturn(FIELD_INSTRUMENT_TYPE) as string;
			// No value means the instrument type comes from the header default.
			if (string.IsNullOrEmpty(instrumentInEnumEquivalentValue))
			{
				//No instrument type specified - default is by header value!
				return CreateInstrumentTypeEnum.FromHeader;
			}

			int instrumentTypeNumerical = 0;
			CreateInstrumentTypeEnum optionalInstrumentEnum = 0;
			// A number is accepted only if it names BankReceipt, BankPayment or FromHeader. A
			// defined number naming any other type throws, while a number the enum doesn't define
			// returns the enum's zero value.
			if (int.TryParse(instrumentInEnumEquivalentValue, out instrumentTypeNumerical))
			{
				if (Enum.IsDefined(typeof(CreateInstrumentTypeEnum), instrumentTypeNumerical))
				{
					optionalInstrumentEnum = (CreateInstrumentTypeEnum)instrumentTypeNumerical;
					// Only receipt and payment instruments (or the header's default) are taken, as in
					// the text form.
					if (optionalInstrumentEnum != CreateInstrumentTypeEnum.BankReceipt &&
						optionalInstrumentEnum != CreateInstrumentTypeEnum.BankPayment &&
						optionalInstrumentEnum != CreateInstrumentTypeEnum.FromHeader)
					{
						throw new Sage200ImportException(string.Format(Sage200Rsrc.INVALID_INSTRUMENT_TYPE, instrumentInEnumEquivalentValue));
					}
				}
			}
			else //Is it ths text version?
			{
				// Any other text, including a different case of the accepted words, throws.
				switch (instrumentInEnumEquivalentValue)
				{
					case RECEIPT_TEXT_INSTR_TYPE:
						return CreateInstrumentTypeEnum.BankReceipt;
					case PAYMENT_TEXT_INSTR_TYPE:
						return CreateInstrumentTypeEnum.BankPayment;
					default:
						throw new Sage200ImportException(string.Format(Sage200Rsrc.INVALID_INSTRUMENT_TYPE, instrumentInEnumEquivalentValue));
				}
			}

			return optionalInstrumentEnum;
		}

		/// <summary>
		/// Null-tolerant helper; clearing the parameter affects only the local copy.
		/// </summary>
		private void DisposeObj(IDisposable obj)
		{
			if (obj != null)
			{
				obj.Dispose();
				obj = null;
			}
		}

		~PLPayment()
		{
			// The finalizer path releases nothing, since the wrapper is managed.
			Dispose(false);
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Disposing the importer also disposes the wrapper given to Initialise, so the caller must
		/// not use that wrapper afterwards.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				DisposeObj(_sageWrap);
			}
		}
	}
}
