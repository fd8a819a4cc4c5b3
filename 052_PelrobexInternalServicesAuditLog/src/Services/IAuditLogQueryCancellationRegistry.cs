/*
 * Maps query ids to cancellation tokens. Register hands out the token for an id, TryCancel signals
 * it and Remove drops the entry.
 */
using System;
using System.Threading;

namespace Pelrobex.InternalServices.AuditLog.Services
{
    public interface IAuditLogQueryCancellationRegistry
    {
        CancellationToken Register(Guid queryId);
        bool TryCancel(Guid queryId);
        void Remove(Guid queryId);
    }
}
