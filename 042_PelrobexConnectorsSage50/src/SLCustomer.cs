/*
 * Creates or updates Sage 50 customer records from a batch of transactions. CreateTransactions
 * checks the first transaction's ID, caches a fixed list of field names, then audits each
 * transaction and passes it to CreateEntry. CreateEntry finds the customer by ACCOUNT_REF, and
 * _updateOp decides whether a missing account is created or an existing one is edited. It then
 * copies the cached fields, maps CURRENCY for new customers, resolves the tax code, foreign keys
 * and discount type, and saves. Under Abort errors are rethrown; under Log a partly filled record
 * is still saved; otherwise the transaction is skipped. Initialise must run first.
 */
using System;

using Pelrobex.Utils;
using Pelrobex.Log;
using Pelrobex.Resources;
using Pelrobex.Data.Transform;

using sage50 = interop.sage50;

namespace Pelrobex.Connectors.Sage50
{
    internal class SLCustomer : ISage50Import, IDisposable
    {
        private const string SAGE50_SL_CUSTOMER = "Customer";

        private sage50.WorkSpace _application = null;
        /// <summary>
        /// Null until CacheTransactionFields fills it on the first transaction; BulkSetField in
        /// CreateEntry depends on it being set.
        /// </summary>
        private string[] _customerFields = null;
        private eTransformErrorAction _errAction;
        private TransactionIterator _iterator;
        private Sage50APIWrapper _sageWrap;
        private String _transformId;
        /// <summary>
        /// Bit flags; eCreate and eUpdate are tested separately, so either, both or neither may be
        /// allowed.
        /// </summary>
        private eERPUpdateOperation _updateOp;        

        #region ISage50Importer

        /// <summary>
        /// Explicit interface implementation, so these members are reachable only through an
        /// ISage50Import reference.
        /// </summary>
        void ISage50Import.Initialise(
            string transformId, 
            TransactionIterator iterator, 
            eERPUpdateOperation updateOperation, 
            eTransformErrorAction errorAction, 
            Sage50APIWrapper wrapper)
        {
            _transformId = transformId;
            _iterator = iterator;
            _errAction = errorAction;
            _updateOp = updateOperation;
            _sageWrap = wrapper;
            _application = wrapper.Application;
        }

        void ISage50Import.CreateTransactions()
        {
            if (!_iterator.EOF)
            {
                _iterator.MoveFirst();
                String imp_id = _iterator.Item().TransactionId;
                // Fields are cached before the ID check, so this also happens for a batch that is
                // then rejected.
                CacheTransactionFields(_iterator.Item());

                if (imp_id != SAGE50_SL_CUSTOMER)
                {                    
                    throw new Exception(
                        string.Format(
                            Sage50Rsrc.INVALID_ENTRY_TRAN_ID,
                            imp_id,
                            SAGE50_SL_CUSTOMER));
                }
            }

            while (_iterator.Read())
            {
                Transaction trn = _iterator.Item();
                _sageWrap.AuditController.OnProcess(_transformId, trn);

                CreateEntry(trn);
            }
        }

        /// <summary>
        /// Does nothing, because each record is already saved by Update inside CreateEntry.
        /// </summary>
        void ISage50Import.Post()
        {

        }
        #endregion

        #region Helpers
        /// <summary>
        /// Create a customer entry.
        /// </summary>
        /// <remarks>
        /// Assumes iterator has moved to the appropriate transaction.
        /// </remarks>
        private void CreateEntry(Transaction transaction)
        {
            // Declared outside the try so the catch block can decide whether a partial save is
            // possible.
            sage50.SalesRecord salesRec = null;
            bool isNewCustomer = false;
            bool saveAttempted = false;

            try
            {
                // CUSTOMER PROCESSING
                salesRec = _sageWrap.GetCustomerByRef(transaction.GetValueNullReturn("ACCOUNT_REF") as string);

                // Determine whether we are adding or updating a customer
                if (salesRec == null)
                {
                    // An unknown ACCOUNT_REF is skipped silently unless eCreate is set; the
                    // finally block still runs on this return. Example: with only eUpdate, new
                    // accounts are ignored.
                    if (((eERPUpdateOperation.eCreate & _updateOp) == eERPUpdateOperation.eCreate))
                    {
                        // create the new customer
                        isNewCustomer   = true;                        
                        // The object is created by its type name, and AddNew puts it into add mode
                        // before any field is set.
                        salesRec        = (sage50.SalesRecord)_application.CreateObject(typeof(sage50.SalesRecord).Name);
                        salesRec.AddNew();

                        _sageWrap.SetField(salesRec, "ACCOUNT_REF", transaction);
                    }
                    else
                        return;
                }
                else
                {
                    // An existing customer is skipped silently unless eUpdate is set; Edit must
                    // precede the field updates for Update to save them.
                    if (((eERPUpdateOperation.eUpdate & _updateOp) == eERPUpdateOperation.eUpdate))
                    {
                        // modify existing customer
                        salesRec.Edit();
                    }
                    else
                        return;
                }

                _sageWrap.BulkSetField(salesRec, _customerFields, transaction);

                // CURRENCY is applied only when creating; on an update it is ignored even if
                // supplied.
                if(isNewCustomer &&
                    transaction.HasField("CURRENCY") &&
                    transaction.IsFieldSet("CURRENCY"))
                {
                    string currency = transaction.GetValue("CURRENCY") as String;
                    int currIndex = 0;

                    // Pelrobex CURRENCY value must correspond to the built-in sage account currency
                    // API currently supports a max of 99 currencies on the account (we've chosen that one is sufficient % API overhead).
                    if (int.TryParse(currency, out currIndex) && currIndex > 0 && currIndex < 100)
                    {
                        // The stored value is one less than the supplied one: "1" becomes 0 and
                        // "99" becomes 98, while "0", "100" or non-numeric text throw.
                        _sageWrap.SetField(salesRec, "CURRENCY", currIndex - 1);
                    }
                    else
                    {
                        throw new Sage50ImportException(
                            string.Format(
                            Sage50Rsrc.GENERIC_FIELD_REFERENCE_ERROR, "CURRENCY", currency));
                    }
                }

                _sageWrap.SetTaxCodeField    (salesRec, "DEF_TAX_CODE",        transaction);

                // Foreign keys
                _sageWrap.SetFieldForeignKeyObject  (transaction, "ACCOUNT_STATUS", salesRec, typeof(sage50.AccountStatusData).Name,    "STATUS");
                _sageWrap.SetFieldForeignKeyObject  (transaction, "DEF_NOM_CODE",   salesRec, typeof(sage50.NominalRecord).Name,        "ACCOUNT_REF");
                _sageWrap.SetFieldForeignKeyObject  (transaction, "COUNTRY_CODE",   salesRec, typeof(sage50.CountryCodeData).Name,      "COUNTRY_CODE");
                _sageWrap.SetFieldForeignKeyObject  (transaction, "DEPT_NUMBER",    salesRec, typeof(sage50.DepartmentData).Name,       "NUMBER");
                // DISCOUNT_TYPE is mapped through the DiscountType enumeration rather than copied
                // as a raw value.
                _sageWrap.SetFieldByEnumeratedType  (salesRec, "DISCOUNT_TYPE",         transaction, typeof(sage50.DiscountType));

                // Set before Update, so a failure inside Update itself is not followed by a second
                // Update in the Log branch.
                saveAttempted = true;
                salesRec.Update();

                // Insert or update is audited only after Update returns without throwing.
                if(isNewCustomer)
                    _sageWrap.AuditController.OnInsert(_transformId, transaction);
                else
                    _sageWrap.AuditController.OnUpdate(_transformId, transaction);
            }
            catch (Exception exc)
            {
                // The message is written to the console as well as being logged through the
                // wrapper.
                Console.WriteLine(exc.Message);
                _sageWrap.LogError(transaction, exc, Sage50Rsrc.SL_CUST_IMP_ERR);

                switch (_errAction)
                {
                    case eTransformErrorAction.Abort:
                        throw;
                    // When a record exists and the failure came before the save, Log saves whatever
                    // fields were set and audits the record as though it had succeeded.
                    case eTransformErrorAction.Log:
                        // attempt to save anyway
                        if (salesRec == null || saveAttempted)
                            break;
                        // An exception from this second Update is not caught here and leaves
                        // CreateEntry.
                        salesRec.Update();

                        if(isNewCustomer)
                            _sageWrap.AuditController.OnInsert(_transformId, transaction);
                        else
                            _sageWrap.AuditController.OnUpdate(_transformId, transaction);

                        break;
                    // The record is left unsaved and the next transaction is processed.
                    case eTransformErrorAction.Ignore:
                        break;
                    default:
                        break;
                }
            }
            finally
            {
                // move to parent if not at the top
                if (_iterator.Item().TransactionId != SAGE50_SL_CUSTOMER)
                    _iterator.MoveParent();

                // The finally block runs on every exit, including the early returns and the
                // rethrow under Abort.
                salesRec = null;
            }
        }

        /// <summary>
        /// Applies fields defined on sales records.
        /// </summary>
        /// <remarks>
        /// This caching mechanism overcomes the problem of the sage SDK not containing
        /// certain fields on tax records end and containing additional fields on the suppliers
        /// end. Object reflection over the sales collection should not be done for performance
        /// reasons.
        /// </remarks>
        private void CacheTransactionFields(Transaction transaction)
        {
            // The transaction argument is not read, and the list is fixed. Fields that need
            // conversion or lookups are absent from it and set separately in CreateEntry:
            // CURRENCY, DEF_TAX_CODE, ACCOUNT_STATUS, DEF_NOM_CODE, COUNTRY_CODE, DEPT_NUMBER and
            // DISCOUNT_TYPE.
            _customerFields = new string[]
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
                    "WWW" 
                };
        }

        private void DisposeObj(IDisposable obj)
        {
            if(obj != null)
            {
                obj.Dispose();
                obj = null;
            }
        }
        #endregion

        #region IDisposable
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
        /// Releases nothing, so disposing this class leaves the wrapper passed to Initialise
        /// untouched.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
        }
        #endregion
    }
}
