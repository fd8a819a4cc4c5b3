using System.Collections.Generic;
using System.Linq;
using Pelrobex.Resources;

namespace Pelrobex.IManWebUI.Blazor.Components.FieldMapping
{
    /// <summary>
    /// A single field mapping: the unit of select, evaluate and add in the source field mapping grid.
    /// </summary>
    public class FieldMappingRow
    {
        /// <summary>
        /// Identity used by the comparer; two rows with different keys are never equivalent.
        /// </summary>
        public string RowKey { get; set; }

        public string FieldHash { get; set; }

        /// <summary>
        /// Field name exactly as the source provides it.
        /// </summary>
        public string CurrentFieldName { get; set; }

        /// <summary>
        /// Field name; initially the current name, editable on non-virtual fields.
        /// </summary>
        public string FieldName { get; set; }

        public IntManFieldTypeEnum FieldType { get; set; }

        public bool Selected { get; set; }

        /// <summary>
        /// Per-record values keyed by RecordId.
        /// </summary>
        public Dictionary<string, string> Values { get; set; } = new Dictionary<string, string>();

        public bool Evaluate { get; set; }

        /// <summary>
        /// Evaluation expression tokens.
        /// </summary>
        public string EvalText { get; set; }

        /// <summary>
        /// The hierarchy record key the hierarchy edit form validates; read as zero there when no
        /// row is bound.
        /// </summary>
        public int LogKey { get; set; }

        public bool AllowMultipleValues { get; set; }

        /// <summary>The value under a key, or an empty string where the row has none (its callers check the length).</summary>
        public string GetValue(string key)
        {
            return key != null && Values.TryGetValue(key, out var value) ? value ?? string.Empty : string.Empty;
        }

        public void SetValue(string key, string value)
        {
            Values[key] = value;
        }

        /// <summary>A value read as a flag; missing or unparsable reads as false.</summary>
        public bool GetBoolValue(string key)
        {
            return bool.TryParse(GetValue(key), out var flag) && flag;
        }

        /// <summary>A copy whose values can be edited without touching this row.</summary>
        public FieldMappingRow Clone()
        {
            var copy = (FieldMappingRow)MemberwiseClone();
            copy.Values = new Dictionary<string, string>(Values);
            return copy;
        }
    }

    public static class FieldMappingRowComparer
    {
        /// <summary>
        /// True when a current (in-flight) row carries the same effective content as a freshly
        /// seeded row: key, name, type, selection and every record value.
        /// </summary>
        public static bool RowEquivalent(FieldMappingRow current, FieldMappingRow seeded)
        {
            // Cheap scalar checks run first so the per-record value walk is skipped when these
            // already differ.
            if (current.RowKey != seeded.RowKey || current.FieldType != seeded.FieldType
                || current.Selected != seeded.Selected)
            {
                return false;
            }

            // A null and an empty field name count as the same, so a name cleared to null does not
            // read as a change.
            if ((current.FieldName ?? string.Empty) != (seeded.FieldName ?? string.Empty))
            {
                return false;
            }

            // The union of both key sets makes a value present on only one side a difference;
            // GetValue is expected to give the same result for a missing key on both rows.
            foreach (var key in current.Values.Keys.Union(seeded.Values.Keys))
            {
                if (current.GetValue(key) != seeded.GetValue(key))
                {
                    return false;
                }
            }

            return true;
        }
    }
}
