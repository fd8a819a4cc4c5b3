/*
 * Imports customer records from a transform's transaction stream into Sage 50 sales ledger
 * records. Initialise stores the transform id, iterator, update and error settings and the API
 * wrapper. CreateTransactions then checks that the first transaction is a customer and passes each
 * record read to CreateEntry. CreateEntry finds the customer by account reference, creates or
 * edits it according to which operations are enabled, copies plain fields in bulk, resolves the
 * special fields and saves with Update. Failures are logged and handled by the configured error
 * action, and after each record the iterator is moved back to its root customer transaction.
 */
namespace Pelrobex.Connectors.Sage50
{
	using System;
    using Pelrobex.Data.Transform;
    using interop = interop.sage50;

	/// <summary>
	/// Holds no resources of its own; it implements IDisposable so Sage50Connector.Process can
	/// dispose it after the run.
	/// </summary>
	internal class SLCustomer : ISage50Import, IDisposable
	{
        #region Constants

        /// <summary>
        /// Expected TransactionId of the root transaction. CreateTransactions rejects any other
        /// type, and CreateEntry's finally block uses it to tell whether the iterator has moved off
        /// the root.
        /// </summary>
        private const string SAGE50_SL_CUSTOMER = "Customer";

        #endregion

        #region Member Variables

        /// <summary>
        /// Sage 50 workspace taken from the wrapper in Initialise; it is used only to create new
        /// SalesRecord objects.
        /// </summary>
        private interop::WorkSpace _application;
        /// <summary>
        /// Field names copied by BulkSetField. CacheTransactionFields fills it when the first
        /// transaction is read, so it stays null if the iterator starts at EOF.
        /// </summary>
        private string[] _customerFields;
        private Pelrobex.Resources.eTransformErrorAction _errAction;
        private TransactionIterator _iterator;
        private Sage50APIWrapper _sageWrap;
        private string _transformId;
        /// <summary>
        /// Flags value: eInsert allows new customers and eUpdate allows edits to existing ones.
        /// Each bit is tested separately, so both can be set at once.
        /// </summary>
        private Pelrobex.Resources.eERPUpdateOperation _updateOp;

        #endregion

        #region Destructors/Finalizers

        ~SLCustomer()
        {
            this.Dispose(false);
        }

        #endregion

        #region Methods

        protected virtual void Dispose(bool disposing)
        {
            if (disposing == true)
            {}
        }

        /// <summary>
        /// The first-transaction check runs only when the iterator is not at EOF. The type check
        /// comes after the field cache is filled, but a wrong type still throws before any record
        /// is written.
        /// </summary>
        void ISage50Import.CreateTransactions()
        {
            Transaction transaction;

            if (!_iterator.EOF)
            {
                _iterator.MoveFirst();

                transaction = _iterator.Item();
                String tranType = transaction.TransactionId;

                this.CacheTransactionFields(transaction);

                if (tranType != SAGE50_SL_CUSTOMER)
                {
                    throw new Exception(String.Format(Sage50Rsrc.INVALID_ENTRY_TRAN_ID, tranType, SAGE50_SL_CUSTOMER));
                }
            }

            // Each record is reported to the audit controller before CreateEntry runs, so it
            // counts as processed even when it is later skipped or rejected.
            while (_iterator.Read() == true)
            {
                transaction = _iterator.Item();
                _sageWrap.AuditController.OnProcess(_transformId, transaction);
                this.CreateEntry(transaction);         
            }
        }

        /// <summary>
        /// Must run before CreateTransactions, which reads every value stored here.
        /// </summary>
        void ISage50Import.Initialise(string transformId, Pelrobex.Data.Transform.TransactionIterator iterator, Pelrobex.Resources.eERPUpdateOperation updateOperation, Pelrobex.Resources.eTransformErrorAction errorAction, Sage50APIWrapper wrapper)
        {
            _transformId = transformId;
            _iterator = iterator;
            _errAction = errorAction;
            _updateOp = updateOperation;
            _sageWrap = wrapper;
            _application = wrapper.Application;

            return;
        }

        /// <summary>
        /// Does nothing, because each customer is already saved by Update inside CreateEntry.
        /// </summary>
        void ISage50Import.Post()
        {
            return;
        }

        /// <summary>
        /// Writes one customer record. Every return passes through the finally block, including the
        /// silent skips when an operation is not enabled and the error path.
        /// </summary>
        private void CreateEntry(Transaction transaction)
        {
			interop::SalesRecord customer = null;
            Boolean isInsert = false;
            Boolean saveAttempted = false;

            try
            {
                // The account reference decides between insert and update: a null result means no
                // customer has this reference.
                customer = _sageWrap.GetCustomerByRef(transaction.GetValueNullReturn("ACCOUNT_REF") as string);

                if (customer == null)
                {
                    // A new customer is created only when eInsert is set. Otherwise the record is
                    // skipped without an audit call or an error.
                    if ((_updateOp & Pelrobex.Resources.eERPUpdateOperation.eInsert) == Pelrobex.Resources.eERPUpdateOperation.eInsert)
                    {
                        isInsert = true;
                        customer = (interop::SalesRecord)_application.CreateObject("SalesRecord");

                        if (customer.AddNew() == false)
                        {
                            //this shouldn't happen 
                        }

                        // The reference is set explicitly on a new record. ACCOUNT_REF is also in
                        // the bulk field list, so it is written again below.
                        _sageWrap.SetField(customer, "ACCOUNT_REF", transaction);
                    }
                    else
                    {
                        //trying to update
                        return;
                    }
                }
                else
                {
                    // An existing customer is put into edit mode only when eUpdate is set. With
                    // insert-only settings, existing customers are left unchanged.
                    if ((_updateOp & Pelrobex.Resources.eERPUpdateOperation.eUpdate) == Pelrobex.Resources.eERPUpdateOperation.eUpdate)
                    {
                        customer.Edit();
                    }
                    else
                    {
                        //trying to insert
                        return;
                    }
                }

                //Set all string fields that don't need resolving
                _sageWrap.BulkSetField(customer, _customerFields, transaction);

                //Set special fields
                if (isInsert == true && transaction.HasField("CURRENCY") == true && transaction.IsFieldSet("CURRENCY") == true)
                {
                    // Currency is applied only on insert. The value must be a whole number from 1
                    // to 99 and is stored one lower, so "1" becomes 0 and "5" becomes 4. "0",
                    // "100" or non-numeric text throws, and the catch below handles that by the
                    // error action.
                    string currencyId = transaction.GetValue("CURRENCY") as String;
                    int id = 0;

                    if (int.TryParse(currencyId, out id) == true && id > 0 && id < 100)
                    {
                        _sageWrap.SetField(customer, "CURRENCY", id - 1);
                    }
                    else
                    {
                        throw new Sage50ImportException(String.Format(Sage50Rsrc.GENERIC_FIELD_REFERENCE_ERROR, "CURRENCY", currencyId));
                    }
                }

                // Fields that need resolving are set one at a time: the tax code, the references
                // passed with the name of a related object and one of its fields, and the discount
                // type mapped through the DiscountType enum.
                _sageWrap.SetTaxCodeField(customer, "DEF_TAX_CODE", transaction);
                _sageWrap.SetFieldForeignKeyObject(transaction, "ACCOUNT_STATUS", customer, "AccountStatusData", "STATUS", null, string.Empty);
                _sageWrap.SetFieldForeignKeyObject(transaction, "DEF_NOM_CODE", customer, "NominalRecord", "ACCOUNT_REF", null, string.Empty);
                _sageWrap.SetFieldForeignKeyObject(transaction, "COUNTRY_CODE", customer, "CountryCodeData", "COUNTRY_CODE", null, string.Empty);
                _sageWrap.SetFieldForeignKeyObject(transaction, "DEPT_NUMBER", customer, "DepartmentData", "NUMBER", null, string.Empty);
                _sageWrap.SetFieldByEnumeratedType(customer, "DISCOUNT_TYPE", transaction, typeof(interop.DiscountType));

                // Set before Update so that, if the save itself throws, the Continue branch does
                // not try to save the same record again.
                saveAttempted = true;
                customer.Update();

                // The audit call comes only after a successful Update. It reports insert or update
                // according to the branch that produced the record.
                if (isInsert == true)
                {
                    _sageWrap.AuditController.OnInsert(_transformId, transaction);
                }
                else
                {
                    _sageWrap.AuditController.OnUpdate(_transformId, transaction);
                }
            }
            catch (Exception pex)
            {
                // The error is written to the console and logged against the transaction before
                // the error action decides what happens next.
                Console.WriteLine(pex.Message);
                
                _sageWrap.LogError(transaction, pex, Sage50Rsrc.SL_CUST_IMP_ERR);

                switch (_errAction)
                {
                    case Pelrobex.Resources.eTransformErrorAction.eTransformErrorActionAbort:
                        // Abort rethrows so the whole import stops; the finally block still runs
                        // first.
                        throw;

                    case Pelrobex.Resources.eTransformErrorAction.eTransformErrorActionRejectRecord:
                        // RejectRecord drops this record without saving and lets the loop move on
                        // to the next one.
                        break;

                    // Continue saves whatever was set before the failure. For example, a new
                    // customer whose currency failed to parse is saved without the currency and
                    // without the special fields after it, and is audited as an insert.
                    case Pelrobex.Resources.eTransformErrorAction.eTransformErrorActionContinue:
                        // Nothing is saved when no customer was found or created, or when the
                        // save was already tried.
                        if (customer == null || saveAttempted)
                        {
                            break;
                        }
                        customer.Update();

                        if (isInsert == true)
                        {
                            _sageWrap.AuditController.OnInsert(_transformId, transaction);
                        }
                        else
                        {
                            _sageWrap.AuditController.OnUpdate(_transformId, transaction);
                        }

                        break;
                }

                return;
            }
            finally
            {
                // Runs for every record, including skipped and failed ones. If the current item is
                // no longer the Customer transaction, the iterator is moved back to its parent.
                if (_iterator.Item().TransactionId != SAGE50_SL_CUSTOMER)
                {
                    //strange things happen with the old workspace objects - this maintains the root transaction
                    _iterator.MoveParent();
                }

                customer = null;
            }
        }

        private void CacheTransactionFields(Transaction transaction)
        {
            // Lists the fields passed straight to BulkSetField on both insert and update.
            // CURRENCY, DEF_TAX_CODE, ACCOUNT_STATUS, DEF_NOM_CODE, COUNTRY_CODE, DEPT_NUMBER and
            // DISCOUNT_TYPE are left out because CreateEntry sets them separately.
            _customerFields = new String[]
            {
                "ACCOUNT_OPENED", 
                "ACCOUNT_REF", 
                "ADDRESS_1", 
                "ADDRESS_2", 
                "ADDRESS_3", 
                "ADDRESS_4", 
                "ADDRESS_5", 
                "ANALYSIS_1", 
                "ANALYSIS_2", 
                "ANALYSIS_3", 
                "BACS", 
                "BACS_REFERENCE", 
                "BANK_ACCOUNT_NAME", 
                "BANK_ACCOUNT_NUMBER", 
                "BANK_ADDITIONAL_REF1", 
                "BANK_ADDITIONAL_REF2", 
                "BANK_ADDITIONAL_REF3", 
                "BANK_ADDRESS_1", 
                "BANK_ADDRESS_2", 
                "BANK_ADDRESS_3", 
                "BANK_ADDRESS_4", 
                "BANK_ADDRESS_5", 
                "BANK_BICSWIFT", 
                "BANK_IBAN", 
                "BANK_NAME", 
                "BANK_ROLL_NUMBER", 
                "BANK_SORT_CODE", 
                "CAN_APPLY_CHARGES", 
                "CONTACT_NAME",
                "CREDIT_APP_RECEIVED", 
                "CREDIT_APPLIED_FOR", 
                "CREDIT_LIMIT", 
                "CREDIT_POSITION", 
                "CREDIT_REFERENCE", 
                "DATE_CREDIT_APP_RECEIVED", 
                "DEL_ADDRESS_1", 
                "DEL_ADDRESS_2", 
                "DEL_ADDRESS_3", 
                "DEL_ADDRESS_4", 
                "DEL_ADDRESS_5", 
                "DEL_CONTACT_NAME", 
                "DEL_FAX", 
                "DEL_NAME", 
                "DEL_TELEPHONE", 
                "DISCOUNT_RATE", 
                "DUNS_NUMBER", 
                "E_MAIL", 
                "EMAIL_2", 
                "EMAIL_3", 
                "FAX",
                "HOLD_MAIL", 
                "LAST_CREDIT_REV", 
                "NAME", 
                "NEXT_CREDIT_REV", 
                "OVERRIDE_PRODUCT_TAX", 
                "OVERRIDE_PRODUCT_NOMINAL", 
                "PRIORITY_TRADER",
                "SEND_INVOICES_ELECTRONICALLY", 
                "SEND_LETTERS_ELECTRONICALLY", 
                "PAYMENT_DUE_DAYS", 
                "SETTLEMENT_DISC_RATE", 
                "SETTLEMENT_DUE_DAYS", 
                "TELEPHONE", 
                "TELEPHONE_2", 
                "TERMS", 
                "TERMS_AGREED_FLAG", 
                "TRADE_CONTACT", 
                "VAT_REG_NUMBER", 
                "WWW", 
            };

            return;
        }

        private void DisposeObj(IDisposable obj)
        {
            if (obj != null)
            {
                obj.Dispose();
                obj = null;
            }
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            this.Dispose(true);

            // This object will be cleaned up by the Dispose method.
            // Therefore, you should call GC.SupressFinalize to
            // take this object off the finalization queue
            // and prevent finalization code for this object
            // from executing a second time.
            GC.SuppressFinalize(this);
        }

        #endregion
	}
}
