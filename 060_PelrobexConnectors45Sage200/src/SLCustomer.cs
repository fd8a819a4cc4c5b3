/*
 * Imports customer records from a transform's transaction iterator into the Sage 200 sales ledger,
 * inserting new customers or updating existing ones depending on the update operation flags.
 * Initialise stores the iterator, operation flags, error action and API wrapper.
 * CreateTransactions then checks that the first transaction is a customer, caches which optional
 * fields the feed carries, builds the lookup collections those fields need, and calls CreateEntry
 * for each transaction the iterator reads. CreateEntry finds the customer by reference, sets its
 * account, address, credit, contact, document and analysis properties through the wrapper, commits
 * that customer in its own persistence transaction and reports it to the audit controller.
 * Failures are handled per record according to the error action, and Dispose releases the cached
 * collections and the wrapper.
 */
using System;
using Pelrobex.Data.Transform;
using Pelrobex.Data.Transform.InteropThunk;
using Transaction = Pelrobex.Data.Transform.InteropThunk.Transaction;
using TransactionIterator = Pelrobex.Data.Transform.InteropThunk.TransactionIterator;
using Pelrobex.Resources;
using Sage.Accounting;
using Sage.Accounting.Common;
using Sage.Accounting.PriceBook;
using Sage.Accounting.SalesLedger;
using Sage.Accounting.SystemManager;
using Sage.Accounting.TradeLedger;
using Sage.ObjectStore;
using Sage.Common.Data;

namespace Pelrobex.Connectors45.Sage200
{
    /// <summary>
    /// Importer for customers.
    /// </summary>
    ///
    internal class SLCustomer : ISage200Import, IDisposable
    {

        // constants

        private const string SAGE200_SL_CUSTOMER		= "Customer";
        private const string SAGE200_SL_CUST_ANALYSIS	= "CustomerAnalysis";

        /// <summary>
        /// Names of transaction fields holding the default contact's details. SetDefaultContact
        /// reads each one, and GetSalutation turns the salutation field into a Salutation object.
        /// </summary>
        private const string DEF_CTC_SALUTATION 		= "DefCtcSalutation";
        private const string DEF_CTC_FNAME       		= "DefCtcFirstName";
        private const string DEF_CTC_MNAME       		= "DefCtcMiddleName";
        private const string DEF_CTC_LNAME       		= "DefCtcLastName";
        private const string DEF_CTC_TEL_CTRY       	= "DefCtcPhoneCtryCode";
        private const string DEF_CTC_TEL_AREA       	= "DefCtcPhoneAreaCode";
        private const string DEF_CTC_TEL_NUM       		= "DefCtcPhoneNumber";
        private const string DEF_CTC_FAX_CTRY       	= "DefCtcFaxCtryCode";
        private const string DEF_CTC_FAX_AREA       	= "DefCtcFaxAreaCode";
        private const string DEF_CTC_FAX_NUM       		= "DefCtcFaxNumber";
        private const string DEF_CTC_MOB_CTRY       	= "DefCtcMobileCtryCode";
        private const string DEF_CTC_MOB_AREA       	= "DefCtcMobileAreaCode";
        private const string DEF_CTC_MOB_NUM       		= "DefCtcMobileNumber";
        private const string DEF_CTC_EMAIL       		= "DefCtcEmail";
        private const string DEF_CTC_WEBSITE       		= "DefCtcWebsite";

        /// <summary>
        /// Property names on the default contact's email, website, telephone, fax and mobile
        /// objects. The same three number-part names serve telephone, fax and mobile, each paired
        /// with a different DEF_CTC_ transaction field.
        /// </summary>
        private const string FIELD_CONTACT_VALUE_VALUE  	        = "Value";
        private const string FIELD_CONTACT_VAL_TEL_CTRY_CODE        = "ValueCountryCode";
        private const string FIELD_CONTACT_VAL_TEL_AREA_CODE        = "ValueAreaCode";
        private const string FIELD_CONTACT_VAL_TEL_NUMBER           = "ValueSubscriberNumber";

        /// <summary>
        /// Transaction fields naming an invoice or credit note layout. Their presence decides
        /// whether SetDocumentLayout runs and whether _docTypes is created.
        /// </summary>
        private const string FIELD_INV_LAYOUT                       = "SOPInvoiceLayout";
        private const string FIELD_CRD_LAYOUT                       = "SOPCreditLayout";

        /// <summary>
        /// Customer property names handed to the wrapper together with the transaction.
        /// </summary>
        private const string FIELD_MAIN_TEL_CNTRY_CODE		        = "MainTelephoneCountryCode";
        private const string FIELD_MAIN_TEL_AREA_CODE		        = "MainTelephoneAreaCode";
        private const string FIELD_MAIN_TEL_SUB_CODE   	            = "MainTelephoneSubscriberNumber";
        private const string FIELD_MAIN_FAX_CNTRY_CODE		        = "MainFaxCountryCode";
        private const string FIELD_MAIN_FAX_AREA_CODE		        = "MainFaxAreaCode";
        private const string FIELD_MAIN_FAX_SUB_CODE   	            = "MainFaxSubscriberNumber";
        private const string FIELD_MAIN_WEBSITE        	            = "MainWebSite";
        private const string FIELD_USE_TAX_CODE_DEF                 = "UseTaxCodeAsDefault";

        private const string FIELD_STATEMENT_LAYOUT_TYPE            = "StatementLayoutType";

        // instance vars

        private String                              _transformId;
        /// <summary>
        /// Decides in CreateEntry's catch whether a failed record aborts the run, is saved anyway,
        /// or is rejected.
        /// </summary>
        private eTransformErrorAction               _errAction;
        private TransactionIterator                 _iterator;
        /// <summary>
        /// Flag set tested bitwise. eInsert allows creating customers not found by reference, and
        /// eUpdate allows changing existing ones. With neither flag set, every record is skipped.
        /// </summary>
        private eERPUpdateOperation                 _updateOp;
        private Sage200APIWrapper                   _sageWrap;
        private Sage.Accounting.Application         _application;

        /// <summary>
        /// Presence flags for optional transaction fields. All are taken from the first transaction
        /// in CacheTransactionFields and then applied unchanged to every later record.
        /// </summary>
        private bool                                _tranHasMemoFld;
        private bool                                _tranHasReferenceFld;
        /// <summary>
        /// Sales ledger setting read once per run. When it is true, a new customer's Reference is
        /// not set from the transaction and is read back after saving instead.
        /// </summary>
        private bool                                _autoGenCustomerNo;
        private bool                                _tranHasTaxCode;
        private bool                                _tranHasFinChrgFld;
        private bool                                _tranHasPriceBandFld;
        private bool                                _tranHasDiscGrpFld;
        private bool                                _tranHasOrdValDiscFld;
        private bool                                _tranHasCredBureauFld;
		private bool                                _tranHasCredPosFld;
        private bool                                _tranHasSOPInvLayFld;
        private bool                                _tranHasSOPCrdLayFld;
        private bool                                _tranHasOnHoldField;
        /// <summary>
        /// Lookup collections, each created in CacheTransactionFields only when the matching field
        /// exists and otherwise left null. CreateEntry uses them only behind the same flags, and
        /// they persist across records.
        /// </summary>
        private FinanceCharges                      _charges;
        private PriceBands                          _priceBands;
        private CustomerDiscountGroups              _discGrps;
        private OrderValueDiscounts                 _orderValDiscounts;
        private SYSCreditBureaus                    _creditBureaus;
        private SYSCreditPositions                  _creditPositions;
        private Sage.Accounting.Common.SYSDocumentLayoutVersions       _docTypes;
        /// <summary>
        /// New customers are added through this collection. It is only created in
        /// CacheTransactionFields, so CreateEntry needs that method to have run first.
        /// </summary>
        private Sage.Accounting.SalesLedger.Customers _customers;
        private Sage.Accounting.TradeLedger.TraderAnalysisHeadings     _analysisHeadings;
        private Sage.Accounting.TradeLedger.TraderAnalysisValues       _analysisVals;

        #region ISage200Import Members

        /// <summary>
        /// Stores the run's settings. It must be called before CreateTransactions, which uses the
        /// iterator and wrapper without checking them.
        /// </summary>
        void ISage200Import.Initialise(String    transformId,
                                       TransactionIterator iterator, 
                                       eERPUpdateOperation updateOperation,
                                       eTransformErrorAction errorAction,
                                       Sage200APIWrapper wrapper)
        {
            _transformId      = transformId;
            _iterator         = iterator;
            _errAction        = errorAction;
            _updateOp         = updateOperation;
            _sageWrap         = wrapper;
            _application      = wrapper.Application;
        }

        /// <summary>
        /// Customer imports produce no printed output.
        /// </summary>
        bool ISage200Import.IsPrintJob
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Runs the whole import. It validates the first transaction and caches field presence from
        /// it, then processes each record the iterator reads, counting them for the memory manager.
        /// </summary>
        void ISage200Import.CreateTransactions()
        {
            int            processed  = 0;

            // caches useful values so they do not to be retrieved from the transform every
            // time an entry is created...
            if (!_iterator.EOF)
            {   
                // Moves to the first transaction so its fields can be inspected. The cache is
                // built before the ID check, so a feed with the wrong ID still creates the
                // collections before the exception is thrown.
                _iterator.MoveFirst();
                Transaction tran	= _iterator.Item;
                string      tranID	= tran.TransactionId();
                
                CacheTransactionFields(tran);

                // Only a feed whose first transaction ID is Customer is accepted. Any other ID
                // throws, with both IDs in the message.
                if (tranID != SAGE200_SL_CUSTOMER)
                {
                    throw new Exception(String.Format(Sage200Rsrc.INVALID_ENTRY_TRAN_ID,
                                                        tranID, SAGE200_SL_CUSTOMER));
                }
            }

            // The loop ends when Read returns false. Each record is audited as processed before
            // CreateEntry runs, and CreateEntry handles its own failures according to the error
            // action.
            while (_iterator.Read())
            {
                Transaction    order     = _iterator.Item;
                _sageWrap.AuditController.OnProcess(_transformId, order);
                CreateEntry(order);
				processed++;
				// processed is passed by reference, so the memory manager may change the running
				// count as well as read it.
				MemoryManager.UpdateReleaseMemory(ref processed);
            }
        }

        /// <summary>
        /// Nothing to post here, because each customer is already committed inside CreateEntry.
        /// </summary>
        void ISage200Import.Post()
        {
        }

        #endregion

        /// <summary>
        /// Applies one transaction to one customer. A customer not found is created if insert is
        /// allowed and skipped otherwise. A customer found is edited if update is allowed and
        /// skipped otherwise. The finally block still runs on those early returns.
        /// </summary>
        private void CreateEntry(Transaction transaction)
        {
            Customer              customer      = null;
            bool                  insert        = false;
            bool                  autoKey       = false;

            try
            {
                // The lookup uses the transaction's Reference, cast with as, so a non-string value
                // arrives as null. A null result from the lookup leads to the insert path.
                customer = _sageWrap.GetCustomerByRef(transaction.GetValueNullReturn("Reference")
                                                                                as String);
                if (customer == null)
                {
                    // Bitwise test, so an operation combining eInsert and eUpdate passes both here
                    // and in the update check below.
                    if ((_updateOp & eERPUpdateOperation.eInsert) == eERPUpdateOperation.eInsert)
                    {
                        insert      = true;
                        customer    = (Customer)_customers.AddNew();

						if (!_autoGenCustomerNo)
						{
							if (_tranHasReferenceFld)
							{
								_sageWrap.SetField(customer, "Reference", transaction);
							}
							else
							{
								throw new Sage200ImportException(Sage200Rsrc.SL_CUST_NO_REF_NO_AUTO_GEN);
							}
						}
						else
						{
							autoKey = true;
						}
                    }
                    else
                    {
                        // Insert is not allowed, so the unknown customer is skipped without
                        // logging or auditing.
                        return;
                    }
                }
                else if ((_updateOp & eERPUpdateOperation.eUpdate) != eERPUpdateOperation.eUpdate)
                {
                    // The customer exists but update is not allowed, so it is skipped. customer is
                    // non-null here, so the finally block disposes it.
                    return;
                }

                _sageWrap.SetField(customer, "Name",        transaction);
                _sageWrap.SetField(customer, "ShortName",   transaction);
                _sageWrap.SetFieldDecimal(customer.CustomerAccount, "CreditLimit", transaction, 2);

                // Currency is applied only to new customers. On update, the existing account
                // currency is left as it is.
                if (insert)
                {
                    _sageWrap.SetField(customer.CustomerAccount, "Currency",
                                       _sageWrap.GetCurrencyByCode(transaction.GetValueNullReturn("Currency")
                                                                                        as String));
                }
                _sageWrap.SetField(customer, "PaymentTermsDays",            transaction);
                _sageWrap.SetField(customer, "PaymentTermsBasis",           transaction);
                _sageWrap.SetField(customer, "CountryCode",
                                   _sageWrap.GetCountryByCode(transaction.GetValueNullReturn("CountryCode") as String));

                _sageWrap.SetField(customer.MainAddress, "AddressLine1",    transaction);
                _sageWrap.SetField(customer.MainAddress, "AddressLine2",    transaction);
                _sageWrap.SetField(customer.MainAddress, "AddressLine3",    transaction);
                _sageWrap.SetField(customer.MainAddress, "AddressLine4",    transaction);
                _sageWrap.SetField(customer.MainAddress, "City",            transaction);
                _sageWrap.SetField(customer.MainAddress, "County",          transaction);
                _sageWrap.SetField(customer.MainAddress, "PostCode",        transaction);
                _sageWrap.SetField(customer.MainAddress, "AddressCountryCode",
                                    _sageWrap.GetCountryByCode(transaction.GetValueNullReturn("AddressCountryCode") as String));
                // Called only after both the customer and address country codes above have been
                // assigned from this record.
                customer.ValidateCountryCodes();

                _sageWrap.SetField(customer, FIELD_MAIN_TEL_CNTRY_CODE, transaction);
                _sageWrap.SetField(customer, FIELD_MAIN_TEL_AREA_CODE,  transaction);
                _sageWrap.SetField(customer, FIELD_MAIN_TEL_SUB_CODE,   transaction);
                _sageWrap.SetField(customer, FIELD_MAIN_FAX_CNTRY_CODE, transaction);
                _sageWrap.SetField(customer, FIELD_MAIN_FAX_AREA_CODE,  transaction);
                _sageWrap.SetField(customer, FIELD_MAIN_FAX_SUB_CODE,   transaction);
                _sageWrap.SetField(customer, FIELD_MAIN_WEBSITE,        transaction);

                // The tax code changes only when the feed has the field and this record sets it.
                // Otherwise the customer's current code stays.
                if (_tranHasTaxCode && transaction.IsFieldSet("DefaultTaxCode"))
                {
                    _sageWrap.SetTaxCode(transaction, "DefaultTaxCode", customer, "DefaultTaxCode");
                }

                // Handled by a helper that logs a failure instead of throwing, so a bad
                // registration code does not reject the record.
                SetTaxRegistrationCode(customer, transaction);

                _sageWrap.SetField(customer, "MonthsToKeepTransactions", transaction);
                _sageWrap.SetField(customer, "OrderPriority", transaction);
                _sageWrap.SetField(customer, "DUNSCode", transaction);
                _sageWrap.SetField(customer, FIELD_USE_TAX_CODE_DEF, transaction);

                // The wrapper turns the nominal code string into a nominal spec before it is
                // assigned.
                _sageWrap.SetField(customer, "DefaultNominalCode",
                        _sageWrap.CreateNonimalSpec(transaction.GetValueNullReturn("DefaultNominalCode") as String));

				_sageWrap.SetField(customer.CustomerAccount, "TradingAccountType",	transaction);

				_sageWrap.SetFieldDecimal(customer, "EarlySettlementDiscountPercent",transaction, 2);
                _sageWrap.SetField(customer, "EarlySettlementDiscountDays",	transaction);
                _sageWrap.SetField(customer, "PaymentTermsDays",			transaction);
                _sageWrap.SetField(customer, "PaymentTermsBasis",			transaction);
                _sageWrap.SetField(customer.CreditInfo, "TradingTerms",     transaction);
                _sageWrap.SetField(customer.CreditInfo, "CreditReference",  transaction);
                _sageWrap.SetField(customer.CreditInfo, "TermsAgreed",      transaction);

                // Credit bureau and credit position are resolved by Name against the cached
                // collections.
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

                // When the field is set, there are three cases. A numeric string such as "3" is
                // parsed to 3 and matched against the Code of the organisation's finance charges,
                // failing if none match. A non-numeric string throws FormatException. An empty
                // value clears the charge. If the field is absent or unset, the existing charge is
                // kept.
                if (_tranHasFinChrgFld)
                {
                    if (transaction.IsFieldSet("FinanceCharge"))
                    {
                        String       fcs = transaction.GetFieldValues("FinanceCharge") as String;

                        if (!String.IsNullOrEmpty(fcs))
                        {
                            short         c = 0;

                            if (!Int16.TryParse(fcs, out c))
                            {
                                throw new FormatException(String.Format(Sage200Rsrc.SL_CUST_INVALID_FIN_CHRG, 
                                                                        fcs));
                            }
                            // The filters are cleared first because _charges is shared across
                            // records and would otherwise still hold the previous record's code.
                            _charges.Query.Filters.Clear();
                            _charges.Query.Filters.Add(new Filter("Code", c));
                            _charges.Find();
                            if (_charges.Count == 0)
                            {
                                throw new Sage200ImportException(String.Format(Sage200Rsrc.GENERIC_FIELD_REFERENCE_ERROR,
                                                                               "FinanceCharge", c));
                            }
                            customer.FinanceCharge = _charges.First;
                        }
                        else
                        {
                            customer.FinanceCharge = null;
                        }
                    }
                }

                _sageWrap.SetField(customer.CreditInfo, "NextCreditReview",     transaction);
                _sageWrap.SetField(customer.CreditInfo, "LastCreditReview",     transaction);
                _sageWrap.SetField(customer.CreditInfo, "AccountOpened",        transaction);
                _sageWrap.SetField(customer.CreditInfo, "ApplicationDate",      transaction);
                _sageWrap.SetField(customer.CreditInfo, "DateReceived",         transaction);

                // The memo note is stored together with the wrapper's active user name.
                if (_tranHasMemoFld && transaction.IsFieldSet("TraderCreditMemoNote"))
                {
                    string          mnote = transaction.GetFieldValues("TraderCreditMemoNote") as String;


                    customer.CreditInfo.SetTraderCreditMemoNote(mnote, _sageWrap.ActiveUserName);
                }

				_sageWrap.SetField(customer.CustomerStatementSettings,  FIELD_STATEMENT_LAYOUT_TYPE, transaction);
                _sageWrap.SetField(customer.CustomerDocumentTerms,      "UseConsolidatedBilling",       transaction);
                _sageWrap.SetFieldDecimal(customer.CustomerDocumentTerms, "InvoiceDiscountPercent", transaction, 2);
                _sageWrap.SetFieldDecimal(customer, "LineDiscountPercent", transaction, 2);
                // Contact details go to the customer's DefaultContact, field by field.
                SetDefaultContact(transaction, customer);

                // Layouts are looked up only when the feed carries the field. SetDocumentLayout
                // itself changes nothing for an empty value.
                if (_tranHasSOPInvLayFld)
                {
                    SetDocumentLayout(transaction, customer, FIELD_INV_LAYOUT, DocumentTypeEnum.Invoice);
                }
                if (_tranHasSOPCrdLayFld)
                {
                    SetDocumentLayout(transaction, customer, FIELD_CRD_LAYOUT, DocumentTypeEnum.Credit);
                }
                // Price band, discount group and order value discount are resolved by Name against
                // the cached collections and set on the document terms.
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

                _sageWrap.SetField(customer, "OfficeType", transaction);
                // OfficeType is set from this record first. The head office link and statement
                // option are read only for sub offices.
                if (customer.OfficeType == EnumHeadOfficeStatus.SubOffice)
                {
                    _sageWrap.SetField(customer, "AssociatedHeadOfficeAccount", transaction);
                    _sageWrap.SetField(customer.CustomerStatementSettings, "ProduceStatementsForCustomer", transaction);
                }

                _sageWrap.SetAnalysisFields(transaction, customer.GetType(), customer);

                // Update and Commit run inside one persistence transaction per customer. If Update
                // throws, Commit is skipped and control passes to the catch.
                using (PersistentObjectTransaction t = new PersistentObjectTransaction())
                {
                    customer.Update();
                    t.Commit();
                }

                // Writes the generated reference back into the transaction so it can be
                // cross-referenced later. This only happens when the feed has a Reference field.
                if (autoKey && _tranHasReferenceFld)
                {
                    // Allow cross-reference later.
                    transaction.SetFieldValue("Reference", customer.Reference);
                }
                if (insert)
                {
                    _sageWrap.AuditController.OnInsert(_transformId, transaction);
                }
                else
                {
                    _sageWrap.AuditController.OnUpdate(_transformId, transaction);
                }
            }
			catch (Exception e)
			{
				// The message goes to the console before the error action is applied.
				Console.WriteLine( e.Message );

                // Abort logs and rethrows, which stops CreateTransactions. Continue logs, then
                // still saves whatever was set on the customer before the failure and audits it.
                // RejectRecord logs and saves nothing. Any other value swallows the error without
                // logging.
                switch (_errAction)
                {
                    case eTransformErrorAction.eTransformErrorActionAbort:
                        _sageWrap.LogError(transaction, e, Sage200Rsrc.SL_CUST_IMP_ERR);
                        throw;
                    case eTransformErrorAction.eTransformErrorActionContinue:
                        _sageWrap.LogError(transaction, e, Sage200Rsrc.SL_CUST_IMP_ERR);
                        // customer is null when the lookup or AddNew failed, so nothing is saved
                        // in that case. An exception from this second Update propagates out of
                        // CreateEntry after the finally block runs.
                        if (customer != null)
                        {
                            using (PersistentObjectTransaction t = new PersistentObjectTransaction())
                            {
                                customer.Update();
                                t.Commit();
                            }
                            if (insert)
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
                        _sageWrap.LogError(transaction, e, Sage200Rsrc.SL_CUST_IMP_ERR);
                        break;
                }
			}
            finally
            {
                // Runs on success, on error and on early return. If the iterator's current item is
                // not a Customer transaction, MoveParent is called before the next Read. The
                // customer object for this record is then disposed.
                if (_iterator.Item.TransactionId() != SAGE200_SL_CUSTOMER) _iterator.MoveParent();
                if (customer != null) customer.Dispose();
            }
        }

        /// <summary>
        /// Attempts the assignment up to twice. If the first try throws, a second attempt is made
        /// and its own failure is ignored, and the first exception is logged against the record.
        /// Nothing is rethrown, so CreateEntry carries on either way.
        /// </summary>
        private void SetTaxRegistrationCode(Customer customer, Transaction transaction)
        {
            try
            {
                _sageWrap.SetField(customer, "TaxRegistrationCode", transaction);
            }
            catch (Exception e)
            {
                try
                {
                    _sageWrap.SetField(customer, "TaxRegistrationCode", transaction);
                }
                catch (Exception)
                {

                }
                _sageWrap.LogError(transaction, e, Sage200Rsrc.SL_CUST_IMP_ERR);
            }
        }

        /// <summary>
        /// Fills the default contact's name, telephone, fax, mobile, email and website from the
        /// DEF_CTC_ transaction fields. It uses the overload that takes a separate transaction
        /// field name, because the contact property names differ from the feed's field names.
        /// </summary>
        private void SetDefaultContact(Transaction transaction, Customer customer)
        {
            CustomerContact contact = customer.DefaultContact;

            // The salutation code is resolved to an object first, and a null result from
            // GetSalutation is passed on as it is.
            _sageWrap.SetField(contact, "Salutation",   GetSalutation(transaction, DEF_CTC_SALUTATION));
            _sageWrap.SetField(contact, "FirstName",    transaction, DEF_CTC_FNAME);
            _sageWrap.SetField(contact, "MiddleName",   transaction, DEF_CTC_MNAME);
            _sageWrap.SetField(contact, "LastName",     transaction, DEF_CTC_LNAME);

            _sageWrap.SetField(contact.DefaultTelephone, FIELD_CONTACT_VAL_TEL_CTRY_CODE, transaction, DEF_CTC_TEL_CTRY);
            _sageWrap.SetField(contact.DefaultTelephone, FIELD_CONTACT_VAL_TEL_AREA_CODE, transaction, DEF_CTC_TEL_AREA);
            _sageWrap.SetField(contact.DefaultTelephone, FIELD_CONTACT_VAL_TEL_NUMBER,    transaction, DEF_CTC_TEL_NUM);

            _sageWrap.SetField(contact.DefaultFax, FIELD_CONTACT_VAL_TEL_CTRY_CODE,       transaction, DEF_CTC_FAX_CTRY);
            _sageWrap.SetField(contact.DefaultFax, FIELD_CONTACT_VAL_TEL_AREA_CODE,       transaction, DEF_CTC_FAX_AREA);
            _sageWrap.SetField(contact.DefaultFax, FIELD_CONTACT_VAL_TEL_NUMBER,          transaction, DEF_CTC_FAX_NUM);

            _sageWrap.SetField(contact.DefaultMobile, FIELD_CONTACT_VAL_TEL_CTRY_CODE,    transaction, DEF_CTC_MOB_CTRY);
            _sageWrap.SetField(contact.DefaultMobile, FIELD_CONTACT_VAL_TEL_AREA_CODE,    transaction, DEF_CTC_MOB_AREA);
            _sageWrap.SetField(contact.DefaultMobile, FIELD_CONTACT_VAL_TEL_NUMBER,       transaction, DEF_CTC_MOB_NUM);

            _sageWrap.SetField(contact.DefaultEmail, FIELD_CONTACT_VALUE_VALUE, transaction, DEF_CTC_EMAIL);
            _sageWrap.SetField(contact.DefaultWebsite, FIELD_CONTACT_VALUE_VALUE, transaction, DEF_CTC_WEBSITE);
        }

        private void SetContact(Transaction transaction, Customer customer)
        {
        }

        /// <summary>
        /// Returns null for a missing or empty code. Otherwise it returns the salutation with that
        /// code, creating and saving a new non-default one when none exists. For example, an
        /// unknown code "Dr" becomes a saved salutation whose code and description are both "Dr".
        /// </summary>
        private Salutation GetSalutation(Transaction transaction, String salutationFieldName)
        {
            String        salCode = transaction.GetValueNullReturn(salutationFieldName) as String;

            if (!String.IsNullOrEmpty(salCode))
            {
                Salutation    sal = SalutationFactory.Factory.FetchWithSalutationCode(salCode);

                if (sal == null)
                {
                    sal             = SalutationFactory.Factory.CreateNew();
                    sal.Code        = salCode;
                    sal.Description = salCode;
                    sal.IsDefault   = false;
                    sal.Update();
                }
                return sal;
            }
            return null;
        }

        /// <summary>
        /// Sets the layout version used for one document type of this customer, chosen by the
        /// layout name in fieldName. If either the customer's entry for that type or a matching
        /// layout is missing, it throws an import exception.
        /// </summary>
        private void SetDocumentLayout(Transaction transaction, Customer customer,
                                       String fieldName, DocumentTypeEnum docType)
        {             
            Filters                 fltrs = null;
            TraderDocumentTypes     types = customer.DocumentTypes;

            try
            {
                String                    docLay = transaction.GetValueNullReturn(fieldName) as String;

                if (!String.IsNullOrEmpty(docLay))
                {
                    // Queries layout versions whose document type and name both match, using the
                    // shared _docTypes collection.
                    fltrs = _docTypes.Query.Filters;
                    fltrs.Clear();
                    fltrs.LogicalOperator = LogicalOperator.And;
                    fltrs.Add(new Filter("SYSDocumentTypeID", docType));
                    fltrs.Add(new Filter("Name", docLay));
                    _docTypes.Find();
                
                    TraderDocumentType   tt = null;

                    // Finds the customer's own entry for docType, and the first match wins.
                    for (int i = 0; i < types.Count; i++)
                    {
                        if (docType == types[i].DocumentType)
                        {
                            tt = types[i];
                            break;
                        }
                    }

                    // Both must exist, and then the first matching layout version ID is copied
                    // onto that entry. Otherwise a missing document type is reported before a
                    // missing layout name.
                    if ((_docTypes.Count != 0) && (tt != null))
                    {
                        tt.SYSDocumentLayoutVersionID = _docTypes.First.SYSDocumentLayoutVersionID;
                    }
                    else
                    {
                        if (tt == null)
                        {
                            throw new Sage200ImportException(String.Format(Sage200Rsrc.GENERIC_FIELD_REFERENCE_ERROR,
                                                                           "SYSDocumentTypeID", docType));
                        }
                        if (_docTypes.Count == 0)
                        {
                            throw new Sage200ImportException(String.Format(Sage200Rsrc.GENERIC_FIELD_REFERENCE_ERROR,
                                                                           fieldName, docLay));
                        }
                    }
                }
            }
            finally
            {
                // Clears the shared filters even when an exception was thrown, so the next
                // customer's query starts empty. fltrs stays null when the field value was empty.
                if (fltrs != null)
                {
                    fltrs.Clear();
                }
            }
        }

        /// <summary>
        /// Reads field presence from the first transaction only and creates only the lookup
        /// collections those fields need. Every later record is assumed to carry the same fields.
        /// </summary>
        private void CacheTransactionFields( Transaction transaction )
        {
            _customers              = CustomersFactory.Factory.CreateNew();

            _tranHasMemoFld = transaction.HasField("TraderCreditMemoNote");
            _tranHasReferenceFld    = transaction.HasField("Reference");
            // Taken from the sales ledger settings once per run rather than per record.
            _autoGenCustomerNo      = SalesLedgerFactory.Factory.Fetch().GenerateAccountReference;
            _tranHasTaxCode         = transaction.HasField("DefaultTaxCode");
            _tranHasFinChrgFld      = transaction.HasField("FinanceCharge");
            if (_tranHasFinChrgFld)
            {
                _charges            = SalesLedgerFactory.Factory.Fetch().OrganisationFinanceCharges;
            }
            _tranHasPriceBandFld    = transaction.HasField("PriceBandID");
            if (_tranHasPriceBandFld)
            {
                _priceBands         = new PriceBands();
            }
            _tranHasDiscGrpFld      = transaction.HasField("CustomerDiscountGroupID");
            if (_tranHasDiscGrpFld)
            {
                _discGrps           = new CustomerDiscountGroups();
            }
            _tranHasOrdValDiscFld   = transaction.HasField("OrderValueDiscountID");
            if (_tranHasOrdValDiscFld)
            {
                _orderValDiscounts  = new OrderValueDiscounts();
            }
            _tranHasCredBureauFld   = transaction.HasField("SYSCreditBureau");
            if (_tranHasCredBureauFld)
            {
				_creditBureaus       = SYSCreditBureausFactory.Factory.CreateNew();
            }
            _tranHasCredPosFld      = transaction.HasField("SYSCreditPosition");
            if (_tranHasCredPosFld)
            {
				_creditPositions     = SYSCreditPositionsFactory.Factory.CreateNew();
            }
            _tranHasSOPInvLayFld    = transaction.HasField(FIELD_INV_LAYOUT);
            _tranHasSOPCrdLayFld    = transaction.HasField(FIELD_CRD_LAYOUT);
            if (_tranHasSOPInvLayFld || _tranHasSOPCrdLayFld)
            {
				_docTypes          = new SYSDocumentLayoutVersions();
            }
            _analysisHeadings       = TraderAnalysisHeadingsFactory.Factory.CreateNew();
            _analysisVals           = TraderAnalysisValuesFactory.Factory.CreateNew();
        }

        /// <summary>
		///  Implements the finalizer
		/// </summary>
		~SLCustomer()
		{
			// Passing false skips all disposal in Dispose(bool).
			Dispose(false);
		}

		/// <summary>
		///  Basic dispose method.  Implements IDisposable
		/// </summary>
		public void Dispose()
		{
			// Releases the collections and the wrapper, then stops the finalizer from running.
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		private void DisposeObj(IDisposable obj)
		{
			// Disposes a non-null object. Assigning null affects only the parameter, so the
			// caller's field keeps its reference.
			if (obj != null)
			{
				obj.Dispose();
				obj = null;
			}
		}

		/// <summary>
		/// Basic dispose pattern
		/// </summary>
		/// <param name="disposing"></param>
		protected virtual void Dispose(bool disposing)
		{
			// Only the explicit Dispose path releases objects. This includes the wrapper handed to
			// Initialise, so the importer owns it from then on. Fields that were never created are
			// null and are skipped by DisposeObj.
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
    }
}
