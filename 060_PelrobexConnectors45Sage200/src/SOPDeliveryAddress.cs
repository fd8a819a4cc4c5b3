/*
 * Imports customer delivery addresses into Sage 200 from a transaction iterator, inserting or
 * updating one address record per transaction. Initialise stores the iterator, the API wrapper and
 * the update and error settings, and must run before CreateTransactions. CreateTransactions reads
 * the first record to fix which optional columns exist and to check the transaction id, then
 * passes every record to CreateEntry. CreateEntry finds the customer, matches an existing address
 * by customer key and Description, and writes and audits it when the update flags allow. A failed
 * record is logged, and processing stops only when the error action is Abort.
 */
using System;
using Sage.Common.DataAccess;
using Sage.Common.Metadata;
using Sage.ObjectStore;
using Sage.Accounting.Common;
using Sage.Accounting.SalesLedger;
using Sage.Accounting.Financials;
using Sage.Accounting.SOP;
using Pelrobex.Resources;
using Pelrobex.Data.Transform.InteropThunk;


namespace Pelrobex.Connectors45.Sage200
{
    class SOPDeliveryAddress : ISage200Import, IDisposable
    {
        /// <summary>
        /// Expected transaction id of the first record; the finally block in CreateEntry also
        /// compares against it to decide whether to step the iterator back to its parent.
        /// </summary>
        private const string SAGE200_SOP_ADDRESS = "SOPDeliveryAddress";
        private String _transformId;
        private TransactionIterator _iterator;
        private eTransformErrorAction _errAction;
        private eERPUpdateOperation _updateOp;
        private Sage200APIWrapper _sageWrap;

        Sage.Accounting.Application _application;

        /// <summary>
        /// Created in CacheTransactionFields and reused for every lookup, so CreateEntry depends on
        /// that call having run first.
        /// </summary>
        Sage.Accounting.SOP.CustDeliveryAddresses _addresses;
        /// <summary>
        /// These three flags come only from the first transaction, so every later record is treated
        /// as having the same columns.
        /// </summary>
        private Boolean _hasTaxCode;
        private Boolean _hasCountryCode;
        private Boolean _hasAddressCountryCode;

        #region ISage200Import Members

        public bool IsPrintJob
        {
            get { return false; }
        }

        /// <summary>
        /// The application is taken from the wrapper and is disposed together with the wrapper in
        /// Dispose.
        /// </summary>
        public void Initialise(String transformId, TransactionIterator iterator, eERPUpdateOperation updateOperation, eTransformErrorAction errorAction, Sage200APIWrapper wrapper)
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
            // Both caching and the id check happen only when there is data; caching runs before
            // the check, so the flags are set even when the check throws.
            if (!_iterator.EOF)
            {
                _iterator.MoveFirst();
                Transaction transaction = _iterator.Item;

                string tranId = transaction.TransactionId();
                CacheTransactionFields(transaction);
                if (tranId != SAGE200_SOP_ADDRESS)
                    throw new Exception(string.Format(Sage200Rsrc.INVALID_ENTRY_TRAN_ID, tranId, SAGE200_SOP_ADDRESS));
            }

            // Counts records since the last memory release; it is passed by reference to
            // MemoryManager after each record.
            Int32 memCount = 0;
            while (_iterator.Read())
            {
                Transaction t = _iterator.Item;
                _sageWrap.AuditController.OnProcess(_transformId, t);
                CreateEntry(t);
                memCount++;
                MemoryManager.UpdateReleaseMemory(ref memCount);
            }
        }

        /// <summary>
        /// Has nothing to do, because each address is already saved by Update inside CreateEntry.
        /// </summary>
        public void Post()
        {
        }

        #endregion

        private void CacheTransactionFields(Transaction transaction)
        {
            _addresses = new CustDeliveryAddresses();
            _hasTaxCode = transaction.HasField("TaxCode");
            _hasCountryCode = transaction.HasField("CountryCode");
            _hasAddressCountryCode = transaction.HasField("AddressCountryCode");
        }

        private void CreateEntry(Transaction transaction)
        {
            // Stays null when the update flags do not allow the needed action, and the record is
            // then skipped.
            CustDeliveryAddress deliveryAddress = null;
            bool addedNew = false;
            Customer customer = null;

            try
            {
                string custCode = transaction.GetValueNullReturn("Customer") as String;
                customer = _sageWrap.GetCustomerByRef(custCode);

                if (customer == null)
                {
                    throw new Sage200ImportException(string.Format(Sage200Rsrc.SL_INVALID_CUSTOMER, custCode));
                }

                // Search for an existing delivery address record
                Sage.ObjectStore.Query query = new Sage.ObjectStore.Query();
                // A match needs both the customer's database key and the same Description; if
                // several records match, only First is used.
                query.Filters.Add(new Sage.ObjectStore.Filter("CustomerDbKey", customer.PrimaryKey.GetDbKey()));
                query.Filters.Add(new Sage.ObjectStore.Filter("Description", transaction.GetFieldValues("Description")));
                _addresses.Find(query);
                if (_addresses.First != null)
                {
                    // For example, when a record is found but only eInsert is set, deliveryAddress
                    // stays null and nothing is written or audited.
                    if ((_updateOp & eERPUpdateOperation.eUpdate) == eERPUpdateOperation.eUpdate)
                    {
                        deliveryAddress = (CustDeliveryAddress)_addresses.First;
                    }
                }
                else
                {
                    // No record found
                    if ((_updateOp & eERPUpdateOperation.eInsert) == eERPUpdateOperation.eInsert)
                    {
                        // Add a new one
                        deliveryAddress = (CustDeliveryAddress)_addresses.AddNew();
                        addedNew = true;
                    }
                }

                if (deliveryAddress == null)
                {
                    // Returning here still runs the finally block, so the customer is disposed and
                    // the iterator is repositioned.
                    return;
                }

                CountryCode countryCode = null;
                CountryCode addressCountryCode = null;
                TaxCode tc = null;

                // Each lookup runs only when its column exists and holds a value; otherwise null
                // is passed to SetField.
                if (_hasCountryCode && transaction.IsFieldSet("CountryCode"))
                    countryCode = _sageWrap.GetCountryByCode(transaction.GetFieldValues("CountryCode") as string);

                if (_hasTaxCode && transaction.IsFieldSet("TaxCode"))
                {
                    string tax = transaction.GetFieldValues("TaxCode") as String;
                    // Int32.Parse throws on non-numeric text, and the catch below logs that like
                    // any other record error.
                    tc = _sageWrap.GetTaxCodeById(Int32.Parse(tax));
                }
                if (_hasAddressCountryCode && transaction.IsFieldSet("AddressCountryCode"))
                    addressCountryCode = _sageWrap.GetCountryByCode(transaction.GetFieldValues("AddressCountryCode") as string);

                // Calls that pass the transaction copy the field of the same name from it; the
                // others pass a value resolved above.
                _sageWrap.SetField(deliveryAddress, "Customer", customer);
                _sageWrap.SetField(deliveryAddress, "Description", transaction);
                _sageWrap.SetField(deliveryAddress, "PostalName", transaction);
                _sageWrap.SetField(deliveryAddress, "AddressLine1", transaction);
                _sageWrap.SetField(deliveryAddress, "AddressLine2", transaction);
                _sageWrap.SetField(deliveryAddress, "AddressLine3", transaction);
                _sageWrap.SetField(deliveryAddress, "AddressLine4", transaction);
                _sageWrap.SetField(deliveryAddress, "PostCode", transaction);
                _sageWrap.SetField(deliveryAddress, "City", transaction);
                _sageWrap.SetField(deliveryAddress, "County", transaction);
                _sageWrap.SetField(deliveryAddress, "AddressCountryCode", addressCountryCode);
                _sageWrap.SetField(deliveryAddress, "Contact", transaction);
                _sageWrap.SetField(deliveryAddress, "TelephoneNo", transaction);
                _sageWrap.SetField(deliveryAddress, "FaxNo", transaction);
                _sageWrap.SetField(deliveryAddress, "EmailAddress", transaction);
                _sageWrap.SetField(deliveryAddress, "TaxNo", transaction);
                _sageWrap.SetField(deliveryAddress, "TaxCode", tc);
                _sageWrap.SetField(deliveryAddress, "CountryCode", countryCode);
                _sageWrap.SetField(deliveryAddress, "ThisIsDefaultAddress", transaction);
                // Writes the new or changed address to Sage; audit events are raised only after
                // this succeeds.
                deliveryAddress.Update();

                if (addedNew)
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
                // The error is logged before the error action is checked, so even an aborting
                // record is recorded.
                _sageWrap.LogError(transaction, e, Sage200Rsrc.SOP_ADDRESS_IMP_ERR);
                // Only Abort rethrows, keeping the original stack. Any other action logs the
                // error and moves on to the next record.
                switch (_errAction)
                {
                    case eTransformErrorAction.eTransformErrorActionAbort:
                        throw;
                }
            }
            finally
            {
                // When the current item is not a delivery-address record, the iterator is moved
                // back to its parent before the next Read.
                if (_iterator.Item.TransactionId() != SAGE200_SOP_ADDRESS) _iterator.MoveParent();
                if (null != customer) customer.Dispose();
            }
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Called with false from the finaliser, this releases nothing and only drops references
        /// when called from Dispose.
        /// </summary>
        protected virtual void Dispose(Boolean disposing)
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
        /// Calls Dispose on any object that is not null.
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
        /// The finaliser only runs if Dispose was never called, because Dispose suppresses it.
        /// </summary>
        ~SOPDeliveryAddress()
        {
            Dispose(false);
        }
        #endregion
    }
}
