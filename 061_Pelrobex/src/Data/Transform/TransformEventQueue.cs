/*
 * Wraps one message queue for transform-event work items and opens it lazily on the first send or
 * receive. Both sides then share that instance. QueueAsync sends a work item. DequeueAsync polls
 * in one-second receives until a message arrives, then acknowledges it and returns its body.
 * Opening is serialised by a semaphore, and disposal atomically swaps the field to null.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Pelrobex.Utils.Messaging.Model;

namespace Pelrobex.Data.Transform;

/// <summary>Transform-event buffer over the transform-events message queue. <see cref="QueueAsync"/> is the produce side; <see cref="DequeueAsync"/> receives a message and acknowledges it. The queue is opened lazily on first use.</summary>
public class TransformEventQueue : ITransformEventQueue, IAsyncDisposable, System.IDisposable
{
    /// <summary>
    /// Bounds a single ReceiveAsync call; DequeueAsync retries on each timeout, so its total wait
    /// is unbounded.
    /// </summary>
    private static readonly TimeSpan RECEIVE_TIMEOUT = TimeSpan.FromSeconds(1);

    private readonly IMessageQueueFactory _messageQueueFactory;
    /// <summary>
    /// Initial and maximum count of 1 make this an async mutex around the awaited factory open,
    /// which a plain lock cannot span.
    /// </summary>
    private readonly SemaphoreSlim _openLock = new SemaphoreSlim(1, 1);
    /// <summary>
    /// Null until the first open and again after disposal; read with Volatile.Read and cleared with
    /// Interlocked.Exchange.
    /// </summary>
    private IMessageQueue _queue;

    public TransformEventQueue(IMessageQueueFactory messageQueueFactory)
    {
        _messageQueueFactory = messageQueueFactory ?? throw new ArgumentNullException(nameof(messageQueueFactory));
    }

    public async ValueTask QueueAsync(TransformEventWorkItem workItem)
    {
        if (workItem == null)
            throw new ArgumentNullException(nameof(workItem));

        // Sending takes no caller token, so a send cannot be cancelled.
        var queue = await OpenQueueAsync(CancellationToken.None).ConfigureAwait(false);
        await queue.SendAsync(new Message<TransformEventWorkItem>(workItem)).ConfigureAwait(false);
    }

    /// <summary>Waits until a transform event is received, then acknowledges its receipt and returns it.</summary>
    public async ValueTask<TransformEventWorkItem> DequeueAsync(CancellationToken cancellationToken)
    {
        var queue = await OpenQueueAsync(cancellationToken).ConfigureAwait(false);

        IReceivedMessage<TransformEventWorkItem> message;
        do
        {
            // A null result means the timeout elapsed with no message, and the loop asks again.
            message = await queue.ReceiveAsync<TransformEventWorkItem>(RECEIVE_TIMEOUT, cancellationToken).ConfigureAwait(false);
        }
        while (message == null);

        // Acknowledged with CancellationToken.None, so the caller's token cannot cancel the ack
        // once the message is in hand.
        await message.AckAsync(CancellationToken.None).ConfigureAwait(false);
        return message.Body;
    }

    public async ValueTask DisposeAsync()
    {
        // Exchange hands the queue to a single caller, so concurrent Dispose and DisposeAsync
        // calls dispose it at most once.
        var queue = Interlocked.Exchange(ref _queue, null);
        if (queue != null)
            await queue.DisposeAsync().ConfigureAwait(false);
    }

    public void Dispose()
    {
        var queue = Interlocked.Exchange(ref _queue, null);
        if (queue != null)
            queue.Dispose();
    }

    private async Task<IMessageQueue> OpenQueueAsync(CancellationToken cancellationToken)
    {
        // Fast path that takes no lock once the queue is open.
        var queue = Volatile.Read(ref _queue);
        if (queue != null)
            return queue;

        await _openLock.WaitAsync(cancellationToken).ConfigureAwait(false);
        try
        {
            // Checked again under the lock because another waiter may have opened the queue
            // meanwhile; ??= prevents a second factory open.
            _queue ??= await _messageQueueFactory.OpenQueueAsync(QueueCatalogue.TRANSFORM_EVENTS, null, cancellationToken).ConfigureAwait(false);
            return _queue;
        }
        finally
        {
            // Released even when the factory open throws, so the next caller can try again.
            _openLock.Release();
        }
    }
}
