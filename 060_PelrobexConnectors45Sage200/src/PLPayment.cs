/*
 * Imports rows from a transaction iterator as Sage 200 purchase ledger payments or receipts, and
 * allocates them against supplier ledger entries. CreateTransactions checks the first row's
 * transaction id and then passes each row to CreateEntry. CreateEntry builds a bank instrument
 * through SetPaymentValues, commits it and calls AllocatePayment. AllocatePayment reads any child
 * detail rows through CreateDetailEntry, balances debit and credit totals and commits an
 * allocation adjustment. A row with a missing or zero NetValue creates no instrument and only
 * allocates existing entries. Initialise must run first because it supplies the iterator, the
 * wrapper and the error action that decides whether a failure aborts the import or skips a row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelrobex.Data.Transform.InteropThunk;
using Pelrobex.Utils;
using Sage.Accounting;
using Sage.Accounting.CashBook;
using Sage.Accounting.Exceptions;
using Sage.Accounting.PurchaseLedger;
using Sage.Accounting.TradeLedger;
using Sage.ObjectStore;

namespace Pelrobex.Connectors45.Sage200
{
	/// <summary>
	/// Post does nothing because every instrument and allocation is committed while its row is
	/// processed. Disposing this object also disposes the wrapper passed to Initialise.
	/// </summary>
	internal class PLPayment : ISage200Import, IDisposable
	{
		#region Constants

		/// <summary>
		/// The first row's transaction id must equal this value, or CreateTransactions throws
		/// before reading any rows.
		/// </summary>
		private const string SAGE200_PL_PAY_HDR = "PLPayment";
		/// <summary>
		/// Record id of the allocation detail rows, read as children of each payment row.
		/// </summary>
		private const string SAGE200_PL_PAY_DTL = "PLPaymentAllocation";

		private const string FIELD_INSTRUMENT_TYPE = "InstrumentType";
		private const string FIELD_ALLOCATION_AMT = "AllocateThisTime";
		private const string FIELD_GEN_DISC_INSTRUMENT = "GenerateDiscountInstrument";
		
		/// <summary>
		/// Optional header field. When its text parses as true, Sage automatic allocation is used
		/// and detail rows are ignored.
		/// </summary>
		private const string FIELD_AUTO_ALLOC = "AutomaticAllocation";
		
		#region Supporting Sub Values for Instrument Type Field

		/// <summary>
		/// Optional detail field. When set and true, InstrumentNo is read as the URN of a posted
		/// ledger entry rather than as a document number.
		/// </summary>
		private const string FIELD_ALLOCATE_BY_URN = "AllocateByURN";
		/// <summary>
		/// Text values accepted for InstrumentType besides numeric enum codes. The comparison is
		/// case-sensitive.
		/// </summary>
		private const string PAYMENT_TEXT_INSTR_TYPE = "PAYMENT";
		private const string RECEIPT_TEXT_INSTR_TYPE = "RECEIPT";

		#endregion

		#endregion

		private Application _application;
		private Pelrobex.Resources.eTransformErrorAction _errAction;
		private TransactionIterator _iterator;
		private Sage200APIWrapper _sageWrap;
		private bool _tranAllocationDateFld;
		private bool _tranAutoAllocationFld;

		/// <summary>
		/// Set once from the first row. When true, each created payment's posting URN is written
		/// back to its row.
		/// </summary>
		private bool _tranHasURNFld;
		private string _transformId;

		public void Initialise(string transformId, TransactionIterator iterator, Pelrobex.Resources.eERPUpdateOperation updateOperation, Pelrobex.Resources.eTransformErrorAction errorAction, Sage200APIWrapper wrapper)
		{
			_transformId = transformId;
			_iterator = iterator;
			_errAction = errorAction;
			_sageWrap = wrapper;
			_application = wrapper.Application;
		}

		public bool IsPrintJob { get { return false; } }

		public void CreateTransactions()
		{
			string currentTran = string.Empty;

			// Only the first row's transaction id is checked and only that row's field layout is
			// cached. Later rows are not checked.
			if (!_iterator.EOF) {
				_iterator.MoveFirst();
				Transaction currentRow = _iterator.Item;
				currentTran = currentRow.TransactionId();
				CacheTransactionFields(currentRow);

				if (currentTran != SAGE200_PL_PAY_HDR) {
					throw new Sage200ImportException(string.Format(Sage200Rsrc.INVALID_ENTRY_TRAN_ID, currentTran, SAGE200_PL_PAY_HDR));
				}
			}
			// The counter is passed by reference, so the memory manager can read and change the
			// running count as it releases memory.
			int counter = 0;
			while (_iterator.Read()) {
				Transaction rowTran = _iterator.Item;
				_sageWrap.AuditController.OnProcess(_transformId, rowTran);
				CreateEntry(rowTran);
				counter++;
				MemoryManager.UpdateReleaseMemory(ref counter);
			}
		}

		public void Post()
		{
		}

		/// <summary>
		/// Runs once per row: either it creates and commits a new instrument and then allocates it,
		/// or, when the row has no value, it only allocates existing entries. The finally block
		/// disposes the instrument whether or not the row succeeds.
		/// </summary>
		private void CreateEntry(Transaction transaction)
		{
			PurchaseBankInstrument purchasePayment = null;
			try {
				CreateInstrumentTypeEnum instrumentType = GetInstrumentType(transaction);

				// A null or zero NetValue selects the allocation-only path, which passes a null
				// instrument, today's date and a value of 0 to AllocatePayment.
				bool hasNoValue = transaction.GetValueNullReturn("NetValue") == null
								  || Convert.ToDecimal(transaction.GetValueNullReturn("NetValue")) == 0M;
				if (!hasNoValue) {
					purchasePayment = (PurchaseBankInstrument)PurchaseModuleFactory.Factory.Fetch().CreateInstrument(instrumentType);

					// Without the Cash Book module a NotSupportedException is thrown, and the
					// catch below handles it according to the error action.
					if (CashBookModule.IsModuleEnabled()) {
						// Use nominal bank
						_sageWrap.SetField(purchasePayment, "Bank", _sageWrap.GetBankByReference(transaction.GetValueNullReturn("Bank") as string));
						SetPaymentValues(transaction, purchasePayment, _sageWrap);
						// The instrument is committed before allocation because AllocatePayment
						// looks it up by its posting URN among the ledger entries.
						using (var pipNoms = new PersistentObjectTransaction()) {
							purchasePayment.Update();
							pipNoms.Commit();
						}
						AllocatePayment(purchasePayment, transaction, _iterator, _sageWrap, _errAction, _transformId, SAGE200_PL_PAY_DTL);
					} else {
						throw new NotSupportedException(Sage200Rsrc.NOM_BANK_TRAN_NOT_SUPPORTED);
					}
					if (_tranHasURNFld) {
						object payUrn = purchasePayment.PostingReference.URN;
						transaction.SetFieldValue("URN", ref payUrn);
					}
				} else {
					string traderCode = transaction.GetValueNullReturn("Supplier") as string;
					var supplier = _sageWrap.GetSupplierByRef(traderCode);
					if (supplier == null) {
						throw new SupplierNotFoundException(string.Format(Sage200Rsrc.PL_INVALID_SUPPLIER, traderCode), null);
					}
					// The supplier is checked here because there is no instrument to take it from.
					AllocatePayment(purchasePayment, transaction, _iterator, _sageWrap, _errAction, _transformId, SAGE200_PL_PAY_DTL, supplier, DateTime.Today, 0.0M);
				}
				
				// Fire the after entry insert audit event.
				_sageWrap.AuditController.OnInsert(_transformId, transaction);
			} catch (Exception e) {
				// Abort rethrows so the whole import stops. RejectRecord and Continue both swallow
				// the error, so the loop in CreateTransactions moves on to the next row.
				_sageWrap.LogError(transaction, e, Sage200Rsrc.PL_PAYMENT_IMP_ERR);
				// Abort rethrows. RejectRecord and Continue log the error and move on to the next
				// row.
				switch (_errAction) {
					case Pelrobex.Resources.eTransformErrorAction.eTransformErrorActionAbort:
						throw;
					case Pelrobex.Resources.eTransformErrorAction.eTransformErrorActionRejectRecord:
					case Pelrobex.Resources.eTransformErrorAction.eTransformErrorActionContinue:
						// Continue!
						break;
				}
			} finally {
				if (purchasePayment != null) {
					purchasePayment.Dispose();
					purchasePayment = null;
				}
			}
		}

		/// <summary>
		/// Copies a row's supplier, dates, references and values onto an instrument. Credit limit
		/// exceptions and no-transaction warnings are suppressed so that the import does not stop
		/// on them. Money values are rounded to 2 places, and foreign values and rates to 5.
		/// </summary>
		public static void SetPaymentValues(Transaction transaction, PurchaseBankInstrument purchasePayment, Sage200APIWrapper sageWrap)
		{
			purchasePayment.SuppressExceedsCreditLimitException = true;
			purchasePayment.NoTransactionsWarningProcessed = true;
			string traderCode = transaction.GetValueNullReturn("Supplier") as string;

			var supplier = sageWrap.GetSupplierByRef(traderCode);
			if (supplier == null) {
				throw new SupplierNotFoundException(string.Format(Sage200Rsrc.PL_INVALID_SUPPLIER, traderCode), null);
			}
			sageWrap.SetField(purchasePayment, "Supplier", supplier);
			sageWrap.SetField(purchasePayment, "InstrumentDate", transaction);
			sageWrap.SetField(purchasePayment, "InstrumentNo", transaction);
			sageWrap.SetField(purchasePayment, "SecondReferenceNo", transaction);
			sageWrap.SetFieldDecimal(purchasePayment, "NetValue", transaction, 2);
			sageWrap.SetFieldDecimal(purchasePayment, "DiscountValue", transaction, 2);

			// Foreign-currency suppliers only. When the cheque currency differs from the account
			// currency, bank and trader values both come from the row, and the account rate is
			// their ratio: a bank value of 120 against a trader value of 100 gives a rate of 1.2.
			if (supplier.SupplierAccount.Currency.ThisIsBaseCurrency == false) {
				sageWrap.SetField(purchasePayment, "ChequeCurrency", sageWrap.GetCurrencyByCode(transaction.GetValueNullReturn("ChequeCurrency") as string));
				sageWrap.SetFieldDecimal(purchasePayment, "TraderChequeValue", transaction, 5);
				if (purchasePayment.ChequeCurrency.CurrencyISOCode != supplier.SupplierAccount.Currency.CurrencyISOCode) {
					sageWrap.SetFieldDecimal(purchasePayment, "BankChequeValue", transaction, 5);
					sageWrap.SetFieldDecimal(purchasePayment.CurrencyCoordinator, "DefinedCurrencyToRate", transaction, 5);
					purchasePayment.BankChequeToBaseCurrencyRate.Copy(purchasePayment.CurrencyCoordinator.CalculateCurrencyRates());
					purchasePayment.CurrencyCoordinator.CurrencyToRate = purchasePayment.BankChequeValue/purchasePayment.TraderChequeValue;
					purchasePayment.ChequeToAccountCurrencyRate.CopyRates(purchasePayment.CurrencyCoordinator.CalculateCurrencyRates());
				}
				else {
					// When the cheque is in the supplier's own currency, a positive
					// DefinedCurrencyToRate gives the bank value: a NetValue of 100 at a rate of
					// 1.25 gives 80. A missing, unparsable or non-positive rate leaves the bank
					// values untouched.
					string definedFromRate = transaction.GetValueNullReturn("DefinedCurrencyToRate") as string;
					Decimal exchRate = 0;
					if (!string.IsNullOrEmpty(definedFromRate) && Decimal.TryParse(definedFromRate, out exchRate)) {
						if (exchRate > 0) {
							var bankChequeValue = purchasePayment.NetValue / exchRate;
							sageWrap.SetFieldDecimal(purchasePayment, "BankChequeValue", bankChequeValue, 5);
							purchasePayment.BankChequeToBaseCurrencyRate.CurrencyToRate = 1;
							sageWrap.SetFieldDecimal(purchasePayment.CurrencyCoordinator, "DefinedCurrencyFromRate", exchRate, 5);
							purchasePayment.ChequeToAccountCurrencyRate.Copy(purchasePayment.CurrencyCoordinator.CalculateCurrencyRates());
						}
					}
				}
			}
		}

		/// <summary>
		/// Applies the same test that AllocatePayment uses: true when AutomaticAllocation parses as
		/// true or when the current row has detail children. An AutomaticAllocation value that
		/// fails to parse counts as false.
		/// </summary>
		public static bool RequiresAllocation(Transaction transaction, TransactionIterator iterator, string transformId, string paymentDetailRecId) {
			bool autoAlloc = false;
			if (transaction.HasField(FIELD_AUTO_ALLOC)) {
				bool.TryParse(transaction.GetValueNullReturn(FIELD_AUTO_ALLOC) as string, out autoAlloc);
			}
			return autoAlloc ||
				(iterator.HasChild(paymentDetailRecId));
		}
		
		/// <summary>
		/// Allocates a newly committed instrument, taking the supplier, the date and the gross
		/// value from the instrument itself.
		/// </summary>
		public static void AllocatePayment(PurchaseBankInstrument purchasePayment, Transaction transaction, TransactionIterator iterator, Sage200APIWrapper sageWrap, Pelrobex.Resources.eTransformErrorAction errAction, string transformId, string paymentDetailRecId) {
			AllocatePayment (purchasePayment, transaction, iterator, sageWrap, errAction, transformId, paymentDetailRecId, purchasePayment.Supplier, purchasePayment.InstrumentDate, purchasePayment.GrossValue);
		}

		/// <summary>
		/// Builds one allocation adjustment for the supplier and commits it in its own transaction.
		/// It does nothing unless auto-allocation is on or the row has detail children.
		/// </summary>
		public static void AllocatePayment(PurchaseBankInstrument purchasePayment, Transaction transaction, TransactionIterator iterator, Sage200APIWrapper sageWrap, Pelrobex.Resources.eTransformErrorAction errAction, string transformId, string paymentDetailRecId, Supplier supplier, DateTime allocateDate, decimal allocationValue)
		{
			bool itemsHaveBeenRead = false;

			PurchaseAllocationAdjustment paymentAllocAdj = null;
			bool isGenerateDiscountInstrument = transaction.HasField(FIELD_GEN_DISC_INSTRUMENT);
			bool hasAllocationDateField = transaction.HasField("AllocationDate");
			// A zero value marks the allocation-only path, where purchasePayment may be null and
			// no instrument entry is added to the totals.
			bool isPaymentAllocEntry = allocationValue == 0;

			bool autoAlloc = false;
			
			if (transaction.HasField(FIELD_AUTO_ALLOC)) {
				bool.TryParse(transaction.GetValueNullReturn(FIELD_AUTO_ALLOC) as string, out autoAlloc);
			}

			try {
				if (autoAlloc ||(iterator.HasChild(paymentDetailRecId))) {
					paymentAllocAdj = PurchaseAllocationAdjustmentFactory.Factory.CreateNew();
					paymentAllocAdj.Supplier = supplier;
					// An AllocationDate on the row takes precedence over allocateDate.
					if (hasAllocationDateField && transaction.IsFieldSet("AllocationDate")) {
						sageWrap.SetField (paymentAllocAdj, "AllocationDate", transaction);
					}
					else {
						paymentAllocAdj.AllocationDate = allocateDate;
					}

					TradingAllocationEntryView paymentEntry = null;
					bool isPaymentDocument = true;
					// A payment's own entry sits among the credit entries and a receipt's among
					// the debit entries. The entry is located by posting URN and given the full
					// allocation value.
					if (!isPaymentAllocEntry && purchasePayment != null) {
						isPaymentDocument = purchasePayment is PurchaseBankPaymentInstrument;
						if (isPaymentDocument) {
							paymentEntry = FindDetailByURN(paymentAllocAdj.PurchaseCreditEntries, purchasePayment.PostingReference.URN);
							paymentAllocAdj.ResetCreditAllocationHandler(paymentAllocAdj.PurchaseCreditEntries);
						}
						else {
							paymentEntry = FindDetailByURN(paymentAllocAdj.PurchaseDebitEntries, purchasePayment.PostingReference.URN);
							paymentAllocAdj.ResetDebitAllocationHandler(paymentAllocAdj.PurchaseDebitEntries);
						}
						paymentEntry.AllocateThisTime = allocationValue;
					}

					if (autoAlloc) {
						paymentAllocAdj.Automatic();
					}
					else {
						// In the event that allocation detail is provided.
						if (iterator.MoveChild(paymentDetailRecId)) {
							itemsHaveBeenRead = true;

							while (iterator.Read()) {
								CreateDetailEntry(paymentAllocAdj, iterator.Item, sageWrap, errAction, transformId, paymentDetailRecId, isPaymentDocument);
							}
							// Worked case: the detail rows total 150 in debits and the new payment
							// adds 200 in credits, so its allocation is cut to 150. If the payment
							// adds only 100, debits exceed credits and the 50 difference needs a
							// discount instrument.
							decimal debitTotal = paymentAllocAdj.DebitAllocateThisTimeTotal;
							decimal creditTotal = paymentAllocAdj.CreditAllocateThisTimeTotal;
							if (!isPaymentAllocEntry) {
								if (paymentEntry.AllocateThisTime < 0) {
									debitTotal += paymentEntry.AllocateThisTime;
								} else {
									creditTotal += paymentEntry.AllocateThisTime;
								}
							}
							// Exceeds limit check
							if (!isPaymentAllocEntry && creditTotal > debitTotal) {
								paymentEntry.AllocateThisTime = debitTotal;
							} else
							if (creditTotal < debitTotal) {
								bool genDiscountInst = false;
								if (isGenerateDiscountInstrument &&
								    bool.TryParse(transaction.GetValueNullReturn(FIELD_GEN_DISC_INSTRUMENT) as string, out genDiscountInst) &&
								    genDiscountInst) {
										paymentAllocAdj.GenerateDiscountInstrument();
								}
								else {
									throw new Sage.Accounting.Exceptions.Ex10280Exception();
								}
							}
						}
					}
#pragma warning disable S1481, 219 // Unused local variables should be removed
					bool result = paymentAllocAdj.Validate();
#pragma warning restore S1481, 219 // Unused local variables should be removed
					// The allocation gets its own committed transaction, separate from the
					// instrument's.
					using (var tranThing = new PersistentObjectTransaction()) {
						paymentAllocAdj.Allocate();
						tranThing.Commit();
					}
				}
			}
			catch (Exception e) {
				// Every listed error action rethrows, so the caller's handler decides whether the
				// row is skipped.
				sageWrap.LogError(transaction, e, Sage200Rsrc.PL_PAYMENT_IMP_ALLOC_ERR);
				switch (errAction) {
					case Pelrobex.Resources.eTransformErrorAction.eTransformErrorActionAbort:
						throw;
					case Pelrobex.Resources.eTransformErrorAction.eTransformErrorActionRejectRecord:
					case Pelrobex.Resources.eTransformErrorAction.eTransformErrorActionContinue:
						throw;
				}
			}
			finally {
				if (paymentAllocAdj != null) {
					paymentAllocAdj.Dispose();
					paymentAllocAdj = null;
				}			
			
				// The iterator is returned to parent level even when a detail row throws, so later
				// rows keep their position.
				if (itemsHaveBeenRead) {
					iterator.MoveParent();
				}
			}

		}

		/// <summary>
		/// Applies one detail row to the adjustment. Amounts are flipped for receipts: an amount of
		/// 50 on a receipt becomes -50 and is applied as 50 against credit entries. A non-negative
		/// amount after the sign change goes to debit entries.
		/// </summary>
		private static void CreateDetailEntry(PurchaseAllocationAdjustment allocationAdjustment, Transaction transaction,
											   Sage200APIWrapper sageWrap, Pelrobex.Resources.eTransformErrorAction errAction, string transformId,
											   string paymentDetailRecId, bool isPaymentDocument) {
			TradingAllocationEntryView allocEntry = null;
			TradingAllocationEntryViews allocEntries = null;
			int instrDocumentSign = isPaymentDocument ? 1 : -1;

			Filter filter = null;

			sageWrap.AuditController.OnProcess(transformId, transaction);

			try {
				string instrumentNo = transaction.GetValueNullReturn("InstrumentNo") as string;
				// Each detail row must carry an InstrumentNo.
				if (string.IsNullOrEmpty(instrumentNo)) {
					throw new Sage200ImportException(string.Format(Sage200Rsrc.PL_SL_INVALID_INSTRUMENT_NO,instrumentNo));
				}

				string amountStr = transaction.GetValueNullReturn(FIELD_ALLOCATION_AMT) as string;
				decimal amount = 0;
				// The amount must be text that parses as a decimal, or a FormatException names the
				// field and the record id.
				if (string.IsNullOrEmpty(amountStr)|| !decimal.TryParse(amountStr, out amount)) {
					throw new FormatException(string.Format(Sage200Rsrc.GENERIC_DEC_CONV_ERROR, amountStr, FIELD_ALLOCATION_AMT, paymentDetailRecId));
				}
				amount *= instrDocumentSign;
				if (amount >= 0) {
					allocEntries = allocationAdjustment.DebitEntries;
				} else {
					allocEntries = allocationAdjustment.CreditEntries;
					amount = Math.Abs(amount);
				}

				// AllocateByURN counts only when it is present, set and true. In that case
				// InstrumentNo is converted to a long URN.
				if (transaction.HasField(FIELD_ALLOCATE_BY_URN) && transaction.IsFieldSet(FIELD_ALLOCATE_BY_URN) && transaction.GetFieldValues<bool>(FIELD_ALLOCATE_BY_URN)) {
					allocEntry = FindDetailByPostedSupplierTran(allocEntries, instrumentNo.ConvertTo<long>());
				}
				else {
					allocEntry = FindDetailByInstrumentNo(allocEntries, instrumentNo);
				}

				if (allocEntry == null) {
					throw new Sage200ImportException(string.Format(Sage200Rsrc.PL_SL_INVALID_INSTRUMENT_NO, instrumentNo));
				}
				// The amount is rounded to 2 places before it is stored on the entry.
				sageWrap.SetFieldDecimal(allocEntry, FIELD_ALLOCATION_AMT, amount, 2);
				sageWrap.AuditController.OnInsert(transformId, transaction);
			} catch (Exception e) {
				// Only Continue skips a bad detail row. Abort and RejectRecord rethrow, and the
				// error then passes through AllocatePayment's handler, which rethrows it again.
				sageWrap.LogError(transaction, e, Sage200Rsrc.PL_PAYMENT_IMP_ALLOC_DTL_ERR);
				// Only Continue skips a bad detail row. Abort and RejectRecord rethrow and
				// abandon the whole allocation.
				switch (errAction) {
					case Pelrobex.Resources.eTransformErrorAction.eTransformErrorActionAbort:
					case Pelrobex.Resources.eTransformErrorAction.eTransformErrorActionRejectRecord:
						throw;
					case Pelrobex.Resources.eTransformErrorAction.eTransformErrorActionContinue:
						// Continue!
						break;
				}
			} finally {
				if (filter != null) {
					allocEntries.Query.Filters.Remove(filter);
				}
			}
		}

		/// <summary>
		/// Reads the first row only, so every later row is treated as having the same fields.
		/// </summary>
		private void CacheTransactionFields(Transaction transaction) {
			_tranHasURNFld = transaction.HasField("URN");
		}

		/// <summary>
		/// Linear search that returns the first entry whose InstrumentNo matches exactly, or null
		/// if none does.
		/// </summary>
		private static TradingAllocationEntryView FindDetailByInstrumentNo(TradingAllocationEntryViews allocationEntries, string documentNo)
		{
			for (int count = 0; count < allocationEntries.Count; count++)
			{
				TradingAllocationEntryView allocEntry = allocationEntries[count];
				if (allocEntry.InstrumentNo == documentNo)
				{
					return allocEntry;
				}
			}
			return null;
		}

		/// <summary>
		/// Seeks and returns the allocation entry for the posted ledger entry with the given URN.
		/// </summary>
		private static TradingAllocationEntryView FindDetailByPostedSupplierTran(
			TradingAllocationEntryViews allocationEntries, Int64 URN) {
			
			// Looks up posted purchase account entries by URN, then matches the first one's
			// PLPostedSupplierTran id against each entry's PLPostedSupplierTranID as text. The
			// query is detached and the collection disposed in the finally block.
			Sage.Accounting.PurchaseLedger.PostedPurchaseAccountEntries postLedgerEntries = Sage.Accounting.PurchaseLedger.PostedPurchaseAccountEntriesFactory.Factory.CreateNew();
			Query query = new Query();
			query.Owner = postLedgerEntries.Owner;
			query.Filters.Add(
				new Filter("URN", (object)URN));
			postLedgerEntries.Query = query;
			query.Find();

			try {
				// Find the associted ledger entry record.
				String tranId = postLedgerEntries.First.PLPostedSupplierTran.ToString();

				for (int count = 0; count < allocationEntries.Count; count++) {
					TradingAllocationEntryView allocEntry = allocationEntries[count];
					String alloEntryUID = allocEntry.Fields["PLPostedSupplierTranID"].Value.ToString();
					if (tranId == alloEntryUID) {
						return allocEntry;
					}
				}
				return null;
			} finally {
				if (postLedgerEntries != null) {
					postLedgerEntries.Query = null;
					DisposeObj(postLedgerEntries);
				}
			}
		}

		/// <summary>
		/// Temporarily swaps in a URN filter and takes the first match, or null. It then clears
		/// that filter, restores the previous query and runs Find again, so the caller's collection
		/// lists its entries as before.
		/// </summary>
		private static TradingAllocationEntryView FindDetailByURN(TradingAllocationEntryViews allocationEntries,
			long URN) {
			Query oldQuery = allocationEntries.Query;

			Query urnQuery = new Query();
			urnQuery.Filters.Add(new Filter("UniqueReferenceNumber", (object) URN));
			allocationEntries.Query = urnQuery;
			allocationEntries.Find();
			TradingAllocationEntryView result = null;

			if (allocationEntries.Count > 0) {
				result = allocationEntries.First;
			}

			// Restore original query.
			allocationEntries.Query.Filters.Clear();
			allocationEntries.Query = oldQuery;
			allocationEntries.Find();
			return result;
		}

		/// <summary>
		/// An empty value means a payment. A numeric code must be a defined enum value and must be
		/// either Receipt or Payment, while a defined code of any other type throws. A number that
		/// is not defined in the enum returns Undefined. Text must be exactly PAYMENT or RECEIPT.
		/// </summary>
		private CreateInstrumentTypeEnum GetInstrumentType(Transaction transaction)
		{
			string instrumentType = transaction.GetValueNullReturn(FIELD_INSTRUMENT_TYPE) as string;
			if (string.IsNullOrEmpty(instrumentType)) {
				return CreateInstrumentTypeEnum.PaymentInstrument;
			}
			// try to convert the string instrument type.
			int instrCode = 0;
			var retCode = CreateInstrumentTypeEnum.Undefined;
			if (int.TryParse(instrumentType, out instrCode)) {
				// Int value passed.
				if (Enum.IsDefined(typeof(CreateInstrumentTypeEnum), instrCode)) {
					retCode = (CreateInstrumentTypeEnum)instrCode;
					if (retCode != CreateInstrumentTypeEnum.ReceiptInstrument && retCode != CreateInstrumentTypeEnum.PaymentInstrument) {
						// The value is not one of the supported instrument types.
						throw new Sage200ImportException(string.Format(Sage200Rsrc.INVALID_INSTRUMENT_TYPE, instrumentType));
					}
				}
			}
			else
				// We didn't get an int value, so attempt to convert the value from a string.
			{
				switch (instrumentType) {
					case RECEIPT_TEXT_INSTR_TYPE:
						return CreateInstrumentTypeEnum.ReceiptInstrument;
					case PAYMENT_TEXT_INSTR_TYPE:
						return CreateInstrumentTypeEnum.PaymentInstrument;
					default:
						throw new Sage200ImportException(string.Format(Sage200Rsrc.INVALID_INSTRUMENT_TYPE, instrumentType));
				}
			}
			return retCode;
		}


		#region IDisposable
		/// <summary>
		/// Null-safe helper that disposes the object it is given.
		/// </summary>
		private static void DisposeObj(IDisposable obj)
		{
			if (obj != null) {
				obj.Dispose();
				obj = null;
			}
		}


		/// <summary>
		/// The finalizer passes false, which releases nothing, because the wrapper is only disposed
		/// on an explicit Dispose.
		/// </summary>
		~PLPayment()
		{
			Dispose(false);
		}


		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// When disposing is true, the wrapper passed to Initialise is disposed, so the wrapper
		/// must not be reused after this object is disposed.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (disposing) {
				DisposeObj(_sageWrap);
			}
		}

		#endregion

	}
}
