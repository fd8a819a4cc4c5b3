namespace Pelrobex.Utils.Messaging.RabbitMQ;

using global::RabbitMQ.Client;
using global::RabbitMQ.Client.Events;

/// <summary>
/// A Message as delivered by the Broker.
/// </summary>
/// <remarks>
/// <para>
/// The raw body is captured at delivery: RabbitMQ.Client 7.x hands out a <c>ReadOnlyMemory</c> that
/// is only valid until the event handler returns, and the Body has to be deserialized later.
/// </para>
/// </remarks>
internal sealed class Delivery
{
    internal Delivery(IChannel channel, BasicDeliverEventArgs args)
    {
        Channel = channel;
        DeliveryTag = args.DeliveryTag;
        Redelivered = args.Redelivered;
        // ToArray copies the bytes, so the Body outlives the handler that received the Delivery.
        Body = args.Body.ToArray();
        Id = args.BasicProperties.MessageId;
        CorrelationId = args.BasicProperties.CorrelationId;
        ReplyTo = args.BasicProperties.ReplyTo;
        // The Label comes from a Header, not a standard property, and is null when that Header is
        // absent.
        Label = MessageEncoding.ReadLabel(args.BasicProperties);
    }

    /// <summary>
    /// The Channel the Delivery arrived on; its Delivery Tag is only valid on that Channel.
    /// </summary>
    internal IChannel Channel { get; }

    internal ulong DeliveryTag { get; }

    internal bool Redelivered { get; }

    internal byte[] Body { get; }

    internal string? Id { get; }

    internal string? CorrelationId { get; }

    internal string? ReplyTo { get; }

    internal string? Label { get; }
}
