/*
 * Turns a custom reader's record and field attributes into a schema snapshot. It chooses the
 * hierarchy type from how many records there are. Records and fields keep the order they are
 * listed in, and fields are numbered within their record.
 */
using System.Collections.Generic;
using System.Linq;
using Pelrobex.Connectors;
using Pelrobex.Resources;

namespace Pelrobex.JobDefinition.Schema
{
    /// <summary>
    /// The schema a custom reader's metadata describes: one record per record attributes, in the order given, with
    /// its fields and the source attributes of both.
    /// </summary>
    public class CustomSchemaReader : ISchemaReader
    {
        private readonly List<RecordAttributes> _records;

        public CustomSchemaReader(List<RecordAttributes> records)
        {
            // A null list counts as empty, which gives a flat snapshot with no records.
            _records = records ?? new List<RecordAttributes>();
        }

        public SchemaSnapshot DetectSchema()
        {
            // Two or more records make the hierarchy natural, and zero or one make it flat. For
            // example, a header and a line record give natural.
            SchemaSnapshot snapshot = new SchemaSnapshot
            {
                HierarchyType = _records.Count > 1 ? eInputReaderHeirarchyType.eInputReaderHeirarchyNatural : eInputReaderHeirarchyType.eInputReaderHeirarchyFlat
            };

            foreach (RecordAttributes recordAttributes in _records)
            {
                // A missing parent id becomes an empty string, and the match key is the record id.
                // The attributes go into a new dictionary with the default comparer, so changes to
                // the snapshot leave the metadata alone.
                SchemaRecord record = new SchemaRecord
                {
                    RecordId = recordAttributes.Id,
                    ParentRecordId = recordAttributes.ParentId ?? string.Empty,
                    MatchKey = recordAttributes.Id,
                    SourceAttributes = new Dictionary<string, string>(recordAttributes.Attributes)
                };
                // The numbering starts again at 0 for each record, so a record's three fields get
                // 0, 1 and 2 in list order.
                int ordinal = 0;
                foreach (FieldAttributes fieldAttributes in recordAttributes.Fields)
                {
                    // The field type is mapped to the schema data type through SchemaDataTypes,
                    // and the field's attributes are copied the same way as the record's.
                    record.Fields.Add(new SchemaField
                    {
                        Name = fieldAttributes.Id,
                        Ordinal = ordinal++,
                        DataType = SchemaDataTypes.FromFieldType(fieldAttributes.FieldType),
                        SourceAttributes = new Dictionary<string, string>(fieldAttributes.Attributes)
                    });
                }
                snapshot.Records.Add(record);
            }
            return snapshot;
        }
    }
}
