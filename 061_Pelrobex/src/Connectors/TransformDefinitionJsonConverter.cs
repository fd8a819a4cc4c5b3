/*
 * Serialises a TransformDefinition to JSON as a single-property object whose string value is the
 * definition's XML, and rebuilds it from that shape. Write emits {"serialisedTfmDef": "<xml>"}.
 * Read walks the object's tokens and constructs a new TransformDefinition from the string.
 */
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Pelrobex.Connectors
{
    public class TransformDefinitionJsonConverter : JsonConverter<TransformDefinition>
    {
        private const string SERIALIZATION_PROPERTY = "serialisedTfmDef";

        public override TransformDefinition Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            TransformDefinition tfmDef = null;

            if (reader.TokenType != JsonTokenType.StartObject)
              {
                throw new JsonException(string.Format(JobDefinitionRsrc.TFM_DEF_DESERIALISE_START_NOT_OBJECT, nameof(SystemImport)));
              }

              // The property name matches case-insensitively, and any other property throws. An
              // empty object returns null, and a repeated property keeps its last value. Input
              // that ends before the closing brace throws.
              while (reader.Read())
              {
                if (reader.TokenType == JsonTokenType.EndObject)
                {
                    return tfmDef;
                }

                if (reader.TokenType != JsonTokenType.PropertyName)
                {
                  throw new JsonException(string.Format(JobDefinitionRsrc.TFM_DEF_DESERIALISE_NOT_A_PROPERTY, nameof(SystemImport)));
                }

                var propertyNameValue = reader.GetString();
                // Moves past the property name onto its value token before the value is read.
                reader.Read();
                if (propertyNameValue.Equals(SERIALIZATION_PROPERTY, StringComparison.InvariantCultureIgnoreCase))
                {
                  // A value that is not a JSON string makes GetString throw
                  // InvalidOperationException.
                  tfmDef = new TransformDefinition(reader.GetString());
                }
                else
                {
                  throw new JsonException(string.Format(JobDefinitionRsrc.TFM_DEF_DESERIALISE_NOT_KNOWN_PROPERTY, nameof(SystemImport), propertyNameValue));
              }
            }

            throw new JsonException(string.Format(JobDefinitionRsrc.TFM_DEF_DESERIALISE_OBJ_NOT_CLOSED, nameof(SystemImport)));
        }

        public override void Write(Utf8JsonWriter writer, TransformDefinition value, JsonSerializerOptions options)
        {
            writer.WriteStartObject();
            writer.WriteString(SERIALIZATION_PROPERTY, value.GetXml());
            writer.WriteEndObject();
        }
    }
}
