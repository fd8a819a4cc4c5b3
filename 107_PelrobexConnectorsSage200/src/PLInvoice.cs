/*
 * Imports purchase ledger invoices and credit notes into Sage 200 from a transaction iterator
 * whose top-level rows are PLInvoice headers. Initialise stores the iterator, error action and API
 * wrapper. CreateTransactions then walks the headers and passes each one to CreateEntry.
 * CreateEntry picks the instrument type, sends opening balances to CreateOpeningBalanceItem, and
 * otherwise builds a purchase notification instrument from the header's project, nominal and tax
 * child rows. It moves the iterator into each child set and back to the parent. Field-presence
 * flags are cached once from the first header, and errors are logged and then rethrown or skipped
 * according to the error action.
 */
using System;

using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.Reflection;
using Pelrobex.Data.Transform;

using Sage.Accounting;
using Sage.Accounting.Common;
using Sage.Accounting.Exceptions;
using Sage.Accounting.Exceptions.Common;
using Sage.Accounting.Exceptions.Financials;
using Sage.Accounting.Exceptions.Commercials;
using Sage.Accounting.Financials;
using Sage.Accounting.CashBook;
using Sage.Accounting.Commercials;
using Sage.Accounting.SystemManager;
using Sage.Common.Collections.Generic;
using Sage.ObjectStore;
using Sage.Accounting.PurchaseLedger;
using Sage.Accounting.TradeLedger;

using PC = Sage.Accounting.ProjectCosting;


namespace Pelrobex.Connectors.Sage200
{
	/// <summary>
	/// PL Invoice importer
	/// </summary>
	class PLInvoice
	  : ISage200Import, IDisposable
	{
		#region FIELDS (5)

		private Sage.Accounting.Application _application;
		private eTransformErrorAction _errAction;
		private TransactionIterator _iterator;
		private Sage200APIWrapper _sageWrap;
		private string _transformId;

		/// <summary>
		/// These _tranHas flags are filled once by CacheTransactionFields from the first header, so
		/// every later header is treated as having the same optional fields.
		/// </summary>
		private bool _tranHasDupReference = false;
		private const string FIELD_DUP_REFERENCE = "CheckDuplicateReference";				// [bool] Duplicate Reference Check
		private bool _tranHasExchangeRate = false;
		private const string FIELD_EXCHANGE_RATE = "ExchangeRate";												// [decimal] Exchange Rate
		private bool _tranHasInstrumentType = false;
		private const string FIELD_INSTRUMENT_TYPE = "InstrumentType";						// [int, string] Instrument Type
		private bool _tranHasPostedDocTotalFld = false;
		private const string FIELD_POSTED_DOC_TOTAL = "PostedDocumentTotal";			// [decimal] Posted Document Total
		private bool _tranHasURNFld = false;
		/// <summary>
		/// Set to true just before the nominal detail loop, so that only the first detail row may
		/// reuse the instrument's single existing nominal line; CreateDetailEntry clears it after
		/// each row.
		/// </summary>
		private bool _useFirstNominalLine = false;

		/// <summary>
		/// Text values accepted for the InstrumentType field by GetInstrumentType. The switch
		/// compares them exactly, so case and spelling must match.
		/// </summary>
		private const string INVOICE_TEXT_INSTR_TYPE = "INVOICE";
		private const string OPEN_BAL_INVOICE_TEXT_INSTR_TYPE = "OPENBALINVOICE";
		private const string CREDIT_TEXT_INSTR_TYPE = "CREDITNOTE";
		private const string OPEN_BAL_CREDIT_TEXT_INSTR_TYPE = "OPENBALCREDITNOTE";

		#endregion FIELDS

		#region CONSTANTS (4)

		/// <summary>
		/// TransactionId of header rows and names of the child record sets that CreateEntry moves
		/// into with MoveChild.
		/// </summary>
		private const string SAGE200_PL_INV_HDR = "PLInvoice";
		private const string SAGE200_PL_INV_DTL = "PLInvoiceDetail";
		private const string SAGE200_PL_INV_TAX_DTL = "PLInvoiceTaxDetail";
		private const string SAGE200_PL_INV_PROJECT_DTL = "PLProjectDetail";

		#endregion CONSTANTS

		#region IMPLEMENTED INTERFACE METHODS (4)

		#region METHOD: ISage200Import.Initialise(4)

		/// <summary>
		/// Must run before CreateTransactions, because every other method reads these fields. The
		/// wrapper also becomes owned here: Dispose disposes it.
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

		#endregion


		#region METHOD: ISage200Import.IsPrintJob

		bool ISage200Import.IsPrintJob
		{
			get { return false; }
		}

		#endregion


		#region METHOD: ISage200Import.CreateTransactions

		/// <summary>
		/// The first row is checked before the loop: it must be a PLInvoice header, and it must
		/// carry the InstrumentType field, or the whole run fails before anything is created.
		/// </summary>
		void ISage200Import.CreateTransactions()
		{
			string curEntryType = string.Empty;

			// On an empty iterator the checks and field caching are skipped, and the loop below
			// reads nothing.
			if (!_iterator.EOF)
			{
				_iterator.MoveFirst();
				Transaction t = _iterator.Item();

				curEntryType = t.TransactionId;
				CacheTransactionFields(t);

				if (curEntryType != SAGE200_PL_INV_HDR)
					throw new Exception(string.Format(Sage200Rsrc.INVALID_ENTRY_TRAN_ID, curEntryType, SAGE200_PL_INV_HDR));

				if (!_tranHasInstrumentType)
					throw new Sage200ImportException(string.Format(Sage200Rsrc.GENERIC_EMPTY_KEY_FIELD, FIELD_INSTRUMENT_TYPE));
			}

			// i counts processed headers; with 250 headers the forced collection below runs after
			// the 100th and the 200th.
			int i = 0;
			while (_iterator.Read())
			{
				Transaction t = _iterator.Item();

				_sageWrap.AuditController.OnProcess(_transformId, t);

				CreateEntry(t);

				if (++i % 100 == 0)
				{
					// Free memory using internal garbage collection.
					GC.WaitForPendingFinalizers();
					GC.Collect();
				}
			}

		}

		#endregion


		#region METHOD: ISage200Import.Post()

		void ISage200Import.Post() { }

		#endregion

		#endregion INTERFACE METHODS

		#region METHOD: CreateEntry

		/// <summary>
		/// Builds and saves one invoice or credit note from a header row. Detail errors that are
		/// rethrown by the child methods reach this method's catch, so they fail the whole header.
		/// </summary>
		private void CreateEntry(Transaction transaction)
		{
			PurchaseNotificationInstrument npi = null;
			Supplier s = null;

			try
			{
				CreateInstrumentTypeEnum it = GetInstrumentType(transaction);

				// Opening balances use a separate instrument class and never read child rows, so
				// they return here. From this point on isOpenBal is false.
				bool isOpenBal = (it == CreateInstrumentTypeEnum.OpeningBalanceInvoice || it == CreateInstrumentTypeEnum.OpeningBalanceCredit);

				if (isOpenBal)
				{
					CreateOpeningBalanceItem(transaction, it);
					return;
				}

				// Both suppress flags are set so that credit-limit and discount-versus-net checks
				// do not raise exceptions during Validate.
				npi = (PurchaseNotificationInstrument)PurchaseModuleFactory.Factory.Fetch().CreateInstrument(it);
				npi.SuppressExceedsCreditLimitException = true;
				npi.SuppressDiscountLessThanNetValueException = true;

				// A missing supplier code or an unknown reference raises
				// SupplierNotFoundException, and a supplier on hold raises Ex10555Exception. Both
				// are handled by the catch below.
				string supCode = transaction.GetValueNullReturn("Supplier") as string;

				s = _sageWrap.GetSupplierByRef(supCode);
				if (s == null)
				{
					throw new SupplierNotFoundException(string.Format(Sage200Rsrc.PL_INVALID_SUPPLIER, supCode), null);
				}

				if (s.OnHold)
				{
					throw new Ex10555Exception(string.Format(Sage200Rsrc.PL_SUPPLIER_ON_HOLD, supCode), null);
				}

				_sageWrap.SetField(npi, "Supplier", s);
				_sageWrap.SetField(npi, "InstrumentNo", transaction);
				_sageWrap.SetField(npi, "SecondReferenceNo", transaction);
				_sageWrap.SetField(npi, "InstrumentDate", transaction);

				// The duplicate-reference check only runs when the field exists and parses as
				// true. A value that fails to parse leaves dupReference false.
				if (_tranHasDupReference)
				{
					bool dupReference = false;
					bool.TryParse(transaction.GetValueNullReturn(FIELD_DUP_REFERENCE) as string, out dupReference);

					if (dupReference)
					{
						// An Ex10752Exception from ValidateReference is caught and discarded here,
						// so the header continues to be imported.
						try
						{
							npi.ValidateReference(s, npi.InstrumentNo, npi.InstrumentDate);
						}
						catch (Ex10752Exception)
						{
						}
					}
				}

				// Called after Supplier is set, because SetExchangeRate reads the supplier's
				// currency.
				SetExchangeRate(npi, s, transaction);

				_sageWrap.SetField(npi, "DueDate", transaction);

				// Shared by reference across all detail calls for this header. While it is true
				// and the instrument has exactly one tax line, that line is reused instead of
				// adding a new one.
				bool useFirstTaxLine = true;

				// Child sets are visited in this order: project detail, nominal detail, explicit
				// tax detail, nominal detail again for inline tax, then project detail again for
				// its tax. Each loop must be followed by MoveParent so the next HasChild check
				// runs at header level.
				if (!isOpenBal)
				{
					// CreateProjectDetail adds each row's GoodsValue to NetValue and sets the
					// first nominal line's amount to zero.
					if ((_iterator.HasChild(SAGE200_PL_INV_PROJECT_DTL)) && (_iterator.MoveChild(SAGE200_PL_INV_PROJECT_DTL)))
					{
						while (_iterator.Read())
						{
							CreateProjectDetail(npi, _iterator.Item());
						}
						_iterator.MoveParent();
					}

					// CreateDetailEntry adds each line's Amount to NetValue. For example, lines of
					// 100 and 50 raise NetValue by 150.
					if ((_iterator.HasChild(SAGE200_PL_INV_DTL)) && (_iterator.MoveChild(SAGE200_PL_INV_DTL)))
					{
						_useFirstNominalLine = true;
						while (_iterator.Read())
						{
							CreateDetailEntry(npi, _iterator.Item(), ref useFirstTaxLine);
						}
						_iterator.MoveParent();
					}

					// Explicit tax rows replace Goods, DiscountAmount and TaxAmount on their line
					// instead of adding to them (isInlineTax is false).
					if ((_iterator.HasChild(SAGE200_PL_INV_TAX_DTL)) && (_iterator.MoveChild(SAGE200_PL_INV_TAX_DTL)))
					{
						while (_iterator.Read())
						{
							CreateTaxDetail(npi, _iterator.Item(), s, ref useFirstTaxLine, false, "Amount");
						}
						_iterator.MoveParent();
					}

					// This second pass over the nominal lines adds tax only for rows whose TaxCode
					// is present and set. Their Amount is added into the tax line that has the
					// same code.
					if ((_iterator.HasChild(SAGE200_PL_INV_DTL)) && (_iterator.MoveChild(SAGE200_PL_INV_DTL)))
					{
						while (_iterator.Read())
						{
							Transaction tran = _iterator.Item();
							if ((tran.HasField("TaxCode")) && (tran.IsFieldSet("TaxCode")))
							{
								CreateTaxDetail(npi, tran, s, ref useFirstTaxLine, true, "Amount");
							}
						}
						_iterator.MoveParent();
					}
				}

				// Project rows are read again to fold their GoodsValue, discount and tax into tax
				// lines by code.
				if ((_iterator.HasChild(SAGE200_PL_INV_PROJECT_DTL)) && (_iterator.MoveChild(SAGE200_PL_INV_PROJECT_DTL)))
				{
					while (_iterator.Read())
					{
						CreateTaxDetail(npi, _iterator.Item(), s, ref useFirstTaxLine, true, "GoodsValue");
					}
					_iterator.MoveParent();
				}

				_sageWrap.SetFieldDecimal(npi, "DiscountPercent", transaction, 2);
				_sageWrap.SetField(npi, "DiscountDays", transaction);
				_sageWrap.SetFieldDecimal(npi, "DiscountValue", transaction);

				// Header TaxValue and DiscountValue are rebuilt as sums over all tax lines. For
				// example, lines with tax 20 and 5 give TaxValue 25.
				decimal taxValue = 0.0M;
				decimal discValue = 0.0M;
				for (int i = 0; i < npi.TaxAnalysisItems.Count; i++)
				{
					TaxAnalysisItem tai = npi.TaxAnalysisItems[i];

					taxValue += tai.TaxAmount;
					discValue += tai.DiscountAmount;
				}

				npi.DiscountValue = discValue;
				npi.TaxValue = taxValue;

				// These come after the summed values, so a NetValue or TaxValue supplied on the
				// header is applied through the wrapper last.
				_sageWrap.SetFieldDecimal(npi, "NetValue", transaction);
				_sageWrap.SetFieldDecimal(npi, "TaxValue", transaction);
				_sageWrap.SetField(npi, "Authorised", transaction);

				// Validate runs before Update, so an invalid instrument throws to the catch and is
				// not saved.
				npi.Validate();
				npi.Update();

				_sageWrap.AuditController.OnInsert(_transformId, transaction);

				// URN and PostedDocumentTotal are written back onto the source row only after a
				// successful Update.
				if (_tranHasURNFld)
					transaction.SetFieldValue("URN", npi.PostingReference.URN, true);

				if (_tranHasPostedDocTotalFld)
					transaction.SetFieldValue(FIELD_POSTED_DOC_TOTAL, npi.GrossValue, true);
			}
			catch (Exception e)
			{
				// Only the abort action rethrows. Every other action, including reject-record,
				// falls to the default case, so processing moves on to the next header.
				_sageWrap.LogError(transaction, e, Sage200Rsrc.PL_INV_IMP_ERR);

				switch (_errAction)
				{
					case eTransformErrorAction.eTransformErrorActionAbort:
						throw;
					case eTransformErrorAction.eTransformErrorActionContinue:
					default:
						break;
				}
			}
			finally
			{
				// The finally block runs on success, on early return and on error. If an exception
				// left the iterator inside a child set, MoveParent returns it to header level so
				// the outer Read loop continues with the next header.
				DisposeObj(npi);
				DisposeObj(s);

				if (_iterator.Item().TransactionId != SAGE200_PL_INV_HDR)
				{
					_iterator.MoveParent();
				}
			}
		}

		#endregion

		#region METHOD: CreateOpeningBalanceItem

		/// <summary>
		/// Has no catch of its own: any failure propagates to CreateEntry's catch, where it is
		/// logged and handled by the error action.
		/// </summary>
		private void CreateOpeningBalanceItem(Transaction transaction, CreateInstrumentTypeEnum instrumentType)
		{
			PurchaseOpeningBalanceInstrument obi = null;
			Supplier s = null;

			try
			{
				// The passed type is OpeningBalanceInvoice or OpeningBalanceCredit, which
				// CreateEntry checked before calling this method.
				obi = (PurchaseOpeningBalanceInstrument)PurchaseModuleFactory.Factory.Fetch().CreateInstrument(instrumentType);

				obi.SuppressExceedsCreditLimitException = true;
				obi.SuppressDiscountLessThanNetValueException = true;

				string supCode = transaction.GetValueNullReturn("Supplier") as string;

				s = _sageWrap.GetSupplierByRef(supCode);
				if (s == null)
				{
					throw new SupplierNotFoundException(string.Format(Sage200Rsrc.PL_INVALID_SUPPLIER, supCode), null);
				}

				if (s.OnHold)
				{
					throw new Ex10555Exception(string.Format(Sage200Rsrc.PL_SUPPLIER_ON_HOLD, supCode), null);
				}

				_sageWrap.SetField(obi, "Supplier", s);
				_sageWrap.SetField(obi, "InstrumentNo", transaction);
				_sageWrap.SetField(obi, "SecondReferenceNo", transaction);
				_sageWrap.SetField(obi, "InstrumentDate", transaction);

				if (_tranHasDupReference)
				{
					bool dupReference = false;
					bool.TryParse(transaction.GetValueNullReturn(FIELD_DUP_REFERENCE) as string, out dupReference);

					if (dupReference)
					{
						try
						{
							obi.ValidateReference(s, obi.InstrumentNo, obi.InstrumentDate);
						}
						catch (Ex10752Exception)
						{
						}
					}
				}

				SetExchangeRate(obi, s, transaction);

				_sageWrap.SetField(obi, "DueDate", transaction);

				_sageWrap.SetFieldDecimal(obi, "DiscountPercent", transaction, 2);
				_sageWrap.SetField(obi, "DiscountDays", transaction);
				_sageWrap.SetFieldDecimal(obi, "DiscountValue", transaction);
				_sageWrap.SetFieldDecimal(obi, "NetValue", transaction);

				obi.Validate();

				// Update runs inside a PersistentObjectTransaction and is committed explicitly. If
				// Update throws, Commit is skipped and the using block disposes the transaction.
				using (PersistentObjectTransaction ot = new PersistentObjectTransaction())
				{
					obi.Update();
					ot.Commit();
				}

				_sageWrap.AuditController.OnInsert(_transformId, transaction);

				if (_tranHasURNFld)
					transaction.SetFieldValue("URN", obi.PostingReference.URN, true);

				if (_tranHasPostedDocTotalFld)
					transaction.SetFieldValue(FIELD_POSTED_DOC_TOTAL, obi.GrossValue, true);
			}
			finally
			{
				DisposeObj(obi);
			}
		}

		#endregion

		#region METHOD: SetExchangeRate

		/// <summary>
		/// Does nothing unless the ExchangeRate field was cached as present and is set on this row.
		/// </summary>
		private void SetExchangeRate(TradingInstrument purchaseInvoice, Supplier supplier, Transaction transaction)
		{
			if (!_tranHasExchangeRate || !transaction.IsFieldSet(FIELD_EXCHANGE_RATE))
				return;

			object exchangeRate = transaction.GetValue(FIELD_EXCHANGE_RATE);
			CurrencyCoordinator curCoord = purchaseInvoice.CurrencyCoordinator;
			// A euro-currency supplier gets DefinedCurrencyToRate, and any other non-base currency
			// gets DefinedCurrencyFromRate. A base-currency supplier gets neither, but rates are
			// still recalculated below.
			if (supplier.SupplierAccount.Currency.ThisIsEuroCurrency)
				_sageWrap.SetFieldDecimal(curCoord, "DefinedCurrencyToRate", exchangeRate, 6);
			else
				if (!supplier.SupplierAccount.Currency.ThisIsBaseCurrency)
					_sageWrap.SetFieldDecimal(curCoord, "DefinedCurrencyFromRate", exchangeRate, 6);

			// Copies the rates calculated from the coordinator into the instrument's
			// document-to-base rate.
			purchaseInvoice.DocumentToBaseCurrencyRate.Copy(curCoord.CalculateCurrencyRates());
		}

		#endregion

		#region METHOD: CreateDetailEntry

		/// <summary>
		/// Adds one nominal analysis line from a PLInvoiceDetail row. Abort and reject-record
		/// rethrow to CreateEntry, while continue logs the error and skips only this line.
		/// </summary>
		private void CreateDetailEntry(PurchaseNotificationInstrument purchaseInvoice, Transaction transaction, ref bool useFirstTaxLine)
		{
			NominalAnalysisItem nai = null;

			_sageWrap.AuditController.OnProcess(_transformId, transaction);

			try
			{
				// Only the first row of the loop can reuse the instrument's lone nominal line.
				// Every later row adds a new line because the flag is cleared below.
				if (_useFirstNominalLine && purchaseInvoice.NominalAnalysisItems.Count == 1)
				{
					nai = purchaseInvoice.NominalAnalysisItems[0];
				}
				else
				{
					nai = purchaseInvoice.NominalAnalysisItems.AddNew() as NominalAnalysisItem;
				}
				_useFirstNominalLine = false;

				_sageWrap.SetField(nai, "NominalSpecification", _sageWrap.CreateNonimalSpec(transaction));
				_sageWrap.SetField(nai, "Narrative", transaction);
				_sageWrap.SetFieldDecimal(nai, "Amount", transaction);
				_sageWrap.SetField(nai, "TransactionAnalysisCode", transaction);

				// Added after Amount is set, so NetValue becomes the running total of all nominal
				// lines created so far.
				purchaseInvoice.NetValue += nai.Amount;

				_sageWrap.AuditController.OnInsert(_transformId, transaction);
			}
			catch (Exception e)
			{
				_sageWrap.LogError(transaction, e, Sage200Rsrc.PL_INV_DTL_IMP_ERR);

				switch (_errAction)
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

		}

		#endregion

		#region METHOD: CreateProjectDetail

		/// <summary>
		/// Adds one project cost analysis item to the invoice. Exceptions are not caught here and
		/// pass up to CreateEntry.
		/// </summary>
		private void CreateProjectDetail(PurchaseNotificationInstrument purchaseInvoice, Transaction transaction)
		{
			PC.Integration.PCProjectPurchaseInvoiceAnalysisCoordinator pc = PC.Integration.PCProjectPurchaseInvoiceAnalysisCoordinatorFactory.Factory.CreateNew(purchaseInvoice);
			pc.UseDetails = true;
			pc.TransactionAnalysisHeading = purchaseInvoice.InstrumentNo;

			// Project and ProjectItem must both be present, because ToString is called on their
			// values directly.
			PC.Integration.PCProjectCostAnalysisItem cai = (PC.Integration.PCProjectCostAnalysisItem)pc.ProjectAnalysisItems.AddNew();
			PC.PCProjectItem project = PC.PCProjectFactory.Factory.Fetch(transaction.GetValue("Project").ToString());
			PC.PCCostItem costItem = PC.PCCostItemFactory.Factory.FetchWithCode(transaction.GetValue("ProjectItem").ToString());

			PC.PCProjectCostItems costItems = PC.PCProjectCostItemsFactory.Factory.CreateNew();

			// Finds the project cost item that links this cost item to this project. If no project
			// matches, cai.Project and cai.ProjectCostItem are left unset.
			costItems.Query.Filters.Add(new Sage.ObjectStore.Filter("PCCostItemID", costItem.PCCostItemID));
			costItems.Find();
			foreach (PC.PCProjectCostItem item in costItems)
			{
				if (item.GetProject().Code == project.Code)
				{
					cai.Project = (PC.PCProject)project;
					cai.ProjectCostItem = item;
					break;
				}
			}

			// Defaults to the cost item's expense nominal code. A non-empty NominalAccount on the
			// row overrides it.
			cai.NominalSpecification = costItem.DefaultExpenseNominalCode;
			if (!string.IsNullOrEmpty(transaction.GetValueNullReturn("NominalAccount") as string))
			{
				cai.NominalSpecification = _sageWrap.CreateNonimalSpec(transaction);
			}
			_sageWrap.SetTaxCode(transaction, "TaxCode", cai, "TaxCode");
			_sageWrap.SetField(cai, "Quantity", transaction);
			// When Narrative is not supplied, the default has the form "PI / supplier reference /
			// project code / cost item code".
			_sageWrap.SetFieldDefaultValue(cai, "Narrative", transaction, string.Format("PI / {0} / {1} / {2}",purchaseInvoice.Supplier.Reference, project.Code, costItem.Code));
			_sageWrap.SetFieldDecimal(cai, "GoodsValue", transaction);
			_sageWrap.SetFieldDecimal(cai, "DiscountAmount", transaction);
			_sageWrap.SetFieldDecimal(cai, "TaxAmount", transaction);
			_sageWrap.SetFieldDecimal(cai, "ChargeRate", transaction);
			_sageWrap.SetFieldDecimal(cai, "ValueToBill", transaction);

			purchaseInvoice.NetValue += cai.GoodsValue;

			// Assumes the instrument already has at least one nominal line. That line's amount is
			// zeroed, and the project item's GoodsValue is counted in NetValue instead.
			purchaseInvoice.NominalAnalysisItems[0].Amount = 0.0M;
			cai.Validate();
		}

		#endregion

		#region METHOD: CreateTaxDetail

		/// <summary>
		/// Finds or creates a tax analysis line for one row. When isInlineTax is true, amountField
		/// is read as goods and the values are added to a line matched by tax code; otherwise the
		/// values replace those on the line.
		/// </summary>
		private void CreateTaxDetail(PurchaseNotificationInstrument purchaseInvoice, Transaction transaction, Supplier supplier,
																 ref bool useFirstTaxLine, bool isInlineTax, string amountField)
		{
			bool hasNewTaxLine = false;
			_sageWrap.AuditController.OnProcess(_transformId, transaction);

			TaxAnalysisItem tai = null;
			try
			{
				// Reusing the lone first line counts as a new line, so its tax code and values are
				// set rather than added to.
				if (useFirstTaxLine && purchaseInvoice.TaxAnalysisItems.Count == 1)
				{
					tai = purchaseInvoice.TaxAnalysisItems[0];
					hasNewTaxLine = true;
				}
				else
				{
					if (!isInlineTax)
					{
						tai = (TaxAnalysisItem)purchaseInvoice.TaxAnalysisItems.AddNew();
						hasNewTaxLine = true;
					}
					else
					{
						// An empty TaxCode falls back to the supplier's default tax code. The code
						// must convert to an int to be matched against existing lines.
						string strCode = transaction.GetValueNullReturn("TaxCode") as string;
						if (string.IsNullOrEmpty(strCode))
						{
							strCode = supplier.DefaultTaxCode.Code.ToString();
						}

						int taxCode = strCode.ConvertTo<int>();
						int taxAnalCount = purchaseInvoice.TaxAnalysisItems.Count;

						for (int i = 0; i < taxAnalCount; i++)
						{
							if (purchaseInvoice.TaxAnalysisItems[i].TaxCode.Code == taxCode)
							{
								tai = purchaseInvoice.TaxAnalysisItems[i];
								break;
							}
						}

						if (tai == null)
						{
							tai = (TaxAnalysisItem)purchaseInvoice.TaxAnalysisItems.AddNew();
							hasNewTaxLine = true;
						}

					}
				}

				// The tax code is set only on reused or added lines. A line found by code keeps
				// its existing code.
				if (hasNewTaxLine)
				{
					if (string.IsNullOrEmpty(transaction.GetValueNullReturn("TaxCode") as string))
					{
						tai.TaxCode = supplier.DefaultTaxCode;
					}
					else
					{
						_sageWrap.SetTaxCode(transaction, "TaxCode", tai, "TaxCode");
					}
				}

				if (isInlineTax)
				{
					// Example: an existing line has Goods 100 and TaxAmount 20, and the row has
					// Amount 50 and TaxAmount 10. Goods becomes 150, TaxAmount is written back to
					// 20, and then it becomes 30.
					decimal oldTax = tai.TaxAmount;
					bool goodsSet = false;
					if (transaction.HasField(amountField) && transaction.IsFieldSet(amountField))
					{
						decimal goods = transaction.GetValue<decimal>(amountField);
						if (hasNewTaxLine)
						{
							_sageWrap.SetFieldDecimal(tai, "Goods", goods);
						}
						else
						{
							_sageWrap.SetFieldDecimal(tai, "Goods", tai.Goods + goods);
						}
						goodsSet = true;
					}

					if (transaction.HasField("DiscountAmount") && transaction.IsFieldSet("DiscountAmount"))
					{
						if (hasNewTaxLine)
						{
							_sageWrap.SetFieldDecimal(tai, "DiscountAmount", transaction);
						}
						else
						{

							_sageWrap.SetFieldDecimal(tai, "DiscountAmount", tai.DiscountAmount + transaction.GetValue<decimal>("DiscountAmount"));
						}
						goodsSet = true;
					}

					// Writes back the tax captured before the Goods and DiscountAmount updates, so
					// the row's tax below is added to the earlier running total.
					if ((!hasNewTaxLine) && goodsSet)
						_sageWrap.SetFieldDecimal(tai, "TaxAmount", Convert.ToDecimal(oldTax));

					if (transaction.HasField("TaxAmount") && transaction.IsFieldSet("TaxAmount"))
					{
						if (hasNewTaxLine)
						{
							_sageWrap.SetFieldDecimal(tai, "TaxAmount", transaction);
						}
						else
						{

							_sageWrap.SetFieldDecimal(tai, "TaxAmount", tai.TaxAmount + transaction.GetValue<decimal>("TaxAmount"));
						}
					}
				}
				else
				{
					// A row with no Goods, DiscountAmount or TaxAmount field leaves the existing
					// value unchanged. These are the explicit tax detail rows from
					// PLInvoiceTaxDetail.
					_sageWrap.SetFieldDecimal(tai, "Goods", transaction);
					_sageWrap.SetFieldDecimal(tai, "DiscountAmount", transaction);
					_sageWrap.SetFieldDecimal(tai, "TaxAmount", transaction);
				}

				// Clears the shared flag once a row has filled the single first line, so later
				// rows either add new lines or match lines by code.
				if (useFirstTaxLine && purchaseInvoice.TaxAnalysisItems.Count == 1)
					useFirstTaxLine = false;

				_sageWrap.AuditController.OnInsert(_transformId, transaction);
			}
			catch (Exception e)
			{
				_sageWrap.LogError(transaction, e, Sage200Rsrc.PL_INV_TAX_DTL_IMP_ERR);

				switch (_errAction)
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
		}

		#endregion

		#region METHOD: GetInstrumentType

		/// <summary>
		/// Accepts either a number or one of the four text constants. A null or unknown text value
		/// throws Sage200ImportException.
		/// </summary>
		private CreateInstrumentTypeEnum GetInstrumentType(Transaction transaction)
		{
			string it = transaction.GetValueNullReturn(FIELD_INSTRUMENT_TYPE) as string;
			int i = 0;
			CreateInstrumentTypeEnum typeEnum = 0;

			// A number that is a defined member but not one of the four purchase types throws. A
			// number that parses but is not defined leaves typeEnum at 0, and that value is
			// returned.
			if (int.TryParse(it, out i))
			{
				if (Enum.IsDefined(typeof(CreateInstrumentTypeEnum), i))
				{
					typeEnum = (CreateInstrumentTypeEnum)i;

					if (typeEnum != CreateInstrumentTypeEnum.PurchaseInvoice &&
							typeEnum != CreateInstrumentTypeEnum.PurchaseCreditNote &&
							typeEnum != CreateInstrumentTypeEnum.OpeningBalanceInvoice &&
							typeEnum != CreateInstrumentTypeEnum.OpeningBalanceCredit)
						throw new Sage200ImportException(string.Format(Sage200Rsrc.INVALID_INSTRUMENT_TYPE, it));
				}
			}
			else
			{
				// The text match is exact: "INVOICE" maps to PurchaseInvoice, but "invoice"
				// throws.
				switch (it)
				{
					case INVOICE_TEXT_INSTR_TYPE:
						return CreateInstrumentTypeEnum.PurchaseInvoice;
					case CREDIT_TEXT_INSTR_TYPE:
						return CreateInstrumentTypeEnum.PurchaseCreditNote;
					case OPEN_BAL_INVOICE_TEXT_INSTR_TYPE:
						return CreateInstrumentTypeEnum.OpeningBalanceInvoice;
					case OPEN_BAL_CREDIT_TEXT_INSTR_TYPE:
						return CreateInstrumentTypeEnum.OpeningBalanceCredit;
					default:
						throw new Sage200ImportException(string.Format(Sage200Rsrc.INVALID_INSTRUMENT_TYPE, it));
				}
			}

			return typeEnum;
		}

		#endregion

		#region METHOD: CacheTransactionFields

		/// <summary>
		/// Called once on the first header. The results apply to every header in the run.
		/// </summary>
		private void CacheTransactionFields(Transaction transaction)
		{
			_tranHasURNFld = transaction.HasField("URN");
			_tranHasInstrumentType = transaction.HasField(FIELD_INSTRUMENT_TYPE);
			_tranHasDupReference = transaction.HasField(FIELD_DUP_REFERENCE);
			_tranHasPostedDocTotalFld = transaction.HasField(FIELD_POSTED_DOC_TOTAL);
			_tranHasExchangeRate = transaction.HasField(FIELD_EXCHANGE_RATE);
		}

		#endregion

		#region IMPLEMENTED INTERFACE CleanUp

		/// <summary>
		/// The finalizer passes false, so it never touches the wrapper; only an explicit Dispose
		/// disposes it.
		/// </summary>
		~PLInvoice()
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

		/// <summary>
		/// Null is ignored, so partly built instruments and suppliers can be passed safely from
		/// finally blocks.
		/// </summary>
		private void DisposeObj(IDisposable obj)
		{
			if (obj != null)
			{
				obj.Dispose();
				obj = null;
			}
		}

		#endregion
	}
}
