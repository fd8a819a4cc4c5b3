/*
 * Builds the connector's catalog of readable imports from the OpenAPI schema fetched for the
 * current connector settings, and adjusts one import when it is selected. Setting
 * ConnectorSettings with a new SystemId rebuilds the catalog through PopulateSystems and clears
 * the selected import. Setting ImportType then fetches an ad hoc schema for that entity and
 * changes the matching catalog entry in place: inquiry records are trimmed, and other imports get
 * custom fields merged in. CreateRecordRecursive and AddFieldsToRecord call each other to turn
 * schema properties into records and dotted field names, and top-level arrays become child
 * records. ImportType and PermittedImports rely on ConnectorSettings being set first, and
 * PermittedImports throws if it is not.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Microsoft.OpenApi.Models;
using Newtonsoft.Json.Linq;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.DTO;
using ResourceHelper = Pelrobex.Utils.ResourceHelper;

namespace Pelrobex.Connectors.Acumatica
{
    public class PullMetaExtender : ICustomMetaExtender, ICustomReader
    {
        /// <summary>
        /// The bitmap is loaded from the embedded resource once per instance, when the instance is
        /// constructed.
        /// </summary>
        public Bitmap ConnectorBitmap { get; } = new Bitmap(ResourceHelper.GetEmbeddedResource("Acumatica.bmp", typeof(PullMetaExtender).Assembly));
        private SystemConnectorDTO _connectorSettings;

        /// <summary>
        /// Holds the last value accepted by ImportType, so a repeat set can be skipped; it is reset
        /// to null when the system changes, so the next set reapplies its adjustments to the new
        /// catalog.
        /// </summary>
        private string _currentImportId;
        private MetaDataDocument _metaDocument;

        public PullMetaExtender()
        {
            // Starts with an empty catalog, so MetaDataDocument yields nothing until settings are
            // assigned.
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
                // The catalog is rebuilt only when no settings are held yet or the SystemId
                // differs. A different DTO with the same SystemId is ignored, and the previously
                // stored DTO is kept.
                if (_connectorSettings == null || _connectorSettings.SystemId != value.SystemId)
                {
                    // PopulateSystems runs before either field is assigned, so if it throws, the
                    // previous settings and catalog stay in place.
                    _metaDocument = PopulateSystems(value);
                    _connectorSettings = value;
                    _currentImportId = null;
                }
            }
        }

        /// <summary>
        /// Returns a new list on each get. "reference" is set by AddNestedReferenceAttribute and
        /// "hasAttribute" by AddAttributesFieldsToRecord; the transposers read customType,
        /// customReference and hasAttribute when building field paths.
        /// </summary>
        public List<string> CustomFieldAttributes { get => new List<string> { "customType", "customReference", "reference", "hasAttribute" }; }
        public List<string> CustomRecordAttributes { get => new List<string>(); }

        public string ImportType
        {
            get { return _currentImportId; }
            set
            {
                // Returning early keeps a repeated set from trimming records or merging custom
                // fields a second time.
                if (_currentImportId == value)
                {
                    return;
                }

                EntityDescriptor import = EntityDescriptor.Parse(value);
                JObject adHocSchema = AcumaticaSchemaProvider.GetAdhocSchema(import.Entity, _connectorSettings, string.Empty);
                bool isInquiry = Inquiry.IsEntityInquiry(adHocSchema, import.Entity);
                // When the descriptor does not flag an inquiry but the ad hoc schema does, the
                // entry is looked up under the non-inquiry Id descriptor of the entity; otherwise
                // the value is used as given.
                string importId = (!import.IsEntityInquiry && isInquiry) ? new EntityDescriptor { IsEntityInquiry = false, Entity = import.Entity, Type = EntityDescriptor.EntityType.Id }.ToString() : value;
                var systemImport = _metaDocument[importId];

                if (import.IsEntityInquiry || isInquiry)
                {
                    List<RecordAttributes> recordAttributesList = systemImport.Records;
                    // Only schema-detected inquiries with two or more records are trimmed. The
                    // record at index 1 is kept as the sole record and its ParentId is cleared, so
                    // it becomes the top record; for example, records [A, B, C] become [B].
                    if (isInquiry && recordAttributesList.Count > 1)
                    {
                        var recordAttributes = recordAttributesList[1];
                        recordAttributes.ParentId = string.Empty;
                        systemImport.Records = new List<RecordAttributes> { recordAttributes };
                    }
                }
                else
                {
                    // Non-inquiry imports get the ad hoc schema's custom fields merged in, in read
                    // mode.
                    CustomFieldSchemaMerger schemaMerger = new CustomFieldSchemaMerger(adHocSchema, TransformTypes.eRead);
                    schemaMerger.MergeCustomFields(systemImport);
                }

                // The value is stored only after the adjustment succeeds, so if anything above
                // throws, the same value is processed again on the next set.
                _currentImportId = value;
            }
        }
        
        private void RemoveElement(SystemImport import, string keyName)
        {
            if (import.Options.ContainsKey(keyName)) import.Options.Remove(keyName);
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
                // Returns a new list, so callers can change the list without changing the catalog;
                // the SystemImport objects themselves are shared with the catalog.
                return new List<SystemImport>(_metaDocument);
            }
        }

        public string PrettifiedConnectorName(string language)
        {
            // The language argument does not affect the result.
            return AcumaticaRsrc.CONNECTOR_NAME;
        }

        public IList<ReaderOption> GetReaderOptions(string language)
        {
            // Declares three reader options, keyed "filter", "top" and "stepread".
            return new List<ReaderOption> { new ReaderOption("filter", AcumaticaRsrc.READER_OPTION_FILTER_LABEL),
                new ReaderOption("top", AcumaticaRsrc.READER_OPTION_TOP_LABEL),
                new ReaderOption("stepread", AcumaticaRsrc.READER_OPTION_FORCE_STEPABLE_LABEL)
            };
        }

        public void ValidateSettings(TransformDefinition transformDefinition, IList<ReaderOption> options,
            string[] optionValues)
        {
        }

        private MetaDataDocument PopulateSystems(SystemConnectorDTO connectorSettings)
        {
            string schema = AcumaticaSchemaProvider.GetSchema(connectorSettings);
            // Only paths containing neither "{" nor "$adHoc" that have a GET operation are kept.
            // For example, "/Customer" is kept and "/Customer/{id}" is dropped.
            OpenApiDocument openApiDocument = OpenApiParser.Parse(schema);
            // get list of all entities
            var entityPaths = openApiDocument.Paths
                .Where(i => (!i.Key.Contains("{")) && (!i.Key.Contains("$adHoc")))
                .Where(i => i.Value.Operations.Any(o => o.Key == global::Microsoft.OpenApi.Models.OperationType.Get)).ToList();

            MetaDataDocument output = new MetaDataDocument();
            foreach (var entityPath in entityPaths)
            {
                var operation = entityPath.Value.Operations.First(o => o.Key == global::Microsoft.OpenApi.Models.OperationType.Get).Value;
                // Drops the first character of the path, so "/Customer" becomes the entity name
                // "Customer".
                string entityName = entityPath.Key.Substring(1);
                string entityIdName = new EntityDescriptor { IsEntityInquiry = false, Entity = entityName, Type = EntityDescriptor.EntityType.Id }.ToString();
                string entityDisplayName = new EntityDescriptor { IsEntityInquiry = false, Entity = entityName, Type = EntityDescriptor.EntityType.Name }.ToString();
                
                // When there is no "200" key, FirstOrDefault yields a default pair whose Value is
                // null, which the check below catches. The same holds for the media type lookup
                // that follows.
                OpenApiResponse response = operation.Responses.FirstOrDefault(r => r.Key == "200").Value;
                // check this method is supported
                if (response == null)
                    continue;

                OpenApiMediaType content = response.Content.FirstOrDefault(m => m.Key == "application/json").Value;
                // get content model if it exists
                if (content == null)
                    continue;
                var model = content.Schema;
                // The GET response schema is an array, and its Items schema describes one entity
                // row.
                var innerModel = model.Items;
                bool isInquiry = Inquiry.IsInquiry(entityPath);
                if (isInquiry)
                {
                    // Inquiry imports use inquiry-flagged descriptors in place of the plain Id and
                    // Name built above.
                    entityIdName = new EntityDescriptor { IsEntityInquiry = true, Entity = entityName, Type = EntityDescriptor.EntityType.Id }.ToString();
                    entityDisplayName = new EntityDescriptor { IsEntityInquiry = true, Entity = entityName, Type = EntityDescriptor.EntityType.Name }.ToString();
                }
                SystemImport resultImport = new SystemImport(entityIdName, entityDisplayName, default(eERPUpdateOperation));
                resultImport.Options.Add("name", entityDisplayName);
                // The url option keeps the path with its leading slash, for example "/Customer".
                resultImport.Options.Add("url", entityPath.Key);
                if (isInquiry)
                {
                    // iterate over the properties of the inquiry
                    var properties = innerModel.AllOf.FirstOrDefault(a => a.Reference == null).Properties;
                    // The first array-typed property of the inquiry results adds the
                    // "inquiryExpand" option and record, and the import is added once.
                    // Non-array and empty-named properties are ignored.
                    foreach (var property in properties)
                    {
                        string inquiryField = property.Key;
                        if (property.Value.Type != "array")
                        {
                            continue;
                        }
                        if (inquiryField == string.Empty || property.Value.Items == null)
                        {
                            continue;
                        }
                        resultImport.Options.Add("inquiryExpand", inquiryField);
                        // If no property qualifies, the import is never added, so the entity is
                        // left out of the catalog.
                        CreateRecordRecursive(resultImport, property.Value.Items, property.Key, false, connectorSettings);
                        output.AddImport(resultImport);
                        break;
                    }
                }
                else
                {
                    // The top record is named after the entity and has no parent, which lets
                    // AddFieldsToRecord split its arrays into child records.
                    CreateRecordRecursive(resultImport, innerModel, entityName, isInquiry, connectorSettings);
                    output.AddImport(resultImport);
                }
            }
            return output;
        }

        private void CreateRecordRecursive(SystemImport import,
            OpenApiSchema items,
            string id,
            bool inquiry,
            SystemConnectorDTO systemConnector,
            string parent = "")
        {
            // The record is added to the import before its fields are filled, so any child records
            // created during AddFieldsToRecord follow their parent in the import.
            RecordAttributes newRecord = new RecordAttributes(id, parent, id);
            import.Add(newRecord);
            AddFieldsToRecord(import, items, id, parent, newRecord, systemConnector);
            // Sorting runs after all fields, including attribute fields, are added. Undotted
            // fields come first and dotted ones after, each group sorted by string.Compare. For
            // example, [Main.City, Amount, Attributes.Color, Zeta] becomes [Amount, Zeta,
            // Attributes.Color, Main.City].
            newRecord.Fields.Sort((i, j) =>
            {
                bool iIsNested = i.Id.Contains(".");
                bool jIsNested = j.Id.Contains(".");
                if (iIsNested && !jIsNested)
                {
                    return 1;
                }
                if (!iIsNested && jIsNested)
                {
                    return -1;
                }
                return string.Compare(i.Id, j.Id);
            });
        }

        /// <summary>
        /// Walks the properties of every AllOf part of the schema and skips those named files,
        /// error or custom. Arrays become child records, but only on a top record. Untyped two-part
        /// objects are flattened into prefixed fields. Other typed properties become leaf fields of
        /// the record.
        /// </summary>
        private void AddFieldsToRecord(SystemImport import, 
            OpenApiSchema items,
            string recordId,
            string parentRecordId,
            RecordAttributes record,
            SystemConnectorDTO systemConnector,
            string fieldPrefix = "")
        {
            foreach (var model in items.AllOf)
            {
                foreach (var property in model.Properties)
                {
                    string fieldName = property.Key;
                    if (new[] { "files", "error", "custom" }.Contains(fieldName))
                        continue;
                    if (property.Value.Type == "array")
                    {
                        // arrays on the top record are split out as child objects, unless they are the attributes field on a table
                        if (String.IsNullOrEmpty(parentRecordId) && String.IsNullOrEmpty(fieldPrefix) && !(Constants.EntityHasAttributes.Contains(recordId) && property.Key.Contains("Attributes")))
                        {
                            // The child record gets recordId as its parent, so arrays inside it
                            // fail the parent check and are not split further; child records are
                            // therefore only one level deep. Arrays below the top record are
                            // dropped.
                            CreateRecordRecursive(import, property.Value.Items, property.Key, false, systemConnector, recordId);
                        }
                    }
                    else if (property.Value.Type == null)
                    {
                        // it's not a leaf field (e.g. a complex object within a sub-object), so fields need to be added separately
                        if (property.Value.AllOf.Count == 2 && String.IsNullOrEmpty(fieldPrefix))
                        {
                            // The property name becomes the prefix, so a sub-object "MainContact"
                            // yields fields such as "MainContact.Email".
                            AddFieldsToRecord(import, property.Value, recordId, parentRecordId, record, systemConnector, fieldName);
                        }
                        else if (property.Value.AllOf.Count == 2 && !String.IsNullOrEmpty(fieldPrefix) && property.Value.Reference.Id == "Address")
                        {
                            // Only an Address object is flattened one level deeper; for example,
                            // "MainContact" plus "Address" gives fields such as
                            // "MainContact.Address.City". Other untyped objects at this depth are
                            // dropped.
                            var prefix = fieldPrefix + "." + fieldName;
                            AddFieldsToRecord(import, property.Value, recordId, parentRecordId, record, systemConnector, prefix);
                        }
                    }
                    else
                    {
                        FieldAttributes fieldAttributes = CreateFieldFromProperty(property, fieldPrefix);
                        record.Add(fieldAttributes);
                    }
                }
            }

            // Append attributes to appropriate records
            if (Constants.EntityHasAttributes.Contains(recordId) && String.IsNullOrEmpty(fieldPrefix))
            {
                // The check on an empty prefix keeps the recursive calls for sub-objects from
                // adding the attribute fields a second time.
                AddAttributesFieldsToRecord(recordId, record, systemConnector);
            }
        }

        /// <summary>
        /// Adds one string field "Attributes.&lt;name&gt;" for each attribute name returned for the
        /// record, and stores the bare name under "hasAttribute" for the transposers to use when
        /// building paths.
        /// </summary>
        private void AddAttributesFieldsToRecord(string recordId, RecordAttributes record, SystemConnectorDTO systemConnector)
        {
            List<string> fieldAttributes = AttributeSchemaMerger.CreateAttributeFields(systemConnector, recordId);
            foreach (string fieldAttribute in fieldAttributes)
            {
                string fieldName = GenerateFieldName("Attributes", fieldAttribute);
                FieldAttributes attributeField = new FieldAttributes(fieldName, fieldName, AcumaticaUtils.ConvertFieldType("string"));
                attributeField.Attributes.Add("hasAttribute", fieldAttribute);
                record.Add(attributeField);
            }
        }

        private FieldAttributes CreateFieldFromProperty(KeyValuePair<string, OpenApiSchema> propertyModel, string fieldPrefix)
        {
            // Handles a value wrapper object with exactly two members: the field type comes from
            // the member that is not "error". For example, {value: string, error} gives a string
            // field.
            if (propertyModel.Value.Type == "object" &&
                propertyModel.Value.Properties.Count == 2)
            {
                // Most fields that come in as objects have an "error" member which is part of the API response.
                var valueModel =
                 propertyModel.Value.Properties.First(p => p.Key != "error");
                var adjustedType =
                    AcumaticaUtils.ConvertFieldType(valueModel.Value.Type);
                string fieldName = GenerateFieldName(fieldPrefix, propertyModel.Key);
                FieldAttributes nestedFieldAttributes = new FieldAttributes(fieldName, fieldName, adjustedType);
                AddNestedReferenceAttribute(fieldPrefix, nestedFieldAttributes);
                return nestedFieldAttributes;
            }
            string name = GenerateFieldName(fieldPrefix, propertyModel.Key);
            var simpleFieldAttributes = new FieldAttributes(name, name, AcumaticaUtils.ConvertFieldType(propertyModel.Value.Type));
            AddNestedReferenceAttribute(fieldPrefix, simpleFieldAttributes);
            return simpleFieldAttributes;
        }


        /// <summary>
        /// Records the prefix of a flattened field, for example "MainContact.Address"; top-level
        /// fields get no reference attribute.
        /// </summary>
        private static void AddNestedReferenceAttribute(string fieldPrefix, FieldAttributes fieldAttributes)
        {
            if (!String.IsNullOrEmpty(fieldPrefix))
            {
                fieldAttributes.Attributes.Add("reference", fieldPrefix);
            }
        }

        /// <summary>
        /// For example, ("", "Amount") gives "Amount", and ("MainContact", "Email") gives
        /// "MainContact.Email".
        /// </summary>
        private string GenerateFieldName(string fieldPrefix, string fieldName)
        {
            return string.IsNullOrEmpty(fieldPrefix) ? fieldName : $"{fieldPrefix}.{fieldName}";
        }
    }
}
