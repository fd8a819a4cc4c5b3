/*
 * Carries transform event work items from producers, such as the signaller, to the hosted service
 * that dequeues them.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Pelrobex.InternalServices.AuditLog.Services
{
    public interface ITransformEventQueue
    {
        ValueTask QueueAsync(TransformEventWorkItem workItem);
        ValueTask<TransformEventWorkItem> DequeueAsync(CancellationToken cancellationToken);
    }
}
