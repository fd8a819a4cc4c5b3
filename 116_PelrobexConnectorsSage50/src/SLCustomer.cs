using System;
using Pelrobex.Utils;
using Pelrobex.Data.Transform;
using Pelrobex.Resources;
using interop.sage50;

namespace Pelrobex.Connectors.Sage50
{
    /// <summary>Implement the specific Sage customer import.</summary>
    class SLCustomer : ISage50Import, IDisposable
    {
        /// <summary>
        /// The TransactionId the first transaction must carry for this import.
        /// </summary>
        private const string SAGE50_SL_CUSTOMER = "Customer";

        Sage50APIWrapper _sageWrap;
        private WorkSpace _application;
        private TransactionIterator _iterator;
        private eTransformErrorAction _errAction;
        private string _transformId;
        private eERPUpdateOperation _updateOp;

        // update fields for a customer
        string[] _customerFields = null;

        #region ISage50Import Members

        /// <summary>
        /// Must run before CreateTransactions; the wrapper and iterator stay owned by the caller.
        /// </summary>
        void ISage50Import.Initialise(string transformId, TransactionIterator iterator,
            eERPUpdateOperation updateOperation, eTransformErrorAction errorAction,
            Sage50APIWrapper wrapper)
        {
            _transformId = transformId;
            _iterator = iterator;
            _errAction = errorAction;
            _updateOp = updateOperation;
            _sageWrap = wrapper;
            _application = wrapper.Application;
        }

        // create the set of transactions
        void ISage50Import.CreateTransactions()
        {
            // Only the first transaction is type-checked. An empty iterator skips the check and
            // creates nothing.
            if (!_iterator.EOF)
            {
                _iterator.MoveFirst();

                // evalute the transaction definition to determine whether it is one we expect
                Transaction transaction = _iterator.Item();
                string tranType = transaction.TransactionId;

                // The field list is fixed and does not depend on the transaction, so caching it
                // before the type check is harmless.
                CacheTransactionFields(transaction);
                if (tranType != SAGE50_SL_CUSTOMER)
                {
                   throw new Exception(String.Format(Sage50Rsrc.INVALID_ENTRY_TRAN_ID,
                        tranType, SAGE50_SL_CUSTOMER));
                }
            }

            // Every transaction is reported to the audit controller before its record is created,
            // including ones that later fail or are skipped.
            while (_iterator.Read())
            {
                // create a sales record entry
                Transaction transaction = _iterator.Item();
                _sageWrap.AuditController.OnProcess(_transformId, transaction);
                CreateEntry(transaction);
            }
        }

        #endregion

        void ISage50Import.Post()
        {
        }

        // create a single sales record entry within sage
        private void CreateEntry(Transaction transaction)
        {
            // An ACCOUNT_REF lookup decides between insert and modify. If the update operation
            // forbids that path, the record is skipped silently, with no audit entry.
            SalesRecord sageSL = null;
            bool insert = false;
            try
            {
                // create a new sales record if one doesn't exist, otherwise modify the one that does exist
                sageSL = _sageWrap.GetCustomerByRef(transaction.GetValueNullReturn("ACCOUNT_REF") as string);

                if (sageSL == null)
                {
                    // The update operation is a flag set, so insert and modify can be allowed
                    // together.
                    if ((_updateOp & eERPUpdateOperation.XML_ERP_UPDATE_INSERT) == eERPUpdateOperation.XML_ERP_UPDATE_INSERT)
                    {
                        // prepare for an insert
                        insert = true;

                        sageSL = (SalesRecord)_application.CreateObject("SalesRecord");
                        sageSL.AddNew();

                        // Writes the key straight after AddNew, so the new record carries its
                        // account reference.
                        _sageWrap.SetField(sageSL, "ACCOUNT_REF", transaction);
                    }
                    else
                    {
                        // no insert allowed in this case
                        return;
                    }
                }
                else
                {
                    if ((_updateOp & eERPUpdateOperation.XML_ERP_UPDATE_MODIFY) != eERPUpdateOperation.XML_ERP_UPDATE_MODIFY)
                    {
                        // no update allowed
                        return;
                    }
                    else
                    {
                        sageSL.Edit();
                    }
                }

                // The bulk field list is applied on both insert and edit.
                _sageWrap.BulkSetField(sageSL, _customerFields, transaction);

                // some special processing for certain fields (done only when the record is created)
                if ((insert) && (transaction.HasField("CURRENCY")) && (transaction.IsFieldSet("CURRENCY")))
                {
                    string curCode = transaction.GetValue("CURRENCY") as string;
                    int curRef = 0;
                    if ((Int32.TryParse(curCode, out curRef)) && (curRef > 0) && (curRef < 100))
                    {
                        // work out the ISO external code for the currency
                        _sageWrap.SetField(sageSL, "CURRENCY", curRef - 1);
                    }
                    else {
                        throw new Sage50ImportException(String.Format(Sage50Rsrc.GENERIC_FIELD_REFERENCE_ERROR, 
                            "CURRENCY", curCode));
                    }
                }

                _sageWrap.SetTaxCodeField(sageSL, "DEF_TAX_CODE", transaction);
                // Lookup fields: each one names the transaction field, the Sage object it refers
                // to, and the key field on that object.
                _sageWrap.SetFieldForeignKeyObject(transaction, "ACCOUNT_STATUS", sageSL, "AccountStatusData", "STATUS", null, "");
                _sageWrap.SetFieldForeignKeyObject(transaction, "DEF_NOM_CODE", sageSL, "NominalRecord", "ACCOUNT_REF", null, "");
                _sageWrap.SetFieldForeignKeyObject(transaction, "COUNTRY_CODE", sageSL, "CountryCodeData", "COUNTRY_CODE", null, "");
                _sageWrap.SetFieldForeignKeyObject(transaction, "DEPT_NUMBER", sageSL, "DepartmentData", "NUMBER", null, "");
                _sageWrap.SetFieldByEnumeratedType(sageSL, "DISCOUNT_TYPE", transaction, typeof(DiscountType));

                // Insert or update is audited only after Update succeeds.
                sageSL.Update();
                if (insert)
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
                System.Console.WriteLine(ex.Message);
                // uh-oh! something bad happened - report the error and decide what action to take
                _sageWrap.LogError(transaction, ex, Sage50Rsrc.SL_CUST_IMP_ERR);
                // Abort rethrows to stop the import. Write-continue saves the record as far as it
                // got and audits it. Any other action just skips the record after logging.
                switch (_errAction)
                {
                    case eTransformErrorAction.XML_TRAN_ERR_ACTION_ABORT:
                        // throw the exception up a level and we're done
                        throw;

                    case eTransformErrorAction.XML_TRAN_ERR_ACTION_WRITE_CONTINUE:
                        // save the record; as long as there are no more errors like this we'll be ok
                        if (sageSL == null)
                        {
                            break;
                        }
                        sageSL.Update();
                        if (insert)
                        {
                            _sageWrap.AuditController.OnInsert(_transformId, transaction);
                        }
                        else
                        {
                            _sageWrap.AuditController.OnUpdate(_transformId, transaction);
                        }

                        break;

                    default:
                        break;
                }
            }
            finally
            {
                // return to the parent node
                if (_iterator.Item().TransactionId != SAGE50_SL_CUSTOMER)
                {
                    _iterator.MoveParent();
                }

                sageSL = null;
            }
        }

        // cache the list of all transaction data fields as an array
        private void CacheTransactionFields(Transaction transaction)
        {
            // this is the list of transactions that should be available to the connector. They can still
            // be updated if not in here using table notations, but must exist in the meta dictionary.
            _customerFields = new string[] {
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

        #region IDisposable Implementation

        ~SLCustomer()
        {
            // Finalizer calls Dispose(false)
            Dispose(false);
        }

        /// <summary>Dispose of all resources used by the object instance.</summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void DisposeObj(System.IDisposable obj)
        {
            if (obj != null)
            {
                obj.Dispose();
                obj = null;
            }
        }

        /// <summary>
        /// Releases nothing; the wrapper, application and iterator all belong to the caller.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
        }

        #endregion
    }
}
