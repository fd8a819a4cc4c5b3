/*
 * Imports supplier records from a transaction iterator into the Sage 200 purchase ledger, creating
 * or updating one supplier per record. CreateTransactions checks that the first record is a
 * Supplier transaction and caches which optional fields the input layout carries. It then reads
 * each record, audits it and hands it to CreateEntry. CreateEntry finds the supplier by Reference
 * and chooses insert, update or skip from the update-operation flags. It copies fields through the
 * wrapper onto the supplier, its bank, address, default contact and credit info, then saves and
 * audits. Initialise must run before CreateTransactions, and Dispose releases the cached lookup
 * collections together with the wrapper.
 */
using Pelrobex.Data.Transform.InteropThunk;
using Sage.Accounting.Common;
using Sage.Accounting.PurchaseLedger;
using Sage.Accounting.SystemManager;
using System;
using System.Linq;
using Pelrobex.Resources;
using Pelrobex.Connectors45.Sage200;
using static Pelrobex.Resources.eERPImportPhase;
using static Pelrobex.Resources.eERPImportType;
using static Pelrobex.Resources.eERPUpdateOperation;
using static Pelrobex.Resources.eExportType;
using static Pelrobex.Resources.eLogEvent;
using static Pelrobex.Resources.eOSFilterOp;
using static Pelrobex.Resources.ePeriodType;
using static Pelrobex.Resources.eTransformErrorAction;
using static Pelrobex.Resources.eTransformJobSource;
using static Pelrobex.Connectors45.Sage200.Sage200Rsrc;

#pragma warning disable CS0618
#pragma warning disable IDE0079
namespace Pelrobex.Connectors45.Sage200
{
    /// <summary>
    /// Implements the Sage 200 import contract for supplier records; each record is saved as it is
    /// read, so there is no separate posting step.
    /// </summary>
    internal class PLSupplier : ISage200Import, IDisposable
    {
        /// <summary>
        /// Transaction id every record is expected to carry; CreateTransactions compares the first
        /// record against it, and CreateEntry's finally block uses it to tell whether the iterator
        /// is still on a supplier record.
        /// </summary>
        private const string SAGE200_PL_SUPPLIER = "Supplier";
        /// <summary>
        /// The DEF_CTC_* constants are input field names read only by SetDefaultContact, where each
        /// is mapped onto a differently named property of the supplier's default contact.
        /// </summary>
        private const string DEF_CTC_SALUTATION	= "DefCtcSalutation";
        private const string DEF_CTC_FNAME		= "DefCtcFirstName";
        private const string DEF_CTC_MNAME		= "DefCtcMiddleName";
        private const string DEF_CTC_LNAME		= "DefCtcLastName";
        private const string DEF_CTC_TEL_CTRY	= "DefCtcPhoneCtryCode";
        private const string DEF_CTC_TEL_AREA	= "DefCtcPhoneAreaCode";
        private const string DEF_CTC_TEL_NUM	= "DefCtcPhoneNumber";
        private const string DEF_CTC_FAX_CTRY	= "DefCtcFaxCtryCode";
        private const string DEF_CTC_FAX_AREA	= "DefCtcFaxAreaCode";
        private const string DEF_CTC_FAX_NUM	= "DefCtcFaxNumber";
        private const string DEF_CTC_MOB_CTRY	= "DefCtcMobileCtryCode";
        private const string DEF_CTC_MOB_AREA	= "DefCtcMobileAreaCode";
        private const string DEF_CTC_MOB_NUM	= "DefCtcMobileNumber";
        private const string DEF_CTC_EMAIL		= "DefCtcEmail";
        private const string DEF_CTC_WEBSITE	= "DefCtcWebsite";
        /// <summary>
        /// Property names on the contact value objects; the same three telephone names are reused
        /// for the telephone, fax and mobile objects, with only the input field differing.
        /// </summary>
        private const string FIELD_CONTACT_VALUE_VALUE = "Value";
        private const string FIELD_CONTACT_VAL_TEL_CTRY_CODE = "ValueCountryCode";
        private const string FIELD_CONTACT_VAL_TEL_AREA_CODE = "ValueAreaCode";
        private const string FIELD_CONTACT_VAL_TEL_NUMBER    = "ValueSubscriberNumber";
        private const string FIELD_INV_LAYOUT = "SOPInvoiceLayout";
        private const string FIELD_CRD_LAYOUT = "SOPCreditLayout";
        /// <summary>
        /// The main telephone, fax and website names serve both as the input field name and as the
        /// supplier property name.
        /// </summary>
        private const string FIELD_MAIN_TEL_CNTRY_CODE	= "MainTelephoneCountryCode";
        private const string FIELD_MAIN_TEL_AREA_CODE	= "MainTelephoneAreaCode";
        private const string FIELD_MAIN_TEL_SUB_CODE	= "MainTelephoneSubscriberNumber";
        private const string FIELD_MAIN_FAX_CNTRY_CODE	= "MainFaxCountryCode";
        private const string FIELD_MAIN_FAX_AREA_CODE	= "MainFaxAreaCode";
        private const string FIELD_MAIN_FAX_SUB_CODE	= "MainFaxSubscriberNumber";
        private const string FIELD_MAIN_WEBSITE			= "MainWebSite";
        private const string FIELD_STATEMENT_LAYOUT_TYPE = "StatementLayoutType";

        private Sage.Accounting.Application _application;
        /// <summary>
        /// Ledger setting read once in CacheTransactionFields; when true, new suppliers get their
        /// reference from Sage rather than from the input.
        /// </summary>
        private bool _autoGenSupplierNo;
        private SYSCreditBureaus _creditBureaus;
        private SYSCreditPositions _creditPositions;
        private eTransformErrorAction _errAction;
        private FactorHouses _factorHouses;
        private PaymentGroups _grps;
        private TransactionIterator _iterator;
        private Sage200APIWrapper _sageWrap;
        private Suppliers _suppliers;
        /// <summary>
        /// These presence flags come from the first record only and are then applied to every
        /// record in the run.
        /// </summary>
        private bool _tranHasCredBureauFld;
        private bool _tranHasCredPosFld;
        private bool _tranHasFactorHouseFld;
        private bool _tranHasMemoFld;
        private bool _tranHasPaymentGrpFld;
        private bool _tranHasTaxCode;
        private bool _tranHasReferenceFld;
        private bool _tranHasOnHoldFld;
        private string _transformId;
        private eERPUpdateOperation _updateOp;

        /// <summary>
        /// Stores the run settings; every other method reads these fields, so this must be called
        /// before CreateTransactions.
        /// </summary>
        void ISage200Import.Initialise(string transformId, TransactionIterator iterator, eERPUpdateOperation updateOperation,
            eTransformErrorAction errorAction, Sage200APIWrapper wrapper)
        {
            _transformId = transformId;
            _iterator = iterator;
            _errAction = errorAction;
            _updateOp = updateOperation;
            _sageWrap = wrapper;
            _application = wrapper.Application;
        }

        bool ISage200Import.IsPrintJob => false;

        /**
		 * Create the transaction
		 **/
        void ISage200Import.CreateTransactions()
        {
            // With no records, the id check and the field caching are both skipped, and the cached
            // collections stay null.
            if (!_iterator.EOF)
            {
                // Cache some fields that are used in later methods
                _iterator.MoveFirst();
                var tran = _iterator.Item;
                var tranName = tran.TransactionId();
                // Caching runs before the id check, so the lookup collections are created even
                // when the check then throws.
                CacheTransactionFields(tran);

                if (tranName != SAGE200_PL_SUPPLIER)
                {
                    // Example: if the first record's id is "Customer", the message names
                    // "Customer" as the entry found and "Supplier" as the one expected.
                    throw new Exception(string.Format(INVALID_ENTRY_TRAN_ID, tranName, SAGE200_PL_SUPPLIER));
                }
            }
            
            // Passed by reference to the memory manager below, which may therefore read and change
            // the running count.
            var count = 0;
            while (_iterator.Read())
            {
                var tran = _iterator.Item;
                // Processing is audited before CreateEntry runs, so a record is audited here even
                // when CreateEntry later skips it.
                _sageWrap.AuditController.OnProcess(ref _transformId, ref tran);
                CreateEntry(tran);
                count++;
                MemoryManager.UpdateReleaseMemory(ref count);
            }
        }

        /**
		 * Empty as each transaction is posted at the time when it is created
		 **/
        void ISage200Import.Post()             { }


        /**
		 * Create the entry
		 **/
        private void CreateEntry(Transaction transaction)
        {
            // These are declared outside the try so the catch and finally blocks can use them;
            // isNew selects insert or update auditing on both the success and the Continue path.
            Supplier supplier = null;
            var isNew = false;
            var autoGenerateRef = false;

            try
            {
                // Yields null when the Reference field is missing or not a string, and the lookup
                // result is then treated like an unknown reference.
                supplier = _sageWrap.GetSupplierByRef(transaction.GetValueNullReturn("Reference") as string);
                if (supplier == null)
                {
                    // A supplier is created only when the eInsert bit is set. Otherwise an
                    // unknown reference is skipped with no audit entry and no error.
                    if ((_updateOp & eInsert) == eInsert)
                    {
                        isNew = true;
                        // The new supplier comes from the collection created in
                        // CacheTransactionFields.
                        supplier = _suppliers.AddNew() as Supplier;
                        if (!_autoGenSupplierNo)
                        {
                            if (_tranHasReferenceFld)
                            {
                                _sageWrap.SetField(supplier, "Reference", transaction);
                            }
                            else
                            {
                                // Without auto-generation, a new supplier needs a reference from
                                // the input; this exception goes to the catch below, where the
                                // error policy handles it.
                                throw new Sage200ImportException(PL_SUP_NO_REF_NO_AUTO_GEN);
                            }
                        }
                        else
                        {
                            autoGenerateRef = true;
                        }
                    }
                    else
                    {
                        return;
                    }
                }
                else if ((_updateOp & eUpdate) != eUpdate)
                {
                    // Example: with only eInsert set, an existing reference returns here unchanged
                    // and unaudited, while an unknown reference creates a supplier.
                    return;
                }

                _sageWrap.SetField(supplier, "Name", transaction);
                _sageWrap.SetField(supplier, "ShortName", transaction);
                _sageWrap.SetFieldDecimal(supplier.SupplierAccount, "CreditLimit", transaction, 2);
                // Currency is assigned only on creation; existing suppliers keep their currency
                // even when the record carries one.
                if (isNew)
                {
                    _sageWrap.SetField(supplier.SupplierAccount, "Currency", _sageWrap.GetCurrencyByCode(transaction.GetValueNullReturn("Currency") as string));
                }
                if (_tranHasOnHoldFld)
                {
                    _sageWrap.SetField(supplier, "OnHold", transaction);
                }
                _sageWrap.SetField(supplier, "PaymentTermsDays", transaction);
                _sageWrap.SetField(supplier, "PaymentTermsBasis", transaction);

                // Bank details go onto the supplier's primary bank object, and the address details
                // then go onto its main address.
                var bank = supplier.PrimaryBank;
                _sageWrap.SetField(bank, "BankSortCode", transaction);
                _sageWrap.SetField(bank, "BankAccountReference", transaction);
                _sageWrap.SetField(bank, "BankAccountName", transaction);
                _sageWrap.SetField(bank, "PaymentReference", transaction);
                _sageWrap.SetField(bank, "IBANNumber", transaction);
                _sageWrap.SetField(bank, "BICNumber", transaction);
                _sageWrap.SetField(bank, "RollNumber", transaction);
                _sageWrap.SetField(bank, "BACSReference", transaction);
                _sageWrap.SetField(bank, "AdditionalReference", transaction);
                _sageWrap.SetField(bank, "NonUKSortCode", transaction);
                _sageWrap.SetField(supplier.MainAddress, "AddressLine1", transaction);
                _sageWrap.SetField(supplier.MainAddress, "AddressLine2", transaction);
                _sageWrap.SetField(supplier.MainAddress, "AddressLine3", transaction);
                _sageWrap.SetField(supplier.MainAddress, "AddressLine4", transaction);
                _sageWrap.SetField(supplier.MainAddress, "City", transaction);
                _sageWrap.SetField(supplier.MainAddress, "County", transaction);
                _sageWrap.SetField(supplier.MainAddress, "PostCode", transaction);
                _sageWrap.SetField(supplier.MainAddress, "AddressCountryCode", _sageWrap.GetCountryByCode(transaction.GetValueNullReturn("AddressCountryCode") as string));
                // Called after the address country is assigned, so it sees the country code just
                // looked up.
                supplier.ValidateCountryCodes();
                _sageWrap.SetField(supplier, FIELD_MAIN_TEL_CNTRY_CODE, transaction);
                _sageWrap.SetField(supplier, FIELD_MAIN_TEL_AREA_CODE, transaction);
                _sageWrap.SetField(supplier, FIELD_MAIN_TEL_SUB_CODE, transaction);
                _sageWrap.SetField(supplier, FIELD_MAIN_FAX_CNTRY_CODE, transaction);
                _sageWrap.SetField(supplier, FIELD_MAIN_FAX_AREA_CODE, transaction);
                _sageWrap.SetField(supplier, FIELD_MAIN_FAX_SUB_CODE, transaction);
                _sageWrap.SetField(supplier, FIELD_MAIN_WEBSITE, transaction);
                SetDefaultContact(transaction, supplier);
                _sageWrap.SetField(supplier, "CountryCode", _sageWrap.GetCountryByCode(transaction.GetValueNullReturn("CountryCode") as string));
                // Both the layout flag and this record must have the field set; otherwise the
                // supplier's existing tax code is left alone.
                if (_tranHasTaxCode && transaction.IsFieldSet("DefaultTaxCode"))
                {
                    _sageWrap.SetTaxCode(transaction, "DefaultTaxCode", supplier, "DefaultTaxCode");
                }
                _sageWrap.SetField(supplier, "TaxRegistrationCode", transaction);
                _sageWrap.SetField(supplier, "MonthsToKeepTransactions", transaction);
                _sageWrap.SetField(supplier, "OrderPriority", transaction);
                _sageWrap.SetField(supplier, "DefaultNominalCode", _sageWrap.CreateNonimalSpec(transaction.GetValueNullReturn("DefaultNominalCode") as string));
                if (_tranHasPaymentGrpFld)
                {
                    SetSupplierPaymentGroup(supplier, transaction);
                }
                _sageWrap.SetField(supplier.SupplierAccount, "TradingAccountType", transaction);
                _sageWrap.SetFieldDecimal(supplier, "EarlySettlementDiscountPercent", transaction, 2);
                _sageWrap.SetField(supplier, "EarlySettlementDiscountDays", transaction);
                _sageWrap.SetField(supplier, "PaymentTermsDays", transaction);
                _sageWrap.SetField(supplier, "PaymentTermsBasis", transaction);
                if (_tranHasFactorHouseFld)
                {
                    // The factor house is resolved by matching the input value against the Name of
                    // entries in the cached collection.
                    _sageWrap.SetFieldForeignKeyObject(transaction, "FactorHouse", supplier, _factorHouses, "Name", true);
                }
                _sageWrap.SetField(supplier.CreditInfo, "TradingTerms", transaction);
                _sageWrap.SetField(supplier.CreditInfo, "CreditReference", transaction);
                _sageWrap.SetField(supplier.CreditInfo, "TermsAgreed", transaction);
                if (_tranHasCredBureauFld)
                {
                    _sageWrap.SetFieldForeignKeyObject(transaction, "SYSCreditBureau", supplier.SupplierCreditInfo, _creditBureaus, "Name", false);
                }
                if (_tranHasCredPosFld)
                {
                    _sageWrap.SetFieldForeignKeyObject(transaction, "SYSCreditPosition", supplier.SupplierCreditInfo, _creditPositions, "Name", false);
                }
                _sageWrap.SetField(supplier.CreditInfo, "NextCreditReview", transaction);
                _sageWrap.SetField(supplier.CreditInfo, "LastCreditReview", transaction);
                _sageWrap.SetField(supplier.CreditInfo, "AccountOpened", transaction);
                _sageWrap.SetField(supplier.CreditInfo, "ApplicationDate", transaction);
                _sageWrap.SetField(supplier.CreditInfo, "DateReceived", transaction);
                if (_tranHasMemoFld)
                {
                    // The memo is written only when this record sets it, and it is recorded under
                    // the active user's name.
                    if (transaction.IsFieldSet("TraderCreditMemoNote"))
                    {
                        var note = transaction.GetFieldValues("TraderCreditMemoNote") as string;
                        supplier.CreditInfo.SetTraderCreditMemoNote(note, _sageWrap.ActiveUserName);
                    }
                }
                _sageWrap.SetAnalysisFields(transaction, supplier.GetType(), supplier);
                _sageWrap.SetSpareFields(supplier, transaction);
                // Update runs inside a persistent-object transaction, and the commit is reached
                // only if Update does not throw.
                using (var transaction1 = new Sage.ObjectStore.PersistentObjectTransaction())
                {
                    supplier.Update();
                    transaction1.Commit();
                }
                // The generated reference is written back before the audit calls below, so the
                // audited record carries it.
                if (autoGenerateRef && _tranHasReferenceFld)
                {
                    transaction.SetFieldValue("Reference", supplier.Reference);
                }

                if (isNew)
                {
                    _sageWrap.AuditController.OnInsert(ref _transformId, ref transaction);
                }
                else
                {
                    _sageWrap.AuditController.OnUpdate(ref _transformId, ref transaction);
                }
            }
            catch (Exception ex)
            {
                // The error policy decides the outcome. eTransformErrorActionAbort logs and rethrows, which
                // ends the CreateTransactions loop. eTransformErrorActionContinue logs, then saves and
                // audits whatever fields were set before the failure. eTransformErrorActionRejectRecord logs and
                // leaves the supplier unsaved.
                Console.WriteLine(ex.Message);
                switch (_errAction)
                {
                    case eTransformErrorActionAbort:
                        _sageWrap.LogError(transaction, ex, PL_SUP_IMP_ERR);
                        // A bare throw keeps the original stack trace, so the caller sees where
                        // the failure actually occurred.
                        throw;
                    case eTransformErrorActionContinue:
                        _sageWrap.LogError(transaction, ex, PL_SUP_IMP_ERR);
                        using (var transaction1 = new Sage.ObjectStore.PersistentObjectTransaction())
                        {
                            supplier.Update();
                            transaction1.Commit();
                        }
                        if (isNew)
                        {
                            _sageWrap.AuditController.OnInsert(ref _transformId, ref transaction);
                        }
                        else
                        {
                            _sageWrap.AuditController.OnUpdate(ref _transformId, ref transaction);
                        }
                        break;
                    case eTransformErrorActionRejectRecord:
                        _sageWrap.LogError(transaction, ex, PL_SUP_IMP_ERR);
                        break;
                }
            }
            finally
            {
                // Runs on success, skip and error alike: when the iterator is left on a record
                // whose id is not Supplier, it moves back to the parent before the next Read.
                if (_iterator.Item.TransactionId() != SAGE200_PL_SUPPLIER) _iterator.MoveParent();
                // The supplier is disposed after every record; the null check covers a lookup that
                // threw, or a skip before any supplier was found.
                supplier?.Dispose();
            }
        }

        /**
		 * Set the payment group
		 **/
        public void SetSupplierPaymentGroup(Supplier supplier, Transaction transaction)
        {
            // Leaves the supplier's payment group unchanged when this record does not set the
            // field.
            if (transaction.IsFieldSet("SupplierPaymentGroup"))
            {
                var value = transaction.GetFieldValues("SupplierPaymentGroup") as string;

                var filters = _grps.Query.Filters;
                // The same collection is reused for every record, so it is cleared first;
                // otherwise the previous record's description filter would still apply.
                filters.Clear();

                var descriptionFilter = new Sage.ObjectStore.Filter("Description", value);
                filters.Add(descriptionFilter);

                _grps.Find();

                // Example: a value that matches no group description throws, naming
                // SupplierPaymentGroup and that value.
                if (_grps.Count == 0) throw new Sage200ImportException(string.Format(GENERIC_FIELD_REFERENCE_ERROR, "SupplierPaymentGroup", value));

                // When several groups share the description, the first one found is used.
                var paymentGroup = _grps.First;
                supplier.SupplierPaymentGroup.PaymentGroup = paymentGroup;
            }
        }

        /**
		 * Set the Default Contact
		 **/
        private void SetDefaultContact(Transaction transaction, Supplier supplier)
        {
            // Each SetField call with a fourth argument reads that input field and writes it to
            // the named property of the contact or its telephone, fax, mobile, email or website
            // object.
            var contact = supplier.DefaultContact;
            _sageWrap.SetField(contact, "Salutation", GetSalutation(transaction, DEF_CTC_SALUTATION));
            _sageWrap.SetField(contact, "FirstName", transaction, DEF_CTC_FNAME);
            _sageWrap.SetField(contact, "MiddleName", transaction, DEF_CTC_MNAME);
            _sageWrap.SetField(contact, "LastName", transaction, DEF_CTC_LNAME);
            _sageWrap.SetField(contact.DefaultTelephone, FIELD_CONTACT_VAL_TEL_CTRY_CODE, transaction, DEF_CTC_TEL_CTRY);
            _sageWrap.SetField(contact.DefaultTelephone, FIELD_CONTACT_VAL_TEL_AREA_CODE, transaction, DEF_CTC_TEL_AREA);
            _sageWrap.SetField(contact.DefaultTelephone, FIELD_CONTACT_VAL_TEL_NUMBER, transaction, DEF_CTC_TEL_NUM);
            _sageWrap.SetField(contact.DefaultFax, FIELD_CONTACT_VAL_TEL_CTRY_CODE, transaction, DEF_CTC_FAX_CTRY);
            _sageWrap.SetField(contact.DefaultFax, FIELD_CONTACT_VAL_TEL_AREA_CODE, transaction, DEF_CTC_FAX_AREA);
            _sageWrap.SetField(contact.DefaultFax, FIELD_CONTACT_VAL_TEL_NUMBER, transaction, DEF_CTC_FAX_NUM);
            _sageWrap.SetField(contact.DefaultMobile, FIELD_CONTACT_VAL_TEL_CTRY_CODE, transaction, DEF_CTC_MOB_CTRY);
            _sageWrap.SetField(contact.DefaultMobile, FIELD_CONTACT_VAL_TEL_AREA_CODE, transaction, DEF_CTC_MOB_AREA);
            _sageWrap.SetField(contact.DefaultMobile, FIELD_CONTACT_VAL_TEL_NUMBER, transaction, DEF_CTC_MOB_NUM);
            _sageWrap.SetField(contact.DefaultEmail, FIELD_CONTACT_VALUE_VALUE, transaction, DEF_CTC_EMAIL);
            _sageWrap.SetField(contact.DefaultWebsite, FIELD_CONTACT_VALUE_VALUE, transaction, DEF_CTC_WEBSITE);
        }

        /**
		 * Get a Salutation 
		 **/
        private Salutation GetSalutation(Transaction transaction, string salutationFieldName)
        {
            // Returns null when the field is missing or empty, so no salutation lookup or creation
            // happens in that case.
            var value = transaction.GetValueNullReturn(salutationFieldName) as string;

            if (!string.IsNullOrEmpty(value))
            {
                var sal = SalutationFactory.Factory.FetchWithSalutationCode(value);

                if (sal == null)
                {
                    // Example: an input of "Dr" with no matching code creates and saves a
                    // salutation with Code and Description both set to "Dr" and IsDefault false;
                    // this save happens apart from the supplier's own transaction.
                    sal = SalutationFactory.Factory.CreateNew();
                    sal.Code = value;
                    sal.Description = value;
                    sal.IsDefault = false;
                    sal.Update();
                }

                return sal;
            }
            else
            {
                return null;
            }
        }

        /**
		 * Get the transaction fields
		 **/
        private void CacheTransactionFields(Transaction transaction)
        {
            // HasField tests the record's layout, and each lookup collection is created only when
            // its field is present, which is why later uses are guarded by the same flags.
            _suppliers = SuppliersFactory.Factory.CreateNew();
            _tranHasMemoFld = transaction.HasField("TraderCreditMemoNote");
            _tranHasReferenceFld = transaction.HasField("Reference");
            // Read once per run, so a change to this ledger setting during an import is not seen.
            _autoGenSupplierNo = ((Sage.Accounting.TradeLedger.TradeLedger)PurchaseLedgerFactory.Factory.Fetch()).GenerateAccountReference;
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
            _tranHasPaymentGrpFld = transaction.HasField("SupplierPaymentGroup");
            if (_tranHasPaymentGrpFld)
            {
                _grps = PaymentGroupsFactory.Factory.CreateNew();
            }
            _tranHasTaxCode = transaction.HasField("DefaultTaxCode");
            _tranHasFactorHouseFld = transaction.HasField("FactorHouse");
            if (_tranHasFactorHouseFld)
            {
                _factorHouses = FactorHousesFactory.Factory.CreateNew();
            }
        }
        #region "IDisposable Support"
        /// <summary>
        /// Dispose of variable if necessary
        /// </summary>
        /// <param name="obj">THe object from which to dispose</param>
        private void DisposeObj(IDisposable obj)
        {
            // The null check skips collections that were never created because their field was
            // absent.
            if (obj != null)
            {
                obj.Dispose();
                obj = null;
            }
        }

        /// <summary>
        /// The finalizer passes false, so it releases nothing; the cleanup only happens through
        /// Dispose().
        /// </summary>
        ~PLSupplier()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            // Finalization is suppressed because Dispose(true) has already released everything
            // this class holds.
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                DisposeObj(_creditBureaus);
                DisposeObj(_creditPositions);
                DisposeObj(_grps);
                DisposeObj(_factorHouses);
                DisposeObj(_suppliers);
                // The wrapper supplied to Initialise is disposed along with this object, so the
                // caller must not use it afterwards.
                DisposeObj(_sageWrap);
            }
        }
        #endregion "IDisposable Support"
    }
}
#pragma warning restore IDE0079
#pragma warning restore CS0618
