/*
 * Buffers audit log query work items in a bounded channel: writers await while it is full, and
 * readers await the next item until their token cancels.
 */
using System.Threading.Channels;

namespace Pelrobex.InternalServices.AuditLog.Services;

/// <summary>
/// Channel-based queue for audit log queries.
/// </summary>
public class AuditLogQueryQueue(int capacity) : IAuditLogQueryQueue
{
    /// <summary>
    /// With FullMode Wait, writes are held, never dropped; with capacity 100 the 101st unread item
    /// waits for a read.
    /// </summary>
    private readonly Channel<AuditLogQueryWorkItem> _queue = Channel.CreateBounded<AuditLogQueryWorkItem>(new BoundedChannelOptions(capacity)
    {
        FullMode = BoundedChannelFullMode.Wait
    });

    /// <inheritdoc />
    public async ValueTask QueueQueryAsync(AuditLogQueryWorkItem workItem)
    {
        if (workItem == null)
            throw new ArgumentNullException(nameof(workItem));

        await _queue.Writer.WriteAsync(workItem);
    }

    /// <inheritdoc />
    public async ValueTask<AuditLogQueryWorkItem> DequeueAsync(CancellationToken cancellationToken)
    {
        return await _queue.Reader.ReadAsync(cancellationToken);
    }
}
