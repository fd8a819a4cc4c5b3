using Pelrobex.Resources;
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using Pelrobex.Utils;

namespace Pelrobex.Connectors
{
    /// <summary>
    /// Defines the fixed attributes of a record of a system import connector, including the ID, parent ID (if used) and the
    /// collection of fields belonging to the record. The record ID is a unique ID that can use used to identify the connector record in user interactions.
    /// A records parent ID refers to a another record within the collection that is returned when constructing a system import connector.
    /// </summary>
    public class RecordAttributes : ICloneable
    {
        /// <summary>
        /// Keys are the custom record attribute names that the metadata extender declares.
        /// </summary>
        private IDictionary<string, string> _attribs;

        public RecordAttributes()
        {
            _attribs = new Dictionary<string, string>();
            Fields = new List<FieldAttributes>();
        }

        public RecordAttributes(string id, string parentId, string description) : this()
        {
            Id = id;
            ParentId = parentId;
            Description = description;
        }
        /// <summary>
        /// A unique ID for a record within a system import that can be used to identify the record in user interactions.
        /// </summary>
        public string Id { get; set; }
        /// <summary>
        /// The Id of another record that logically relates to this one. For example, typically relates to foreign key that is used in the linking of two database tables
        /// </summary>
        public string ParentId { get; set; }
        /// <summary>
        /// A description to help users identify the record. Typically this will be a name related to the data found within the record.
        /// </summary>
        public string Description { get; set; }
        /// <summary>
        /// Indicates that at least one field in the record is mandtory, which means that the record will be deemed as mandatory to requirement, even if the user de-selects the record.
        /// </summary>
        public bool Mandatory { get; set; }
        /// <summary>
        /// A dictionary of user-defined key-value pair attributes that has been defined by a custom metadata extender. Use the <see cref="CustomRecordAttributes"/> property in the metadata extender
        /// to define which keys will be used to help extend the metadata description.
        /// </summary>
        public IDictionary<string, string> Attributes
        {
            get { return _attribs; }
            set { _attribs = value; }
        }
        /// <summary>
        /// A collection of field attributes that belong to the record.
        /// </summary>
        public List<FieldAttributes> Fields { get; set; }

        /// <summary>
        /// Find the field attribute object within the collection of fields that matches the id passed to the indexer.
        /// </summary>
        /// <param name="id">The field attribute object's Id</param>
        /// <returns>The matching object, or throws an arg exception</returns>
        public FieldAttributes this[string id]
        {
            get
            {
                // Linear search by exact id. A missing id throws rather than returning null.
                foreach (FieldAttributes field in Fields)
                {
                    if (field.Id == id)
                        return field;
                }
                throw new ArgumentException(String.Format(ConnectorsRsrc.REC_ATTRIBS_INVALID_FLD, id));
            }
            set
            {

                // Replaces the field in place when the id matches, and appends it otherwise.
                // Unlike Add, the set accessor never rejects a duplicate id.
                for (int t = 0; t < Fields.Count; t++)
                {
                    if (Fields[t].Id == id)
                    {
                        Fields[t] = value;
                        return;
                    }
                }
                //new field
                Fields.Add(value);
            }
        }
        public bool Contains(string id)
        {
            try
            {
                foreach (FieldAttributes attribs in Fields)
                {
                    if (attribs.Id == id)
                    {
                        return true;
                    }
                }
                return false;
            }
            catch (Exception)
            {

                throw;
            }
        }
        /// <summary>
        /// Add a field attribute object to the collection of field attributes of the record. The ID of the field attributes object must be unique within the record collection.
        /// </summary>
        /// <param name="fldAttributes">The field attributes object to add to the record's field attributes collection.</param>
        public void Add(FieldAttributes fldAttributes)
        {
            ExceptionExtensions.Check<ArgumentNullException>(fldAttributes != null, "fldAttributes");
            // Field ids must be unique within a record.
            ExceptionExtensions.Check<ArgumentException>(!Contains(fldAttributes.Id), String.Format(ConnectorsRsrc.REC_ATTRIBS_DUPLICATE_FLD, fldAttributes.Id));

            Fields.Add(fldAttributes);
        }
        /// <summary>
        /// Removes a field attribute object from the collection of field attributes.
        /// </summary>
        /// <param name="id">The ID of the field attributes</param>
        /// <returns>true if an object with the ID has been removed, false otherwise.</returns>
        public bool Remove(string id)
        {
            for (int t = 0; t < Fields.Count; t++)
            {
                if (Fields[t].Id == id)
                {
                    Fields.RemoveAt(t);
                    return true;
                }
            }
            return false;
        }

        public object Clone()
        {
            // A deep copy: the attribute dictionary and every field are copied, so changing the
            // clone leaves this record untouched.
            RecordAttributes clone = new RecordAttributes();
            clone.Id = Id;
            clone.ParentId = ParentId;
            clone.Description = Description;
            clone.Mandatory = Mandatory;

            foreach (string key in _attribs.Keys)
            {
                clone.Attributes.Add(key, _attribs[key]);
            }

            foreach (FieldAttributes fieldAttribs in Fields)
            {
                clone.Fields.Add((FieldAttributes)fieldAttribs.Clone());

            }
            return clone;

        }

    }
    /// <summary>
    /// Defines a system import connector and its associated records and field attributes. The import connector defines the system's unique
    /// ID assigned for the system import (e.g. pelrobex_customer, i.e. whatever is assigned to the ID attribute of the element in the system connector's meta data document). Also the list of
    /// update operations that are supported for the import.
    /// </summary>
    public class SystemImport : IEnumerable<RecordAttributes>, ICloneable
    {
        /// <summary>
        /// Not read or written anywhere in the code shown here.
        /// </summary>
        private Enum _impType;
        private IDictionary<string, string> _options;

        /// <summary>
        /// opsSupported is a flags-style value of the update operations this import allows.
        /// </summary>
        public SystemImport(string importId, string name, eERPUpdateOperation opsSupported) : this()
        {
            Id = importId;
            Name = name;
            UpdateOperations = opsSupported;
        }

        public SystemImport()
        {
            _options = new Dictionary<string, string>();
            Records = new List<RecordAttributes>();
        }
        /// <summary>
        /// The system-imports ID as defined by the unique id used within the connector's meta data document, e.g. pelrobex_customer.
        /// </summary>
        public string Id { get; set; }
        /// <summary>
        /// Friendly label used to describe the import 
        /// </summary>
        public string Name { get; set; }


        public eERPUpdateOperation UpdateOperations { get; set; }

        public IDictionary<string, string> Options
        {
            get { return _options; }
            set { _options = value; }
        }

        /// <summary>
        /// Gets or sets the list of records for the system
        /// </summary>
        public List<RecordAttributes> Records { get; set; }
        /// <summary>
        /// The record attribute object that matches the ID passed to the indexer
        /// </summary>
        /// <param name="id"></param>
        /// <returns>The record attribute, else throws an exception</returns>
        public RecordAttributes this[string id]
        {
            get
            {
                foreach (RecordAttributes attribs in Records)
                {
                    if (attribs.Id == id)
                        return attribs;

                }
                throw new ArgumentException(String.Format(ConnectorsRsrc.SYS_IMPORT_INVALID_RECORD, id));

            }
            // Replaces the record when one with the same id exists. Otherwise a record whose
            // ParentId is an empty string goes first. A new record is inserted before the first
            // record that names this id as its parent, so a parent comes ahead of its children. If
            // neither applies, the record is appended.
            set
            {
                for (int t = 0; t < Records.Count; t++)
                {
                    if (Records[t].Id == id)
                    {
                        Records[t] = value;
                        return;
                    }
                }
                // A null ParentId is not equal to an empty string, so it falls through to the
                // later placement rules.
                if (value.ParentId == string.Empty)
                {
                    Records.Insert(0, value);
                    return;
                }
                for (int t = 0; t < Records.Count; t++)
                {
                    if (Records[t].ParentId == id)
                    {
                        Records.Insert(t, value);
                        return;
                    }
                }
                //top most record
                Records.Add(value);

            }
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            sb.AppendLine(String.Format("{0} - {1} - {2}", Id, Name, UpdateOperations));
            foreach (RecordAttributes attrib in Records)
            {
                sb.AppendLine((String.Format("  {0} - {1} - {2}", attrib.Id, attrib.Description, attrib.Mandatory)));
                foreach (FieldAttributes field in attrib.Fields)
                {
                    sb.AppendLine(String.Format("    {0} - {1} - {2}", field.Id, field.Description, field.IsWriteBack));
                }
            }
            return sb.ToString();
        }
        public bool Contains(string id)
        {
            if (Records != null)
            {
                foreach (RecordAttributes attribs in Records)
                {
                    if (attribs.Id == id)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Add the record object to collection
        /// </summary>
        /// <param name="recordAttribs">The record attribute</param>
        public void Add(RecordAttributes recordAttribs)
        {
            ExceptionExtensions.Check<ArgumentNullException>(recordAttribs != null, "recordAttribs");
            ExceptionExtensions.Check<ArgumentException>(!Contains(recordAttribs.Id), String.Format(ConnectorsRsrc.SYS_IMPORT_DUPLICATE_REC_ATTRIB, recordAttribs.Id));
            // The Records property has a public setter and could be set to null, so the list is
            // recreated before adding.
            if (Records == null)
            {
                Records = new List<RecordAttributes>();
            }
            Records.Add(recordAttribs);
        }
        /// <summary>
        /// Removes the first record with the id, plus all of its descendants when removeChildren is
        /// set. Indices are removed from highest to lowest so that earlier removals do not shift
        /// the positions still waiting to be removed. Example: with indices [1, 3, 4], index 4 is
        /// removed first.
        /// </summary>
        public bool Remove(string id, bool removeChildren)
        {
            List<int> indices = new List<int>();
            for (int t = 0; t < Records.Count; t++)
            {
                if (Records[t].Id == id)
                {
                    if (removeChildren)
                    {
                        indices = RemoveRecursive(id);
                    }
                    indices.Add(t);
                    int recordsCnt = indices.Count;
                    if (recordsCnt > 1)
                    {
                        indices.Sort();
                        indices.Reverse();
                    }
                    for (int remIdx = 0; remIdx < recordsCnt; remIdx++)
                    {
                        Records.RemoveAt(indices[remIdx]);
                    }
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Collects indices depth-first. A cycle in the parent links would recurse without end.
        /// </summary>
        private List<int> RemoveRecursive(string parentId)
        {
            List<int> indices = new List<int>();
            for (int t = 0; t < Records.Count; t++)
            {
                RecordAttributes record = Records[t];
                if (record.ParentId == parentId)
                {
                    indices.Add(t);
                    indices.AddRange(RemoveRecursive(record.Id));
                }
            }
            return indices;
        }

        IEnumerator<RecordAttributes> IEnumerable<RecordAttributes>.GetEnumerator()
        {
            // The count is captured once, so a record added while enumerating is not visited, and
            // removing one can throw an index error.
            for (int recordCnt = Records.Count, rawIdx = 0; rawIdx < recordCnt; rawIdx++)
            {
                yield return Records[rawIdx];
            }
        }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            for (int recordCnt = Records.Count, rawIdx = 0; rawIdx < recordCnt; rawIdx++)
            {
                yield return Records[rawIdx];
            }
        }

        public object Clone()
        {
            SystemImport clone = new SystemImport(Id, Name, UpdateOperations);
            foreach (string key in _options.Keys)
            {
                clone.Options.Add(key, _options[key]);

            }

            foreach (RecordAttributes att in Records)
            {
                // Uses Add, so a duplicate record id in the source throws during Clone.
                clone.Add((RecordAttributes)att.Clone());
            }
            return clone;
        }
    }
    /// <summary>
    /// Writes and reads these exact property names. Unknown properties are rejected, and an object
    /// without an Id fails to read.
    /// </summary>
    public class SystemImportJsonConverter : JsonConverter<SystemImport>
    {
        public override SystemImport Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            if (reader.TokenType != JsonTokenType.StartObject)
                throw new JsonException(String.Format(ConnectorsRsrc.SYS_IMPORT_DESERIALISE_START_NOT_OBJECT, nameof(SystemImport)));

            SystemImport imp = new SystemImport();
            while (reader.Read())
            {
                if (reader.TokenType == JsonTokenType.EndObject)
                {
                    ExceptionExtensions.Check<JsonException>(!String.IsNullOrEmpty(imp.Id), ConnectorsRsrc.SYS_IMPORT_DESERIALISE_ID_NOT_SET, nameof(SystemImport));
                    return imp;
                }
                if (reader.TokenType != JsonTokenType.PropertyName)
                    throw new JsonException(String.Format(ConnectorsRsrc.SYS_IMPORT_DESERIALISE_NOT_A_PROPERTY, nameof(SystemImport)));

                string propertyName = reader.GetString();
                // Advances to the value token. Nested values are then consumed whole by the
                // deserialiser calls.
                reader.Read();
                switch (propertyName)
                {
                    case nameof(SystemImport.Id):
                        imp.Id = reader.GetString();
                        break;
                    case nameof(SystemImport.Name):
                        imp.Name = reader.GetString();
                        break;
                    case nameof(SystemImport.UpdateOperations):
                        // The update operations are stored as their integer value, to match Write.
                        imp.UpdateOperations = (eERPUpdateOperation)reader.GetInt32();
                        break;
                    case nameof(SystemImport.Options):
                        imp.Options = JsonSerializer.Deserialize<Dictionary<string, string>>(ref reader, options);
                        break;
                    case nameof(SystemImport.Records):
                        imp.Records = JsonSerializer.Deserialize<List<RecordAttributes>>(ref reader, options);
                        break;
                    default:
                        throw new JsonException(String.Format(ConnectorsRsrc.SYS_IMPORT_DESERIALISE_NOT_KNOWN_PROPERTY, nameof(SystemImport), propertyName));

                }
            }
            // Reached only when the input ends before the closing brace.
            throw new JsonException(String.Format(ConnectorsRsrc.SYS_IMPORT_DESERIALISE_OBJ_NOT_CLOSED, nameof(SystemImport)));
        }

        public override void Write(Utf8JsonWriter writer, SystemImport value, JsonSerializerOptions options)
        {
            writer.WriteStartObject();

            writer.WriteString(nameof(SystemImport.Id), value.Id);
            writer.WriteString(nameof(SystemImport.Name), value.Name);
            writer.WriteNumber(nameof(SystemImport.UpdateOperations), (int)value.UpdateOperations);
            writer.WritePropertyName(nameof(SystemImport.Options));
            JsonSerializer.Serialize(writer, value.Options, options);
            writer.WritePropertyName(nameof(SystemImport.Records));
            JsonSerializer.Serialize(writer, value.Records, options);

            writer.WriteEndObject();
        }
    }
}
