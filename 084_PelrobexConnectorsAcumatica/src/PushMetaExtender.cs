/*
 * Builds write-side metadata for an Acumatica connector from the endpoint's OpenAPI schema.
 * Setting ConnectorSettings with a new SystemId fetches and parses the schema. It fills a
 * MetaDataDocument with one SystemImport per non-parameterised, non-ad-hoc, POST-able, non-inquiry
 * path. Each import has a root record plus records built from its array properties, and reference
 * properties are flattened into dotted field ids. Setting ImportType later loads that entity's ad
 * hoc schema, rejects inquiries and merges custom fields into the import, so ConnectorSettings
 * must be set first.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using Microsoft.OpenApi.Models;
using Newtonsoft.Json.Linq;
using Pelrobex.Data.Transform.Webservices;
using Pelrobex.Resources;
using Pelrobex.Utils.DTO;

namespace Pelrobex.Connectors.Acumatica
{
    public class PushMetaExtender : ICustomMetaExtender
    {
        private SystemConnectorDTO _connectorSettings;
        private string _currentImportId;
        private MetaDataDocument _metaDocument;

        /// <summary>
        /// Loaded once per instance from the embedded "Acumatica.bmp" resource in the assembly that
        /// holds PullMetaExtender.
        /// </summary>
        public Bitmap ConnectorBitmap { get; } =
            new Bitmap(Utils.ResourceHelper.GetEmbeddedResource("Acumatica.bmp",
                typeof(PullMetaExtender).Assembly));

        /// <summary>
        /// Starting with an empty document means MetaDataDocument is never null before settings are
        /// assigned.
        /// </summary>
        public PushMetaExtender()
        {
            _metaDocument = new MetaDataDocument();
        }

        public SystemConnectorDTO ConnectorSettings
        {
            get
            {
                return _connectorSettings;
            }

            set
            {
                // The document is rebuilt only on the first assignment or when SystemId changes. A
                // value with the same SystemId is ignored, including its other settings. The
                // document is built before the fields are updated, so if PopulateSystems throws,
                // the previous state stays in place.
                if (_connectorSettings == null || _connectorSettings.SystemId != value.SystemId)
                {
                    _metaDocument = PopulateSystems(value);
                    _connectorSettings = value;
                    // Clearing the current import forces the next ImportType assignment to reload
                    // and merge custom fields against the new system.
                    _currentImportId = null;
                }
            }
        }

        /// <summary>
        /// A new list is returned on each read. "reference" and "hasAttribute" are the attribute
        /// names that AddNestedReferenceAttribute and AddAttributesFieldsToRecord write onto
        /// fields.
        /// </summary>
        public List<string> CustomFieldAttributes => new List<string>
        {
            "customType",
            "customReference",
            "reference",
            "hasAttribute"
        };

        public List<string> CustomRecordAttributes => new List<string>();

        public string ImportType
        {
            get
            {
                return _currentImportId;
            }

            set
            {
                // Re-assigning the current import returns early, so custom fields are not merged
                // into the same import twice.
                if (_currentImportId == value ) return;

                // Get Entity Schema + Custom Fields..
                SystemImport systemImport = _metaDocument[value];
                EntityDescriptor descriptor = EntityDescriptor.Parse(value);
                // Uses the connector settings stored by ConnectorSettings, so those must be
                // assigned before this setter runs.
                JObject schemaObject = AcumaticaSchemaProvider.GetAdhocSchema(descriptor.Entity, _connectorSettings, string.Empty);
                
                Utils.ExceptionExtensions.Check<AcumaticaException>(!Inquiry.IsEntityInquiry(schemaObject, descriptor.Entity), $"Entity - {value} is generic inquiry");
                CustomFieldSchemaMerger customMerger = new CustomFieldSchemaMerger(schemaObject, TransformTypes.eCustomConnector);
                customMerger.MergeCustomFields(systemImport);
                
                // The id is recorded only after the merge completes. If any step above throws, a
                // later assignment of the same value runs the whole load again.
                _currentImportId = value;
            }
        }

        public MetaDataDocument MetaDataDocument => _metaDocument;

        public List<SystemImport> PermittedImports
        {
            get
            {
                if (_connectorSettings == null)
                {
                    throw new InvalidOperationException("System Connector has not been set");
                }

                // A new list is built on each read, so callers that add or remove items do not
                // change the document.
                return new List<SystemImport>(_metaDocument);
            }
        }

        public string PrettifiedConnectorName(string language) => AcumaticaRsrc.CONNECTOR_NAME;
        
# region PreInstructionProcessing
// -------------------------------------------------
// Stage 1 - loading the REST API for EndPoint
// -------------------------------------------------

        private MetaDataDocument PopulateSystems(SystemConnectorDTO systemConnector)
        {
            // Get the swagger file
            string openApi = AcumaticaSchemaProvider.GetSchema(systemConnector);
            // Get the OpenAPI Schema 
            OpenApiDocument document = OpenApiParser.Parse(openApi);

            // Get all entities that support POST
            List<KeyValuePair<string, OpenApiPathItem>> entities = document.Paths
                .Where(i => !i.Key.Contains("{")
                    && !i.Key.Contains("$adHoc")
                    && i.Value.Operations.Any(o => o.Key == OperationType.Post))
                        .ToList();

            MetaDataDocument metaDoc = new MetaDataDocument();

            // Paths arriving here have no "{" segment, are not $adHoc and offer POST, so the First
            // lookup below cannot fail.
            foreach (KeyValuePair<string, OpenApiPathItem> path in entities)
            {
                OpenApiOperation operation = path.Value.Operations.First(o => o.Key == OperationType.Post).Value;
                // The contract name is the path without its leading slash. The full path, slash
                // included, is kept separately as the "url" option.
                string contractName = path.Key.Substring(1);

                // Paths with no request body, or with no "application/json" content, are skipped.
                // FirstOrDefault over the content pairs gives a null Value when that media type is
                // missing.
                if (operation.RequestBody == null) continue;

                OpenApiMediaType mediaType = operation.RequestBody.Content
                    .FirstOrDefault(m => m.Key == "application/json").Value;

                // Skip if media type is null.
                if (mediaType == null) continue;

                // Skip if entity is 'Inquiry'
                if (Inquiry.IsInquiry(path)) continue;
                
                // Every import allows insert and update. Contracts listed in EntitiesSupportsSync
                // also get implicit synchronise.
                eERPUpdateOperation updateOperation = eERPUpdateOperation.eInsert | eERPUpdateOperation.eUpdate;
                if (Constants.EntitiesSupportsSync.Contains(contractName))
                {
                    updateOperation |= eERPUpdateOperation.eSynchroniseImplicit;
                }

                SystemImport import = new SystemImport(contractName, contractName, updateOperation);
                import.Options.Add("url", path.Key);

                OpenApiSchema items = mediaType.Schema;

                // Builds the root record, which has an empty parent, from the POST body schema.
                CreateRecordRecursive(import, items, contractName, systemConnector);

                metaDoc.AddImport(import);
            }
            return metaDoc;
        }

        /// <summary>
        /// The record is added to the import before its fields are filled, so child records created
        /// during AddFieldsToRecord come after their parent. Fields are sorted first, and the
        /// branch, attachment and sync fields are added afterwards, so those keep the positions
        /// they are given.
        /// </summary>
        private void CreateRecordRecursive(SystemImport import, OpenApiSchema items, string id, SystemConnectorDTO systemConnector, string parent = "")
        {
            RecordAttributes record = new RecordAttributes(id, parent, id);
            import.Add(record);

            AddFieldsToRecord(import, items, id, parent, record, systemConnector);
            // Sort fields for make displaying more nice

            record.Fields.Sort(
                    delegate (FieldAttributes i, FieldAttributes j)
                    {
                        // Plain field ids sort before dotted (flattened) ones, and each group is
                        // ordered by String.Compare. Example: "Status", "Address.City", "Amount"
                        // become "Amount", "Status", "Address.City".
                        bool ihasDot = i.Id.Contains(".");
                        bool jhasDot = j.Id.Contains(".");
                        if (ihasDot && !jhasDot) // If i has the "." and j doesnt, then j goes before
                        {
                            return 1;
                        }
                        if (!ihasDot && jhasDot) // If j has the "." and i doesnt, then i goes before
                        {
                            return -1;
                        }

                        // else order alphabetically
                        return String.Compare(i.Id, j.Id);
                    }
                    );

            // The branch field is inserted at index 0, and the attachment and sync fields are
            // appended at the end.
            AddBranchField(record);
            AddAttachmentFields(record);
            AddSyncFields(record);

        }

        /// <summary>
        /// Only properties inside the schema's AllOf parts are read. Array properties become child
        /// records, and two-part references are flattened into prefixed fields. Any other property
        /// that has a type becomes a field.
        /// </summary>
        private void AddFieldsToRecord(SystemImport import, OpenApiSchema items, string recordId,
            string parentRecordId, RecordAttributes record, SystemConnectorDTO systemConnector, String fieldPrefix = "")
        {
            foreach (var itemAndProperty in items.AllOf)
            {
                foreach (KeyValuePair<string, OpenApiSchema> property in itemAndProperty.Properties)
                {
                    string propertyName = property.Key;

                    // Skip properties 
                    if (new string[] { "files", "error", "custom" }.Contains(propertyName))
                    {
                        continue;
                    }
                    
                    // Array
                    else if (property.Value.Type == "array")
                    {
                        // Contract-based REST API supports only one level nesting of records. Hence ignore children if already in child record context.
                        if (!string.IsNullOrEmpty(parentRecordId) || !string.IsNullOrEmpty(fieldPrefix)) continue;

                        // ignore attributes
                        if (Constants.EntityHasAttributes.Contains(recordId) && property.Key.Contains("Attributes")) continue;

                        // The child record is named after the array property and built from the
                        // array's item schema, with the current record as its parent.
                        CreateRecordRecursive(import, property.Value.Items, property.Key, systemConnector, recordId);
                    }
                    // Another Reference
                    else if (property.Value.Type == null)
                    {
                        // At the top level, a two-part reference has its fields added to this same
                        // record under the property name as prefix. Inside a prefix, recursion
                        // continues only for a reference whose id is "Address", for example
                        // "MainContact.Address.City". Other untyped properties are dropped.
                        if (property.Value.AllOf.Count == 2 && String.IsNullOrEmpty(fieldPrefix))
                        {
                            AddFieldsToRecord(import, property.Value, recordId, parentRecordId,
                                record, systemConnector, propertyName);
                        }
                        else if (property.Value.AllOf.Count == 2 && !String.IsNullOrEmpty(fieldPrefix) && property.Value.Reference.Id == "Address")
                        {
                            string newFieldPrefix = fieldPrefix + "." + propertyName;
                            AddFieldsToRecord(import, property.Value, recordId, parentRecordId,
                                record, systemConnector, newFieldPrefix);
                        }
                    }
                    else
                    {
                        FieldAttributes field = CreateFieldFromProperty(property, fieldPrefix);
                        record.Add(field);
                    }
                }
            }

            // Calculate / generate attribute fields (for attribute groups)
            if (Constants.EntityHasAttributes.Contains(recordId) && string.IsNullOrEmpty(fieldPrefix))
            {
                // The empty-prefix check keeps the nested calls for references, which pass the
                // same recordId, from adding the attribute fields a second time.
                AddAttributesFieldsToRecord(recordId, record, systemConnector);
            }
        }

        /// <summary>
        /// Adds three string fields only to root records whose id is listed in EntitiesAttachments.
        /// Each field is flagged with XML_ATTR_WRITER_EXPORT_FLD set to "False".
        /// </summary>
        private void AddAttachmentFields(RecordAttributes record)
        {
            // Add Attachments Fields for entities that has attachments. Needed to give the possibility to insert attachments
            if (Constants.EntitiesAttachments.Contains(record.Id) && String.IsNullOrEmpty(record.ParentId))
            {
                FieldAttributes attachmentFileField = new FieldAttributes("AttachmentFile", "AttachmentFile", IntManFieldTypeEnum.eString);
                attachmentFileField.Attributes.Add(GlobalResources.XML_ATTR_WRITER_EXPORT_FLD, bool.FalseString);
                record.Fields.Add(attachmentFileField);

                FieldAttributes attachmentFileOverrideField = new FieldAttributes("AttachmentFileOverride", "AttachmentFileOverride", IntManFieldTypeEnum.eString);
                attachmentFileOverrideField.Attributes.Add(GlobalResources.XML_ATTR_WRITER_EXPORT_FLD, bool.FalseString);
                record.Fields.Add(attachmentFileOverrideField);

                FieldAttributes attachmentCommentField = new FieldAttributes("AttachmentComment", "AttachmentComment", IntManFieldTypeEnum.eString);
                attachmentCommentField.Attributes.Add(GlobalResources.XML_ATTR_WRITER_EXPORT_FLD, bool.FalseString);
                record.Fields.Add(attachmentCommentField);
            }
        }

        /// <summary>
        /// Applies only to root records listed in EntitiesSupportsSync, the same list that grants
        /// implicit synchronise in PopulateSystems.
        /// </summary>
        private void AddSyncFields(RecordAttributes record)
        {
            // Add Custom UpdateComparisonField Fields for entities that sync records. Needed to give the possibility to insert the comparison field (UpdatedDateTime) in Acumatica
            if (Constants.EntitiesSupportsSync.Contains(record.Id) && String.IsNullOrEmpty(record.ParentId))
            {
                FieldAttributes updateComparisonFields = new FieldAttributes("UpdateComparisonField", "UpdateComparisonField", IntManFieldTypeEnum.eString);
                updateComparisonFields.Attributes.Add(GlobalResources.XML_ATTR_WRITER_EXPORT_FLD, bool.FalseString);
                record.Fields.Add(updateComparisonFields);
            }
        }

        private void AddBranchField(RecordAttributes record)
        {
            // Add Branch Fields...
            if (!record.Fields.Any(f => f.Id == "SYS.Branch"))
            {
                FieldAttributes branchField = new FieldAttributes("SYS.Branch", "SYS.Branch", IntManFieldTypeEnum.eString);
                branchField.Attributes.Add(GlobalResources.XML_ATTR_WRITER_EXPORT_FLD, bool.FalseString);
                record.Fields.Insert(0, branchField);
            }
        }

        private FieldAttributes CreateFieldFromProperty(KeyValuePair<string, OpenApiSchema> propertyModel, string fieldPrefix)
        {
            if (propertyModel.Value.Type == "object")
            {
                // An object with exactly two properties is treated as a value wrapper, and its
                // type comes from the property not named "error". For example, {value: string,
                // error} gives a string field. Every other property uses its own schema type.
                if (propertyModel.Value.Properties.Count == 2)
                {
                    KeyValuePair<string, OpenApiSchema> valueProperty = propertyModel.Value.Properties.First(p => p.Key != "error");
                    string fieldName = GenerateFieldName(fieldPrefix, propertyModel.Key);
                    var attribute = new FieldAttributes(fieldName, fieldName, AcumaticaUtils.ConvertFieldType(valueProperty.Value.Type));
                    AddNestedReferenceAttribute(fieldPrefix, attribute);
                    return attribute;
                }
            }
            
            string fieldId = GenerateFieldName(fieldPrefix, propertyModel.Key);
            var fieldAttribute = new FieldAttributes(fieldId, fieldId, AcumaticaUtils.ConvertFieldType(propertyModel.Value.Type));
            AddNestedReferenceAttribute(fieldPrefix, fieldAttribute);
            return fieldAttribute;
        }

        private static void AddNestedReferenceAttribute(string fieldPrefix, FieldAttributes fieldAttributes)
        {
            // Flattened fields record their dotted prefix under "reference", for example
            // "MainContact.Address". Top-level fields get no such attribute.
            if (!String.IsNullOrEmpty(fieldPrefix))
            {
                fieldAttributes.Attributes.Add("reference", fieldPrefix);
            }
        }

        private string GenerateFieldName(string fieldPrefix, string fieldName)
            => String.IsNullOrEmpty(fieldPrefix) ? fieldName : fieldPrefix + "." + fieldName;

        /// <summary>
        /// Adds one string field per name returned by AttributeSchemaMerger, with the id
        /// "Attributes.&lt;name&gt;". The bare name is kept under "hasAttribute".
        /// </summary>
        private void AddAttributesFieldsToRecord(string recordId, RecordAttributes record, SystemConnectorDTO systemConnector)
        {
            List<string> variableFields = AttributeSchemaMerger.CreateAttributeFields(systemConnector, recordId);
            // Add custom Fields
            foreach (string field in variableFields)
            {
                string fieldId = GenerateFieldName("Attributes", field);
                FieldAttributes fieldAttributes = new FieldAttributes(fieldId, fieldId, AcumaticaUtils.ConvertFieldType("string"));
                fieldAttributes.Attributes.Add("hasAttribute", field);

                record.Add(fieldAttributes);
            }
        }
#endregion
    }
}
