/*
 * Imports supplier transactions into the Sage 50 purchase ledger, with one PurchaseRecord per
 * transaction. Initialise must run first to store the iterator, the update-operation flags, the
 * error action and the shared Sage50APIWrapper. CreateTransactions then checks that the first
 * transaction is a supplier, loads the list of supplier field names and hands each transaction the
 * iterator reads to CreateEntry. CreateEntry finds or creates the record by ACCOUNT_REF, writes
 * plain, currency, tax-code and lookup-checked fields through the wrapper, then saves it and
 * reports the insert or update to the wrapper's audit controller. Post does nothing because each
 * record is saved as it is processed.
 */
using System;
using Pelrobex.Connectors.Sage50.Resources;
using Pelrobex.Data.Transform;
using Pelrobex.Log;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.DTO;
using sage50 = interop.sage50;

namespace Pelrobex.Connectors.Sage50
{
    /// <summary>
    /// Imports a transaction into Sage as a Purchase Ledger supplier.
    /// </summary>
    internal class PLSupplier : ISage50Import, IDisposable
    {
        /// <summary>
        /// Transaction id the first transaction must carry; after each entry it also decides
        /// whether the iterator has to step back to its parent.
        /// </summary>
        private const string SAGE50_PL_SUPPLIER = "Supplier";
        private sage50.WorkSpace _application;
        /// <summary>
        /// Field names copied by BulkSetField; stays null until CreateTransactions calls
        /// CacheTransactionFields, so CreateEntry relies on that call having run first.
        /// </summary>
        private string[] _supplierFields;
        private eTransformErrorAction _errAction;
        private TransactionIterator _iterator;
        /// <summary>
        /// Bit flags tested separately: the Insert bit allows creating missing suppliers and the
        /// Update bit allows editing existing ones.
        /// </summary>
        private eERPUpdateOperation _updateOp;
        private string _transformId;
        private Sage50APIWrapper _sageWrap;

        /// <summary>
        /// Must be called before CreateTransactions; the workspace is taken from the wrapper, so
        /// this class and the wrapper work on the same Sage connection.
        /// </summary>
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
            // The type check and the field-cache setup run only when the iterator has items; an
            // empty iterator goes straight to the read loop.
            if (!_iterator.EOF)
            {
                _iterator.MoveFirst();
                Transaction currentTran = _iterator.Item();
                string tranTypeId = currentTran.TransactionId;
                //cache the field references for quick lookup when iterating over
                //all available fields and not the mapped one provided by the Transformer
                CacheTransactionFields(currentTran);

                // Only the first transaction's id is checked; a mismatch aborts the whole import
                // before any record is written, and the message carries the found and expected
                // ids.
                if (tranTypeId != PLSupplier.SAGE50_PL_SUPPLIER)
                {
                    throw new Exception(string.Format(Sage50Rsrc.INVALID_ENTRY_TRAN_ID, tranTypeId, PLSupplier.SAGE50_PL_SUPPLIER));
                }
            }

            while (_iterator.Read())
            {
                Transaction tran = _iterator.Item();

                // The audit controller hears of each transaction before its record is written, and
                // separately of the insert or update afterwards.
                _sageWrap.AuditController.OnProcess(_transformId, tran);

                CreateEntry(tran);
            }
        }        
        
        ///<summary>
        ///Do nothing implementation. Use the CreateEntry for individual transaction
        ///post.
        ///</summary>
        void ISage50Import.Post() { }

        private void CreateEntry(Transaction transaction)
        {
            // supplier and insert are declared outside the try so the catch block can save the
            // same record and audit it as an insert or an update.
            sage50.PurchaseRecord supplier = null;
            bool insert = false;

            try
            {
                supplier = _sageWrap.GetSupplierByRef(transaction.GetValueNullReturn("ACCOUNT_REF") as string);
                // GetSupplierByRef returns null when no record matches ACCOUNT_REF, which sends
                // control to the insert branch.
                if(supplier == null)
                {
                    // A missing supplier without the Insert flag is skipped without error; the
                    // finally block still runs on this early return.
                    if ((_updateOp & eERPUpdateOperation.Insert) == eERPUpdateOperation.Insert)
                    {
                        insert = true;
                        supplier = (sage50.PurchaseRecord)_application.CreateObject("PurchaseRecord");                        
                        supplier.AddNew();
                        // The new record gets its key from the transaction before the bulk copy;
                        // if ACCOUNT_REF is not mapped or holds a list, SetField leaves it unset.
                        _sageWrap.SetField(supplier, "ACCOUNT_REF", transaction);
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    // An existing supplier without the Update flag is skipped; with the flag, Edit
                    // puts the found record into edit mode so that the later Update saves the
                    // changes.
                    if ((_updateOp & eERPUpdateOperation.Update) != eERPUpdateOperation.Update)
                    {
                        return;
                    }
                    supplier.Edit();
                }

                // Each listed field is copied only if the transaction maps and sets it and its
                // value is not an ArrayList, so absent columns leave the record's values as they
                // are.
                _sageWrap.BulkSetField(supplier, _supplierFields, transaction);

                // Currency is written only for new suppliers; on updates the existing currency is
                // kept even when the transaction supplies one.
                if ( insert && transaction.HasField("CURRENCY") &&
                    transaction.HasField("CURRENCY"))
                {
                    string curr = transaction.GetValue("CURRENCY") as string;
                    int currCode = 0;
                    // Accepts 1 to 99 and stores one less, so "1" becomes 0 and "3" becomes 2;
                    // "0", "100" or text that is not a whole number throws and goes to the catch
                    // block.
                    if (int.TryParse(curr, out currCode) &&
                        currCode > 0 && currCode < 100)
                    {
                        _sageWrap.SetField(supplier, "CURRENCY", currCode - 1);
                    }
                    else
                    {
                        throw new Sage50ImportException(
                            string.Format(Sage50Rsrc.GENERIC_FIELD_REFERENCE_ERROR, "CURRENCY", curr));
                    }
                }

                // A code such as "T09" or "9" is stored as the integer 9; a missing code or one
                // outside 0 to 99 leaves DEF_TAX_CODE untouched.
                _sageWrap.SetTaxCodeField(supplier, "DEF_TAX_CODE", transaction);

                // Each lookup below writes the transaction value only after finding it in the
                // named Sage object, and throws if it is not there. Because the default record is
                // null, a field the transaction does not map is written as an empty string.
                _sageWrap.SetFieldForeignKeyObject(
                                    transaction,
                                    "CREDIT_BUREAU",
                                    supplier,
                                    "CreditWWWData",
                                    "NAME",
                                    null,
                                    string.Empty);

                _sageWrap.SetFieldForeignKeyObject(
                                    transaction,
                                    "ACCOUNT_STATUS",
                                    supplier,
                                    "AccountStatusData",
                                    "STATUS",
                                    null,
                                    string.Empty);

                _sageWrap.SetFieldForeignKeyObject(
                                    transaction,
                                    "DEF_NOM_CODE",
                                    supplier,
                                    "NominalRecord",
                                    "ACCOUNT_REF",
                                    null,
                                    string.Empty);

                _sageWrap.SetFieldForeignKeyObject(
                                    transaction,
                                    "COUNTRY_CODE",
                                    supplier,
                                    "CountryCodeData",
                                    "COUNTRY_CODE",
                                    null,
                                    string.Empty);

                _sageWrap.SetFieldForeignKeyObject(
                                    transaction,
                                    "DEPT_NUMBER",
                                    supplier,
                                    "DepartmentData",
                                    "NUMBER",
                                    null,
                                    string.Empty);

                // Nothing is saved until this call; an exception in any earlier step leaves the
                // record unsaved unless the Continue error action saves it in the catch block.
                supplier.Update();

                if(insert)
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
                // The failure is printed to the console and logged against the transaction before
                // the error action decides what happens next.
                Console.WriteLine(e.Message);
                _sageWrap.LogError(
                    transaction,
                    e,
                    Sage50Rsrc.PL_SUPPLIER_IMP_ERR);
                //we don't want to disturb the flow of the transaction iteration
                //send back up nested iteration
                switch (_errAction)
                {
                    // Stop rethrows with the original stack trace, which ends the read loop in
                    // CreateTransactions.
                    case eTransformErrorAction.Stop:
                        throw;
                    // Continue saves whatever fields were set before the failure and audits the
                    // record like a success. Any other error action only logs, so the record stays
                    // unsaved and CreateEntry returns normally.
                    case eTransformErrorAction.Continue:
                        supplier.Update();
                        if (insert)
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
                // Runs on every exit, including the early returns: if the iterator is left on an
                // item that is not a supplier transaction, MoveParent steps it back up a level
                // before the next Read.
                if (_iterator.Item().TransactionId != PLSupplier.SAGE50_PL_SUPPLIER)
                {
                    _iterator.MoveParent();
                }

                supplier = null;
            }
        }

        /// <summary>
        /// Sets the fixed list of supplier fields that are copied as they are. CURRENCY,
        /// DEF_TAX_CODE and the five lookup-checked fields are not in the list, because CreateEntry
        /// writes them separately with their own checks.
        /// </summary>
        private void CacheTransactionFields(Transaction transaction)
        {
            _supplierFields = new string[]
            {
                            "ACCOUNT_OPENED", "ACCOUNT_REF", "ADDRESS_1", "ADDRESS_2", "ADDRESS_3", "ADDRESS_4",
                            "ADDRESS_5", "ANALYSIS_1", "ANALYSIS_2", "ANALYSIS_3", "BACS", "BACS_REFERENCE",
                            "BANK_ACCOUNT_NAME", "BANK_ACCOUNT_NUMBER", "BANK_ADDITIONAL_REF1",
                            "BANK_ADDITIONAL_REF2", "BANK_ADDITIONAL_REF3", "BANK_ADDRESS_1", "BANK_ADDRESS_2",
                            "BANK_ADDRESS_3", "BANK_ADDRESS_4", "BANK_ADDRESS_5", "BANK_BICSWIFT", "BANK_IBAN",
                            "BANK_NAME", "BANK_ROLL_NUMBER", "BANK_SORT_CODE", "CAN_APPLY_CHARGES", "CONTACT_NAME",
                            "CREDIT_APP_RECEIVED", "CREDIT_APPLIED_FOR", "CREDIT_LIMIT", "CREDIT_POSITION",
                            "CREDIT_REFERENCE", "DATE_CREDIT_APP_RECEIVED", "DEL_ADDRESS_1", "DEL_ADDRESS_2",
                            "DEL_ADDRESS_3", "DEL_ADDRESS_4", "DEL_ADDRESS_5", "DEL_CONTACT_NAME", "DEL_FAX",
                            "DEL_NAME", "DEL_TELEPHONE", "DISCOUNT_RATE", "DUNS_NUMBER", "E_MAIL", "EMAIL_2", "EMAIL_3",
                            "FAX", "HOLD_MAIL", "LAST_CREDIT_REV", "NAME", "NEXT_CREDIT_REV", "OVERRIDE_PRODUCT_TAX",
                            "OVERRIDE_PRODUCT_NOMINAL", "PRIORITY_TRADER", "SEND_INVOICES_ELECTRONICALLY",
                            "SEND_LETTERS_ELECTRONICALLY", "PAYMENT_DUE_DAYS", "SETTLEMENT_DISC_RATE",
                            "SETTLEMENT_DUE_DAYS", "TELEPHONE", "TELEPHONE_2", "TERMS", "TERMS_AGREED_FLAG",
                            "TRADE_CONTACT", "VAT_REG_NUMBER", "WWW"
            };
        }

        #region IDisposable Members

        /// <summary>
        /// The finalizer and Dispose both route to Dispose(bool), which has no cleanup in this
        /// class; the wrapper and its workspace are not released here.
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

        protected virtual void Dispose(bool disposing)
        {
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
    }
}
