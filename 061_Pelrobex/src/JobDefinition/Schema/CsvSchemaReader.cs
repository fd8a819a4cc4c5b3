/*
 * Buffers the first rows of a CSV text and derives schema information from that buffer alone. The
 * buffer holds up to the option's sample limit, header rows included. FieldNames takes names from
 * the configured header row and fills gaps with positional names. OnChangeFieldValues lists the
 * distinct values in the key column. GenerateFlatRecord and GenerateRecord turn these into
 * string-typed SchemaRecord objects, and RecordDifferenceList compares two records by field name.
 * The rows never change after construction, so OnChangeFieldValues can cache its list for the
 * object's lifetime.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Pelrobex.Resources;
using Pelrobex.Utils;

namespace Pelrobex.JobDefinition.Schema
{
    /// <summary>
    /// CSV implementation of <see cref="ICsvSchemaReader"/>.
    /// Buffers up to <see cref="CsvReadOptions.SampleRowLimit"/> rows in <see cref="System.IO.Stream"/> order
    /// and exposes header + on-change-value views over them.
    /// </summary>
    public class CsvSchemaReader : ICsvSchemaReader
    {
        /// <summary>
        /// Null options passed to either constructor are replaced with defaults, so no member needs
        /// a null check.
        /// </summary>
        private readonly CsvReadOptions _options;
        private readonly List<string[]> _rows = new List<string[]>();
        /// <summary>
        /// Null until OnChangeFieldValues first runs; after that the same list instance is returned
        /// on every call.
        /// </summary>
        private List<string> _cachedOnChangeValues;

        public CsvSchemaReader(Stream csvStream, CsvReadOptions options)
        {
            _options = options ?? new CsvReadOptions();
            LoadRows(csvStream);
        }

        public CsvSchemaReader(string csvContent, CsvReadOptions options)
        {
            _options = options ?? new CsvReadOptions();
            LoadFromString(csvContent);
        }

        private void LoadRows(Stream stream)
        {
            // Disposing the StreamReader also closes the caller's stream; the whole text is read
            // even though only SampleRowLimit rows are kept.
            using (var sr = new StreamReader(stream))
            {
                var content = sr.ReadToEnd();
                LoadFromString(content);
            }
        }

        private void LoadFromString(string content)
        {
            using (var parser = new CSVParser(content, _options.Delimiter, _options.AllowUnterminatedQuotes))
            {
                var rowsRead = 0;
                // The limit counts header rows too: with SampleRowLimit 100 and one header row, at
                // most 99 data rows are buffered. A null row from the parser also ends reading.
                while (!parser.EOF && rowsRead < _options.SampleRowLimit)
                {
                    var row = parser.NextLine();
                    if (row == null)
                        break;
                    _rows.Add(row);
                    rowsRead++;
                }
            }
        }

        public IReadOnlyList<string> FieldNames()
        {
            var names = new List<string>();
            if (_rows.Count == 0)
                return names;

            // HeaderRows is 1-based, so the last header row supplies the names: HeaderRows 2 reads
            // index 1, while HeaderRows 0 gives -1, which the range check rejects, making every
            // name positional.
            var headerIdx = _options.HeaderRows - 1;
            // Width comes from the widest buffered row, header or data, so a 3-cell header over
            // 5-cell rows yields the 3 header names plus Field4 and Field5.
            var maxCols = MaxFieldCount();
            var headerRow = _options.HasHeader && headerIdx >= 0 && headerIdx < _rows.Count
                ? _rows[headerIdx]
                : null;

            for (int i = 0; i < maxCols; i++)
            {
                string name = null;
                if (headerRow != null && i < headerRow.Length)
                    name = headerRow[i];

                // Empty or whitespace-only header cells get a 1-based positional name, e.g. column
                // index 2 becomes Field3.
                if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(name.Trim()))
                    name = "Field" + (i + 1);

                names.Add(name);
            }

            return names;
        }

        public IReadOnlyList<string> OnChangeFieldValues()
        {
            if (_cachedOnChangeValues != null)
                return _cachedOnChangeValues;

            var values = new List<string>();
            var keyPos = _options.OnChangeFieldPosition;
            // Header rows are skipped by index: HasHeader with HeaderRows 1 starts at row 1.
            var firstDataRow = _options.HasHeader
                ? _options.HeaderRows
                : 0;

            for (int r = firstDataRow; r < _rows.Count; r++)
            {
                var row = _rows[r];
                if (keyPos >= row.Length)
                    continue;

                var v = row[keyPos];
                // Values keep first-seen order, and duplicates are dropped by exact string
                // comparison.
                if (!values.Contains(v))
                    values.Add(v);
            }

            _cachedOnChangeValues = values;
            return _cachedOnChangeValues;
        }

        public SchemaRecord GenerateFlatRecord(string recordId)
        {
            var record = new SchemaRecord
            {
                RecordId = recordId,
                ParentRecordId = string.Empty
            };

            var names = FieldNames();
            for (int i = 0; i < names.Count; i++)
            {
                record.Fields.Add(new SchemaField
                {
                    Name = names[i],
                    Ordinal = i,
                    DataType = "string"
                });
            }

            return record;
        }

        public SchemaRecord GenerateRecord(string onChangeValue, string recordIdOverride)
        {
            var effectiveRecordId = string.IsNullOrEmpty(recordIdOverride) ? onChangeValue : recordIdOverride;
            var record = new SchemaRecord
            {
                RecordId = effectiveRecordId,
                OnChangeFieldValue = onChangeValue
            };

            var keyPos = _options.OnChangeFieldPosition;
            var firstDataRow = _options.HasHeader ? _options.HeaderRows : 0;

            // Stays 0 when no data row has onChangeValue at the key position, giving a record with
            // no fields. Otherwise it takes the length of the first matching row only, so a first
            // match with 4 cells gives 4 fields even if later matches are wider.
            int columnsAtKey = 0;
            for (int r = firstDataRow; r < _rows.Count; r++)
            {
                var row = _rows[r];
                if (keyPos >= row.Length)
                    continue;
                if (row[keyPos] == onChangeValue)
                {
                    columnsAtKey = row.Length;
                    break;
                }
            }

            // This reads HeaderRows - 1 with the same range check FieldNames does, so a header row
            // that is absent from the buffered rows falls back to positional names.
            var headerIdx = _options.HeaderRows - 1;
            var headerRow = _options.HasHeader && headerIdx >= 0 && headerIdx < _rows.Count
                ? _rows[headerIdx]
                : null;

            for (int col = 0; col < columnsAtKey; col++)
            {
                // Unlike FieldNames, only null or empty cells fall back to FieldN here, so a
                // whitespace-only header cell is kept as the name.
                var name = headerRow != null && col < headerRow.Length && !string.IsNullOrEmpty(headerRow[col])
                    ? headerRow[col]
                    : "Field" + (col + 1);

                record.Fields.Add(new SchemaField
                {
                    Name = name,
                    Ordinal = col,
                    DataType = "string",
                    OnChangeValue = col == keyPos ? onChangeValue : null
                });
            }

            return record;
        }

        /// <summary>
        /// Appends revisions to output without clearing it, each tagged with the existing record's
        /// id. Fields are matched by name only, so a renamed field appears as one DeleteField plus
        /// one NewField.
        /// </summary>
        public void RecordDifferenceList(SchemaRecord existing, SchemaRecord incoming, List<SchemaRevision> output)
        {
            var inIncoming = new HashSet<string>();
            foreach (var f in incoming.Fields)
            {
                inIncoming.Add(f.Name);
                var existingField = existing.FieldByName(f.Name);
                if (existingField == null)
                {
                    output.Add(new SchemaRevision(SchemaRevisionType.NewField)
                    {
                        RecordId = existing.RecordId,
                        FieldName = f.Name
                    });
                }
                else if (existingField.DataType != f.DataType)
                {
                    // The != on strings compares contents case-sensitively, so 'String' and
                    // 'string' count as a type change.
                    output.Add(new SchemaRevision(SchemaRevisionType.ChangeFldType)
                    {
                        RecordId = existing.RecordId,
                        FieldName = f.Name
                    });
                }
            }

            foreach (var f in existing.Fields)
            {
                if (!inIncoming.Contains(f.Name))
                {
                    output.Add(new SchemaRevision(SchemaRevisionType.DeleteField)
                    {
                        RecordId = existing.RecordId,
                        FieldName = f.Name
                    });
                }
            }
        }

        private int MaxFieldCount()
        {
            var max = 0;
            foreach (var r in _rows)
            {
                if (r.Length > max) max = r.Length;
            }
            return max;
        }
    }
}
