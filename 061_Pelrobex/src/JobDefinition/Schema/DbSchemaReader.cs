using System.Collections.Generic;
using System.Linq;
using Pelrobex.Resources;

namespace Pelrobex.JobDefinition.Schema
{
    /// <summary>
    /// The schema of a database query: one record of the query's columns, or, when key values are given (a
    /// hierarchical read), one record per distinct key value in the order first read, the first being the top
    /// record. The key value is each record's id and match key, and the on-change value of its key column.
    /// </summary>
    public class DbSchemaReader : ISchemaReader
    {
        private const string FLAT_RECORD_ID = "Record";

        private readonly List<DbColumnSchema> _columns;
        private readonly List<string> _keyValues;
        private readonly DbReadOptions _options;

        public DbSchemaReader(List<DbColumnSchema> columns, List<string> keyValues, DbReadOptions options)
        {
            _columns = columns;
            _keyValues = keyValues;
            _options = options;
        }

        public SchemaSnapshot DetectSchema()
        {
            SchemaSnapshot snapshot = new SchemaSnapshot
            {
                HierarchyType = _options.HierarchyType,
                OnChangeFieldPosition = _options.OnChangeFieldPosition
            };

            if (_keyValues == null || _options.HierarchyType == eInputReaderHeirarchyType.eInputReaderHeirarchyFlat)
            {
                snapshot.Records.Add(BuildRecord(FLAT_RECORD_ID, null, null));
                return snapshot;
            }

            foreach (string keyValue in _keyValues.Select(value => value.Trim()).Distinct())
            {
                snapshot.Records.Add(BuildRecord(keyValue, keyValue, keyValue));
            }
            return snapshot;
        }

        private SchemaRecord BuildRecord(string recordId, string matchKey, string keyValue)
        {
            SchemaRecord record = new SchemaRecord { RecordId = recordId, MatchKey = matchKey, OnChangeFieldValue = keyValue };
            for (int ordinal = 0; ordinal < _columns.Count; ordinal++)
            {
                bool isKeyColumn = keyValue != null && ordinal == _options.OnChangeFieldPosition;
                record.Fields.Add(new SchemaField
                {
                    Name = _columns[ordinal].Name,
                    Ordinal = ordinal,
                    DataType = _columns[ordinal].DataType,
                    OnChangeValue = isKeyColumn ? keyValue : null
                });
            }
            return record;
        }
    }
}
