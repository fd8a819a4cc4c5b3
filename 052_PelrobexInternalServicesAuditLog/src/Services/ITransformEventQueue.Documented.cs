/*
 * Asynchronous queue contract for transform work items; only dequeuing takes a cancellation token,
 * so a waiting consumer can be stopped.
 */
using System.Threading.Tasks;
using System.Threading;

namespace Pelrobex.InternalServices.AuditLog.Services
{
    public interface ITransformEventQueue
    {
        ValueTask QueueAsync(TransformEventWorkItem workItem);
        ValueTask<TransformEventWorkItem> DequeueAsync(CancellationToken cancellationToken);
    }
}
