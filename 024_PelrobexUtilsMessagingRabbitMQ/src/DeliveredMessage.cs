namespace Pelrobex.Utils.Messaging.RabbitMQ;

using System;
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

    /// <summary>
    /// A delivered Message is read-only, and the Broker has no Response Queue object, time to be
    /// received or journal for it.
    /// </summary>
    T IMessage<T>.Body { get => Body; set => throw new NotSupportedException(); }

    string? IMessage<T>.CorrelationId { get => CorrelationId; set => throw new NotSupportedException(); }

    string? IMessage<T>.Label { get => Label; set => throw new NotSupportedException(); }

    IMessageQueue IMessage<T>.ResponseQueue { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }

    TimeSpan IMessage<T>.TimeToBeReceived { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }

    bool IMessage<T>.UseJournalQueue { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
}
