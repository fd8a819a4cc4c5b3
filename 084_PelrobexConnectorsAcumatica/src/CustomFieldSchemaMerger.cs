/*
 * Adds Acumatica custom fields to an imported schema by walking a sample JSON record alongside the
 * record tree. MergeCustomFields starts at the record with an empty ParentId. It reads the
 * "custom" block of the matching JSON object and of nested objects named by dotted field ids, then
 * recurses into child records using the first element of each child array. Each custom field
 * becomes a FieldAttributes with a generated id, a type taken from its declared custom type, and a
 * reference path that locates it in the JSON. MergeCustomFields stores the import, which the
 * recursion needs to find child records.
 */
using System.Linq;
using Newtonsoft.Json.Linq;
using Pelrobex.Resources;

namespace Pelrobex.Connectors.Acumatica
{
    internal class CustomFieldSchemaMerger
    {
        /// <summary>
        /// Sample JSON for the root record; child records use objects found beneath it.
        /// </summary>
        private JObject _topPtr;
        private SystemImport _import;
        private readonly TransformTypes _tfmType;


        public CustomFieldSchemaMerger(JObject adhocSchemaObject, TransformTypes tfmType)
        {
            _topPtr = adhocSchemaObject;
            _tfmType = tfmType;
        }

        public void MergeCustomFields(SystemImport import)
        {
            _import = import;
            // Only the first root record is used; an import with no root is left unchanged.
            var rootRecord = _import.FirstOrDefault(r => r.ParentId == string.Empty);
            if (rootRecord == null)
            {
                return;
            }

            MergeCustomFieldsForRecord(rootRecord, _topPtr);
        }

        private void MergeCustomFieldsForRecord(RecordAttributes record, JObject container)
        {
            MergeCustomFieldsForProperty(record, container);

            //find nested custom fields for this record 
            var customNestedFieldContainers = record.Fields.Where(f => f.Id.Contains("."))
                .Select(i => i.Id.Substring(0, i.Id.IndexOf("."))).Distinct().ToList();

            foreach (var containerField in customNestedFieldContainers)
            {
                // A missing property, or one that is not an object, gives null, which
                // MergeCustomFieldsForProperty ignores.
                var nestedContainer = container[containerField] as JObject;
                MergeCustomFieldsForProperty(record, nestedContainer, containerField);
            }

            foreach (var childRecord in _import.Where(r => r.ParentId == record.Id))
            {
                //all elements in repeating blocks of the schema use the same custom structure, so use the first element in the repeating block.
                var repeatingRecords = container[childRecord.Id] as JArray;
                // A child record with no array, or an empty array, in the sample is skipped
                // together with its descendants.
                if (repeatingRecords == null || !repeatingRecords.HasValues)
                {
                    continue;
                }

                var repeatingRecord = repeatingRecords.First() as JObject;
                MergeCustomFieldsForRecord(childRecord, repeatingRecord);
            }
        }

        private void MergeCustomFieldsForProperty(RecordAttributes record, JObject container, string fieldPrefix = "")
        {
            if (container == null)
            {
                return;
            }

            var customNestedFieldContainer = container["custom"];
            if (customNestedFieldContainer == null)
            {
                return;
            }

            // The custom block groups fields by name, e.g.
            // {"Document":{"UsrCode":{"type":"CustomStringField"}}}, and each group's fields are
            // handled in turn.
            foreach (JProperty apDocType in (customNestedFieldContainer as JObject).Properties())
            {
                foreach (var item in apDocType.Value)
                {
                    var fieldValue = (JProperty) item;
                    // A null type value gives null, which ConvertFieldType maps to string.
                    var fieldType = (((fieldValue.Value as JObject)["type"] as JValue).Value)?.ToString();
                    var fieldTypeEnum = ConvertFieldType(fieldType);
                    var fieldName = fieldValue.Name;
                    // NoteID entries are never added as custom fields.
                    if (new[] {"NoteID"}.Contains(fieldName))
                    {
                        continue;
                    }

                    const CustomFieldType fieldClass = CustomFieldType.Custom;
                    var customFieldName = apDocType.Name;
                    var valueFieldName = fieldValue.Name;
                    // For example, group "Document" and field "UsrCode" give the id
                    // "Custom_Document_UsrCode".
                    var fieldId = "Custom_" + customFieldName + "_" + valueFieldName;
                    var customReference = string.Empty;
                    // The return leaves the whole method, so once one generated id is already on
                    // the record, no further custom fields from this container are added.
                    if (record.Fields.Any(fld => fld.Id == fieldId))
                    {
                        return; //in case we are extending a record which already has the custom fields defined, the custom fields may already exist
                    }

                    switch (fieldClass)
                    {
                        case CustomFieldType.Custom:
                            customReference = string.Empty;
                            // Reference forms for group "Document" and field "UsrCode": nested
                            // container "Contact" gives "Contact/Document.UsrCode", a child record
                            // with id "Details" gives "Details/Document.UsrCode", and the root
                            // gives "Document.UsrCode".
                            if (!string.IsNullOrEmpty(fieldPrefix))
                            {
                                customReference = fieldPrefix + "/" + customFieldName + "." + valueFieldName;
                            }
                            else if (!string.IsNullOrEmpty(record.ParentId))
                            {
                                customReference = record.Id + "/" + customFieldName + "." + valueFieldName;
                            }
                            else if (string.IsNullOrEmpty(record.ParentId))
                            {
                                customReference = customFieldName + "." + valueFieldName;
                            }
                            break;
                        
                        case CustomFieldType.UserDefined:
                            customReference = "Document." + valueFieldName;
                            break;
                    }

                    var custField = new FieldAttributes(fieldId, fieldId, fieldTypeEnum);
                    custField.Attributes.Add(Constants.FLD_ATTRIBUTE_CUSTOM_TYPE, fieldClass.ToString());
                    custField.Attributes.Add(Constants.FLD_ATTRIBUTE_CUSTOM_REF, customReference);

                    // Fields built for custom connectors also get import set to False.
                    if (_tfmType == TransformTypes.eCustomConnector)
                    {
                        custField.Attributes.Add(Constants.FLD_ATTRIBUTE_IMPORT, bool.FalseString);
                    }

                    record.Add(custField);
                }
            }
        }

        /// <summary>
        /// Maps Acumatica custom field type names; short and int both become eLongInt, and unknown
        /// names or null become eString.
        /// </summary>
        private IntManFieldTypeEnum ConvertFieldType(string propertyType)
        {
            switch (propertyType)
            {
                case "CustomBooleanField":
                    return IntManFieldTypeEnum.eBoolean;
                case "CustomDateTimeField":
                    return IntManFieldTypeEnum.eDate;
                case "CustomDecimalField":
                    return IntManFieldTypeEnum.eDecimal;
                case "CustomShortField":
                case "CustomIntField":
                    return IntManFieldTypeEnum.eLongInt;
                default:
                    return IntManFieldTypeEnum.eString;
            }
        }


    }
}
