/*
 * Imports customer address records into Sage 50 from a stream of transactions. Initialise must run
 * first: it stores the iterator, the update-mode flags, the error policy and the wrapper whose
 * workspace creates address objects. CreateTransactions checks the id of the first top-level
 * transaction, then passes each transaction it reads to CreateEntry. CreateEntry requires the
 * customer to exist. It then either finds an existing address by matching its Description across
 * consecutive line ids, or creates one at the next free line id, copies only the fields that are
 * set, and saves.
 */
using System;
using System.Reflection;
using interop.sage50;
using Pelrobex.Resources;
using Pelrobex.Data.Transform;
using Pelrobex.Utils;

namespace Pelrobex.Connectors.Sage50
{
    internal class SLCustomerAddress : ISage50Import, IDisposable
    {
        /// <summary>
        /// The only transaction id accepted at the top level; the finally block in CreateEntry also
        /// compares against it to decide whether the iterator must step back to its parent.
        /// </summary>
        private const string SAGE50_SL_CUSTOMER_ADDRESS = "CustomerAddress";
        private WorkSpace _application;
        private string[] _customerAddressFields;
        private eTransformErrorAction _errAction;
        private TransactionIterator _iterator;
        private Sage50APIWrapper _sageWrap;
        private string _transformId;
        /// <summary>
        /// Bit flags; the Insert and Update bits are tested separately, so a value carrying only
        /// one of them makes CreateEntry skip the other case without error.
        /// </summary>
        private eERPUpdateOperation _updateOp;

        /// <summary>
        /// Initialises the 
        /// </summary>
        /// <param name="transformId"></param>
        /// <param name="iterator"></param>
        /// <param name="updateOperation"></param>
        /// <param name="errorAction"></param>
        void ISage50Import.Initialise(string transformId, TransactionIterator iterator, eERPUpdateOperation updateOperation, eTransformErrorAction errorAction, Sage50APIWrapper wrapper)
        {
            _transformId = transformId;
            _iterator = iterator;
            _errAction = errorAction;
            _updateOp = updateOperation;
            _sageWrap = wrapper;
            // Workspace used by every CreateCustomerAddress call in this class.
            _application = wrapper.Application;
        }

        void ISage50Import.CreateTransactions()
        {
            // set iterator to top level
            if (!_iterator.EOF)
            {
                // MoveFirst comes before Item so that the check reads the first top-level
                // transaction; an empty iterator skips the check entirely.
                _iterator.MoveFirst();
                Transaction transaction = _iterator.Item();
                string transId = transaction.TransactionId;
                CacheTransactionFields(transaction);
                // This throw happens outside CreateEntry, so the error policy does not apply and
                // the whole import stops.
                if (transId != SAGE50_SL_CUSTOMER_ADDRESS)
                    throw new Exception(String.Format(Sage50Rsrc.INVALID_ENTRY_TRAN_ID, transId, SAGE50_SL_CUSTOMER_ADDRESS));
            }

            // OnProcess is audited before CreateEntry runs, so transactions that later fail are
            // still recorded as processed.
            while (_iterator.Read())
            {
                Transaction transaction = _iterator.Item();
                _sageWrap.AuditController.OnProcess(_transformId, transaction);
                CreateEntry(transaction);
            }
        }

        void ISage50Import.Post()
        {
        }

        /// <summary>
        /// Creates Customer Address entry and initialises fields
        /// </summary>
        /// <param name="transaction"></param>
        private void CreateEntry(Transaction transaction)
        {
            CustomerAddress customerAddress = null;
            bool insert = false;
            try
            {
                string customerRef = transaction.GetValueNullReturn("ACCOUNT_REF") as string;
                // An unknown account raises Sage50ImportException, which the catch below treats
                // like any other error.
                ExceptionExtensions.Check<Sage50ImportException>(_sageWrap.GetCustomerByRef(customerRef) != null, String.Format(Sage50Rsrc.SL_CUST_ADD_CUST_INVALID, customerRef));

                // The lookup key is the account ref plus Description; if two addresses share a
                // Description, the one with the lowest line id is returned.
                customerAddress = GetCustomerByRef(customerRef, transaction.GetValueNullReturn("Description") as string);
                if (customerAddress == null)
                {
                    // A new address is created only when the Insert bit is set; otherwise the
                    // method returns without an insert or update audit, though finally still runs.
                    if ((_updateOp & eERPUpdateOperation.Insert) == eERPUpdateOperation.Insert)
                    {
                        insert = true;
                        customerAddress = (CustomerAddress)_application.CreateCustomerAddress();
                        object lineId = GetNextAddressLineId(customerRef);
                        object acc = customerRef;
                        customerAddress.Load(ref acc, ref lineId);
                        // Default type for a new address; it is replaced below when the
                        // transaction supplies AddressType.
                        customerAddress.AddressType = AddressTypes.sdoDeliveryAddress;
                    }
                    else
                    {
                        return;
                    }
                }
                else if ((_updateOp & eERPUpdateOperation.Update) != eERPUpdateOperation.Update)
                {
                    // An existing address with no Update bit is left untouched.
                    return;
                }

                // Each property is copied only when its field is present and set, so on update any
                // absent field keeps its stored value.
                if (HasSetField(transaction, "Name"))
                    customerAddress.Name = transaction.GetValue<string>("Name");
                if (HasSetField(transaction, "Description"))
                    customerAddress.Description = transaction.GetValue<string>("Description");
                if (HasSetField(transaction, "AddressLine1"))
                    customerAddress.AddressLine1 = transaction.GetValue<string>("AddressLine1");
                if (HasSetField(transaction, "AddressLine2"))
                    customerAddress.AddressLine2 = transaction.GetValue<string>("AddressLine2");
                if (HasSetField(transaction, "AddressLine3"))
                    customerAddress.AddressLine3 = transaction.GetValue<string>("AddressLine3");
                if (HasSetField(transaction, "AddressLine4"))
                    customerAddress.AddressLine4 = transaction.GetValue<string>("AddressLine4");
                if (HasSetField(transaction, "AddressLine5"))
                    customerAddress.AddressLine5 = transaction.GetValue<string>("AddressLine5");
                if (HasSetField(transaction, "AddressType"))
                    customerAddress.AddressType = transaction.GetValue<AddressTypes>("AddressType");
                if (HasSetField(transaction, "EMail"))
                    customerAddress.EMail = transaction.GetValue<string>("EMail");
                if (HasSetField(transaction, "Fax"))
                    customerAddress.Fax = transaction.GetValue<string>("Fax");
                if (HasSetField(transaction, "Contact"))
                    customerAddress.Contact = transaction.GetValue<string>("Contact");
                if (HasSetField(transaction, "Role"))
                    customerAddress.Role = transaction.GetValue<string>("Role");
                if (HasSetField(transaction, "Notes"))
                    customerAddress.Notes = transaction.GetValue<string>("Notes");
                if (HasSetField(transaction, "Telephone"))
                    customerAddress.Telephone = transaction.GetValue<string>("Telephone");
                if (HasSetField(transaction, "Telephone2"))
                    customerAddress.Telephone2 = transaction.GetValue<string>("Telephone2");
                if (HasSetField(transaction, "VatNumber"))
                    customerAddress.VatNumber = transaction.GetValue<string>("VatNumber");

                // Persists the record; the insert flag set above decides which audit event
                // follows.
                customerAddress.Update();

                if (insert)
                    _sageWrap.AuditController.OnInsert(_transformId, transaction);
                else
                    _sageWrap.AuditController.OnUpdate(_transformId, transaction);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                // Always logged; under Log, SaveAndLog or any other policy value the error is then
                // swallowed and the outer loop moves on to the next transaction.
                _sageWrap.LogError(transaction, e, Sage50Rsrc.SL_CUST_IMP_ERR);
                switch (_errAction)
                {
                    case eTransformErrorAction.ThrowException:
                        // Rethrows with the original stack, escaping CreateTransactions.
                        throw;
                    case eTransformErrorAction.Log:
                    case eTransformErrorAction.SaveAndLog:
                    default:
                        break;
                }
            }
            finally
            {
                // move iterator to parent
                if (_iterator.Item().TransactionId != SAGE50_SL_CUSTOMER_ADDRESS)
                    _iterator.MoveParent();
                // The iterator check above returns to the parent level whenever the current item
                // is not a customer address transaction.
                customerAddress = null;
            }
        }

        private bool HasSetField(Transaction transaction, string field)
        {
            // A field must both exist in the transaction and hold a value; a field that is present
            // but unset counts as not set.
            return transaction.HasField(field) && transaction.IsFieldSet(field);
        }

        private void CacheTransactionFields(Transaction transaction)
        {
            // A fixed list; the transaction argument is not consulted.
            _customerAddressFields = new string[] { "Description",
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
                                                    "VatNumber" };
        }

        /// <summary>
        /// Writes the transaction value when it is set, otherwise defaultValue when it is non-null,
        /// otherwise nothing. The field name must match a public instance property name exactly, or
        /// GetProperty returns null and SetValue throws.
        /// </summary>
        private void SetAddressField(CustomerAddress customerAddress, string field, Transaction transaction, object defaultValue)
        {
            bool isSet = (transaction.HasField(field) && transaction.IsFieldSet(field));
            if (isSet || defaultValue != null)
            {
                object value = isSet ? (object)transaction.GetValue(field) : defaultValue;
                PropertyInfo propInfo = customerAddress.GetType().GetProperty(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.FlattenHierarchy);
                propInfo.SetValue(customerAddress, value, null);
            }
        }

        public CustomerAddress GetCustomerByRef(string customerReference, string reference)
        {
            int lineId = 1;
            object lineIdRef = lineId;
            object customerRef = customerReference;

            // One object is reused, and each Load replaces its contents.
            CustomerAddress addr = (CustomerAddress)_application.CreateCustomerAddress();
            while (addr.Load(ref customerRef, ref lineIdRef))
            {
                if (addr.Description == reference)
                    return addr;
                lineId = lineId + 1;
                // The id is boxed again because Load takes an object by ref; incrementing the int
                // alone would not change the value passed in.
                lineIdRef = lineId;
            }
            return null;
        }

        private int GetNextAddressLineId(string customerReference)
        {
            int lineId = 1;
            object lineIdRef = lineId;
            object customerRef = customerReference;

            CustomerAddress addr = (CustomerAddress)_application.CreateCustomerAddress();
            while (addr.Load(ref customerRef, ref lineIdRef))
            {
                lineId = lineId + 1;
                lineIdRef = lineId;
            }
            return lineId;
        }

        private void DisposeObj(IDisposable obj)
        {
            if (obj != null)
                obj.Dispose();
        }

        ~SLCustomerAddress()
        {
            Dispose(false);
        }

        /// <summary>
        /// Standard dispose pattern: SuppressFinalize keeps the finalizer from running again after
        /// an explicit Dispose.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Override for any managed resources
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
        }
    }
}
