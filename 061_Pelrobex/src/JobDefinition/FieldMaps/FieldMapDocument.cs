using System.Collections.Generic;
using Pelrobex.Resources;

namespace Pelrobex.JobDefinition.FieldMaps
{
    /// <summary>
    /// A field map document: a record's attributes plus its field map
    /// entries.
    /// </summary>
    public class FieldMapDocument
    {
        /// <summary>The record's hash.</summary>
        public string RecordHash
        {
            get;
            set;
        }

        /// <summary>The record id.</summary>
        public string RecordId
        {
            get;
            set;
        }

        /// <summary>Record-level name/value pairs.</summary>
        public Dictionary<string, string> RecordAttributes
        {
            // Get-only but mutable: callers fill the dictionary in place and can never replace it.
            get;
        } = new Dictionary<string, string>();

        /// <summary>The field map entries.</summary>
        public List<FieldMapEntry> Entries
        {
            get;
        } = new List<FieldMapEntry>();
    }

    /// <summary>
    /// One field map entry: a field name plus its settings.
    /// </summary>
    public class FieldMapEntry
    {
        /// <summary>The entry's field name.</summary>
        public string FieldName
        {
            get;
            set;
        }

        /// <summary>The current name of the mapped field.</summary>
        public string CurrentFieldName
        {
            get;
            set;
        }

        /// <summary>The mapped field's hash.</summary>
        public string FieldHash
        {
            // Empty rather than null until a hash is assigned.
            get;
            set;
        } = string.Empty;

        /// <summary>Whether the entry comes from the parent.</summary>
        public bool FromParent
        {
            get;
            set;
        }

        /// <summary>The field's type.</summary>
        public IntManFieldTypeEnum FieldType
        {
            get;
            set;
        } = IntManFieldTypeEnum.eString;

        /// <summary>Whether the entry is selected.</summary>
        public bool Selected
        {
            // New entries start selected.
            get;
            set;
        } = true;

        /// <summary>The entry's attribute values.</summary>
        public Dictionary<string, string> Values
        {
            get;
        } = new Dictionary<string, string>();

    }
}
