/*
 * Imports customer address rows from a transform into Sage 50. CreateTransactions checks that the
 * first row's transaction id is CustomerAddress and fills the cached list of address field names.
 * It then audits each row and hands it to CreateEntry. SetAddressField copies one row value, or a
 * default, onto the CustomerAddress property of the same name through reflection, and
 * GetCustomerByRef finds an account's address by its description. Initialise must run first,
 * because the other members use the iterator, wrapper and workspace it stores.
 */
using System;
using interop.sage50;
using Pelrobex.Data.Transform;
using System.Reflection;
using Pelrobex.Resources;

namespace Pelrobex.Connectors.Sage50
{
    internal partial class SLCustomerAddress : IDisposable, ISage50Import
    {
        #region Constants
        const string SAGE50_SL_CUSTOMER_ADDRESS = "CustomerAddress";
        #endregion

        #region private vars

        WorkSpace _application;
        eTransformErrorAction _errAction;
        Pelrobex.Data.Transform.TransactionIterator _iterator;
        Sage50APIWrapper _sageWrap;
        string _transformId;
        eERPUpdateOperation _updateOp;
        /// <summary>
        /// Names of the address fields the import maps, filled by CacheTransactionFields from a
        /// fixed list rather than from the row passed to it.
        /// </summary>
        private string[] _customerAddressFields;
        #endregion

        #region Public Class Methods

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
                Transaction firstTransaction = _iterator.Item();

                //First thing we do is to look at the transaction id and make sure it's the one we expect.
                string tranId = firstTransaction.TransactionId;

                //Get mapped fields
                CacheTransactionFields(firstTransaction);

                // The field list is cached before this check, so it is filled even when the id is
                // wrong and the import throws.
                if (tranId != SAGE50_SL_CUSTOMER_ADDRESS)
                    throw new Exception(String.Format(Sage50Rsrc.INVALID_ENTRY_TRAN_ID, tranId, SAGE50_SL_CUSTOMER_ADDRESS));
            }

            //Iterate through all rows returned from the transform.
            while (_iterator.Read())
            {
                Transaction currentTransaction = _iterator.Item();
                // Each row is audited before CreateEntry runs, so a row that then fails has still
                // been reported.
                _sageWrap.AuditController.OnProcess(_transformId, currentTransaction);
                CreateEntry(currentTransaction);
            }
        }

        void ISage50Import.Post()
        {
        }


        #endregion

        #region Private Methods

        /// <summary>
        /// True only when the row both has the field and has a value set for it.
        /// </summary>
        private bool HasSetField(Transaction transaction, string field)
        {
            return transaction.HasField(field) && transaction.IsFieldSet(field);
        }

        private void CacheTransactionFields(Transaction transaction)
        {
            _customerAddressFields = new string[]
            {
                "Description",
                "Name",
                "AddressLine1",
                "AddressLine2",
                "AddressLine3",
                "AddressLine4",
                "AddressLine5",
                "Country",
                "AddressType",
                "EMail",
                "Fax",
                "Contact",
                "Role",
                "Notes",
                "Role",
                "Telephone",
                "Telephone2",
                "VatNumber"
            };
        }

        /// <summary>
        /// The field name must also be the name of a public instance property on the address
        /// object. For example, a row with Name set to 'North Office' assigns that value to the
        /// Name property, while an unset Name with a null default leaves the property untouched.
        /// </summary>
        private void SetAddressField(CustomerAddress customerAddress, string field, Transaction transaction, object defaultValue)
        {
            //Only perform the operation if the transform has the field and it has been set, or if the default value is not null.
            //In this case it's a null reference if no default value has been provided
            //In other implementations it may be the sage 'get default value' operation.
            bool transformHasValue = (transaction.HasField(field) && transaction.IsFieldSet(field));
            if (transformHasValue || defaultValue != null)
            {
                //The value to insert will be either the transformed value or the default if the transform has no value.
                object value = transformHasValue
                                    ? transaction.GetValue(field)
                                    : defaultValue;

                BindingFlags bindingFlags = BindingFlags.FlattenHierarchy | BindingFlags.Instance | BindingFlags.Public;
                PropertyInfo i = customerAddress.GetType().GetProperty(field, bindingFlags);
                FieldInfo fi = customerAddress.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public);

                i.SetValue(customerAddress, value, null);
            }
        }

        /// <summary>
        /// Loads the account's addresses one index at a time starting from 1 and returns the first
        /// whose Description equals reference; if address 3 matches, indices 1, 2 and 3 are loaded.
        /// When Load returns false before a match, the result is null.
        /// </summary>
        public CustomerAddress GetCustomerByRef(string customerReference, string reference)
        {
            CustomerAddress sageCustomer = (CustomerAddress)_application.CreateObject(SAGE50_SL_CUSTOMER_ADDRESS);
            int i = 1;
            object addressIndex = i;
            object accountRef = customerReference;
            CustomerAddress addr = (CustomerAddress)_application.CreateCustomerAddress();
            while (addr.Load(ref accountRef, ref addressIndex))
            {
                if (addr.Description == reference)
                {
                    return addr;
                }
                else
                    addressIndex = ++i;
            }
            return null;
        }

        /// <summary>
        /// Disposes the object only when it is not null.
        /// </summary>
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
        ~SLCustomerAddress()
        {
            Dispose(false);
        }



        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Neither the Dispose path nor the finalizer path releases anything here.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
        }
        #endregion
    }
}
