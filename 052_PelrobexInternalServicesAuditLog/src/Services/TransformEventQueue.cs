/*
 * Bounded channel that decouples transform event producers from the reader in the hosted service.
 * With FullMode set to Wait, QueueAsync waits while the channel is full instead of dropping items.
 * DequeueAsync waits until an item arrives or its token is cancelled.
 */
using System;
using System.Threading;
using System.Threading.Channels;
using System.Threading.Tasks;

namespace Pelrobex.InternalServices.AuditLog.Services
{
    public class TransformEventQueue : ITransformEventQueue
    {
        private readonly Channel<TransformEventWorkItem> _queue;

        public TransformEventQueue(int capacity)
        {
            // Capacity must be at least 1, or the options constructor throws.
            BoundedChannelOptions options = new BoundedChannelOptions(capacity)
            {
                FullMode = BoundedChannelFullMode.Wait
            };

            _queue = Channel.CreateBounded<TransformEventWorkItem>(options);
        }

        public async ValueTask QueueAsync(TransformEventWorkItem workItem)
        {
            if (workItem == null)
                throw new ArgumentNullException(nameof(workItem));

            await _queue.Writer.WriteAsync(workItem);
        }

        public async ValueTask<TransformEventWorkItem> DequeueAsync(CancellationToken cancellationToken)
        {
            return await _queue.Reader.ReadAsync(cancellationToken);
        }
    }
}
