/*
 * Hands audit log search work items from the controller, which enqueues them, to a consumer that
 * takes them through DequeueAsync.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Pelrobex.InternalServices.AuditLog.Services
{
    public interface IAuditLogQueryQueue
    {
        ValueTask QueueQueryAsync(AuditLogQueryWorkItem workItem);
        ValueTask<AuditLogQueryWorkItem> DequeueAsync(CancellationToken cancellationToken);
    }
}
