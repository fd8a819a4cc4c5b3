/*
 * Creates or updates Sage 50 supplier records from "Supplier" rows, as far as the update-operation
 * flags allow. CreateTransactions fills the list of directly copied field names, checks the entry
 * type and passes each row to CreateEntry. CreateEntry finds the supplier by ACCOUNT_REF, then
 * either starts a new record or edits the existing one. It copies the listed fields in bulk and
 * sets the currency on new records only. It then resolves the tax code and lookup fields, saves
 * the record and reports an insert or update to the audit controller.
 */
using System;
using Pelrobex.Data.Transform;
using Pelrobex.Resources;
using sage = interop.sage50;

namespace Pelrobex.Connectors.Sage50
{
     internal class PLSupplier : ISage50Import, IDisposable
    {
        #region Constants

        #region Constants : Integer

        #endregion

        #region Constants : String

        const string SAGE50_PL_SUPPLIER = "Supplier";
       
        #endregion

        #endregion

        #region Fields

        sage.WorkSpace _application;
        eTransformErrorAction _errAction;
        TransactionIterator _iterator;
        Sage50APIWrapper _sageWrap;
        string[] _supplierFields;
        string _transformId;
        eERPUpdateOperation _updateOp;

        #endregion

        #region Methods

        #region Public Methods

        void ISage50Import.Initialise(string transformId, TransactionIterator iterator, eERPUpdateOperation updateOperation, eTransformErrorAction errorAction, Sage50APIWrapper wrapper)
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
                Transaction iteratorItem = _iterator.Item();
                string tranId = iteratorItem.TransactionId;
                // The field list is fixed and does not depend on the row. It is filled before the
                // type check and used by every CreateEntry call.
                CacheTransactionFields(iteratorItem);
                if (tranId != SAGE50_PL_SUPPLIER)
                {
                    throw new Exception(string.Format(Sage50Rsrc.INVALID_ENTRY_TRAN_ID, tranId, SAGE50_PL_SUPPLIER));
                }

                while (_iterator.Read())
                {
                    Transaction tran = _iterator.Item();
                    _sageWrap.AuditController.OnProcess(_transformId, tran);
                    CreateEntry(tran);
                }
            }
        }

        void ISage50Import.Post() { }

        #endregion

        #region Private Methods

        private void CreateEntry(Transaction transaction)
        {
            sage.PurchaseRecord supplier = null;
            bool isNewEntry = false;
            try
            {
                supplier = _sageWrap.GetSupplierByRef(transaction.GetValueNullReturn("ACCOUNT_REF") as string);    

                if (supplier == null)
                {
                    // The flags are tested bitwise. Without ADD an unknown supplier is skipped
                    // silently: no error and no audit insert, though the finally block still runs.
                    if ((_updateOp & eERPUpdateOperation.ADD) == eERPUpdateOperation.ADD)
                    {
                        isNewEntry = true;
                        supplier = (sage.PurchaseRecord)_application.CreateObject("PurchaseRecord");
                        supplier.AddNew();
                        _sageWrap.SetField(supplier, "ACCOUNT_REF", transaction);
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    // Without UPDATE an existing supplier is left untouched and no audit event is
                    // raised.
                    if ((_updateOp & eERPUpdateOperation.UPDATE) == eERPUpdateOperation.UPDATE)
                    {
                        supplier.Edit();
                    }
                    else
                    {
                        return; // skip update
                    }
                }

                // Copies every name in _supplierFields. CURRENCY, DEF_TAX_CODE and the lookup
                // fields below are not in that list, so they are set separately.
                _sageWrap.BulkSetField(supplier, _supplierFields, transaction);

                // The currency is set only when creating a supplier, so an existing supplier keeps
                // its currency even if the row supplies one. The value must parse as an integer
                // from 1 to 99 and is stored one lower: "1" becomes 0, while "0", "100" or a
                // non-numeric value raises an error.
                if (isNewEntry && transaction.HasField("CURRENCY") && transaction.IsFieldSet("CURRENCY"))
                {
                    string value = transaction.GetValue("CURRENCY") as string;
                    int currencyNo = 0;
                    if (int.TryParse(value, out currencyNo) && currencyNo > 0 && currencyNo < 100)
                    {
                        _sageWrap.SetField(supplier, "CURRENCY", currencyNo - 1);
                    }
                    else
                    {
                        throw new Sage50ImportException(String.Format(Sage50Rsrc.GENERIC_FIELD_REFERENCE_ERROR, "CURRENCY", value));
                    }
                }

                // DEF_TAX_CODE goes through the tax-code helper rather than the bulk copy.
                _sageWrap.SetTaxCodeField(supplier, "DEF_TAX_CODE", transaction);
                
                // Each lookup field names its Sage record type and key field. The source record is
                // null and the default field is empty, unlike the invoice lines, which pass the
                // account's own defaults.
                _sageWrap.SetFieldForeignKeyObject(transaction, "CREDIT_BUREAU", supplier, "CreditWWWData", "NAME", null, string.Empty);
                _sageWrap.SetFieldForeignKeyObject(transaction, "ACCOUNT_STATUS", supplier, "AccountStatusData", "STATUS", null, string.Empty );
                _sageWrap.SetFieldForeignKeyObject(transaction, "DEF_NOM_CODE", supplier, "NominalRecord", "ACCOUNT_REF", null, string.Empty);
                _sageWrap.SetFieldForeignKeyObject(transaction, "COUNTRY_CODE", supplier, "CountryCodeData", "COUNTRY_CODE", null, string.Empty);
                _sageWrap.SetFieldForeignKeyObject(transaction, "DEPT_NUMBER", supplier, "DepartmentData", "NUMBER", null, string.Empty);

                supplier.Update();

                if (isNewEntry)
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
                _sageWrap.LogError(transaction, ex, Sage50Rsrc.PL_SUPPLIER_IMP_ERR);
                // StopTransform rethrows. ContinueProcess only logs, leaving the new or edited
                // record unsaved. Skip saves whatever was set before the failure and audits it as
                // an insert or update. If no record was obtained, Skip does nothing more, and an
                // exception from its Update leaves the method.
                switch (_errAction)
                {
                    case eTransformErrorAction.StopTransform:
                        throw;
                    case eTransformErrorAction.ContinueProcess:
                        break;
                    case eTransformErrorAction.Skip:
                        if (supplier == null)
                            break;
                        supplier.Update();
                        if (isNewEntry)
                        {
                            _sageWrap.AuditController.OnInsert(_transformId, transaction);
                        }
                        else
                        {
                            _sageWrap.AuditController.OnUpdate(_transformId, transaction);
                        }
                        break;
                }
            }
            finally
            {
                // Returns the iterator to the header level if it was left on a child row.
                if (_iterator.Item().TransactionId != SAGE50_PL_SUPPLIER)
                    _iterator.MoveParent();

                supplier = null;
            }
        }

        private void CacheTransactionFields(Transaction transaction)
        {

            // Field names that BulkSetField copies one-to-one from the row onto the supplier
            // record.
            _supplierFields = new string[] { 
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
            if (obj != null)
            {
                obj.Dispose();
                obj = null;
            }
        }

        #region Destructors

        ~PLSupplier()
        {
            Dispose(false);
        }

        #endregion

        #region Implement IDisposable

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Nothing is released here, and the wrapper passed to Initialise is not disposed by this
        /// class, unlike PLPayment.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
        }

        #endregion

        #endregion
        #endregion
    }
}
