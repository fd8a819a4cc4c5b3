/*
 * Imports customer address transactions into Sage 50 through the wrapper handed to Initialise.
 * Each transaction names an existing customer by ACCOUNT_REF and an address by Description. The
 * address is found by loading the customer's numbered address slots in turn and comparing their
 * Description values. If an address matches, it is updated when the update operation includes
 * eUpdate. If none matches, a new address is created in the next free slot when the update
 * operation includes eInsert. Only fields that the transaction both has and sets are copied, and
 * the insert or update is then reported to the audit controller.
 */
using interop.sage50;
using Pelrobex.Data.Transform;
using Pelrobex.Resources;
using Pelrobex.Utils;
using System;
using System.Reflection;

namespace Pelrobex.Connectors.Sage50
{
    internal class SLCustomerAddress : ISage50Import, IDisposable
    {
        private const string SAGE50_SL_CUSTOMER_ADDRESS = "CustomerAddress";

        private WorkSpace _application;
        /// <summary>
        /// Filled by CacheTransactionFields on the first transaction; CreateEntry copies fields by
        /// its own explicit list.
        /// </summary>
        private String[] _customerAddressFields;
        private eTransformErrorAction _errAction;
        private TransactionIterator _iterator;
        private Sage50APIWrapper _sageWrap;
        private string _transformId;
        private eERPUpdateOperation _updateOp;

        /// <summary>
        /// Implemented explicitly, so this and the other interface members are reachable only
        /// through an ISage50Import reference.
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
            // This id check is outside CreateEntry's try block, so a wrong first transaction ends
            // the whole import whatever the error action is.
            if (!_iterator.EOF)
            {
                _iterator.MoveFirst();
                Transaction trn = _iterator.Item();
                var id = trn.TransactionId;
                CacheTransactionFields(trn);
                if (id != SAGE50_SL_CUSTOMER_ADDRESS) {
                    throw new Exception(string.Format(Sage50Rsrc.INVALID_ENTRY_TRAN_ID, id, SAGE50_SL_CUSTOMER_ADDRESS));
                }
            }

            while (_iterator.Read())
            {
                var tran = _iterator.Item();
                _sageWrap.AuditController.OnProcess(_transformId, tran);
                this.CreateEntry(tran);
            }
        }

        void ISage50Import.Post()
        {
        }

        /// <summary>
        /// Looks up the address by the customer reference and Description, then creates or updates
        /// it according to the update operation flags. Every exit, including the early returns,
        /// passes through the finally block below.
        /// </summary>
        private void CreateEntry(Transaction transaction)
        {
            CustomerAddress customerHeader = null;
            bool isNewCustomer = false;

            try
            {
                /* check the customer exists, then find the address or add it if required, otherwise return */
                var customerRef = transaction.GetValueNullReturn("ACCOUNT_REF") as string;
                var salesRecord = _sageWrap.GetCustomerByRef(customerRef);

                // The account must resolve to a customer record before any address is looked up or
                // created.
                ExceptionExtensions.Check<Sage50ImportException>(salesRecord != null, string.Format(Sage50Rsrc.SL_CUST_ADD_CUST_INVALID, customerRef));

                customerHeader = GetCustomerByRef(customerRef, transaction.GetValueNullReturn("Description") as string);
                if (customerHeader == null)
                {
                    // The update operation is a set of flags, so each case tests its own bit. For
                    // example, an operation of eInsert alone creates missing addresses but leaves
                    // matched ones unchanged. In both skip paths the method returns without an
                    // audit entry.
                    if ((_updateOp & eERPUpdateOperation.eInsert) == eERPUpdateOperation.eInsert)
                    {
                        isNewCustomer = true;

                        customerHeader = (CustomerAddress)_application.CreateCustomerAddress();

                        // The new address takes the customer's first free slot; this is reached
                        // only when no existing address matched the Description.
                        object cusIndex = GetNextAddressLineId(customerRef);
                        object id = customerRef;
                        customerHeader.Load(ref id, ref cusIndex);

                        // New addresses start as delivery addresses; an AddressType in the
                        // transaction overrides this further down.
                        customerHeader.AddressType = AddressTypes.sdoDeliveryAddress;
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    if ((_updateOp & eERPUpdateOperation.eUpdate) != eERPUpdateOperation.eUpdate)
                    {
                        return;
                    }
                }

                // populate the location
                if (HasSetField(transaction, "Name"))
                {
                    customerHeader.Name = transaction.GetValue<string>("Name");
                }

                if (HasSetField(transaction, "Description"))
                {
                    customerHeader.Description = transaction.GetValue<string>("Description");
                }

                if (HasSetField(transaction, "AddressLine1"))
                {
                    customerHeader.AddressLine1 = transaction.GetValue<string>("AddressLine1");
                }

                if (HasSetField(transaction, "AddressLine2"))
                {
                    customerHeader.AddressLine2 = transaction.GetValue<string>("AddressLine2");
                }

                if (HasSetField(transaction, "AddressLine3"))
                {
                    customerHeader.AddressLine3 = transaction.GetValue<string>("AddressLine3");
                }

                if (HasSetField(transaction, "AddressLine4"))
                {
                    customerHeader.AddressLine4 = transaction.GetValue<string>("AddressLine4");
                }

                if (HasSetField(transaction, "AddressLine5"))
                {
                    customerHeader.AddressLine5 = transaction.GetValue<string>("AddressLine5");
                }

                if (HasSetField(transaction, "Country"))
                {
                }

                if (HasSetField(transaction, "AddressType"))
                {
                    customerHeader.AddressType = transaction.GetValue<AddressTypes>("AddressType");
                }

                if (HasSetField(transaction, "EMail"))
                {
                    customerHeader.EMail = transaction.GetValue<string>("EMail");
                }

                if (HasSetField(transaction, "Fax"))
                {
                    customerHeader.Fax = transaction.GetValue<string>("Fax");
                }

                if (HasSetField(transaction, "Contact"))
                {
                    customerHeader.Contact = transaction.GetValue<string>("Contact");
                }

                if (HasSetField(transaction, "Role"))
                {
                    customerHeader.Role = transaction.GetValue<string>("Role");
                }

                if (HasSetField(transaction, "Notes"))
                {
                    customerHeader.Notes = transaction.GetValue<string>("Notes");
                }

                if (HasSetField(transaction, "Telephone"))
                {
                    customerHeader.Telephone = transaction.GetValue<string>("Telephone");
                }

                if (HasSetField(transaction, "Telephone2"))
                {
                    customerHeader.Telephone2 = transaction.GetValue<string>("Telephone2");
                }

                if (HasSetField(transaction, "VatNumber"))
                {
                    customerHeader.VatNumber = transaction.GetValue<string>("VatNumber");
                }

                customerHeader.Update();

                // isNewCustomer is true only on the insert path, so the audit records exactly one
                // of an insert or an update.
                if (isNewCustomer)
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
                _sageWrap.LogError(transaction, ex, Sage50Rsrc.SL_CUST_IMP_ERR);
                // Only Abort rethrows. Continue, RejectRecord and any other action log the error
                // and let the import go on to the next transaction.
                switch (_errAction)
                {
                    case eTransformErrorAction.eTransformErrorActionAbort:
                        throw;
                    case eTransformErrorAction.eTransformErrorActionContinue:
                    case eTransformErrorAction.eTransformErrorActionRejectRecord:
                        break;
                }
            }
            finally
            {
                // if the customer transaction was not called, move back to the parent transaction
                if (_iterator.Item().TransactionId != SAGE50_SL_CUSTOMER_ADDRESS) {
                    _iterator.MoveParent();
                }
                customerHeader = null;
            }
        }

        /// <summary>
        /// True only when the transaction's field list contains the field and that field has been
        /// given a value.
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

        private void SetAddressField(CustomerAddress customerAddress, string field, Transaction transaction, object defaultValue)
        {
            bool presetField = transaction.HasField(field) && transaction.IsFieldSet(field);

            if (presetField || defaultValue != null)
            {
                var value = presetField
                    ? transaction.GetValue(field)
                    : defaultValue;

                var propertyInfo = customerAddress.GetType().GetProperty(field,
                BindingFlags.Public | BindingFlags.Instance | BindingFlags.FlattenHierarchy);
                var fieldInfo = customerAddress.GetType().GetField(field,
                    BindingFlags.Public | BindingFlags.Instance);

                propertyInfo.SetValue(customerAddress, value, null);
            }
        }

        /// <summary>
        /// Loads slots 1, 2, 3 and so on into one CustomerAddress until Load fails. It returns the
        /// object as loaded from the first slot whose Description equals the given reference under
        /// exact string equality, or null if no slot matches. A null reference matches only a slot
        /// whose Description is null.
        /// </summary>
        public CustomerAddress GetCustomerByRef(string customerReference, string reference)
        {
            CustomerAddress header = (CustomerAddress)_application.CreateObject(SAGE50_SL_CUSTOMER_ADDRESS);

            int lineId = 1;
            object lineIdRef = lineId;
            object customerRef = customerReference;

            CustomerAddress addr = (CustomerAddress)_application.CreateCustomerAddress();

            while (addr.Load(ref customerRef, ref lineIdRef))
            {
                if (addr.Description == reference) {
                    return addr;
                }
                // The boxed slot number is replaced on each pass because Load takes it by
                // reference as an object.
                lineIdRef = ++lineId;
            }

            return null;
        }

        /// <summary>
        /// Returns the first slot number that fails to load. For example, if slots 1 and 2 load and
        /// slot 3 does not, it returns 3. A gap therefore yields the first missing slot even when
        /// higher slots exist.
        /// </summary>
        private int GetNextAddressLineId(string customerReference)
        {
            int lineId = 1;
            object lineIdRef = lineId;
            object customerRef = customerReference;

            CustomerAddress addr = (CustomerAddress)_application.CreateCustomerAddress();

            while (addr.Load(ref customerRef, ref lineIdRef))
            {
                lineIdRef = ++lineId;
            }

            return lineId;
        }

        private void DisposeObj(IDisposable obj)
        {
            if (obj != null)
            {
                obj.Dispose();
                obj = null;
            }
        }

        #region Destructor

        ~SLCustomerAddress() {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// There is nothing to release. The finalizer and Dispose both end here, and Dispose also
        /// suppresses finalization.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing) {
            }
        }

        #endregion Destructor
    }
}
