/*
 * Builds the JSON request-body schema for an endpoint from the transform that reads the request
 * body. A shared JSONParser turns the transform's init path, and each record's and field's path
 * attribute, into node lists. PathToSchema walks each list, creating nested object properties or
 * reusing existing ones. Records become arrays of objects, fields become typed leaf properties,
 * and child records nest recursively under their parent record's item object. The schema is
 * published under the "application/json" media type only.
 */
using System.Collections.Generic;
using Microsoft.OpenApi.Any;
using Microsoft.OpenApi.Models;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils.Xml;

namespace Pelrobex.Data.Transform.WebAPI.OpenAPI
{
    public class RequestSchemaGenerator
    {
        /// <summary>
        /// A single parser instance is shared by all generator instances through this static field.
        /// </summary>
        private static readonly JSONParser _parser = new JSONParser();

        public OpenApiRequestBody CreateBody(TransformDefinition readBodyTransform)
        {
            // The description comes from the transform's description option; the content schema is
            // built independently of it.
            return new OpenApiRequestBody()
            {
                Content = CreateMediaFromTransform(readBodyTransform),
                Description = readBodyTransform.Options.GetProperty<string>(GlobalResources.XML_ATTR_TRANSFORM_DESCRIPTION)
            };
        }

        private Dictionary<string, OpenApiMediaType> CreateMediaFromTransform(TransformDefinition readBodyTransform)
        {
            // This empty schema becomes the root of the media-type schema and is filled in place
            // by CreateSchemaForTransform.
            var arrayOfRootElements = new OpenApiSchema();
            return new Dictionary<string, OpenApiMediaType>()
            {
                ["application/json"] = new OpenApiMediaType()
                {
                    Schema = CreateSchemaForTransform(readBodyTransform, arrayOfRootElements)
                }
            };
        }

        private OpenApiSchema CreateSchemaForTransform(TransformDefinition tfmDef, OpenApiSchema parent)
        {
            // The init path locates the records inside the body. Its nodes become nested object
            // properties under the root, and the deepest one becomes the root's items and the
            // parent of the top record.
            var xmlReadInitPathOpt = tfmDef.Options.GetProperty(GlobalResources.XML_ATTR_XML_READ_INIT_PATH_OPT);
            var nodeDefinitions = GetNodeDefinitions(xmlReadInitPathOpt);

            var arrayOfRootElements = PathToSchema(nodeDefinitions, parent);

            parent.Items = arrayOfRootElements;

            var child = CreateSchemaForRecord(tfmDef.TopRecordDefinition, arrayOfRootElements);

            return parent;
        }

        private OpenApiSchema CreateSchemaForRecord(TransformRecordDefinition recDef, OpenApiSchema parent)
        {
            // A record with no path is described directly in its parent schema, which is turned
            // into the array. A record with a path gets nested objects for that path, and the last
            // of these becomes the array and the parent's items.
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

            // Each record schema is an array whose items are a single object holding the record's
            // fields.
            arrayOfOneRecordDefinitionRecords.Type = "array";
            var oneRecordDefinitionRecord = new OpenApiSchema()
            {
                Type = "object",
            };
            arrayOfOneRecordDefinitionRecords.Items = oneRecordDefinitionRecord;

            // Fields without a path attribute are left out of the schema.
            foreach (var field in recDef)
            {
                var pastToProperty = field.Attributes.AttributeByName(GlobalResources.XML_ATTR_XML_READ_XPATH);
                if (!string.IsNullOrEmpty(pastToProperty))
                {
                    PathToSchema(GetNodeDefinitions(pastToProperty), oneRecordDefinitionRecord, field);
                }
            }

            // Child records hang beneath this record's item object, so nesting in the schema
            // follows nesting in the record definition.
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
            // Walks the node list from the parent and skips nodes with an empty name. It returns
            // the schema of the last named node, or the parent itself when no node has a name. Two
            // field paths that start with the same node share a single object for that node.
            var current = parent;
            var remaining = nodeDefinitions.Count;
            foreach (var definition in nodeDefinitions)
            {
                remaining--;
                if (string.IsNullOrEmpty(definition.Name)) continue;
                // Only the last node on a field path is typed from the field; earlier nodes are objects.
                var newProperty = CreateProperty(definition, remaining == 0 ? fieldDefinition : null);
                // When the property already exists, the newly built one is discarded, so an
                // existing object keeps its type even when this node is a field's last node.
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
