namespace Pelrobex.Utils.Messaging.RabbitMQ;

using Pelrobex.Utils.Messaging.Model;

/// <summary>
/// A Message received from the Broker.
/// </summary>
/// <typeparam name="T">The type the Body is deserialized to.</typeparam>
internal class DeliveredMessage<T>(Delivery delivery, T body) : IMessage<T>
{
    /// <summary>
    /// The original Delivery, used when the Message is settled.
    /// </summary>
    internal Delivery Delivery { get; } = delivery;

    /// <summary>
    /// The Body is deserialized once, when the Message is built; the raw bytes stay on the
    /// Delivery.
    /// </summary>
    public T Body { get; } = body;

    /// <summary>
    /// These values are read through the Delivery, so they always match what the Broker sent.
    /// </summary>
    public string? Id => Delivery.Id;

    public string? CorrelationId => Delivery.CorrelationId;

    public string? Label => Delivery.Label;

    public string? ReplyTo => Delivery.ReplyTo;
}
