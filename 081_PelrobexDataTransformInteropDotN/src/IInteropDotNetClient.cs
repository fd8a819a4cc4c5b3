/*
 * COM dual interface for running a transform: Initialise must be called first to load the
 * connector, then Process runs it over the transactions.
 */
using System.Runtime.InteropServices;
using Pelrobex.Data.Transform.InteropThunk;

namespace Pelrobex.Data.Transform.InteropDotNetClient
{
    [ComVisible(true)]
    [Guid("599D6EF5-AC28-4FE0-8A05-F98C4F10EF69")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IInteropDotNetClient
    {
        void Initialise(string assembly, string addinPath, string assemblyLoadPath, SysInterop systemInterop, PropertyBagInterop propertyBag);
        void Process(InteropThunk.TransactionIterator transactionIterator, TransformAuditThunker auditController);
    }
}
