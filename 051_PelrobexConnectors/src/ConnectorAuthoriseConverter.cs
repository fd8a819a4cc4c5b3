using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Pelrobex.Connectors
{
    /// <summary>
    /// Converter for <see cref="ConnectorAuthorise"/>.
    /// Needed because the <see cref="ConnectorAuthorise"/> only allows valid combinations
    /// of its properties to be set. Without this converter, the setters would be visible
    /// to <see cref="JsonSerializer.Deserialize{T}(System.ReadOnlySpan{byte}, JsonSerializerOptions)"/>
    /// (de-serialize) and <see cref="JsonSerializer.Serialize{TValue}(TValue, JsonSerializerOptions)"/>
    /// (serialize) can keep its encapsulation.
    /// </summary>
    public class ConnectorAuthoriseConverter : JsonConverter<ConnectorAuthorise>
    {
        // a temp class to store the params we want to deserialize
        private class TempConnectorAuthorise : IConnectorAuthorise
        {
            /// <summary>
            /// A mutable holder filled while reading. It implements IConnectorAuthorise so the copy
            /// constructor can build the real object from it.
            /// </summary>
            public string AuthoriseId { get; set; }
            public ConnectorAuthType ConnectorAuthType { get; set; }
            public bool AllowUserDefinedScopes { get; set; }
            public bool SupportsRevoke { get; set; }
            public List<ConnectorAuthScope> Scopes { get; set; }
            public List<ConnectorAuthParameter> AdditionalParameters { get; set; }
        }

        /// <summary>
        /// Property names match case-insensitively and in any order. Absent properties keep their
        /// defaults: null AuthoriseId, the default enum value, false flags, and empty lists
        /// supplied by the copy constructor.
        /// </summary>
        public override ConnectorAuthorise Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            // this is our starting point. We MUST be at the first { (start of object), otherwise
            // this is malformed. Just throw an exception.
            if(reader.TokenType != JsonTokenType.StartObject)
            {
                throw new JsonException();
            }

            // this is our temp object which will hold the values we de-serialize
            TempConnectorAuthorise connectorAuthorise = new TempConnectorAuthorise();

            // This loop is going to keep reading until either we get to the EOF (<see cref="JsonTokenType.None"/>),
            // or we cross the end object '}'.
            // The JsonReader is going to keep working its way along. Note that it doesn't really use recursion,
            // we are going to be looping several times, always aware of our position
            while (reader.Read())
            {
                // we've reached the end of the object terminator
                if(reader.TokenType == JsonTokenType.EndObject)
                {
                    // The first EndObject seen here belongs to this object, because nested values
                    // are consumed whole by Deserialize or Skip.
                    return new ConnectorAuthorise(connectorAuthorise);
                }

                // handle de-serializing the property names
                // never trust your data
                if (reader.TokenType == JsonTokenType.PropertyName)
                {
                    string propertyName = reader.GetString();

                    // move the head forward onto the property value
                    reader.Read();

                    // if our property name is AuthoriseId
                    if (string.Equals(propertyName, "AuthoriseId", StringComparison.OrdinalIgnoreCase))
                    {
                        // GetString returns null for a JSON null and throws
                        // InvalidOperationException for a non-string token.
                        connectorAuthorise.AuthoriseId = reader.GetString();
                    }
                    // if the property name is ConnectorAuthType
                    else if (string.Equals(propertyName, "ConnectorAuthType", StringComparison.OrdinalIgnoreCase))
                    {
                        // the enum is read through the serializer so the configured options apply to it
                        connectorAuthorise.ConnectorAuthType = JsonSerializer.Deserialize<ConnectorAuthType>(ref reader, options);
                    }
                    // if the property name is AllowUserDefinedScopes
                    else if (string.Equals(propertyName, "AllowUserDefinedScopes", StringComparison.OrdinalIgnoreCase))
                    {
                        // GetBoolean accepts only true or false. A JSON null throws.
                        connectorAuthorise.AllowUserDefinedScopes = reader.GetBoolean();
                    }
                    // if the property name is SupportsRevoke
                    else if (string.Equals(propertyName, "SupportsRevoke", StringComparison.OrdinalIgnoreCase))
                    {
                        connectorAuthorise.SupportsRevoke = reader.GetBoolean();
                    }
                    // if the property name is Scopes
                    else if (string.Equals(propertyName, "Scopes", StringComparison.OrdinalIgnoreCase))
                    {
                        // Deserialize consumes the whole array and leaves the reader on its
                        // closing bracket, so the next Read reaches the following property. A JSON
                        // null yields null, which the copy constructor turns into an empty list.
                        connectorAuthorise.Scopes = JsonSerializer.Deserialize<List<ConnectorAuthScope>>(ref reader, options);
                    }
                    // if the property name is AdditionalParameters
                    else if (string.Equals(propertyName, "AdditionalParameters", StringComparison.OrdinalIgnoreCase))
                    {
                        connectorAuthorise.AdditionalParameters = JsonSerializer.Deserialize<List<ConnectorAuthParameter>>(ref reader, options);
                    }
                    // unhandled tokens
                    // move forward through the stream until the next property or end object
                    else
                    {
                        // When positioned on a value, Skip moves past any nested object or array,
                        // so unknown nested content cannot end the loop early.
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
        /// All six properties are written every time under fixed names, which ignore any naming
        /// policy in the options.
        /// </summary>
        public override void Write(Utf8JsonWriter writer, ConnectorAuthorise value, JsonSerializerOptions options)
        {
            writer.WriteStartObject();

            writer.WritePropertyName("AuthoriseId");
            writer.WriteStringValue(value.AuthoriseId);

            writer.WritePropertyName("ConnectorAuthType");
            // The enum goes through the serializer so that a converter in the options applies
            // here, the same as on the Read side.
            JsonSerializer.Serialize(writer, value.ConnectorAuthType, options);

            writer.WritePropertyName("AllowUserDefinedScopes");
            writer.WriteBooleanValue(value.AllowUserDefinedScopes);

            writer.WritePropertyName("SupportsRevoke");
            writer.WriteBooleanValue(value.SupportsRevoke);

            writer.WritePropertyName("Scopes");
            JsonSerializer.Serialize(writer, value.Scopes, options);

            writer.WritePropertyName("AdditionalParameters");
            JsonSerializer.Serialize(writer, value.AdditionalParameters, options);

            writer.WriteEndObject();
        }
    }
}
