/*
 * Wraps a delivery taken off the queue with its typed body, and lets the caller settle it once
 * through the owning queue, which serializes the ack or nack.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Pelrobex.Utils.Messaging.Model;

namespace Pelrobex.Utils.Messaging.RabbitMQ
{
  internal sealed class ReceivedMessage<T> : DeliveredMessage<T>, IReceivedMessage<T>
  {
    private readonly RabbitMqMessageQueue _queue;
    private int _settled;

    internal ReceivedMessage( RabbitMqMessageQueue queue, Delivery delivery, T body )
        : base(delivery, body)
    {
      _queue = queue;
    }

    public bool Redelivered => Delivery.Redelivered;

    public Task AckAsync( CancellationToken cancellationToken = default )
    {
      MarkSettled();
      return _queue.SettleAsync(Delivery, ack: true, requeue: false, cancellationToken);
    }

    public Task NackAsync( bool requeue, CancellationToken cancellationToken = default )
    {
      MarkSettled();
      return _queue.SettleAsync(Delivery, ack: false, requeue, cancellationToken);
    }

    private void MarkSettled()
    {
      // The flag is set before the settle runs, so a second ack or nack throws even if the first
      // one failed or was skipped for a retired channel.
      if (Interlocked.Exchange(ref _settled, 1) == 1)
        throw new InvalidOperationException(string.Format(MessagingRsrc.MESSAGE_ALREADY_SETTLED, Id, _queue.Name));
    }
  }
}
