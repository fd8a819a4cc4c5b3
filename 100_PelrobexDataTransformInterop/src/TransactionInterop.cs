/*
 * Wraps a Transaction for COM clients and forwards field and attribute access to it by name.
 * AuditControllerInterop uses the internal Transaction accessor to get the inner object back.
 * Field writes always pass true as the third argument of SetFieldValue. An attribute counts as
 * present only when its stored value is a non-empty string.
 */
using System.Linq;
using System.Runtime.InteropServices;

namespace Pelrobex.Data.Transform.Interop
{
    [Guid("4F8CE7F9-C022-4D65-A2E5-6938DE841066")]
    [ProgId("PelrobexData.TransactionInterop")]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class TransactionInterop : ITransaction
    {
        /// <summary>
        /// Set only by the constructor; a null transaction is accepted here and fails on the first
        /// member use.
        /// </summary>
        private Transaction _transaction;

        public TransactionInterop(Transaction transaction)
        {
            _transaction = transaction;
        }

        /// <summary>
        /// Internal, so COM clients do not see it; it lets AuditControllerInterop hand the inner
        /// Transaction to the audit controller.
        /// </summary>
        internal Transaction Transaction => _transaction;

        public string TransactionId => _transaction.TransactionId;

        /// <summary>
        /// Builds a new array from the definition's field ids on every read.
        /// </summary>
        public string[] FieldNames => _transaction.Definition.FieldIds().ToArray();

        public bool HasTranAttribute(string attributeName)
        {
            // True only when the attribute value is a non-empty string; a missing attribute, an
            // empty string or any non-string value such as a number gives false.
            return !string.IsNullOrEmpty(_transaction.GetTransactionAttribute(attributeName) as string);
        }

        public void SetTranAttribute(string attributeName, object value)
        {
            _transaction.SetTranAttribute(attributeName, value);            
        }

        public object TranAttribute(string attributeName)
        {
            return _transaction.GetTransactionAttribute(attributeName);
        }

        public object GetFieldValues(string fieldName)
        {
            return _transaction.GetValue(fieldName);
        }

        public object GetValueNullReturn(string fieldName)
        {
            return _transaction.GetValueNullReturn(fieldName);
        }

        public T GetFieldValues<T>(string fieldName)
        {
            return _transaction.GetValue<T>(fieldName);
        }
       
        public bool HasField(string fieldName)
        {
            return _transaction.HasField(fieldName);
        }

        public bool HasFieldAndSet(string fieldName)
        {
            // The && stops after HasField, so IsFieldSet is called only for a field the
            // transaction has.
            return (_transaction.HasField(fieldName) && _transaction.IsFieldSet(fieldName));
        }

        public bool IsFieldSet(string fieldName)
        {
            return _transaction.IsFieldSet(fieldName);
        }

        public void SetFieldValue(string fieldName, object value)
        {
            _transaction.SetFieldValue(fieldName, value, true);
        }

        public void SetFieldValueString(string fieldName, string value)
        {
            // The cast to object selects the object overload, so string values go through the same
            // call as SetFieldValue.
            _transaction.SetFieldValue(fieldName, (object)value, true);
        }
    }
}
