/*
 * Builds the JSON response-body schema from the transform that writes the response body, following
 * the same steps as RequestSchemaGenerator. A shared JSONParser turns the transform's init path
 * and each record's and field's path attribute into node lists. PathToSchema nests those nodes as
 * object properties, reusing properties that already exist. Records become arrays whose items are
 * objects, fields become typed leaves, and child records recurse under their parent's item object.
 * The result is exposed as "application/json" content on an OpenApiResponse.
 */
using System.Collections.Generic;
using Microsoft.OpenApi.Any;
using Microsoft.OpenApi.Models;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils.Xml;

namespace Pelrobex.Data.Transform.WebAPI.OpenAPI
{
    public class ResponseSchemaGenerator
    {
        /// <summary>
        /// A single parser instance is shared by all instances of this generator through this
        /// static field.
        /// </summary>
        private static readonly JSONParser _parser = new JSONParser();

        public OpenApiResponse CreateBody(TransformDefinition writeTransform)
        {
            // The response description comes from the write transform's description option. The
            // content is built from the transform's paths and record definitions.
            return new OpenApiResponse()
            {
                Content = CreateMediaFromTransform(writeTransform),
                Description = writeTransform.Options.GetProperty<string>(GlobalResources.XML_ATTR_TRANSFORM_DESCRIPTION)
            };
        }

        private Dictionary<string, OpenApiMediaType> CreateMediaFromTransform(TransformDefinition writeTransform)
        {
            

            // This empty schema is the root of the response schema, and CreateSchemaForTransform
            // fills it in place.
            var arrayOfRootElements = new OpenApiSchema();
            return new Dictionary<string, OpenApiMediaType>()
            {
                ["application/json"] = new OpenApiMediaType()
                {
                    Schema = CreateSchemaForTransform(writeTransform, arrayOfRootElements)
                }
            };
        }

        private OpenApiSchema CreateSchemaForTransform(TransformDefinition tfmDef, OpenApiSchema parent)
        {
            // The init path option gives the location of the records in the response. Its named
            // nodes become nested objects, and the deepest one is set as the root's items and
            // receives the top record.
            var xmlReadInitPathOpt = tfmDef.Options.GetProperty(GlobalResources.XML_ATTR_XML_READ_INIT_PATH_OPT);
            var nodeDefinitions = GetNodeDefinitions(xmlReadInitPathOpt);

            var arrayOfRootElements = PathToSchema(nodeDefinitions, parent);

            parent.Items = arrayOfRootElements;

            var child = CreateSchemaForRecord(tfmDef.TopRecordDefinition, arrayOfRootElements);

            return parent;
        }

        private OpenApiSchema CreateSchemaForRecord(TransformRecordDefinition recDef, OpenApiSchema parent)
        {
            // With no record path, the parent schema itself becomes the record array. With a path,
            // nested objects are created for it, the last of which becomes the array and is linked
            // as the parent's items.
            var pathToRecord = recDef.Attributes.AttributeByName(GlobalResources.XML_ATTR_XML_READ_XPATH);

            OpenApiSchema arrayOfOneRecordDefinitionRecords = null;
            if (string.IsNullOrEmpty(pathToRecord))
            {
                arrayOfOneRecordDefinitionRecords = parent;
            }
            else
            {
                arrayOfOneRecordDefinitionRecords = PathToSchema(GetNodeDefinitions(pathToRecord), parent);
                parent.Items = arrayOfOneRecordDefinitionRecords;
            }

            // A record is always described as an array of one object schema that collects its
            // fields and child records.
            arrayOfOneRecordDefinitionRecords.Type = "array";
            var oneRecordDefinitionRecord = new OpenApiSchema()
            {
                Type = "object",
            };
            arrayOfOneRecordDefinitionRecords.Items = oneRecordDefinitionRecord;

            // Only fields that carry a path attribute appear as properties; the others are
            // skipped.
            foreach (var field in recDef)
            {
                var pastToProperty = field.Attributes.AttributeByName(GlobalResources.XML_ATTR_XML_READ_XPATH);
                if (!string.IsNullOrEmpty(pastToProperty))
                {
                    PathToSchema(GetNodeDefinitions(pastToProperty), oneRecordDefinitionRecord, field);
                }
            }

            // Recursion attaches each child record under this record's item object, giving one
            // nested array per child record.
            foreach (var childRec in recDef.ChildrenRecords)
            {
                CreateSchemaForRecord(childRec, oneRecordDefinitionRecord);
            }

            return parent;
        }

        private OpenApiSchema PathToSchema(
            List<JSONNodeDefinition> nodeDefinitions,
            OpenApiSchema parent,
            TransformRecordField fieldDefinition = null)
        {
            // Starts at the parent and descends one property per named node, skipping nodes whose
            // name is empty. It returns the last node reached, or the parent when the list has no
            // named nodes.
            var current = parent;
            foreach (var definition in nodeDefinitions)
            {
                if (string.IsNullOrEmpty(definition.Name)) continue;
                // Only the last node on a field path gets the field's type and name; the nodes
                // before it are objects.
                var isLast = nodeDefinitions.IndexOf(definition) == nodeDefinitions.Count - 1;
                var newProperty = CreateProperty(definition, isLast ? fieldDefinition : null);
                // An existing property with the same name is reused and the new one dropped, so
                // paths that share leading nodes merge into the same objects.
                if (current.Properties.ContainsKey(definition.Name))
                {
                    current = current.Properties[definition.Name] as OpenApiSchema;
                }
                else
                {
                    current.Properties.Add(definition.Name, newProperty);
                    current = newProperty;
                }
            }

            return current;
        }

        private OpenApiSchema CreateProperty(JSONNodeDefinition nodeDefinition,
            TransformRecordField fieldDefinition = null)
        {
            return new OpenApiSchema()
            {
                Title = fieldDefinition == null ? nodeDefinition.Name : fieldDefinition.Name,
                Description = fieldDefinition == null ? nodeDefinition.Name : fieldDefinition.Name,
                Type = fieldDefinition == null ? "object" : GetFieldType(fieldDefinition.Type),
                Format = fieldDefinition != null && fieldDefinition.Type == IntManFieldTypeEnum.DateTime ? "date-time" : null,
            };
        }

        private List<JSONNodeDefinition> GetNodeDefinitions(string path)
        {
            return _parser.Parse(path);
        }

        /// <summary>
        /// Any, String and DateTime map to "string". An unlisted type throws.
        /// </summary>
        private string GetFieldType(IntManFieldTypeEnum fieldType)
        {
            switch (fieldType)
            {
                case IntManFieldTypeEnum.String:
                    return "string";
                case IntManFieldTypeEnum.Boolean:
                    return "boolean";
                case IntManFieldTypeEnum.DateTime:
                    return "string";
                case IntManFieldTypeEnum.Decimal:
                    return "number";
                case IntManFieldTypeEnum.Integer:
                    return "integer";
                case IntManFieldTypeEnum.Any:
                    return "string";
                default:
                    throw new System.InvalidOperationException();
            }
        }
    }
}
