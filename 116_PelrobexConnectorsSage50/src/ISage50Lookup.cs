/*
 * Declares a COM-visible dual interface with a fixed interface identifier, through which callers
 * look up values by system, entity and field and then call Close.
 */
namespace Pelrobex.Connectors.Sage50
{
    #region Using Directives

    using System;
    using System.Runtime.InteropServices;
    using Pelrobex.JobDefinition;
    using Pelrobex.Utils;
    using Pelrobex.Utils.DTO;

    #endregion

    [ComVisible( true )]
    [Guid( "59CECB76-FC68-4843-84DF-422B6BEE3046" )]
    [InterfaceType( ComInterfaceType.InterfaceIsDual )]
    public interface ISage50Lookup
    {
        /// <summary>
        /// returnFields is passed by reference, so the implementation can hand back a different
        /// array than the one the caller supplied.
        /// </summary>
        string[] LookupReturnInterop( 
            string systemId,
            string entityId,
            string lookupField,
            string lookupValue,
            ref string[] returnFields,
            bool mustReturnValue );

        void Close();
    }
}
