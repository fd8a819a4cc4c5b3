/*
 * Holds a splice setup as lists of triggers and filters, deep-copies it through each item's own
 * Clone, and builds field ids by filling a template with a group, an optional index and a field.
 */
using System;
using System.Collections.Generic;

namespace Pelrobex.Connectors
{
    public class SpliceDefinition : ICloneable
    {
        public const string DEFAULT_ID_FORMAT = "{group}{index}_{field}";

        private const string ID_FORMAT_GROUP_TOKEN = "{group}";
        private const string ID_FORMAT_INDEX_TOKEN = "{index}";
        private const string ID_FORMAT_FIELD_TOKEN = "{field}";

        public SpliceDefinition()
        {
            Triggers = new List<SpliceTrigger>();
            Filters = new List<SpliceFilter>();
        }

        public List<SpliceTrigger> Triggers { get; set; }

        public List<SpliceFilter> Filters { get; set; }

        /// <summary>
        /// Each token is replaced wherever it appears, and the index is dropped when cardinality is
        /// 1. With the default format, group "addr", index 2 and field "zip", cardinality 3 gives
        /// "addr2_zip" and cardinality 1 gives "addr_zip".
        /// </summary>
        public static string FormatFieldId(string idFormat, string group, int index, int cardinality, string fieldId)
        {
            return idFormat
                .Replace(ID_FORMAT_GROUP_TOKEN, group)
                .Replace(ID_FORMAT_INDEX_TOKEN, cardinality == 1 ? string.Empty : index.ToString())
                .Replace(ID_FORMAT_FIELD_TOKEN, fieldId);
        }

        /// <summary>
        /// Clones each trigger and filter into the copy's own new lists, so editing the copy's
        /// items leaves the original untouched.
        /// </summary>
        public object Clone()
        {
            var c = new SpliceDefinition();

            foreach (SpliceTrigger t in Triggers)
            {
                c.Triggers.Add((SpliceTrigger)t.Clone());
            }

            foreach (SpliceFilter f in Filters)
            {
                c.Filters.Add((SpliceFilter)f.Clone());
            }

            return c;
        }
    }
}
