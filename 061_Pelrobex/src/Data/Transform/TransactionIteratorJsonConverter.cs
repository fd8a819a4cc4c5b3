/*
 * Converts a TransactionIterator to and from JSON in which each record ID maps to an array of
 * transaction objects, with child records nested as further record-ID arrays inside their parent's
 * object. Write walks the iterator depth first: for each transaction it writes the fields, then
 * moves the iterator into each child record, recurses, and moves back to the parent. Read builds a
 * TransactionFactory and fills its document from the same shape. Field keys are the field map
 * values rather than field names, so reading needs a TransformDefinition to map each key back to a
 * field name. Multi-value fields travel as a single comma-joined string.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Xml;
using Pelrobex.Data.Transform;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils.Services;

namespace Pelrobex.Data.Transform
{
    public class TransactionIteratorJsonConverter : JsonConverter<TransactionIterator>
    {
        /// <summary>
        /// Joins ArrayList elements on write and splits strings on read. Any incoming string
        /// containing a comma is treated as multi-value, whatever the field type.
        /// </summary>
        private const string FIELD_VALUE_DELIMITER = ",";
        /// <summary>
        /// Written in place of a null or empty element of a multi-value field, and turned back into
        /// an empty string on read.
        /// </summary>
        private const string FIELD_VALUE_EMPTY = " ";

        private readonly TransformDefinition _transformDefinition;
        private readonly ConfigurationServices _configurationServices;

        /// <summary>
        /// Leaves both dependencies null. Write still works, because it never uses them, but Read
        /// throws NotSupportedException.
        /// </summary>
        public TransactionIteratorJsonConverter()
        {
            _transformDefinition = null;
            _configurationServices = null;
        }

        public TransactionIteratorJsonConverter(TransformDefinition transformDefinition, ConfigurationServices configurationServices = null) 
            : base()
        {
            _transformDefinition = transformDefinition;
            _configurationServices = configurationServices;
        }

        public override TransactionIterator Read(ref Utf8JsonReader reader, System.Type typeToConvert, JsonSerializerOptions options)
        {
            if (_transformDefinition == null)
            {
                throw new NotSupportedException(
                    "Deserialization of TransactionIterator requires a TransformDefinition. " +
                    "Use the constructor TransactionIteratorJsonConverter(TransformDefinition, ConfigurationServices) when creating the converter.");
            }

            if (reader.TokenType == JsonTokenType.Null)
                return null;

            if (reader.TokenType != JsonTokenType.StartObject)
                throw new JsonException("Expected start of object");

            // One factory per Read call. Every transaction read from this JSON is inserted into
            // its document, which becomes the returned iterator.
            var factory = new TransactionFactory(_transformDefinition, _configurationServices);

            // The DATA root is the insert context for top-level records that still declare a
            // parent record ID.
            var parentNode = factory.Data.SelectSingleNode("/DATA");

            // Read object containing arrays keyed by RecordId
            
            while (reader.Read())
            {
                if (reader.TokenType == JsonTokenType.EndObject)
                    break;

                if (reader.TokenType == JsonTokenType.PropertyName)
                {
                    // At the top level each property name must be a known record ID whose value is
                    // an array. Any other shape throws JsonException.
                    var recordId = reader.GetString();

                    // The value should be an array of transactions
                    if (!reader.Read() || reader.TokenType != JsonTokenType.StartArray)
                        throw new JsonException("Expected array for transaction '" + recordId + "'");

                    var recDef = this._transformDefinition.RecordDefById(recordId);
                    if (recDef == null)
                        throw new JsonException("Unknown transaction ID: " + recordId);

                    // Create field map for this record type
                    var fieldMap = new TransformRecordFieldMap(recDef);

                    // Create reverse lookup for efficient field mapping
                    var reverseFieldMap = CreateReverseFieldMap(fieldMap, recDef);

                    // Read all transactions in this array

                    ReadTransactionArray(ref reader, factory, recDef, reverseFieldMap, parentNode);

                }

            }

            // The iterator covers everything inserted into factory.Data during this call. An empty
            // JSON object yields an iterator over an empty DATA document.
            return factory.CreateTransactionIterator();
        }

        /// <summary>
        /// Reads objects until the matching EndArray and inserts each one after its fields and
        /// children have been read. This means children are already inside transaction.Data when
        /// the parent is inserted.
        /// </summary>
        private void ReadTransactionArray(ref Utf8JsonReader reader, TransactionFactory factory, 
            TransformRecordDefinition recDef, Dictionary<string, string> reverseFieldMap, XmlNode parentNode)
        {
            while (reader.Read())
            {
                if (reader.TokenType == JsonTokenType.EndArray)
                    break;

                if (reader.TokenType == JsonTokenType.StartObject)
                {
                    var transaction = factory.CreateNewTransaction(recDef);
                    ReadTransactionObject(ref reader, transaction, reverseFieldMap, factory, parentNode);

                    // Records with no parent go straight into the factory document. Others go into
                    // parentNode, which is the DATA root at the top level or the owning
                    // transaction's Data when called from ReadTransactionObject.
                    if (recDef.ParentRecordId == string.Empty) 
                    { 
                        TransactionFactory.InsertTransaction(factory.Data, transaction);
                    }
                    else 
                    {
                        TransactionFactory.InsertTransaction(new TransactionContext(parentNode), transaction);
                    }
                }
            }
        }

        /// <summary>
        /// Field keys are checked first, so a property name that is both a field key and a record
        /// ID is read as a field. Child arrays recurse through ReadTransactionArray with this
        /// transaction's Data as the parent node.
        /// </summary>
        private void ReadTransactionObject(ref Utf8JsonReader reader, Transaction transaction, 
            Dictionary<string, string> reverseFieldMap, TransactionFactory factory, XmlNode parentNode)
        {
            while (reader.Read())
            {
                if (reader.TokenType == JsonTokenType.EndObject)
                    break;

                if (reader.TokenType == JsonTokenType.PropertyName)
                {
                    var propertyName = reader.GetString();

                    // Check if this is a field (or field hashcode) or a child transaction
                    if (reverseFieldMap.ContainsKey(propertyName))
                    {

                        // It's a field
                        var fieldName = reverseFieldMap[propertyName];
                        reader.Read(); // Move to value
                        ReadFieldValue(ref reader, transaction, fieldName);
                    
                    }
                    else
                    {
                        // Check if it's a child transaction

                        var childRecDef = this._transformDefinition.RecordDefById(propertyName);
                        if (childRecDef != null)
                        {
                            if (!reader.Read() || reader.TokenType != JsonTokenType.StartArray)
                                throw new JsonException("Expected array for child transaction '" + propertyName + "'");

                            // Create field map for child record
                            var fieldMap = new TransformRecordFieldMap(childRecDef);
                            // A child field map is built again for every child array met, not
                            // cached across objects.
                            var reverseChildFieldMap = CreateReverseFieldMap(fieldMap, childRecDef);

                            // Read child transactions
                            ReadTransactionArray(ref reader, factory, childRecDef, reverseChildFieldMap, transaction.Data);
                        }
                        else
                        {
                            // Unknown property, skip it
                            reader.Read(); // Move past the property name
                            // After the Read, the reader sits on the value. For an object or
                            // array, Skip moves to its end token; for a primitive it stays put,
                            // and the loop's next Read moves on.
                            reader.Skip(); // Skip the value
                        }
                    }

                 
                }
            }
        }

        /// <summary>
        /// Expects the reader on the value token. A JSON null clears the field; other values are
        /// typed by the field's declared type before being set.
        /// </summary>
        private void ReadFieldValue(ref Utf8JsonReader reader, Transaction transaction, string fieldName)
        {
            if (reader.TokenType == JsonTokenType.Null)
            {
                transaction.SetFieldNull(fieldName);
                return;
            }

            var fieldType = transaction.GetType(fieldName);
            object value = null;

            switch (reader.TokenType)
            {
                case JsonTokenType.String:
                    string stringValue = reader.GetString();

                    // For example, "a, ,b" splits into "a", " ", "b", and SetFieldValue is called
                    // three times with "a", "", "b". The typed single-value path below is then
                    // skipped entirely.
                    if (stringValue.Contains(FIELD_VALUE_DELIMITER))
                    { 

                        // Handle multi-value fields (comma-separated)
                        var values = stringValue.Split(new[] { FIELD_VALUE_DELIMITER }, StringSplitOptions.None);
                        foreach (var item in values)
                        {
                            var val = (item == FIELD_VALUE_EMPTY) ? string.Empty : item;

                            transaction.SetFieldValue(fieldName, val);
                        }
                        return;
                    }

                    // Handle single value based on field type
                    if (fieldType == IntManFieldTypeEnum.eDate)
                    { 
                        // Parses with the current culture and throws FormatException for
                        // unparsable text.
                        value = DateTime.Parse(stringValue);
                    }
                    else
                    {
                        value = stringValue;
                    }
                    break;

                case JsonTokenType.Number:
                    // JSON numbers follow the field type: eLongInt becomes long, eDecimal becomes
                    // decimal, and every other type becomes double.
                    switch (fieldType)
                    {
                        case IntManFieldTypeEnum.eLongInt:
                            // Throws FormatException if the number has a fraction or does not fit
                            // in a long.
                            value = reader.GetInt64();
                            break;
                        case IntManFieldTypeEnum.eDecimal:
                            value = reader.GetDecimal();
                            break;
                        default:
                            value = reader.GetDouble();
                            break;
                    }
                    break;

                case JsonTokenType.True:
                case JsonTokenType.False:
                    value = reader.GetBoolean();
                    break;
                default:
                    // Reached for nested objects or arrays given as a field value.
                    throw new JsonException(string.Format("Unexpected token type {0} for field {1}", reader.TokenType, fieldName));
            }

            if (value != null)
            {
                transaction.SetFieldValue(fieldName, value, true);    // force it, cause we know better
            }
        }

        /// <summary>
        /// Creates a reverse field map: fieldHashcode -> fieldName
        /// </summary>
        private Dictionary<string, string> CreateReverseFieldMap(TransformRecordFieldMap fieldMap, TransformRecordDefinition recDef)
        {
            // If two fields share a map value, the later field overwrites the earlier entry.
            var reverseMap = new Dictionary<string, string>();

            foreach (var field in recDef)
            {
                var hashCode = fieldMap.GetValue(field.Name);
                reverseMap[hashCode] = field.Name;
            }

            return reverseMap;
        }

        /// <summary>
        /// A null iterator becomes JSON null. Otherwise the output is one object holding the
        /// iterator's record-ID array.
        /// </summary>
        public override void Write(Utf8JsonWriter writer, TransactionIterator iterator, JsonSerializerOptions options)
        {
            if (iterator == null)
            {
                writer.WriteNullValue();
                return;
            }

            // Shared by the whole recursive write so each record ID's field map is built once.
            var fieldMaps = new Dictionary<string, TransformRecordFieldMap>();

            writer.WriteStartObject();

            ConvertToArray(writer, iterator, fieldMaps);

            writer.WriteEndObject();
        }

        /// <summary>
        /// Writes "recordId": [ ... ] for the iterator's current level. The ID and field map come
        /// from the first transaction and are reused for the rest of that level.
        /// </summary>
        private void ConvertToArray(Utf8JsonWriter writer, TransactionIterator iterator, Dictionary<string, TransformRecordFieldMap> fieldMap)
        {
            try
            {
                TransformRecordFieldMap recDefMap = null;
                string recordId = null;
                bool first = true;
                bool open = false;


                while (iterator.Read())
                {
                    var transaction = iterator.Item();
                    if (first == true)
                    {
                        // First transaction of this record type - set up the array

                        recordId = transaction.TransactionId;

                        if (!fieldMap.TryGetValue(recordId, out recDefMap))
                        {
                            recDefMap = new TransformRecordFieldMap(transaction.Definition);
                            fieldMap.Add(recordId, recDefMap);
                        }
          
                        writer.WritePropertyName(recordId);
                        writer.WriteStartArray();
                        first = false;
                        open = true;

                    }

                    WriteTransaction(writer, transaction, recDefMap, iterator, fieldMap);
                }

                // An iterator with no transactions writes neither the property nor the array, so
                // that record ID is simply absent.
                if (open == true)
                {
                    writer.WriteEndArray();
                }

            }
            finally
            {

                // Undoes the MoveChild made in WriteTransaction, even on exception, so the parent
                // level's Read loop carries on at the parent.
                if (iterator.HasParent())
                {
                    iterator.MoveParent();
                }
            }
        }



        /// <summary>
        /// Every field in the definition is written, using the field map value as the key. Unset
        /// fields are written as null, which Read turns back into SetFieldNull.
        /// </summary>
        private void WriteTransaction(Utf8JsonWriter writer, Transaction transaction,
             TransformRecordFieldMap recDefMap, TransactionIterator iterator, Dictionary<string, TransformRecordFieldMap> fieldMap)
        {
            writer.WriteStartObject();

            // Write all fields
            foreach (var fieldDef in transaction.Definition)
            {
                var fieldHashCode = recDefMap.GetValue(fieldDef.Name);

                if (transaction.IsFieldSet(fieldDef.Name))
                { 

                    var fieldValue = transaction.GetValue(fieldDef.Name);

                    // Handle multi-value fields

                    if (fieldValue is System.Collections.ArrayList arrayValue)
                    {
                        string multiValue = TransformMultiValField(arrayValue);
                        WritePropertyValue(writer, fieldHashCode, multiValue);
                    }
                    else
                    {
                        WritePropertyValue(writer, fieldHashCode, fieldValue);
                    }
                }
                else
                {
                    // Field not set
                    writer.WriteNull(fieldHashCode);
                }
            }

            // Write child transactions
            foreach (TransformRecordDefinition childRecDef in transaction.Definition.ChildrenRecords)
            {
                // Only children that MoveChild finds are written. ConvertToArray then adds their
                // array as a property of this object and moves back to the parent.
                if (iterator.MoveChild(childRecDef.RecordId))
                { 
                    ConvertToArray(writer, iterator, fieldMap);
                }

            }

            writer.WriteEndObject();
        }

        /// <summary>
        /// Chooses the writer method from the runtime type of the value. Any type not listed is
        /// written as its ToString text.
        /// </summary>
        private void WritePropertyValue(Utf8JsonWriter writer, string propertyName, object value)
        {
            if (value == null)
            {
                writer.WriteNull(propertyName);
                return;
            }

            switch (value)
            {
                case string stringValue:
                    writer.WriteString(propertyName, stringValue);
                    break;
                case int intValue:
                    writer.WriteNumber(propertyName, intValue);
                    break;
                case long longValue:
                    writer.WriteNumber(propertyName, longValue);
                    break;
                case decimal decimalValue:
                    writer.WriteNumber(propertyName, decimalValue);
                    break;
                case double doubleValue:
                    writer.WriteNumber(propertyName, doubleValue);
                    break;
                case float floatValue:
                    writer.WriteNumber(propertyName, floatValue);
                    break;
                case bool boolValue:
                    writer.WriteBoolean(propertyName, boolValue);
                    break;
                case DateTime dateTimeValue:
                    // Utf8JsonWriter writes DateTime in ISO 8601 form, which DateTime.Parse reads
                    // back for eDate fields.
                    writer.WriteString(propertyName, dateTimeValue); 
                    break;
                default:
                    writer.WriteString(propertyName, value.ToString());
                    break;
            }
        }

        /// <summary>
        /// For example, ["a", null, "", "b"] gives "a, , ,b", which reads back as "a", "", "", "b".
        /// A one-element list gives no comma, so on read it takes the single-value path. Elements
        /// that contain commas split into extra values on read.
        /// </summary>
        private string TransformMultiValField(System.Collections.ArrayList values)
        {
            var sb = new System.Text.StringBuilder();
            for (int i = 0; i < values.Count; i++)
            {
                if (i > 0) sb.Append(FIELD_VALUE_DELIMITER);

                var value = values[i];


                if (value == null)
                    sb.Append(FIELD_VALUE_EMPTY);
                else
                {
                    var valueString = value.ToString();
                    sb.Append(string.IsNullOrEmpty(valueString) ? FIELD_VALUE_EMPTY : valueString);
                }
            }

            return sb.ToString();
        }
    }
}
