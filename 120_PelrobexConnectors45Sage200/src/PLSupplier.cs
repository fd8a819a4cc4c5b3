/*
 * Imports supplier records from a transform's transaction iterator into the Sage 200 purchase
 * ledger, adding or updating each one according to the update-operation flags. Initialise stores
 * the iterator, wrapper and options, and must run before CreateTransactions. CreateTransactions
 * checks that the first transaction is a "Supplier" entry and caches which optional fields it
 * carries, along with the lookup collections those fields need. It then hands each transaction to
 * CreateEntry, which finds the supplier by reference, copies fields through the wrapper, saves,
 * audits and applies the error action. Dispose releases the cached collections and the wrapper.
 */
namespace Pelrobex.Connectors45.Sage200 {
using Sage.Accounting.Common;
using Sage.Common.DataAccess;
using Sage.Accounting.PurchaseLedger;
using System;
using Pelrobex.Data.Transform;
using Pelrobex.Resources;
using Sage.ObjectStore;
using Sage.Accounting.SystemManager;
using Sage.Accounting.TradeLedger;

	/// <summary>
	/// Post does nothing and IsPrintJob is false, so every supplier is saved inside
	/// CreateTransactions as it is read.
	/// </summary>
	class PLSupplier : ISage200Import, IDisposable
	{
		#region Constants

		/// <summary>
		/// The Sage200 purchase ledger supplier
		/// </summary>
		private const string SAGE200_PL_SUPPLIER = "Supplier";

		/// <summary>
		/// Source field names in the transaction for the default contact; SetDefaultContact passes
		/// them as the last SetField argument, so they can differ from the contact property being
		/// written.
		/// </summary>
		private const string DEF_CTC_SALUTATION = "DefCtcSalutation";
		private const string DEF_CTC_FNAME = "DefCtcFirstName";		
		private const string DEF_CTC_MNAME = "DefCtcMiddleName";
		private const string DEF_CTC_LNAME = "DefCtcLastName";

		private const string DEF_CTC_TEL_CTRY = "DefCtcPhoneCtryCode";
		private const string DEF_CTC_TEL_AREA = "DefCtcPhoneAreaCode";
		private const string DEF_CTC_TEL_NUM  = "DefCtcPhoneNumber";

		private const string DEF_CTC_FAX_CTRY = "DefCtcFaxCtryCode";
		private const string DEF_CTC_FAX_AREA = "DefCtcFaxAreaCode";
		private const string DEF_CTC_FAX_NUM  = "DefCtcFaxNumber";

		private const string DEF_CTC_MOB_CTRY = "DefCtcMobileCtryCode";
		private const string DEF_CTC_MOB_AREA = "DefCtcMobileAreaCode";
		private const string DEF_CTC_MOB_NUM  = "DefCtcMobileNumber";

		private const string DEF_CTC_EMAIL    = "DefCtcEmail";
		private const string DEF_CTC_WEBSITE  = "DefCtcWebsite";

		/// <summary>
		/// Property names on the contact value objects; the three telephone names are shared by the
		/// telephone, fax and mobile objects, and only the source field differs.
		/// </summary>
		private const string FIELD_CONTACT_VALUE_VALUE = "Value";
		private const string FIELD_CONTACT_VAL_TEL_CTRY_CODE = "ValueCountryCode";
		private const string FIELD_CONTACT_VAL_TEL_AREA_CODE = "ValueAreaCode";
		private const string FIELD_CONTACT_VAL_TEL_NUMBER = "ValueSubscriberNumber";

		private const string FIELD_INV_LAYOUT = "SOPInvoiceLayout";
		private const string FIELD_CRD_LAYOUT = "SOPCreditLayout";
		
		/// <summary>
		/// Each name here serves as both the supplier property and the transaction field that
		/// SetField reads.
		/// </summary>
		private const string FIELD_MAIN_TEL_CNTRY_CODE = "MainTelephoneCountryCode";
		private const string FIELD_MAIN_TEL_AREA_CODE = "MainTelephoneAreaCode";
		private const string FIELD_MAIN_TEL_SUB_CODE = "MainTelephoneSubscriberNumber";
		private const string FIELD_MAIN_FAX_CNTRY_CODE = "MainFaxCountryCode";
		private const string FIELD_MAIN_FAX_AREA_CODE = "MainFaxAreaCode";
		private const string FIELD_MAIN_FAX_SUB_CODE = "MainFaxSubscriberNumber";
		private const string FIELD_MAIN_WEBSITE = "MainWebSite";

		private const string FIELD_STATEMENT_LAYOUT_TYPE = "StatementLayoutType";

		#endregion

		#region Data Members

		/// <summary>
		/// Sage 200 application
		/// </summary>
		private Sage.Accounting.Application _application;
		/// <summary>
		/// Read from the purchase ledger settings; when true, new suppliers take a reference
		/// generated by Sage instead of one from the transaction.
		/// </summary>
		private bool _autoGenSupplierNo;
		/// <summary>
		/// The lookup collections are created in CacheTransactionFields only when the matching
		/// field exists; otherwise they stay null.
		/// </summary>
		private SYSCreditBureaus _creditBureaus;
		private SYSCreditPositions _creditPositions;
		
		/// <summary>
		/// error resolution action
		/// </summary>
		private eTransformErrorAction _errAction;
		private Sage.Accounting.PurchaseLedger.FactorHouses _factorHouses;
		private PaymentGroups _grps;

		/// <summary>
		/// Iterator for reading a number of parent/child transactions
		/// </summary>
		private TransactionIterator _iterator;

		/// <summary>
		/// Wrapper object for Sage 200 - provides a lot of barebones functionality
		/// such as creating objects and raising exceptions.
		/// </summary>
		private Sage200APIWrapper _sageWrap;
		private Suppliers _suppliers;
		/// <summary>
		/// Set once from the first transaction and applied to every transaction in the run.
		/// </summary>
		private bool _tranHasCredBureauFld;
		private bool _tranHasCredPosFld;
		private bool _tranHasFactorHouseFld;
		private bool _tranHasMemoFld;
		private bool _tranHasPaymentGrpFld;
		private bool _tranHasReferenceFld;
		private bool _tranHasOnHoldFld;

		/// <summary>
		/// The unique ID of the transform
		/// </summary>
		private string _transformId;

		/// <summary>
		/// Bit flags: AddNew and Update are tested separately in CreateEntry, so both, either or
		/// neither may be allowed.
		/// </summary>
		private eERPUpdateOperation _updateOp;



		#endregion

		#region Methods - Public

		/// <summary>
		/// Initialises the import
		/// </summary>
		/// <param name="transformId">the transform id</param>
		/// <param name="iterator">the iterator containing the entries</param>
		void ISage200Import.Initialise(string transformId, TransactionIterator iterator, eERPUpdateOperation updateOperation, eTransformErrorAction errorAction, Sage200APIWrapper wrapper)
		{
			
			// Stored here and used by every later call, so CreateTransactions depends on this
			// having run first.
			_transformId = transformId;
			_iterator = iterator;
			_errAction = errorAction;
			_updateOp = updateOperation;
			_sageWrap = wrapper;
			_application = wrapper.Application;			
		}

		/// <summary>
		/// Determines whether the transform is a print job
		/// </summary>
		/// <value></value>
		/// <returns><c>true</c> if the transform is a print job</returns>
		bool ISage200Import.IsPrintJob
		{
			get{return false;}
		}

		/// <summary>
		/// Call to create entries
		/// </summary>
		void ISage200Import.CreateTransactions()
		{
			// Check the root transaction is a supported parent
			if (!(_iterator.EOF))
			{
				// Fields are cached from the root transaction before its id is checked, so the
				// collections exist even when the check throws; Dispose still releases them.
				_iterator.MoveFirst();
				Transaction parentTran = _iterator.Item();

				string tranName = parentTran.TransactionId;

				// Cache the transaction fields for better performance
				CacheTransactionFields(parentTran);

				// If the first transaction is not the expected one, then throw an exception
				if(tranName != SAGE200_PL_SUPPLIER)
					throw new Exception(string.Format(Sage200Rsrc.INVALID_ENTRY_TRAN_ID, tranName, SAGE200_PL_SUPPLIER));
			}

			// Passed by reference, so MemoryManager.UpdateReleaseMemory can read and change the
			// running count.
			int countTrans = 0;

			while(_iterator.Read())
			{
				Transaction tran = _iterator.Item();

				// Determine if auditing is available and add the 'on process' entry if necessary
				_sageWrap.AuditController.OnProcess(_transformId, tran);
				// CreateEntry handles its own errors according to _errAction; only
				// FailEntireImport lets an exception escape and end this loop.
				CreateEntry(tran);

				// Tell the memory manager to GC collect and then record the current memory usage
				countTrans++;
				MemoryManager.UpdateReleaseMemory(ref countTrans);
			}
		}

		/// <summary>
		/// Call to post entries
		/// </summary>
		void ISage200Import.Post()
		{}

		#endregion

		#region Methods - Private

		/// <summary>
		/// Creates the supplier entry.
		/// </summary>
		/// <param name="transaction">The transaction.</param>
		private void CreateEntry(Transaction transaction)
		{
			// isNew decides whether currency is set and which audit entry is written;
			// generateReferenceNow marks a Sage-assigned reference to copy back after saving.
			Supplier supplier = null;
			bool isNew = false;
			bool generateReferenceNow = false;

			// Wrap everything in a try block so that we can support 'recovery'
			// actions and auditing onError.
			try
			{
				// Does the supplier exist?
				supplier = _sageWrap.GetSupplierByRef(transaction.GetValueNullReturn("Reference") as string);

				// Four cases: not found with AddNew creates a supplier; not found without AddNew
				// returns; found with Update edits it; found without Update returns. For example,
				// with Update only and reference "ABC" absent, nothing is written or audited, but
				// the finally block still runs.
				if(supplier == null)
				{
					if((_updateOp & eERPUpdateOperation.AddNew) == eERPUpdateOperation.AddNew)
					{
						isNew = true;
						supplier = (Supplier)_suppliers.AddNew();

						// With auto-generation off, the reference must come from the transaction;
						// a missing Reference field throws, and the catch block applies the error
						// action.
						if(_autoGenSupplierNo == false)
						{
							if(_tranHasReferenceFld)
							{
								_sageWrap.SetField(supplier, "Reference", transaction);
							}
							else
							{
								throw new Sage200ImportException(Sage200Rsrc.PL_SUP_NO_REF_NO_AUTO_GEN);
							}
						}
						else
						{
							// The reference is not known until the supplier is saved, so it is
							// copied back after the commit.
							generateReferenceNow = true;
						}
					}
					else
					{
						return;
					}
				}
				else
				{
					if((_updateOp & eERPUpdateOperation.Update) != eERPUpdateOperation.Update)
					{
						return;
					}
				}

				_sageWrap.SetField(supplier, "Name", transaction);
				_sageWrap.SetField(supplier, "ShortName", transaction);
				// The 2 is passed to SetFieldDecimal as the decimal places for the credit limit.
				_sageWrap.SetFieldDecimal(supplier.SupplierAccount, "CreditLimit", transaction, 2);

				if(isNew)
				{
					// Currency is set only on new suppliers, so an update leaves an existing
					// supplier's currency unchanged.
					_sageWrap.SetField(supplier.SupplierAccount, "Currency", _sageWrap.GetCurrencyByCode(transaction.GetValueNullReturn("Currency") as string));
				}

				
				if (_tranHasOnHoldFld)
				{
					_sageWrap.SetField(supplier, "OnHold", transaction);
				}
				
				_sageWrap.SetField(supplier, "PaymentTermsDays", transaction);
				
				_sageWrap.SetField(supplier, "PaymentTermsBasis", transaction);

				// Set up the primary bank
				Sage.Accounting.PurchaseLedger.SupplierBank supBank = supplier.PrimaryBank;

				// Bank details go on the supplier's PrimaryBank object, not on the supplier
				// itself.
				_sageWrap.SetField(supBank, "BankSortCode", transaction);
				_sageWrap.SetField(supBank, "BankAccountReference", transaction);
				_sageWrap.SetField(supBank, "BankAccountName", transaction);
				_sageWrap.SetField(supBank, "PaymentReference", transaction);
				_sageWrap.SetField(supBank, "IBANNumber", transaction);
				_sageWrap.SetField(supBank, "BICNumber", transaction);
				_sageWrap.SetField(supBank, "RollNumber", transaction);
				_sageWrap.SetField(supBank, "BACSReference", transaction);
				_sageWrap.SetField(supBank, "AdditionalReference", transaction);
				_sageWrap.SetField(supBank, "NonUKSortCode", transaction);
					
				// Main address
				_sageWrap.SetField(supplier.MainAddress, "AddressLine1", transaction);
				_sageWrap.SetField(supplier.MainAddress, "AddressLine2", transaction);
				_sageWrap.SetField(supplier.MainAddress, "AddressLine3", transaction);
				_sageWrap.SetField(supplier.MainAddress, "AddressLine4", transaction);
				_sageWrap.SetField(supplier.MainAddress, "City", transaction);
				_sageWrap.SetField(supplier.MainAddress, "County", transaction);
				_sageWrap.SetField(supplier.MainAddress, "PostCode", transaction);
				_sageWrap.SetField(supplier.MainAddress, "AddressCountryCode", _sageWrap.GetCountryByCode(transaction.GetValueNullReturn("AddressCountryCode") as string));
				// Runs after the address country is set and before the supplier-level CountryCode
				// is assigned.
				supplier.ValidateCountryCodes();

				// Main contact
				_sageWrap.SetField(supplier, FIELD_MAIN_TEL_CNTRY_CODE, transaction);
				_sageWrap.SetField(supplier, FIELD_MAIN_TEL_AREA_CODE, transaction);
				_sageWrap.SetField(supplier, FIELD_MAIN_TEL_SUB_CODE, transaction);
				_sageWrap.SetField(supplier, FIELD_MAIN_FAX_CNTRY_CODE, transaction);
				_sageWrap.SetField(supplier, FIELD_MAIN_FAX_AREA_CODE, transaction);
				_sageWrap.SetField(supplier, FIELD_MAIN_FAX_SUB_CODE, transaction);
				_sageWrap.SetField(supplier, FIELD_MAIN_WEBSITE, transaction);

				//Default contact
				SetDefaultContact(transaction, supplier);
				
				// Country code
				_sageWrap.SetField(supplier, "CountryCode", _sageWrap.GetCountryByCode(transaction.GetValueNullReturn("CountryCode") as string));

				// Default VAT code
				_sageWrap.SetField(supplier.DefaultTaxCode, "Code", transaction.GetValueNullReturn("DefaultTaxCode") as string);

				// VAT number
				_sageWrap.SetField(supplier, "TaxRegistrationCode", transaction);

				// Months to keep transactions
				_sageWrap.SetField(supplier, "MonthsToKeepTransactions", transaction);
				
				// Order priority
				_sageWrap.SetField(supplier, "OrderPriority", transaction);

				// Default N/C code
				_sageWrap.SetField(supplier, "DefaultNominalCode", _sageWrap.CreateNonimalSpec(transaction.GetValueNullReturn("DefaultNominalCode") as string));
				
				// Trading account type
				_sageWrap.SetField(supplier.SupplierAccount, "TradingAccountType", transaction);
				
				_sageWrap.SetFieldDecimal(supplier, "EarlySettlementDiscountPercent", transaction, 2);
				_sageWrap.SetField(supplier, "EarlySettlementDiscountDays", transaction);
				
				_sageWrap.SetField(supplier, "PaymentTermsDays", transaction);

				// Payment terms basis
				_sageWrap.SetField(supplier, "PaymentTermsBasis", transaction);

				// Factor house
				if(_tranHasFactorHouseFld)
				{
					// The factor house is matched by Name within the cached _factorHouses
					// collection and set on the supplier.
					_sageWrap.SetFieldForeignKeyObject(transaction, "FactorHouse", supplier, _factorHouses, "Name", true);
				}

				// Credit info
				_sageWrap.SetField(supplier.CreditInfo, "TradingTerms", transaction);
				_sageWrap.SetField(supplier.CreditInfo, "CreditReference", transaction);
				_sageWrap.SetField(supplier.CreditInfo, "TermsAgreed", transaction);

				// Supplier credit bureau
				if(_tranHasCredBureauFld)
				{
					// Credit bureau and position are set on SupplierCreditInfo, using the cached
					// collections matched by Name.
					_sageWrap.SetFieldForeignKeyObject(transaction, "SYSCreditBureau", supplier.SupplierCreditInfo, _creditBureaus, "Name", false);
				}

				// Supplier credit position
				if(_tranHasCredPosFld)
				{
					_sageWrap.SetFieldForeignKeyObject(transaction, "SYSCreditPosition", supplier.SupplierCreditInfo, _creditPositions, "Name", false);
				}

				// Supplier credit
				_sageWrap.SetField(supplier.CreditInfo, "NextCreditReview", transaction);
				_sageWrap.SetField(supplier.CreditInfo, "LastCreditReview", transaction);
				_sageWrap.SetField(supplier.CreditInfo, "AccountOpened", transaction);
				_sageWrap.SetField(supplier.CreditInfo, "ApplicationDate", transaction);
				_sageWrap.SetField(supplier.CreditInfo, "DateReceived", transaction);

				// Supplier credit memo 
				if (_tranHasMemoFld)
				{
					// The memo is written only when the field exists and is set on this
					// transaction; the active user name is passed along with it.
					if (transaction.IsFieldSet("TraderCreditMemoNote"))
					{
						string memo = transaction.GetValue("TraderCreditMemoNote") as string;
						supplier.CreditInfo.SetTraderCreditMemoNote(memo, _sageWrap.ActiveUserName);
					}
				}
				
				// Analysis and spare fields are copied last, before the save.
				_sageWrap.SetAnalysisFields(transaction, supplier.GetType(), (Supplier)supplier);
				_sageWrap.SetSpareFields(supplier, transaction);
				
				// Commit is reached only if supplier.Update succeeds; an exception skips it and
				// goes to the catch block.
				using(PersistentObjectTransaction t = new PersistentObjectTransaction())
				{
					supplier.Update();
					t.Commit();
				}

				// Runs after the save, so the reference read is the one the supplier holds once
				// saved; it is written back only when the transaction has a Reference field.
				if(generateReferenceNow && _tranHasReferenceFld)
				{
					transaction.SetFieldValue("Reference", supplier.Reference, true);
				}

				// Update auditing
				if(isNew)
				{
					// Insert or update is audited only after a successful save; the skip paths
					// above return before this point.
					_sageWrap.AuditController.OnInsert(_transformId, transaction);
				}
				else
				{
					_sageWrap.AuditController.OnUpdate(_transformId, transaction);
				}
			}
			catch(Exception ex)
			{
				// The message is written to the console first; the error action then decides what
				// follows.
				Console.WriteLine(ex.Message);

				switch(_errAction)
				{
					// Logs the error and rethrows, which stops CreateTransactions for all
					// remaining transactions.
					case eTransformErrorAction.FailEntireImport:
					{
						// Fail the entire import by rethrowing the exception
						_sageWrap.LogError(transaction, ex, Sage200Rsrc.PL_SUP_IMP_ERR);
						throw;
					}
					// Logs the error, then saves the supplier with whatever fields were set before
					// the failure, and audits it as an insert or update.
					case eTransformErrorAction.Recover:
					{
						// Log the error and then save the entry
						_sageWrap.LogError(transaction, ex, Sage200Rsrc.PL_SUP_IMP_ERR);
						
						using(PersistentObjectTransaction t = new PersistentObjectTransaction())
						{
							supplier.Update();					
							t.Commit();
						}

						if(isNew)
						{
							_sageWrap.AuditController.OnInsert(_transformId, transaction);
						}
						else
						{
							_sageWrap.AuditController.OnUpdate(_transformId, transaction);
						}
						break;
					}
					// Logs the error only; the supplier's changes are not saved, and the loop
					// moves on to the next transaction.
					case eTransformErrorAction.ContinueProcessing:
					{
						// Log the error and continue
						_sageWrap.LogError(transaction, ex, Sage200Rsrc.PL_SUP_IMP_ERR);
						break;
					}
				}
			}
			finally
			{
				// The finally block runs on every exit, including the early returns; when the
				// current item is not a Supplier entry, MoveParent is called before the next Read.
				if(_iterator.Item().TransactionId != SAGE200_PL_SUPPLIER)
					_iterator.MoveParent();

				// The supplier object is disposed after each entry, whatever the outcome.
				if(supplier != null)
					supplier.Dispose();
			}
		}

		/// <summary>
		/// Sets the default contact
		/// </summary>
		/// <param name="transaction">The transaction.</param>
		/// <param name="supplier">The supplier.</param>
		private void SetDefaultContact(Transaction transaction, Supplier supplier)
		{
			// Telephone, fax and mobile each receive country, area and number through the same
			// three property names, each from its own source field.
			SupplierContact defaultContact = supplier.DefaultContact;

            // GetSalutation returns null when the transaction gives no salutation code.
            _sageWrap.SetField(defaultContact, "Salutation", GetSalutation(transaction, DEF_CTC_SALUTATION));
			_sageWrap.SetField(defaultContact, "FirstName", transaction, DEF_CTC_FNAME);
			_sageWrap.SetField(defaultContact, "MiddleName", transaction, DEF_CTC_MNAME);
			_sageWrap.SetField(defaultContact, "LastName", transaction, DEF_CTC_LNAME);
			_sageWrap.SetField(defaultContact.DefaultTelephone, FIELD_CONTACT_VAL_TEL_CTRY_CODE, transaction, DEF_CTC_TEL_CTRY);
			_sageWrap.SetField(defaultContact.DefaultTelephone, FIELD_CONTACT_VAL_TEL_AREA_CODE, transaction, DEF_CTC_TEL_AREA);
			_sageWrap.SetField(defaultContact.DefaultTelephone, FIELD_CONTACT_VAL_TEL_NUMBER, transaction, DEF_CTC_TEL_NUM);
			
			_sageWrap.SetField(defaultContact.DefaultFax, FIELD_CONTACT_VAL_TEL_CTRY_CODE, transaction, DEF_CTC_FAX_CTRY);
			_sageWrap.SetField(defaultContact.DefaultFax, FIELD_CONTACT_VAL_TEL_AREA_CODE, transaction, DEF_CTC_FAX_AREA);
			_sageWrap.SetField(defaultContact.DefaultFax, FIELD_CONTACT_VAL_TEL_NUMBER, transaction, DEF_CTC_FAX_NUM);
			
			_sageWrap.SetField(defaultContact.DefaultMobile, FIELD_CONTACT_VAL_TEL_CTRY_CODE, transaction, DEF_CTC_MOB_CTRY);
			_sageWrap.SetField(defaultContact.DefaultMobile, FIELD_CONTACT_VAL_TEL_AREA_CODE, transaction, DEF_CTC_MOB_AREA);
			_sageWrap.SetField(defaultContact.DefaultMobile, FIELD_CONTACT_VAL_TEL_NUMBER, transaction, DEF_CTC_MOB_NUM);

			_sageWrap.SetField(defaultContact.DefaultEmail, FIELD_CONTACT_VALUE_VALUE, transaction, DEF_CTC_EMAIL);
			_sageWrap.SetField(defaultContact.DefaultWebsite, FIELD_CONTACT_VALUE_VALUE, transaction, DEF_CTC_WEBSITE);
		}

        /// <summary>
        /// Looks up a salutation by the code in the given field; null or empty gives null. An
        /// unknown code, for example "Dr", creates and saves a new salutation with Code and
        /// Description both "Dr" and IsDefault false.
        /// </summary>
        private Salutation GetSalutation(Transaction transaction, string salutationFieldName)
        {
            var salutationCode = transaction.GetValueNullReturn(salutationFieldName) as string;

            if (String.IsNullOrEmpty(salutationCode) == false)
            {
                var salutation = SalutationFactory.Factory.FetchWithSalutationCode(salutationCode);

                if (salutation == null)
                {
                    salutation = SalutationFactory.Factory.CreateNew();
                    salutation.Code = salutationCode;
                    salutation.Description = salutationCode;
                    salutation.IsDefault = false;
                    // The new salutation is saved here, outside the supplier's persistent-object
                    // transaction, so it remains even if the supplier save later fails.
                    salutation.Update();
                }

                return salutation;
            }
    
            return null;
        }

		/// <summary>
		/// Cache the transaction fields for faster processing
		/// </summary>
		/// <param name="transaction">The transaction.</param>
		private void CacheTransactionFields(Transaction transaction)
		{
			// Called once per run from the root transaction; _suppliers supplies AddNew for every
			// new supplier.
			_suppliers = SuppliersFactory.Factory.CreateNew();
			
			_tranHasMemoFld = transaction.HasField("TraderCreditMemoNote");
			_tranHasReferenceFld = transaction.HasField("Reference");
			_tranHasOnHoldFld = transaction.HasField("OnHold");
			// GenerateAccountReference is read from the purchase ledger settings fetched through
			// PurchaseLedgerFactory.
			_autoGenSupplierNo = ((TradeLedger)Sage.Accounting.PurchaseLedger.PurchaseLedgerFactory.Factory.Fetch()).GenerateAccountReference;

			// Each lookup collection is created only when its field exists, and Dispose releases
			// each one.
			_tranHasCredBureauFld = transaction.HasField("SYSCreditBureau");
			if(_tranHasCredBureauFld)
			{
				_creditBureaus = SYSCreditBureausFactory.Factory.CreateNew();
			}

			_tranHasCredPosFld = transaction.HasField("SYSCreditPosition");
			if(_tranHasCredPosFld)
			{
				_creditPositions = SYSCreditPositionsFactory.Factory.CreateNew();
			}

			_tranHasPaymentGrpFld = transaction.HasField("SupplierPaymentGroup");
			if(_tranHasPaymentGrpFld)
			{
				_grps = PaymentGroupsFactory.Factory.CreateNew();
			}

			_tranHasFactorHouseFld = transaction.HasField("FactorHouse");
			if(_tranHasFactorHouseFld)
			{
				_factorHouses = FactorHousesFactory.Factory.CreateNew();
			}
		}

		/// <summary>
		/// The null check lets Dispose pass collections that were never created.
		/// </summary>
		private void DisposeObj(IDisposable obj)
		{
			if(obj != null)
			{
				obj.Dispose();
				obj = null;
			}
		}

		/// <summary>
		/// The finalizer calls Dispose(false), which releases nothing.
		/// </summary>
		~PLSupplier()
		{
			Dispose(false);
		}
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Managed objects are released only when disposing is true, that is, from the public
		/// Dispose.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				DisposeObj(_creditBureaus);
				DisposeObj(_creditPositions);
				DisposeObj(_grps);
				DisposeObj(_factorHouses);
                DisposeObj(_suppliers);
				
				// The wrapper given to Initialise is disposed here too, so it must not be used
				// after this object is disposed.
				DisposeObj(_sageWrap);
			}
		}
		#endregion
	}
}
