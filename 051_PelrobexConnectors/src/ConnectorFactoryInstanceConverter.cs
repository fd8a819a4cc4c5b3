using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Pelrobex.Connectors
{
    /// <summary>
    /// Converter for <see cref="ConnectorFactoryInstance"/>.
    /// Needed because the <see cref="ConnectorFactoryInstance"/> only allows valid combinations
    /// of its properties to be set. Without this converter, the setters would be visible
    /// to <see cref="JsonSerializer.Deserialize{T}(System.ReadOnlySpan{byte}, JsonSerializerOptions)"/>
    /// (de-serialize) and <see cref="JsonSerializer.Serialize{TValue}(TValue, JsonSerializerOptions)"/>
    /// (serialize) can keep its encapsulation.
    /// </summary>
    public class ConnectorFactoryInstanceConverter : JsonConverter<ConnectorFactoryInstance>
    {
        /// <summary>
        /// Only Connectors is read, and every other property is skipped. A missing or null
        /// Connectors value gives an empty list through the constructor.
        /// </summary>
        public override ConnectorFactoryInstance Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            // this is our starting point. We MUST be at the first { (start of object), otherwise
            // this is malformed. Just throw an exception.
            if(reader.TokenType != JsonTokenType.StartObject)
            {
                throw new JsonException();
            }

            // this is all we need from the instance because all the inner details are in the connectors list
            List<Connector> connectors = null;

            // This loop is going to keep reading until either we get to the EOF (<see cref="JsonTokenType.None"/>),
            // or we cross the end object '}'.
            // The JsonReader is going to keep working its way along. Note that it doesn't really use recursion,
            // we are going to be looping several times, always aware of our position
            while (reader.Read())
            {
                // we've reached the end of the object terminator
                if(reader.TokenType == JsonTokenType.EndObject)
                {
                    // The object loader provider is neither written nor read, so the restored
                    // instance has none.
                    return new ConnectorFactoryInstance(connectors: connectors);
                }

                // handle de-serializing the property names
                // never trust your data
                if (reader.TokenType == JsonTokenType.PropertyName)
                {
                    string propertyName = reader.GetString();

                    // move the head forward onto the property value
                    reader.Read();

                    // if our property name is Connectors
                    if (string.Equals(propertyName, "Connectors", StringComparison.OrdinalIgnoreCase))
                    {
                        // Each Connector is built through its JsonConstructor. Reading leaves the
                        // reader on the array's closing bracket.
                        connectors = JsonSerializer.Deserialize<List<Connector>>(ref reader, options);
                    }
                    // unhandled tokens
                    // move forward through the stream until the next property or end object
                    else
                    {
                        reader.Skip();
                    }
                }
            }

            // We reach here if we get to the end of the stream (EOF) i.e. <see cref="JsonTokenType.None"/>, OR
            // we are given a JSON object which has no ending brace.
            // In both cases the JSON is malformed, so we throw a JsonException() which will cause the de-serialize
            // to fail, and that is the right thing to do.
            throw new JsonException();
        }

        /// <summary>
        /// The connector list is the entire persisted state of the factory.
        /// </summary>
        public override void Write(Utf8JsonWriter writer, ConnectorFactoryInstance value, JsonSerializerOptions options)
        {
            writer.WriteStartObject();

            writer.WritePropertyName("Connectors");
            JsonSerializer.Serialize(writer, value.Connectors, options);

            writer.WriteEndObject();
        }
    }
}
