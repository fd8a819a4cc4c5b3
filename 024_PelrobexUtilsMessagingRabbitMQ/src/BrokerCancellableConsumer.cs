namespace Pelrobex.Utils.Messaging.RabbitMQ;

using System.Threading;
using System.Threading.Tasks;
using global::RabbitMQ.Client;
using global::RabbitMQ.Client.Events;

/// <summary>
/// Consumer that remembers whether the Broker cancelled it.
/// </summary>
/// <remarks>
/// <para>
/// The Broker cancels a Consumer out from under it on its own, rather than at the client's
/// request, for instance when the queue is deleted.
/// </para>
/// <para>
/// That distinction is the whole point of the class, so the flag is settled here —
/// <c>HandleBasicCancelAsync</c> is raised only for one of the Broker's own cancellations.
/// </para>
/// </remarks>
internal sealed class BrokerCancellableConsumer : AsyncEventingBasicConsumer
{
    /// <summary>
    /// Whether the Broker has cancelled this consumer.
    /// </summary>
    private int _cancelledByBroker;

    /// <summary>
    /// Only the Broker-side cancellation path sets the flag, so a cancellation the client asks for
    /// leaves it at zero.
    /// </summary>
    internal BrokerCancellableConsumer(IChannel channel) : base(channel) { }

    internal bool CancelledByBroker => Volatile.Read(ref _cancelledByBroker) == 1;

    public override Task HandleBasicCancelAsync(string consumerTag, CancellationToken cancellationToken = default)
    {
        // Set before the base handler runs, so code the base raises already sees the flag as 1;
        // setting it again is harmless.
        Interlocked.Exchange(ref _cancelledByBroker, 1);

        return base.HandleBasicCancelAsync(consumerTag, cancellationToken);
    }
}
