/*
 * Declares a dual COM interface with no state or required call order; every member takes a system
 * id and an entity id, plus field names, values or a where clause, and returns a string, a string
 * array or a bool.
 */
#region

using System;
using System.Runtime.InteropServices;

#endregion

namespace Pelrobex.Connectors.SageCRM
{
    /// <summary>
    /// The fixed Guid keeps the interface's COM identity stable across builds, and InterfaceIsDual
    /// lets clients call it either by IDispatch late binding or through the vtable.
    /// </summary>
    [ComVisible(true)]
    [Guid("1EC7D714-A0A8-45c9-93ED-53EFE9918AB1")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    internal interface ISageCrmLookup
    {
        string LookupInterop(string systemId, string entityId, ref string[] lookupFields, ref string[] lookupValues, string returnFields, bool mustReturnValue);
        string LookupCustomWhere(string systemId, string entityId, string whereQuery, string returnField, bool mustReturnValue);
        string[] LookupReturnMultiValsInterop(string systemId, string entityId, ref string[] lookupFields, ref string[] lookupValues, ref string[] returnFields, bool mustReturnValue);
        bool VerifyDropDownValue(string systemId, string entityId, string fieldId, string value, bool mustMatch);
        string TranslateDropDownValue(string systemId, string entityId, string fieldId, string value, bool mustMatch);
    }
}
