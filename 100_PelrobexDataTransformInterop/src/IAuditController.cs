/*
 * COM dual interface that AuditControllerInterop implements; COM clients reach the audit
 * controller only through these members, because the class exposes no class interface.
 */
using System.Runtime.InteropServices;

namespace Pelrobex.Data.Transform.Interop
{
    [Guid("EA9DBE90-8E2B-448B-B5CB-83F14B5CA5EC")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IAuditController
    {
        LogEntryCollection CreateCollection();

        void OnError(string transformId, LogEntryCollection errors, TransactionInterop transaction);

        void OnWarning(string transformId, LogEntryCollection warnings, TransactionInterop transaction);

        void OnProcess(string transformId, TransactionInterop transaction);

        void OnInsert(string transformId, TransactionInterop transaction);

        void OnUpdate(string transformId, TransactionInterop transaction);

        void OnDelete(string transformId, TransactionInterop transaction);

        void WriteAuditLogNoTransaction(string transformId, LogEntryCollection logEntries);

        void WriteTrace(string transformId, string message);

        /// <summary>
        /// In AuditControllerInterop, eventType must be ERRORS, WARNINGS, PROCESSED, INSERTED,
        /// UPDATED or DELETED in exactly that case, or the call throws.
        /// </summary>
        int GetEventCount(string transformId, string recordId, string eventType);
    }
}
