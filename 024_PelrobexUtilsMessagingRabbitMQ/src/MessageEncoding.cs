/*
 * Maps Messages to RabbitMQ properties and bodies and back, holding no state. CreateProperties
 * copies the Message fields into BasicProperties and stores a non-null Label in a header, which
 * ReadLabel recovers on delivery. SerializeBody and DeserializeBody convert the Body to and from
 * UTF-8 JSON. QueueArguments turns a Queue spec's optional limits into declare arguments.
 */
namespace Pelrobex.Utils.Messaging.RabbitMQ;

using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using System.Text.Json;
using Pelrobex.Utils.Messaging.Model;
using global::RabbitMQ.Client;

/// <summary>
/// The mapping between the Message abstraction and the Wire.
/// </summary>
/// <remarks>
/// The Label is carried in a Header.
/// </remarks>
internal static class MessageEncoding
{
    internal const string LABEL_HEADER = "label";
    internal const string CONTENT_TYPE = "application/json";

    internal static BasicProperties CreateProperties<T>(IMessage<T> message, bool persistent)
    {
        BasicProperties properties = new()
        {
            MessageId = message.Id,
            CorrelationId = message.CorrelationId,
            ReplyTo = message.ReplyTo,
            ContentType = CONTENT_TYPE,
            DeliveryMode = persistent ? DeliveryModes.Persistent : DeliveryModes.Transient
        };

        if (message.Label != null)
        {
            // Headers are set only when a Label exists, so a Message without one carries no
            // headers.
            properties.Headers = new Dictionary<string, object?> { [LABEL_HEADER] = message.Label };
        }

        return properties;
    }

    internal static byte[] SerializeBody<T>(T body, JsonSerializerOptions jsonSerializerOptions)
    {
        // Serialize the runtime type when there is one; fall back to the compile-time type for a null Body.
        return body == null
            ? JsonSerializer.SerializeToUtf8Bytes(body, typeof(T), jsonSerializerOptions)
            : JsonSerializer.SerializeToUtf8Bytes(body, body.GetType(), jsonSerializerOptions);
    }

    internal static T? DeserializeBody<T>(byte[] body, JsonSerializerOptions jsonSerializerOptions, string source)
    {
        try
        {
            // A null return is possible, for instance when the body is the JSON literal null.
            return JsonSerializer.Deserialize<T>(body, jsonSerializerOptions);
        }
        catch (Exception ex)
        {
            // Any deserialization failure becomes an UnreadableMessageException naming the source
            // and the target type, with the original exception kept as inner.
            throw new UnreadableMessageException(string.Format(
                MessagingRsrc.DESERIALIZE_ERROR, source, typeof(T).Name, ex.Message), ex);
        }
    }

    internal static string? ReadLabel(IReadOnlyBasicProperties properties)
    {
        // A missing headers table, a missing label key and a null value all read as no Label.
        if (properties.Headers == null || !properties.Headers.TryGetValue(LABEL_HEADER, out object? value) || value == null)
        {
            return null;
        }

        // String headers read back from the Broker arrive as UTF-8 bytes and are decoded; any
        // other value falls back to ToString.
        return value is byte[] bytes ? Encoding.UTF8.GetString(bytes) : value.ToString();
    }

    internal static IDictionary<string, object?>? QueueArguments(QueueSpec spec)
    {
        // With no limit set, the result is an empty dictionary, not null.
        Dictionary<string, object?> arguments = [];

        if (spec.MessageTimeToLive.HasValue)
        {
            // The cast drops fractional milliseconds: 30 seconds gives 30000, and 1.5 ms gives 1.
            arguments.Add("x-message-ttl", (long)spec.MessageTimeToLive.Value.TotalMilliseconds);
        }

        if (spec.MaxLength.HasValue)
        {
            arguments.Add("x-max-length", spec.MaxLength.Value);
        }

        if (spec.ExpiresWhenIdle.HasValue)
        {
            arguments.Add("x-expires", (long)spec.ExpiresWhenIdle.Value.TotalMilliseconds);
        }

        return arguments;
    }
}
