/*
 * Bounded in-memory channel that passes ScheduleWorkItem objects from whoever queues them to
 * whoever reads them with DequeueAsync.
 */
using System.Collections.Concurrent;
using System.Threading.Channels;

namespace Pelrobex.InternalServices.DataService.Services
{
    public class TransformProcessTaskQueue : IBackgroundTaskQueue
    {
        private readonly Channel<ScheduleWorkItem> _queue;

        public TransformProcessTaskQueue(int capacity)
        {
            // Wait mode makes QueueBackgroundWorkItemAsync suspend until space frees up rather
            // than dropping items. The capacity must be at least 1, or the options constructor
            // throws.
            var boundedChannelOptions = new BoundedChannelOptions(capacity)
            {
                FullMode = BoundedChannelFullMode.Wait
            };
            _queue = Channel.CreateBounded<ScheduleWorkItem>(boundedChannelOptions);
        }

        public async ValueTask QueueBackgroundWorkItemAsync(ScheduleWorkItem workItem)
        {
            if (workItem == null)
            {
                throw new ArgumentNullException(nameof(workItem));
            }

            await _queue.Writer.WriteAsync(workItem);
        }

        public async ValueTask<ScheduleWorkItem> DequeueAsync(
            CancellationToken cancellationToken)
        {
            // Waits for the next item. Cancelling the token ends the wait with an
            // OperationCanceledException.
            return await _queue.Reader.ReadAsync(cancellationToken);
        }
    }
}
