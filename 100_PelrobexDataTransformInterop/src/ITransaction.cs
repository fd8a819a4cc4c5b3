/*
 * COM dual interface over one transaction, covering field names and values, whether a field exists
 * or is set, and transaction attributes, all keyed by name.
 */
using System.Runtime.InteropServices;

namespace Pelrobex.Data.Transform.Interop
{
    [Guid("4549AA96-A3F4-4E5D-93DC-72787ACDE16F")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ITransaction
    {
        string TransactionId { get; }

        string[] FieldNames { get; }

        bool HasField(string fieldName);

        bool IsFieldSet(string fieldName);

        bool HasFieldAndSet(string fieldName);

        object GetFieldValues(string fieldName);

        /// <summary>
        /// Generic methods cannot be called through COM, so this overload is reachable only from
        /// .NET code.
        /// </summary>
        T GetFieldValues<T>(string fieldName);

        object GetValueNullReturn(string fieldName);

        void SetFieldValue(string fieldName, object value);

        void SetFieldValueString(string fieldName, string value);

        bool HasTranAttribute(string attributeName);

        object TranAttribute(string attributeName);

        void SetTranAttribute(string attributeName, object value);
    }
}
