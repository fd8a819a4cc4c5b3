/*
 * Queue of ScheduleWorkItem values: producers enqueue work, and a consumer awaits items, stopping
 * when its cancellation token fires.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Pelrobex.InternalServices.DataService.Services
{
    public interface IBackgroundTaskQueue
    {
        ValueTask QueueBackgroundWorkItemAsync(ScheduleWorkItem workItem);
        ValueTask<ScheduleWorkItem> DequeueAsync(CancellationToken cancellationToken);
    }
}
