/*
 * Imports customer records into the Sage 200 sales ledger. The import host calls Initialise to
 * hand over the iterator, update mode, error action and wrapper, then calls CreateTransactions.
 * CreateTransactions caches which optional fields the first record carries and creates the lookup
 * collections those fields need, then passes every record to CreateEntry. CreateEntry finds the
 * customer by Reference and adds, updates or skips it according to the update-operation flags. It
 * copies the fields through the wrapper, commits the customer and reports the insert or update to
 * the audit controller. Errors are handled per record according to the error action, and Dispose
 * releases the cached collections and the wrapper.
 */
using System;
using Pelrobex.Data.Transform;
using Pelrobex.Resources;
using Sage.Accounting;
using Sage.Accounting.Common;
using Sage.Accounting.Financials;
using Sage.Accounting.PriceBook;
using Sage.Accounting.SalesLedger;
using Sage.Accounting.SystemManager;
using Sage.Accounting.TradeLedger;
using Sage.Common.DataAccess;
using Sage.ObjectStore;

namespace Pelrobex.Connectors.Sage200
{
	/// <summary>
	/// Encapsulates Customer transaction logic for importing in Sage.
	/// </summary>
	internal class SLCustomer : ISage200Import, IDisposable
	{
		#region Constants

		/// <summary>
		/// Transaction ID that every top-level record must carry. CreateTransactions rejects a
		/// first record with any other ID, and the finally block in CreateEntry uses it to tell
		/// whether the iterator is on a child record.
		/// </summary>
		private const string SAGE200_SL_CUSTOMER = "Customer";
		private const string SAGE200_SL_CUST_ANALYSIS = "CustomerAnalysis";

		/// <summary>
		/// Transaction field names for the default contact, mapped to contact properties in
		/// SetDefaultContact. The salutation field goes through GetSalutation instead of being
		/// written straight to the contact.
		/// </summary>
		private const string DEF_CTC_SALUTATION = "DefCtcSalutation";
		private const string DEF_CTC_FNAME = "DefCtcFirstName";
		private const string DEF_CTC_MNAME = "DefCtcMiddleName";
		private const string DEF_CTC_LNAME = "DefCtcLastName";
		
		/// <summary>
		/// Phone, fax and mobile are each split into a country code, an area code and a number, and
		/// all three write to the same three property names on different contact value objects.
		/// </summary>
		private const string DEF_CTC_TEL_CTRY = "DefCtcPhoneCtryCode";
		private const string DEF_CTC_TEL_AREA = "DefCtcPhoneAreaCode";
		private const string DEF_CTC_TEL_NUM = "DefCtcPhoneNumber";

		private const string DEF_CTC_FAX_CTRY = "DefCtcFaxCtryCode";
		private const string DEF_CTC_FAX_AREA = "DefCtcFaxAreaCode";
		private const string DEF_CTC_FAX_NUM = "DefCtcFaxNumber";

		private const string DEF_CTC_MOB_CTRY = "DefCtcMobileCtryCode";
		private const string DEF_CTC_MOB_AREA = "DefCtcMobileAreaCode";
		private const string DEF_CTC_MOB_NUM = "DefCtcMobileNumber";

		private const string DEF_CTC_EMAIL = "DefCtcEmail";
		private const string DEF_CTC_WEBSITE = "DefCtcWebsite";

		/// <summary>
		/// Property names on the contact value objects: email and website hold a single Value,
		/// while phone, fax and mobile use the three split parts.
		/// </summary>
		private const string FIELD_CONTACT_VALUE_VALUE = "Value";

		private const string FIELD_CONTACT_VAL_TEL_CTRY_CODE = "ValueCountryCode";
		private const string FIELD_CONTACT_VAL_TEL_AREA_CODE = "ValueAreaCode";
		private const string FIELD_CONTACT_VAL_TEL_NUMBER = "ValueSubscriberNumber";

		/// <summary>
		/// Field names for the invoice and credit-note layout names. When present,
		/// SetDocumentLayout resolves them against the layout versions of the matching document
		/// type.
		/// </summary>
		private const string FIELD_INV_LAYOUT = "SOPInvoiceLayout";
		private const string FIELD_CRD_LAYOUT = "SOPCreditLayout";

		private const string FIELD_MAIN_TEL_CNTRY_CODE = "MainTelephoneCountryCode";
		private const string FIELD_MAIN_TEL_AREA_CODE = "MainTelephoneAreaCode";
		private const string FIELD_MAIN_TEL_SUB_CODE = "MainTelephoneSubscriberNumber";

		private const string FIELD_MAIN_FAX_CNTRY_CODE = "MainFaxCountryCode";
		private const string FIELD_MAIN_FAX_AREA_CODE = "MainFaxAreaCode";
		private const string FIELD_MAIN_FAX_SUB_CODE = "MainFaxSubscriberNumber";

		private const string FIELD_MAIN_WEBSITE = "MainWebSite";

		private const string FIELD_USE_TAX_CODE_DEF = "UseTaxCodeAsDefault";

		/// <summary>
		/// Used both as the transaction field name and as the statement-settings property name. Its
		/// presence alone also makes CacheTransactionFields create the layout lookup.
		/// </summary>
		private const string FIELD_STATEMENT_LAYOUT_TYPE = "StatementLayoutType";

		#endregion

		#region Variables

		private TraderAnalysisHeadings _analysisHeadings = null;
		private TraderAnalysisValues _analysisVals = null;

		private Application _application = null;

		/// <summary>
		/// Read from the sales ledger's GenerateAccountReference setting. When true, Sage gives new
		/// customers their Reference, and it is copied back into the transaction after commit.
		/// </summary>
		private bool _autoGenCustomerNo = false;

		private FinanceCharges _charges = null;

		private SYSCreditBureaus _creditBureaus = null;
		private SYSCreditPositions _creditPositions = null;

		private Customers _customers = null;

		private CustomerDiscountGroups _discGrps = null;
		private SYSDocumentLayoutVersions _docTypes = null;

		private eTransformErrorAction _errAction;

		/// <summary>
		/// Shared cursor over the import records. CreateEntry reads the current item from it and
		/// must leave it at top level, so that the next Read moves on to the next customer.
		/// </summary>
		private TransactionIterator _iterator = null;

		private OrderValueDiscounts _orderValDiscounts = null;
		private PriceBands _priceBands = null;

		private Sage200APIWrapper _sageWrap = null;

		/// <summary>
		/// Set once from the first transaction in CacheTransactionFields and applied to every
		/// record, so later records are treated as having the same field layout as the first.
		/// </summary>
		private bool _tranHasCredBureauFld = false;
		private bool _tranHasCredPosFld = false;
		private bool _tranHasDiscGrpFld = false;
		private bool _tranHasFinChrgFld = false;
		private bool _tranHasMemoFld = false;
		private bool _tranHasOrdValDiscFld = false;
		private bool _tranHasOnHoldField = false;
		private bool _tranHasPriceBandFld = false;
		private bool _tranHasReferenceFld = false;
		private bool _tranHasTaxCode = false;
		private bool _tranHasSOPCrdLayFld = false;
		private bool _tranHasSOPInvLayFld = false;
		private bool _tranHasStatementLayoutFld = false;

		private string _transformId = null;

		/// <summary>
		/// Bit flags: eInsert allows adding customers that are not found by Reference, and eUpdate
		/// allows changing existing ones; with both set, records are upserted.
		/// </summary>
		private eERPUpdateOperation _updateOp;

		#endregion

		#region ISage200Import Members

		/// <summary>
		/// Only stores its arguments and makes no Sage lookups, so CreateTransactions must follow
		/// before any record is imported.
		/// </summary>
		void ISage200Import.Initialise(
			string transformId,
			TransactionIterator iterator,
			eERPUpdateOperation updateOperation,
			eTransformErrorAction errorAction,
			Sage200APIWrapper wrapper)
		{
			_transformId = transformId;
			_iterator = iterator;
			_errAction = errorAction;
			_updateOp = updateOperation;
			_sageWrap = wrapper;
			_application = wrapper.Application;
		}

		/// <summary>
		/// Always false: the customer import produces no print job.
		/// </summary>
		bool ISage200Import.IsPrintJob
		{
			get { return false; }
		}

		void ISage200Import.CreateTransactions()
		{
			// When the iterator is already at EOF, the caching and the ID check are skipped.
			if (!_iterator.EOF)
			{
				// The first record decides the field flags and lookup collections for the whole
				// run, so the cursor is moved to it before caching.
				_iterator.MoveFirst();
				Transaction firstTran = _iterator.Item();
				string firstTranID = firstTran.TransactionId;

				// Intialise the caches so that we don't keep looking @ the dictionary & sage business objects for stuff we need.
				CacheTransactionFields(firstTran);

				// The whole run is rejected when the first record is not a Customer record.
				if (firstTranID != SAGE200_SL_CUSTOMER)
				{
					throw new Exception(
						string.Format(Sage200Rsrc.INVALID_ENTRY_TRAN_ID, firstTranID, SAGE200_SL_CUSTOMER));
				}
			}

			int count = 0;
			while (_iterator.Read())
			{
				Transaction tran = _iterator.Item();
				// Each record is reported to the audit controller before processing, whatever the
				// outcome of CreateEntry.
				_sageWrap.AuditController.OnProcess(_transformId, tran);
				CreateEntry(tran);

				// The running count is passed by reference to MemoryManager, which can both read
				// and change it between records.
				count++;
				MemoryManager.UpdateReleaseMemory(ref count);
			}
		}

		/// <summary>
		/// Does nothing, because each customer is already committed inside CreateEntry.
		/// </summary>
		void ISage200Import.Post()
		{
		}
		#endregion

		/// <summary>
		/// Creates a Customer entry in the company.
		/// </summary>
		/// <param name="transaction">The customer transaction details holder.</param>
		private void CreateEntry(Transaction transaction)
		{
			// Declared outside the try so the catch can still save a partly filled customer and
			// the finally can dispose it.
			Customer customer = null;

			bool isAdding = false;
			// True only for a new customer whose Reference Sage generates; after commit, that
			// generated Reference is written back to the transaction.
			bool isAutoGenCustomerNo = false;
			
			try
			{
				// Matching is by Reference alone: a found customer means an update, and none found
				// means an add.
				customer =
					_sageWrap.GetCustomerByRef(transaction.GetValueNullReturn("Reference") as string);

				if (customer == null)
				{
					// Example: with the operation set to eUpdate only, an unknown Reference
					// returns here without touching Sage; with eInsert set, a new customer is
					// created.
					if ((_updateOp & eERPUpdateOperation.eInsert)
						== eERPUpdateOperation.eInsert)
					{
						isAdding = true;
						customer = (Customer)_customers.AddNew();
						
						// Update the reference no.
						if (!_autoGenCustomerNo)
						{
							if (_tranHasReferenceFld)
							{
								_sageWrap.SetField(customer, "Reference", transaction);
							}
							else
							{
								throw new Sage200ImportException(
									Sage200Rsrc.SL_CUST_NO_REF_NO_AUTO_GEN);
							}
						}
						else
						{
							isAutoGenCustomerNo = true;
						}
					}
					else
					{
						return; // Don't want to process this as we said insert only.
					}
				}
				else
				{
					if ((_updateOp & eERPUpdateOperation.eUpdate)
						!= eERPUpdateOperation.eUpdate)
					{
						return; // Don't want to process this as we said update only.
					}
				}

				// Set the fields.
				_sageWrap.SetField(customer, "Name", transaction);
				_sageWrap.SetField(customer, "ShortName", transaction);

				// The credit limit is set through the decimal helper with 2 as the last argument,
				// as are the other amounts and percentages below.
				_sageWrap.SetFieldDecimal(customer.CustomerAccount, "CreditLimit", transaction, 2);

				// Currency is only set on a new customer; an update leaves the account's existing
				// currency unchanged.
				if (isAdding)
				{
					_sageWrap.SetField(customer.CustomerAccount, "Currency",
						_sageWrap.GetCurrencyByCode(transaction.GetValueNullReturn("Currency") as string));
				}

				_sageWrap.SetField(customer, "PaymentTermsDays", transaction);
				_sageWrap.SetField(customer, "PaymentTermsBasis", transaction);
				// Codes such as country, currency and nominal code are turned into Sage objects by
				// the wrapper before being set, instead of copying the raw string.
				_sageWrap.SetField(customer, "CountryCode",
					_sageWrap.GetCountryByCode(transaction.GetValueNullReturn("CountryCode") as string));

				// Address fields.
				_sageWrap.SetField(customer.MainAddress, "AddressLine1", transaction);
				_sageWrap.SetField(customer.MainAddress, "AddressLine2", transaction);
				_sageWrap.SetField(customer.MainAddress, "AddressLine3", transaction);
				_sageWrap.SetField(customer.MainAddress, "AddressLine4", transaction);
				_sageWrap.SetField(customer.MainAddress, "City", transaction);
				_sageWrap.SetField(customer.MainAddress, "County", transaction);
				_sageWrap.SetField(customer.MainAddress, "PostCode", transaction);
				_sageWrap.SetField(customer.MainAddress, "AddressCountryCode",
					_sageWrap.GetCountryByCode(transaction.GetValueNullReturn("AddressCountryCode") as string));

				// Sage forces us to write the Country to the address, or else we get an
				// error when committing to DB.
				customer.ValidateCountryCodes();

				// Telephone.
				_sageWrap.SetField(customer, FIELD_MAIN_TEL_CNTRY_CODE, transaction);
				_sageWrap.SetField(customer, FIELD_MAIN_TEL_AREA_CODE, transaction);
				_sageWrap.SetField(customer, FIELD_MAIN_TEL_SUB_CODE, transaction);

				// Fax.
				_sageWrap.SetField(customer, FIELD_MAIN_FAX_CNTRY_CODE, transaction);
				_sageWrap.SetField(customer, FIELD_MAIN_FAX_AREA_CODE, transaction);
				_sageWrap.SetField(customer, FIELD_MAIN_FAX_SUB_CODE, transaction);
				_sageWrap.SetField(customer, FIELD_MAIN_WEBSITE, transaction);

				// A tax code is applied only when the field exists and is set on this record, so
				// an unset field keeps the customer's current code.
				if (_tranHasTaxCode)
				{
					if (transaction.IsFieldSet("DefaultTaxCode"))
					{
						_sageWrap.SetTaxCode(transaction, "DefaultTaxCode", customer, "DefaultTaxCode");
					}
				}

				SetTaxRegistrationCode(customer, transaction);
				
				_sageWrap.SetField(customer, "MonthsToKeepTransactions", transaction);
				_sageWrap.SetField(customer, "OrderPriority", transaction);
				_sageWrap.SetField(customer, "DUNSCode", transaction);
				_sageWrap.SetField(customer, FIELD_USE_TAX_CODE_DEF, transaction);

				_sageWrap.SetField(customer, "DefaultNominalCode",
					_sageWrap.CreateNonimalSpec(transaction.GetValueNullReturn("DefaultNominalCode") as string));
				_sageWrap.SetField(customer.CustomerAccount, "TradingAccountType", transaction);

				_sageWrap.SetFieldDecimal(customer, "EarlySettlementDiscountPercent", transaction, 2);
				_sageWrap.SetField(customer, "EarlySettlementDiscountDays", transaction);

				_sageWrap.SetField(customer, "PaymentTermsDays", transaction);
				_sageWrap.SetField(customer, "PaymentTermsBasis", transaction);

				//Credit info.
				_sageWrap.SetField(customer.CreditInfo, "TradingTerms", transaction);
				_sageWrap.SetField(customer.CreditInfo, "CreditReference", transaction);

				_sageWrap.SetField(customer.CreditInfo, "TermsAgreed", transaction);

				// Credit bureau and credit position are matched by Name within the collections
				// cached for this run.
				if (_tranHasCredBureauFld)
				{
					_sageWrap.SetFieldForeignKeyObject(transaction, "SYSCreditBureau",
						customer.CustomerCreditInfo, _creditBureaus, "Name", false);
				}

				if (_tranHasCredPosFld)
				{
					_sageWrap.SetFieldForeignKeyObject(transaction, "SYSCreditPosition",
						customer.CustomerCreditInfo, _creditPositions, "Name", false);
				}

				// FinanceCharge holds a numeric code. An empty value clears the customer's finance
				// charge, a non-numeric value raises FormatException, and a code with no match
				// raises an import error.
				if (_tranHasFinChrgFld && transaction.IsFieldSet("FinanceCharge"))
				{
					string fieldVal = transaction.GetValue("FinanceCharge") as string;

					if (!string.IsNullOrEmpty(fieldVal))
					{
						// Example: "3" parses to 3 and filters the cached finance charges on Code
						// 3; "abc" fails parsing; "70000" is outside the short range and also
						// fails.
						short finChargeCode = 0;
						if (!short.TryParse(fieldVal, out finChargeCode))
						{
							throw new FormatException(
								string.Format(Sage200Rsrc.SL_CUST_INVALID_FIN_CHRG, fieldVal));
						}

						// Filters are cleared first because the same cached collection is reused
						// for every record.
						_charges.Query.Filters.Clear();
						_charges.Query.Filters.Add(new Filter("Code", finChargeCode));
						_charges.Find();

						if (_charges.Count == 0)
						{
							throw new Sage200ImportException(
								string.Format(Sage200Rsrc.GENERIC_FIELD_REFERENCE_ERROR,
								"FinanceCharge", finChargeCode));
						}

						customer.FinanceCharge = _charges.First;
					}
					else
					{
						customer.FinanceCharge = null;
					}
				}

				_sageWrap.SetField(customer.CreditInfo, "NextCreditReview", transaction);
				_sageWrap.SetField(customer.CreditInfo, "LastCreditReview", transaction);
				_sageWrap.SetField(customer.CreditInfo, "AccountOpened", transaction);
				_sageWrap.SetField(customer.CreditInfo, "ApplicationDate", transaction);
				_sageWrap.SetField(customer.CreditInfo, "DateReceived", transaction);

				// The memo is written only when the field is set on this record, and it is stamped
				// with the wrapper's active user name.
				if (_tranHasMemoFld)
				{
					if (transaction.IsFieldSet("TraderCreditMemoNote"))
					{
						string memo = transaction.GetValue("TraderCreditMemoNote") as string;
						customer.CreditInfo.SetTraderCreditMemoNote(memo, _sageWrap.ActiveUserName);
					}
				}

				// Statement settings.
				_sageWrap.SetField(customer.CustomerStatementSettings, FIELD_STATEMENT_LAYOUT_TYPE, transaction);

				// Doc info.
				_sageWrap.SetField(customer.CustomerDocumentTerms, "UseConsolidatedBilling", transaction);
				_sageWrap.SetFieldDecimal(customer.CustomerDocumentTerms, "InvoiceDiscountPercent", transaction, 2);

				// Customer discount.
				_sageWrap.SetFieldDecimal(customer, "LineDiscountPercent", transaction, 2);

				SetDefaultContact(transaction, customer);

				// Layout fields are looked up only when the first record had them; a set value
				// that names no matching layout stops this record.
				if (_tranHasSOPInvLayFld)
				{
					SetDocumentLayout(transaction, customer, FIELD_INV_LAYOUT,
						DocumentTypeEnum.Invoice);
				}

				if (_tranHasSOPCrdLayFld)
				{
					SetDocumentLayout(transaction, customer, FIELD_CRD_LAYOUT,
						DocumentTypeEnum.SalesCreditNote);
				}

				// Price band, discount group and order value discount are each matched by Name in
				// their cached collection and set on the document terms.
				if (_tranHasPriceBandFld)
				{
					_sageWrap.SetFieldForeignKeyObject(transaction, "PriceBandID", "PriceBandID",
						customer.CustomerDocumentTerms, _priceBands, "PriceBand", "Name", false);
				}

				if (_tranHasDiscGrpFld)
				{
					_sageWrap.SetFieldForeignKeyObject(transaction, "CustomerDiscountGroupID", "CustomerDiscountGroupID",
						customer.CustomerDocumentTerms, _discGrps, "CustomerDiscountGroup", "Name", false);
				}

				if (_tranHasOrdValDiscFld)
				{
					_sageWrap.SetFieldForeignKeyObject(transaction, "OrderValueDiscountID", "OrderValueDiscountID",
						customer.CustomerDocumentTerms, _orderValDiscounts, "OrderValueDiscount", "Name", false);
				}

				if (_tranHasOnHoldField)
				{
					_sageWrap.SetField(customer, "OnHold", transaction);
				}

				// OfficeType is set before it is tested, so the head office link and the statement
				// setting below follow the value just imported.
				_sageWrap.SetField(customer, "OfficeType", transaction);
				
				if (customer.OfficeType == EnumHeadOfficeStatus.SubOffice)
				{
					_sageWrap.SetField(customer, "AssociatedHeadOfficeAccount", transaction);
					_sageWrap.SetField(customer.CustomerStatementSettings, "ProduceStatementsForCustomer", transaction);
				}

				// Analysis fields are set last, just before the customer is saved.
				_sageWrap.SetAnalysisFields(transaction, customer.GetType(), customer);

				// The update and the commit run inside one persistent-object transaction; the
				// catch block repeats this for the continue action.
				using (PersistentObjectTransaction t = new PersistentObjectTransaction())
				{
					customer.Update();
					t.Commit();
				}

				if (isAutoGenCustomerNo)
				{
					if (_tranHasReferenceFld)
					{
						transaction.SetFieldValue("Reference", customer.Reference, true);
					}
				}

				if (isAdding)
				{
					_sageWrap.AuditController.OnInsert(_transformId, transaction);
				}
				else
				{
					_sageWrap.AuditController.OnUpdate(_transformId, transaction);
				}
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex.Message);

				// FailFast logs and rethrows, which stops the run. Skip only logs. Report also
				// saves the customer despite the error, when the lookup got as far as one.
				switch (_errAction)
				{
					case eTransformErrorAction.eTransformErrorActionAbort:
						_sageWrap.LogError(transaction, ex, Sage200Rsrc.SL_CUST_IMP_ERR);
						throw;
					case eTransformErrorAction.eTransformErrorActionContinue:
						_sageWrap.LogError(transaction, ex, Sage200Rsrc.SL_CUST_IMP_ERR);
						// Nothing is saved when the error came before the customer was found or
						// created.
						if (customer != null)
						{
							using (PersistentObjectTransaction t = new PersistentObjectTransaction())
							{
								customer.Update();
								t.Commit();
							}
							if (isAdding)
							{
								_sageWrap.AuditController.OnInsert(_transformId, transaction);
							}
							else
							{
								_sageWrap.AuditController.OnUpdate(_transformId, transaction);
							}
						}
						break;
					case eTransformErrorAction.eTransformErrorActionRejectRecord:
						_sageWrap.LogError(transaction, ex, Sage200Rsrc.SL_CUST_IMP_ERR);
						break;
				}
			}
			finally
			{
				// The iteration will be incremented to the next entry on completion of this
				// method so we need to move the iterator back up to the top level.
				if (_iterator.Item().TransactionId != SAGE200_SL_CUSTOMER)
				{
					_iterator.MoveParent();
				}

				// Disposed on every exit path, including the early returns for skipped records.
				if (customer != null) customer.Dispose();
			}
		}

		/// <summary>
		/// Tries to set TaxRegistrationCode and, on failure, tries once more, ignores any second
		/// error and logs the first one, so a failure here does not stop the record.
		/// </summary>
		private void SetTaxRegistrationCode(Customer customer, Transaction transaction)
		{
			try
			{
				_sageWrap.SetField(customer, "TaxRegistrationCode", transaction);
			}
			catch (Exception ex)
			{
				try
				{
					_sageWrap.SetField(customer, "TaxRegistrationCode", transaction);
				}
				catch (Exception) { }

				_sageWrap.LogError(transaction, ex, Sage200Rsrc.SL_CUST_IMP_ERR);
			}
		}
		/// <summary>
		/// Sets the contacts on the customer.
		/// </summary>
		private void SetDefaultContact(Transaction transaction, Customer customer)
		{
			// All values go to the customer's default contact and its default phone, fax, mobile,
			// email and website entries; other contacts are not touched.
			CustomerContact defCtc = customer.DefaultContact;

			// Set some default contact details.
			_sageWrap.SetField(defCtc, "Salutation", GetSalutation(transaction, DEF_CTC_SALUTATION));
			// The four-argument overload names both the target property and the transaction field,
			// because the field names differ from the property names.
			_sageWrap.SetField(defCtc, "FirstName", transaction, DEF_CTC_FNAME);
			_sageWrap.SetField(defCtc, "MiddleName", transaction, DEF_CTC_MNAME);
			_sageWrap.SetField(defCtc, "LastName", transaction, DEF_CTC_LNAME);
			
			_sageWrap.SetField(defCtc.DefaultTelephone, FIELD_CONTACT_VAL_TEL_CTRY_CODE, transaction, DEF_CTC_TEL_CTRY);
			_sageWrap.SetField(defCtc.DefaultTelephone, FIELD_CONTACT_VAL_TEL_AREA_CODE, transaction, DEF_CTC_TEL_AREA);
			_sageWrap.SetField(defCtc.DefaultTelephone, FIELD_CONTACT_VAL_TEL_NUMBER, transaction, DEF_CTC_TEL_NUM);

			_sageWrap.SetField(defCtc.DefaultFax, FIELD_CONTACT_VAL_TEL_CTRY_CODE, transaction, DEF_CTC_FAX_CTRY);
			_sageWrap.SetField(defCtc.DefaultFax, FIELD_CONTACT_VAL_TEL_AREA_CODE, transaction, DEF_CTC_FAX_AREA);
			_sageWrap.SetField(defCtc.DefaultFax, FIELD_CONTACT_VAL_TEL_NUMBER, transaction, DEF_CTC_FAX_NUM);

			_sageWrap.SetField(defCtc.DefaultMobile, FIELD_CONTACT_VAL_TEL_CTRY_CODE, transaction, DEF_CTC_MOB_CTRY);
			_sageWrap.SetField(defCtc.DefaultMobile, FIELD_CONTACT_VAL_TEL_AREA_CODE, transaction, DEF_CTC_MOB_AREA);
			_sageWrap.SetField(defCtc.DefaultMobile, FIELD_CONTACT_VAL_TEL_NUMBER, transaction, DEF_CTC_MOB_NUM);

			_sageWrap.SetField(defCtc.DefaultEmail, FIELD_CONTACT_VALUE_VALUE, transaction, DEF_CTC_EMAIL);
			_sageWrap.SetField(defCtc.DefaultWebsite, FIELD_CONTACT_VALUE_VALUE, transaction, DEF_CTC_WEBSITE);
		}

		/// <summary>
		/// Not handled in v1.
		/// </summary>
		private void SetContact(Transaction transaction, Customer customer)
		{
		}

		/// <summary>
		/// Returns the salutation whose code equals the field value. When none exists, it creates
		/// and saves a new non-default salutation that uses that text as both code and description.
		/// An empty or missing value gives null.
		/// </summary>
		private Salutation GetSalutation(Transaction transaction, string salutationFieldName)
		{
			string salutation = transaction.GetValueNullReturn(salutationFieldName) as string;

			if (!string.IsNullOrEmpty(salutation))
			{
				Salutation sal = SalutationFactory.Factory.FetchWithSalutationCode(salutation);

				if (sal == null)
				{
					sal = SalutationFactory.Factory.CreateNew();
					sal.Code = salutation;
					sal.Description = salutation;
					sal.IsDefault = false;
					sal.Update();
				}

				return sal;
			}

			return null;
		}

		/// <summary>
		/// Points the customer's document-type entry for docType at the layout version named in
		/// fieldName. The shared _docTypes query is filtered on document type and layout name, and
		/// the customer's own document types are searched for the entry of that type. Both must be
		/// found: a missing customer entry is reported first, then a missing layout. An empty
		/// layout name leaves the customer unchanged.
		/// </summary>
		private void SetDocumentLayout(Transaction transaction, Customer customer, 
			string fieldName, DocumentTypeEnum docType)
		{
			Filters filters = null;
			
			try
			{
				string layName = transaction.GetValueNullReturn(fieldName) as string;

				TraderDocumentTypes types = customer.DocumentTypes;

				if (!string.IsNullOrEmpty(layName))
				{
					filters = _docTypes.Query.Filters;
					filters.Clear();

					// And makes a layout match both the document type and the name, so a layout
					// with the same name but another type is not picked.
					filters.LogicalOperator = Sage.Common.Data.LogicalOperator.And;
					filters.Add(new Filter("SYSDocumentTypeID", docType));
					filters.Add(new Filter("Name", layName));

					_docTypes.Find();

					TraderDocumentType layout = null;
					for (int i = 0; i < types.Count; i++)
					{
						if (docType == types[i].DocumentType)
						{
							layout = types[i];
							break;
						}
					}

					// Example: a customer with an invoice entry, and a layout named in the record,
					// takes the version ID of the first matching layout; when several layouts
					// share the name, First decides.
					if (_docTypes.Count != 0 && layout != null)
					{
						layout.SYSDocumentLayoutVersionID = _docTypes.First.SYSDocumentLayoutVersionID;
					}
					else if (layout == null)
					{
						throw new Sage200ImportException(
							string.Format(
							Sage200Rsrc.GENERIC_FIELD_REFERENCE_ERROR, "SYSDocumentTypeID", docType));
					}
					else if (_docTypes.Count == 0)
					{
						throw new Sage200ImportException(
							string.Format(
							Sage200Rsrc.GENERIC_FIELD_REFERENCE_ERROR, fieldName, layName));
					}
				}
			}
			finally
			{
				// This will prevent running out of memory when we have filters filling memory
				// but we have no need to update/save the entries in the collection as we don't
				// modify each customer as we go in this instance.
				if (filters != null) filters.Clear(); 
			}
		}

		/// <summary>
		/// Caches transaction information that we need locally.
		/// Use so that we don't keep making tonnes of queries on the dictionary and sage 
		/// objects on which sme of those queries this routine represents.
		/// </summary>
		private void CacheTransactionFields(Transaction transaction)
		{
			// Called once per run with the first record. It sets the customers collection, the
			// auto-number setting and one flag per optional field. Each lookup collection is
			// created only when its field is present, so a collection is null whenever its flag is
			// false.
			_customers = _application.ActiveCompany.SalesModule.Customers;
			_tranHasMemoFld = transaction.HasField("TraderCreditMemoNote");
			_tranHasReferenceFld = transaction.HasField("Reference");
			_autoGenCustomerNo =
				_application.ActiveCompany.SalesModule.Ledger.GenerateAccountReference;

			_tranHasTaxCode = transaction.HasField("DefaultTaxCode");

			_tranHasFinChrgFld = transaction.HasField("FinanceCharge");
			if (_tranHasFinChrgFld)
			{
				_charges = _application.ActiveCompany.SalesModule.Ledger.OrganisationFinanceCharges;
			}

			_tranHasOnHoldField = transaction.HasField("OnHold");

			_tranHasPriceBandFld = transaction.HasField("PriceBandID");
			if (_tranHasPriceBandFld)
			{
				_priceBands = new PriceBands();
			}

			_tranHasDiscGrpFld = transaction.HasField("CustomerDiscountGroupID");
			if (_tranHasDiscGrpFld)
			{
				_discGrps = new CustomerDiscountGroups();
			}

			_tranHasOrdValDiscFld = transaction.HasField("OrderValueDiscountID");
			if (_tranHasOrdValDiscFld)
			{
				_orderValDiscounts = new OrderValueDiscounts();
			}

			_tranHasCredBureauFld = transaction.HasField("SYSCreditBureau");
			if (_tranHasCredBureauFld)
			{
				_creditBureaus = SYSCreditBureausFactory.Factory.CreateNew();
			}

			_tranHasCredPosFld = transaction.HasField("SYSCreditPosition");
			if (_tranHasCredPosFld)
			{
				_creditPositions = SYSCreditPositionsFactory.Factory.CreateNew();
			}

			_tranHasSOPInvLayFld = transaction.HasField(FIELD_INV_LAYOUT);
			_tranHasSOPCrdLayFld = transaction.HasField(FIELD_CRD_LAYOUT);

			_tranHasStatementLayoutFld = transaction.HasField(FIELD_STATEMENT_LAYOUT_TYPE);

			// One layout lookup serves invoice layouts, credit-note layouts and the statement
			// layout field.
			if (_tranHasSOPInvLayFld || _tranHasSOPCrdLayFld || _tranHasStatementLayoutFld)
			{
				_docTypes = new SYSDocumentLayoutVersions();
			}

			_analysisHeadings = TraderAnalysisHeadingsFactory.Factory.CreateNew();
			_analysisVals = TraderAnalysisValuesFactory.Factory.CreateNew();
		}

		/// <summary>
		/// Disposes obj only when it is not null, so collections never created for this run can be
		/// passed in.
		/// </summary>
		private void DisposeObj(IDisposable obj)
		{
			if (obj != null)
			{
				obj.Dispose();
				obj = null;
			}
		}

		#region IDisposable Members

		/// <summary>
		/// The finalizer passes false, which releases nothing, so the cached objects are only
		/// released through an explicit Dispose.
		/// </summary>
		~SLCustomer()
		{
			Dispose(false);
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Releases every cached collection, the customers collection and the wrapper given to
		/// Initialise, so that wrapper is disposed along with this import.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				DisposeObj(_charges);
				DisposeObj(_priceBands);
				DisposeObj(_discGrps);
				DisposeObj(_orderValDiscounts);
				DisposeObj(_creditBureaus);
				DisposeObj(_creditPositions);
				DisposeObj(_docTypes);
				DisposeObj(_analysisHeadings);
				DisposeObj(_analysisVals);
				DisposeObj(_customers);
				DisposeObj(_sageWrap);
			}
		}

		#endregion
	}
}
