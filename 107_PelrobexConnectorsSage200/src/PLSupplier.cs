/*
 * Imports supplier records from a transform's transaction iterator into the purchase ledger,
 * creating or updating one supplier per record. Initialise only stores the iterator,
 * update-operation flags, error action and API wrapper, so it must run before CreateTransactions.
 * CreateTransactions checks the first record's transaction id and caches which optional fields
 * that record has, then passes each record to CreateEntry. CreateEntry looks the supplier up by
 * reference and decides whether to insert, update or skip. It then copies fields through the
 * wrapper, commits, writes any generated reference back to the record and audits the result.
 * Errors are handled according to the configured error action.
 */
using System;
using Pelrobex.Data.Transform;
using Pelrobex.Resources;
using Pelrobex.Connectors.Sage200;
using Sage.ObjectStore;
using Sage.Accounting.SystemManager;
using Sage.Accounting.PurchaseLedger;
using Sage.Accounting.Common;

namespace Pelrobex.Connectors.Sage200
{
    /// <summary>
    /// Dispose also disposes the wrapper handed to Initialise, so that wrapper must not be used
    /// once this importer has been disposed.
    /// </summary>
    internal class PLSupplier : ISage200Import, IDisposable
    {
        private Sage.Accounting.Application _application;
        private Pelrobex.Data.Transform.TransactionIterator _iterator;
        private string _transformId;
        private Sage200APIWrapper _sageWrap;
        /// <summary>
        /// Holds bit flags: eInsert and eUpdate are each tested with a bitwise AND, so either or
        /// both may be set.
        /// </summary>
        private Pelrobex.Resources.eERPUpdateOperation _updateOp;
        private Pelrobex.Resources.eTransformErrorAction _errAction;
        /// <summary>
        /// Copied from the purchase ledger's GenerateAccountReference setting; when true, a new
        /// supplier's reference is not taken from the record.
        /// </summary>
        private bool _autoGenSupplierNo;

        /// <summary>
        /// These flags are set once from the first record and then applied to every later record,
        /// so all records are assumed to share the first record's field layout.
        /// </summary>
        private bool _tranHasMemoFld;
        private bool _tranHasReferenceFld;
        private bool _tranHasTaxCode;
        private bool _tranHasPaymentGrpFld;
        private bool _tranHasFactorHouseFld;
        private bool _tranHasCredBureauFld;
        private bool _tranHasCredPosFld;
        private bool _tranHasOnHoldFld;

        /// <summary>
        /// Each lookup collection is created only when its matching field flag is true, and is only
        /// used behind that same flag, so it may stay null.
        /// </summary>
        private SYSCreditBureaus _creditBureaus;
        private SYSCreditPositions _creditPositions;
        private PaymentGroups _grps;
        private FactorHouses _factorHouses;
        /// <summary>
        /// New suppliers are added through this collection, which is created when the first record
        /// is cached.
        /// </summary>
        private Suppliers _suppliers;

        /// <summary>
        /// Only stores its arguments and opens nothing, so the importer is unusable until this has
        /// run.
        /// </summary>
        void ISage200Import.Initialise(string transformId, TransactionIterator iterator, eERPUpdateOperation updateOperation, eTransformErrorAction errorAction, Sage200APIWrapper wrapper)
        {
            _transformId = transformId;
            _iterator = iterator;
            _errAction = errorAction;
            _updateOp = updateOperation;
            _sageWrap = wrapper;
            _application = wrapper.Application;
        }

        /// <summary>
        /// The transaction id every top-level record must carry. It is also used in CreateEntry's
        /// finally block to detect that the iterator has moved off a supplier item.
        /// </summary>
        const string SAGE200_PL_SUPPLIER = "Supplier";

        /// <summary>
        /// Names of the record fields read for the default contact; the FIELD_CONTACT_ constants
        /// below name the properties they are written to.
        /// </summary>
        const string DEF_CTC_SALUTATION = "DefCtcSalutation";
        const string DEF_CTC_FNAME = "DefCtcFirstName";
        const string DEF_CTC_MNAME = "DefCtcMiddleName";
        const string DEF_CTC_LNAME = "DefCtcLastName";
        const string DEF_CTC_TEL_CTRY = "DefCtcPhoneCtryCode";
        const string DEF_CTC_TEL_AREA = "DefCtcPhoneAreaCode";
        const string DEF_CTC_TEL_NUM = "DefCtcPhoneNumber";
        const string DEF_CTC_FAX_CTRY = "DefCtcFaxCtryCode";
        const string DEF_CTC_FAX_AREA = "DefCtcFaxAreaCode";
        const string DEF_CTC_FAX_NUM = "DefCtcFaxNumber";
        const string DEF_CTC_MOB_CTRY = "DefCtcMobileCtryCode";
        const string DEF_CTC_MOB_AREA = "DefCtcMobileAreaCode";
        const string DEF_CTC_MOB_NUM = "DefCtcMobileNumber";
        const string DEF_CTC_EMAIL = "DefCtcEmail";
        const string DEF_CTC_WEBSITE = "DefCtcWebsite";
        const string FIELD_CONTACT_VALUE_VALUE = "Value";
        const string FIELD_CONTACT_VAL_TEL_CTRY_CODE = "ValueCountryCode";
        const string FIELD_CONTACT_VAL_TEL_AREA_CODE = "ValueAreaCode";
        const string FIELD_CONTACT_VAL_TEL_NUMBER = "ValueSubscriberNumber";
        const string FIELD_INV_LAYOUT = "SOPInvoiceLayout";
        const string FIELD_CRD_LAYOUT = "SOPCreditLayout";
        const string FIELD_MAIN_TEL_CNTRY_CODE = "MainTelephoneCountryCode";
        const string FIELD_MAIN_TEL_AREA_CODE = "MainTelephoneAreaCode";
        const string FIELD_MAIN_TEL_SUB_CODE = "MainTelephoneSubscriberNumber";
        const string FIELD_MAIN_FAX_CNTRY_CODE = "MainFaxCountryCode";
        const string FIELD_MAIN_FAX_AREA_CODE = "MainFaxAreaCode";
        const string FIELD_MAIN_FAX_SUB_CODE = "MainFaxSubscriberNumber";
        const string FIELD_MAIN_WEBSITE = "MainWebSite";
        const string FIELD_STATEMENT_LAYOUT_TYPE = "StatementLayoutType";



        /// <summary>
        /// Always false, because the importer only writes ledger data.
        /// </summary>
        bool ISage200Import.IsPrintJob
        {
            get { return false; }
        }

        void ISage200Import.CreateTransactions()
        {
            // The header check runs only when there is at least one record. An id other than
            // Supplier throws before any supplier is written, and the field layout is cached from
            // this same first record.
            if (!_iterator.EOF)
            {
                _iterator.MoveFirst();
                Transaction header = _iterator.Item();
                string type = header.TransactionId;
                CacheTransactionFields(header);

                if (type != SAGE200_PL_SUPPLIER)
                    throw new Exception(string.Format(Sage200Rsrc.INVALID_ENTRY_TRAN_ID, type, SAGE200_PL_SUPPLIER));
            }

            // Passed by reference, so the memory-release call can read and change the running
            // count.
            int count = 0;
            while (_iterator.Read())
            {
                Transaction o = _iterator.Item();

                // Runs before CreateEntry, so every record that is read is audited as processed,
                // even if it is later rejected or skipped.
                _sageWrap.AuditController.OnProcess(_transformId, o);
                CreateEntry(o);

                count++;
                MemoryManager.UpdateReleaseMemory(ref count);
            }
        }

        /// <summary>
        /// Left empty because each supplier is committed inside CreateEntry.
        /// </summary>
        void ISage200Import.Post()
        {

        }

        /// <summary>
        /// Decision table: supplier found with eUpdate set means update; found without eUpdate
        /// means skip; not found with eInsert set means create; not found without eInsert means
        /// skip. For example, with only eInsert set, an existing reference returns without changes.
        /// The finally block still runs on every path.
        /// </summary>
        private void CreateEntry(Transaction transaction)
        {
            Supplier supplier = null;
            bool isNew = false;
            bool needUpdateRef = false;

            try
            {
                supplier = _sageWrap.GetSupplierByRef(transaction.GetValueNullReturn("Reference") as string);

                if (supplier == null)
                {
                    if ((_updateOp & eERPUpdateOperation.eInsert) == eERPUpdateOperation.eInsert)
                    {
                        isNew = true;
                        supplier = (Supplier)_suppliers.AddNew();

                        if (!_autoGenSupplierNo)
                        {
                            if (_tranHasReferenceFld)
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
                            needUpdateRef = true;
                        }
                    }
                    else
                        return;
                }
                else
                {
                    if (((_updateOp & eERPUpdateOperation.eUpdate) == eERPUpdateOperation.eUpdate) == false)
                        return;
                }

                _sageWrap.SetField(supplier, "Name", transaction);
                _sageWrap.SetField(supplier, "ShortName", transaction);
                _sageWrap.SetFieldDecimal(supplier.SupplierAccount, "CreditLimit", transaction, 2);

                // Currency is set only on new suppliers, so an update never changes an existing
                // supplier's currency.
                if (isNew)
                {
                    _sageWrap.SetField(supplier.SupplierAccount, "Currency", (_sageWrap.GetCurrencyByCode(transaction.GetValueNullReturn("Currency") as string)));
                }

                if (_tranHasOnHoldFld)
                {
                    _sageWrap.SetField(supplier, "OnHold", transaction);
                }
                _sageWrap.SetField(supplier, "PaymentTermsDays", transaction);
                _sageWrap.SetField(supplier, "PaymentTermsBasis", transaction);

                SupplierBank pb = supplier.PrimaryBank;
                _sageWrap.SetField(pb, "BankSortCode", transaction);
                _sageWrap.SetField(pb, "BankAccountReference", transaction);
                _sageWrap.SetField(pb, "BankAccountName", transaction);
                _sageWrap.SetField(pb, "PaymentReference", transaction);
                _sageWrap.SetField(pb, "IBANNumber", transaction);
                _sageWrap.SetField(pb, "BICNumber", transaction);
                _sageWrap.SetField(pb, "RollNumber", transaction);
                _sageWrap.SetField(pb, "BACSReference", transaction);
                _sageWrap.SetField(pb, "AdditionalReference", transaction);
                _sageWrap.SetField(pb, "NonUKSortCode", transaction);

                _sageWrap.SetField(supplier.MainAddress, "AddressLine1", transaction);
                _sageWrap.SetField(supplier.MainAddress, "AddressLine2", transaction);
                _sageWrap.SetField(supplier.MainAddress, "AddressLine3", transaction);
                _sageWrap.SetField(supplier.MainAddress, "AddressLine4", transaction);
                _sageWrap.SetField(supplier.MainAddress, "City", transaction);
                _sageWrap.SetField(supplier.MainAddress, "County", transaction);
                _sageWrap.SetField(supplier.MainAddress, "PostCode", transaction);
                // The address country code is resolved to a country object through the wrapper.
                _sageWrap.SetField(supplier.MainAddress, "AddressCountryCode", (_sageWrap.GetCountryByCode(transaction.GetValueNullReturn("AddressCountryCode") as string)));
                // Runs after the address country has been assigned, so it sees the imported value.
                supplier.ValidateCountryCodes();

                _sageWrap.SetField(supplier, FIELD_MAIN_TEL_CNTRY_CODE, transaction);
                _sageWrap.SetField(supplier, FIELD_MAIN_TEL_AREA_CODE, transaction);
                _sageWrap.SetField(supplier, FIELD_MAIN_TEL_SUB_CODE, transaction);
                _sageWrap.SetField(supplier, FIELD_MAIN_FAX_CNTRY_CODE, transaction);
                _sageWrap.SetField(supplier, FIELD_MAIN_FAX_AREA_CODE, transaction);
                _sageWrap.SetField(supplier, FIELD_MAIN_FAX_SUB_CODE, transaction);
                _sageWrap.SetField(supplier, FIELD_MAIN_WEBSITE, transaction);

                SetDefaultContact(transaction, supplier);

                _sageWrap.SetField(supplier, "CountryCode", (_sageWrap.GetCountryByCode(transaction.GetValueNullReturn("CountryCode") as string)));

                // Both the layout flag and the per-record IsFieldSet check must hold, so a record
                // with a blank tax code leaves the existing tax code untouched.
                if (_tranHasTaxCode && transaction.IsFieldSet("DefaultTaxCode"))
                {
                    _sageWrap.SetTaxCode(transaction, "DefaultTaxCode", supplier, "DefaultTaxCode");
                }

                _sageWrap.SetField(supplier, "TaxRegistrationCode", transaction);
                _sageWrap.SetField(supplier, "MonthsToKeepTransactions", transaction);
                _sageWrap.SetField(supplier, "OrderPriority", transaction);
                // The nominal code string is first turned into a nominal specification by the
                // wrapper, and that object is assigned.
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
                    // The factor house is resolved by matching the record value against the Name
                    // field of the cached FactorHouses collection.
                    _sageWrap.SetFieldForeignKeyObject(transaction, "FactorHouse", supplier, _factorHouses, "Name", true);
                }
                _sageWrap.SetField(supplier.CreditInfo, "TradingTerms", transaction);
                _sageWrap.SetField(supplier.CreditInfo, "CreditReference", transaction);
                _sageWrap.SetField(supplier.CreditInfo, "TermsAgreed", transaction);
                if (_tranHasCredBureauFld)
                {
                    // Credit bureau and credit position go on SupplierCreditInfo and are resolved
                    // by Name against their cached collections.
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

                // Added only when the record actually carries a note; the active user's name is
                // passed along with it.
                if (_tranHasMemoFld && transaction.IsFieldSet("TraderCreditMemoNote"))
                {
                    string note = transaction.GetValue("TraderCreditMemoNote") as string;
                    supplier.CreditInfo.SetTraderCreditMemoNote(note, _sageWrap.ActiveUserName);
                }

                _sageWrap.SetAnalysisFields(transaction, supplier.GetType(), supplier);
                _sageWrap.SetSpareFields(supplier, transaction);

                // Update and Commit share one persistent-object transaction. If Update throws,
                // Commit is skipped and the exception goes to the catch below.
                using (PersistentObjectTransaction poTran = new PersistentObjectTransaction())
                {
                    supplier.Update();
                    poTran.Commit();
                }

                // Copies the ledger-generated reference back into the record, but only when the
                // record layout has a Reference field to hold it.
                if (needUpdateRef && _tranHasReferenceFld)
                {
                    transaction.SetFieldValue("Reference", supplier.Reference, true);
                }

                if (isNew)
                    _sageWrap.AuditController.OnInsert(_transformId, transaction);
                else
                    _sageWrap.AuditController.OnUpdate(_transformId, transaction);

            }
            catch (Exception ex)
            {
                // The message is printed before the configured error action is applied.
                Console.WriteLine(ex.Message);
                switch (_errAction)
                {
                    // Abort logs the error and rethrows, which ends CreateTransactions' loop; the
                    // finally block still disposes the supplier.
                    case (eTransformErrorAction.eTransformErrorActionAbort):
                        _sageWrap.LogError(transaction, ex, Sage200Rsrc.PL_SUP_IMP_ERR);
                        throw;

                    // Continue logs the error, then saves the supplier with whatever fields were
                    // set before the failure, and audits it as an insert or update.
                    case (eTransformErrorAction.eTransformErrorActionContinue):
                        _sageWrap.LogError(transaction, ex, Sage200Rsrc.PL_SUP_IMP_ERR);
                        using (PersistentObjectTransaction poTran = new PersistentObjectTransaction())
                        {
                            supplier.Update();
                            poTran.Commit();
                        }
                        if (isNew)
                            _sageWrap.AuditController.OnInsert(_transformId, transaction);
                        else
                            _sageWrap.AuditController.OnUpdate(_transformId, transaction);
                        break;

                    // Reject logs the error only; the supplier is not saved and is disposed in the
                    // finally block.
                    case (eTransformErrorAction.eTransformErrorActionRejectRecord):
                        _sageWrap.LogError(transaction, ex, Sage200Rsrc.PL_SUP_IMP_ERR);
                        break;
                }
            }
            finally
            {
                // If the current item is no longer a Supplier record, the iterator moves back to
                // its parent so the loop's next Read continues from the supplier level.
                if (_iterator.Item().TransactionId != SAGE200_PL_SUPPLIER)
                {
                    _iterator.MoveParent();
                }

                // Each supplier, new or existing, is disposed after its record is handled, so none
                // is held between records.
                if (supplier != null)
                {
                    supplier.Dispose();
                }
            }
        }

        /// <summary>
        /// The Description filter is cleared first because the PaymentGroups collection is shared
        /// across records, and an earlier record's filter would otherwise still apply. No match
        /// throws, and CreateEntry's error action handles it; when several groups match, the first
        /// one is used.
        /// </summary>
        public void SetSupplierPaymentGroup(Supplier supplier, Transaction transaction)
        {
            if (transaction.IsFieldSet("SupplierPaymentGroup"))
            {
                string field = transaction.GetValue("SupplierPaymentGroup") as string;
                Filters filters = _grps.Query.Filters;
                filters.Clear();
                Filter xmlDataFilter = new Filter("Description", field);

                filters.Add(xmlDataFilter);
                _grps.Find();

                if (_grps.Count == 0)
                {
                    throw new Sage200ImportException(string.Format(Sage200Rsrc.GENERIC_FIELD_REFERENCE_ERROR, "SupplierPaymentGroup", field));
                }
                else
                {
                    PaymentGroup grp = _grps.First;
                    supplier.SupplierPaymentGroup.PaymentGroup = grp;
                }
            }
        }

        /// <summary>
        /// The four-argument SetField reads the record field named by its last argument into the
        /// property named by its second. For example, DefCtcFaxAreaCode goes to
        /// DefaultFax.ValueAreaCode.
        /// </summary>
        private void SetDefaultContact(Transaction transaction, Supplier supplier)
        {
            SupplierContact contactPerson = supplier.DefaultContact;

            _sageWrap.SetField(contactPerson, "Salutation", GetSalutation(transaction, DEF_CTC_SALUTATION));
            _sageWrap.SetField(contactPerson, "FirstName", transaction, DEF_CTC_FNAME);
            _sageWrap.SetField(contactPerson, "MiddleName", transaction, DEF_CTC_MNAME);
            _sageWrap.SetField(contactPerson, "LastName", transaction, DEF_CTC_LNAME);

            _sageWrap.SetField(contactPerson.DefaultTelephone, FIELD_CONTACT_VAL_TEL_CTRY_CODE, transaction, DEF_CTC_TEL_CTRY);
            _sageWrap.SetField(contactPerson.DefaultTelephone, FIELD_CONTACT_VAL_TEL_AREA_CODE, transaction, DEF_CTC_TEL_AREA);
            _sageWrap.SetField(contactPerson.DefaultTelephone, FIELD_CONTACT_VAL_TEL_NUMBER, transaction, DEF_CTC_TEL_NUM);

            _sageWrap.SetField(contactPerson.DefaultFax, FIELD_CONTACT_VAL_TEL_CTRY_CODE, transaction, DEF_CTC_FAX_CTRY);
            _sageWrap.SetField(contactPerson.DefaultFax, FIELD_CONTACT_VAL_TEL_AREA_CODE, transaction, DEF_CTC_FAX_AREA);
            _sageWrap.SetField(contactPerson.DefaultFax, FIELD_CONTACT_VAL_TEL_NUMBER, transaction, DEF_CTC_FAX_NUM);

            _sageWrap.SetField(contactPerson.DefaultMobile, FIELD_CONTACT_VAL_TEL_CTRY_CODE, transaction, DEF_CTC_MOB_CTRY);
            _sageWrap.SetField(contactPerson.DefaultMobile, FIELD_CONTACT_VAL_TEL_AREA_CODE, transaction, DEF_CTC_MOB_AREA);
            _sageWrap.SetField(contactPerson.DefaultMobile, FIELD_CONTACT_VAL_TEL_NUMBER, transaction, DEF_CTC_MOB_NUM);

            _sageWrap.SetField(contactPerson.DefaultEmail, FIELD_CONTACT_VALUE_VALUE, transaction, DEF_CTC_EMAIL);
            _sageWrap.SetField(contactPerson.DefaultWebsite, FIELD_CONTACT_VALUE_VALUE, transaction, DEF_CTC_WEBSITE);
        }

        /// <summary>
        /// Returns null for a null or empty code. An unknown code creates a non-default salutation
        /// whose description equals the code, so "Dr" becomes Code "Dr" and Description "Dr". It is
        /// saved by its own Update, so it remains even if the supplier later fails.
        /// </summary>
        private Salutation GetSalutation(Transaction transaction, string salutationFieldName)
        {
            string code = transaction.GetValueNullReturn(salutationFieldName) as string;

            if (!(string.IsNullOrEmpty(code)))
            {
                Salutation salutation = SalutationFactory.Factory.FetchWithSalutationCode(code);

                if (salutation == null)  // create new of type salutation
                {
                    salutation = SalutationFactory.Factory.CreateNew();
                    salutation.Code = code;
                    salutation.Description = code;
                    salutation.IsDefault = false;
                    salutation.Update();
                }
                return salutation;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Called once, with the first record. It sets the optional-field flags, reads the ledger's
        /// auto-reference setting and creates only the lookup collections those flags need; the
        /// Suppliers collection is always created because new suppliers come from it.
        /// </summary>
        private void CacheTransactionFields(Transaction transaction)
        {
            //To Hold object before assigning to supplier
            _suppliers = SuppliersFactory.Factory.CreateNew();

            _tranHasMemoFld = transaction.HasField("TraderCreditMemoNote");
            _tranHasReferenceFld = transaction.HasField("Reference");
            PurchaseLedger pl = PurchaseLedgerFactory.Factory.Fetch();
            _autoGenSupplierNo = pl.GenerateAccountReference;

            _tranHasTaxCode = transaction.HasField("DefaultTaxCode");

            _tranHasCredBureauFld = transaction.HasField("SYSCreditBureau");
            if (_tranHasCredBureauFld)
                _creditBureaus = SYSCreditBureausFactory.Factory.CreateNew(); //SYSCreditBureau

            _tranHasCredPosFld = transaction.HasField("SYSCreditPosition");
            if (_tranHasCredPosFld)
                _creditPositions = SYSCreditPositionsFactory.Factory.CreateNew(); //SYSCreditPosition

            _tranHasPaymentGrpFld = transaction.HasField("SupplierPaymentGroup");
            if (_tranHasPaymentGrpFld)
                _grps = PaymentGroupsFactory.Factory.CreateNew();

            _tranHasFactorHouseFld = transaction.HasField("FactorHouse");//Filters  FactorHouse Name
            if (_tranHasFactorHouseFld)
                _factorHouses = FactorHousesFactory.Factory.CreateNew();
        }

        /// <summary>
        /// Null objects are skipped, so collections that were never created cause no error.
        /// </summary>
        private void DisposeObj(IDisposable obj)
        {
            if (obj != null)
            {
                obj.Dispose();
                obj = null;
            }
        }

        /// <summary>
        /// Calls Dispose(false), which releases nothing, because only the disposing branch disposes
        /// the held objects.
        /// </summary>
        ~PLSupplier()
        {
            // Finalizer calls Dispose(false)  
            Dispose(false);
        }

        /// <summary>
        /// Suppresses finalization after a full dispose, so the finalizer does not run again.
        /// </summary>
        public void Dispose() // Implement IDisposable  
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes the cached collections and then the wrapper, and only when called with true.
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
                DisposeObj(_sageWrap);
            }
        }
    }
}
