/*
 * Builds the JsonSerializerOptions used for contexts on the send and reply queues. Its converter
 * writes each context as a JSON object whose first property "$type" holds the runtime type name,
 * followed by the object's own properties. It reads one back only when "$type" is
 * "ConcreteHttpListenerContext". Two converters are registered, one for the interface and one for
 * the concrete class, so either declared type gets the discriminator.
 */
namespace Pelrobex.Data.Transform.HttpListener.Interchange
{
    using System;
    using System.Text.Json;
    using System.Text.Json.Serialization;

    public static class HttpListenerContextJsonSerializerOptions
    {
        private static JsonSerializerOptions _options;
        /// <summary>
        /// _options is still null when this runs, so CreateOptions always builds the instance,
        /// once.
        /// </summary>
        public static JsonSerializerOptions Default = _options ?? CreateOptions();

        private static JsonSerializerOptions CreateOptions()
        {
            _options = new JsonSerializerOptions();
            _options.Converters.Add(new IHttpListenerContextJsonConverter<IHttpListenerContext<string>, string>());
            _options.Converters.Add(new IHttpListenerContextJsonConverter<ConcreteHttpListenerContext, string>());

            return _options;
        }

        private class IHttpListenerContextJsonConverter<T, U> : JsonConverter<T> where T : IHttpListenerContext<U>
        {
            private const string TypeDiscriminator = "$type";

            public override T Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
            {
                using (JsonDocument doc = JsonDocument.ParseValue(ref reader))
                {
                    var root = doc.RootElement;
                    if (!root.TryGetProperty(TypeDiscriminator, out var typeElement))
                    {
                        throw new JsonException("Missing type discriminator '$type'.");
                    }

                    string typeName = typeElement.GetString();
                    Type concreteType = typeName switch
                    {
                        nameof(ConcreteHttpListenerContext) => typeof(ConcreteHttpListenerContext),
                        _ => throw new JsonException($"Unknown type discriminator '{typeName}'.")
                    };

                    // Deserializes with default options, which lack this converter, so reading the
                    // concrete type does not call back into Read.
                    return (T)JsonSerializer.Deserialize(root.GetRawText(), concreteType);
                }
            }

            public override void Write(Utf8JsonWriter writer, T value, JsonSerializerOptions options)
            {
                // Serializing without options likewise avoids recursion. The result is parsed so
                // its properties can be copied after the discriminator, giving e.g.
                // {"$type":"ConcreteHttpListenerContext","RequestContext":...}.
                using var document = JsonDocument.Parse(JsonSerializer.Serialize(value, value.GetType()));
                writer.WriteStartObject();
                writer.WriteString(TypeDiscriminator, value.GetType().Name);
                foreach (var prop in document.RootElement.EnumerateObject())
                {
                    prop.WriteTo(writer);
                }
                writer.WriteEndObject();
            }
        }
    }
}
