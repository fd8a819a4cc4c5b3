/*
 * Imports customer delivery addresses into Sage 200, reading one record at a time from a
 * transaction iterator. CreateTransactions checks that the first record has the expected
 * transaction id, notes which optional fields its layout carries, and then hands every record to
 * CreateEntry. CreateEntry finds the customer, looks for an existing address with the same
 * Description, and then either updates that address or adds a new one, depending on the
 * update-operation flags. Initialise must run before CreateTransactions, and
 * CacheTransactionFields creates the address collection that CreateEntry searches. Errors are
 * logged, and they stop the import only when the error action is StopTransform.
 */
using Pelrobex.Data.Transform;
using Pelrobex.Log;
using Pelrobex.Resources;
using Sage.Accounting.Common;
using Sage.Accounting.SalesLedger;
using Sage.Accounting.SOP;
using Sage.Accounting.SystemManager;
using Sage.Accounting.TaxModule;
using Sage.ObjectStore;
using System;

namespace Pelrobex.Connectors45.Sage200
{
    class SOPDeliveryAddress : ISage200Import, IDisposable
    {
        /// <summary>
        /// The transaction id every header record must carry. The finally block in CreateEntry also
        /// compares against it to tell whether the iterator was left on some other record.
        /// </summary>
        const string SAGE200_SOP_ADDRESS = "SOPDeliveryAddress";
        public bool IsPrintJob
        {
            get { return false; }
        }

        string _transformId;
        TransactionIterator _iterator;
        eTransformErrorAction _errAction;
        eERPUpdateOperation _updateOp;
        Sage200APIWrapper _sageWrap;

        Sage.Accounting.Application _application;
        CustDeliveryAddresses _addresses;

        /// <summary>
        /// These are read once from the first record's layout, so every later record is assumed to
        /// share it. IsFieldSet still decides, record by record, whether a value is present.
        /// </summary>
        bool _hasTaxCode;
        bool _hasCountryCode;
        bool _hasAddressCountryCode;

        public void Initialise(string transformId, TransactionIterator iterator,
            eERPUpdateOperation updateOperation, eTransformErrorAction errorAction, Sage200APIWrapper wrapper)
        {
            _transformId = transformId;
            _iterator = iterator;
            _errAction = errorAction;
            _updateOp = updateOperation;
            _sageWrap = wrapper;
            _application = wrapper.Application;
        }

        public void CreateTransactions()
        {
            // Only the first record is inspected here. An empty iterator skips the check and
            // leaves _addresses unset.
            if (!_iterator.EOF)
            {
                _iterator.MoveFirst();
                Transaction transaction = _iterator.Item();

                string transactionName = transaction.TransactionId;

                CacheTransactionFields(transaction);

                // The field flags are cached before this check, but a wrong id throws out of the
                // whole import, not per record.
                if (transactionName != SAGE200_SOP_ADDRESS)
                {
                    throw new Exception(String.Format(Sage200Rsrc.INVALID_ENTRY_TRAN_ID, transactionName, SAGE200_SOP_ADDRESS));
                }
            }

            int count = 0;

            while (_iterator.Read())
            {
                Transaction transaction = _iterator.Item();

                _sageWrap.AuditController.OnProcess(_transformId, transaction);

                CreateEntry(transaction);

                count++;
                // The running count is passed by reference to the memory manager after each
                // record.
                MemoryManager.UpdateReleaseMemory(ref count);
            }
        }

        public void Post()
        {
            throw new NotImplementedException();
        }

        void CacheTransactionFields(Transaction transaction)
        {
            // A single collection is reused for every Find in CreateEntry.
            _addresses = new CustDeliveryAddresses();

            _hasTaxCode = transaction.HasField("TaxCode");
            _hasCountryCode = transaction.HasField("CountryCode");
            _hasAddressCountryCode = transaction.HasField("AddressCountryCode");
        }

        private void CreateEntry(Transaction transaction)
        {
            CustDeliveryAddress address = null;
            bool doAdd = false;
            Customer customer = null;

            try
            {
                // GetValueNullReturn may give null. If the lookup then finds no customer, the
                // import exception below is logged by the catch like any other record error.
                string custRef = transaction.GetValueNullReturn("Customer") as string;

                customer = _sageWrap.GetCustomerByRef(custRef);

                if (customer == null)
                {
                    throw new Sage200ImportException(String.Format(Sage200Rsrc.SL_INVALID_CUSTOMER, custRef));
                }

                // An address counts as existing when both the customer key and the Description
                // match. Changing the Description therefore adds a new address rather than
                // renaming the old one.
                Query query = new Query();
                query.Filters.Add(new Filter("CustomerDbKey", customer.PrimaryKey.GetDbKey()));
                query.Filters.Add(new Filter("Description", transaction.GetValue("Description")));

                _addresses.Find(query);

                // eERPUpdateOperation is tested as bit flags. With Insert only, a matching address
                // leaves address null. With Update only, a missing one does the same. Setting both
                // gives an upsert.
                if (_addresses.First != null)
                {
                    if ((_updateOp & eERPUpdateOperation.Update) == eERPUpdateOperation.Update)
                    {
                        address = _addresses.First;
                    }
                }
                else
                {
                    if ((_updateOp & eERPUpdateOperation.Insert) == eERPUpdateOperation.Insert)
                    {
                        address = (CustDeliveryAddress)_addresses.AddNew();
                        doAdd = true;
                    }
                }

                // The record is skipped without an insert or update audit entry. The finally block
                // still runs.
                if (address == null)
                {
                    return;
                }

                CountryCode code = null;
                CountryCode addressCode = null;
                TaxCode taxCode = null;

                // Each lookup happens only when the layout has the field and this record sets it.
                // Otherwise null is passed to SetField.
                if (_hasCountryCode && transaction.IsFieldSet("CountryCode"))
                {
                    code = _sageWrap.GetCountryByCode(transaction.GetValue("CountryCode") as string);
                }

                if (_hasTaxCode && transaction.IsFieldSet("TaxCode"))
                {
                    string taxCodeId = transaction.GetValue("TaxCode") as string;
                    // Int32.Parse throws on a non-numeric TaxCode, for example "T1". The exception
                    // reaches the catch and is logged against this record.
                    taxCode = _sageWrap.GetTaxCodeById(Int32.Parse(taxCodeId));
                }

                if (_hasAddressCountryCode && transaction.IsFieldSet("AddressCountryCode"))
                {
                    addressCode = _sageWrap.GetCountryByCode(transaction.GetValue("AddressCountryCode") as string);
                }

                // Some calls pass an already resolved object. The others pass the transaction
                // itself as the source.
                _sageWrap.SetField(address, "Customer", customer);
                _sageWrap.SetField(address, "Description", transaction);
                _sageWrap.SetField(address, "PostalName", transaction);
                _sageWrap.SetField(address, "AddressLine1", transaction);
                _sageWrap.SetField(address, "AddressLine2", transaction);
                _sageWrap.SetField(address, "AddressLine3", transaction);
                _sageWrap.SetField(address, "AddressLine4", transaction);
                _sageWrap.SetField(address, "PostCode", transaction);
                _sageWrap.SetField(address, "City", transaction);
                _sageWrap.SetField(address, "County", transaction);
                _sageWrap.SetField(address, "AddressCountryCode", addressCode);
                _sageWrap.SetField(address, "Contact", transaction);
                _sageWrap.SetField(address, "TelephoneNo", transaction);
                _sageWrap.SetField(address, "FaxNo", transaction);
                _sageWrap.SetField(address, "EmailAddress", transaction);
                _sageWrap.SetField(address, "TaxNo", transaction);
                _sageWrap.SetField(address, "TaxCode", taxCode);
                _sageWrap.SetField(address, "CountryCode", code);
                _sageWrap.SetField(address, "ThisIsDefaultAddress", transaction);

                // Update saves both new and existing addresses. doAdd only chooses which audit
                // event follows.
                address.Update();

                if (doAdd)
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
                _sageWrap.LogError(transaction, ex, Sage200Rsrc.SOP_ADDRESS_IMP_ERR);

                // StopTransform rethrows and ends the import. Any other action drops this record
                // and moves on to the next.
                switch (_errAction)
                {
                    case eTransformErrorAction.StopTransform: throw;
                    default: break;
                }
            }
            finally
            {
                // If processing left the iterator on a record with another id, this returns to the
                // parent so the Read loop in CreateTransactions continues at header level.
                if (_iterator.Item().TransactionId != SAGE200_SOP_ADDRESS) _iterator.MoveParent();

                // Each customer loaded for a record is disposed here, whether the record
                // succeeded, failed or was skipped.
                if (customer != null)
                {
                    customer.Dispose();
                }
            }
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases the wrapper, the application and the address collection only on an explicit
        /// Dispose. The finalizer path touches nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                _iterator = null;

                DisposeObj(_sageWrap);
                DisposeObj(_application);
                DisposeObj(_addresses);
            }
        }

        /// <summary>
        /// Setting obj to null changes only the local parameter. The caller's field keeps its
        /// reference.
        /// </summary>
        void DisposeObj(IDisposable obj)
        {
            if (obj != null)
            {
                obj.Dispose();
                obj = null;
            }
        }

        ~SOPDeliveryAddress()
        {
            Dispose(false);
        }

        #endregion
    }
}
