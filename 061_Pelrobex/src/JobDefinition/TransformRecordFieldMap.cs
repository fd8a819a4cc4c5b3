/*
 * Builds a fixed lookup from each field name of a record definition to an output key made safe for
 * serialisation. The constructor walks the record's fields in enumeration order and adds each one.
 * A name that does not start with a letter, underscore or dollar sign gets a leading underscore,
 * and dots become underscores. If two names convert to the same key, the later one gets a numeric
 * suffix.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Pelrobex.Utils;

namespace Pelrobex.JobDefinition
{
    /// <summary>
    /// Map between fields in a transformation and output ready for serialisation.
    /// When a mapping is not provided we need to create something that will be compatible with serialization.
    /// </summary>
    public class TransformRecordFieldMap
    {
        private readonly Dictionary<string, string> _map;

        public TransformRecordFieldMap(TransformRecordDefinition recDef)
        {
            recDef.CheckArgumentNotNull(nameof(recDef));
            _map = new Dictionary<string, string>();

            foreach (var field in recDef)
            {
                Add(field);
            }
        }

        /// <summary>
        /// Looks up by the field's original Name; an unknown name throws ArgumentException rather
        /// than returning null.
        /// </summary>
        public string GetValue(string fieldName)
        {
            if (_map.ContainsKey(fieldName))
            {
                return _map[fieldName];
            }
            else
            {
                throw new ArgumentException(string.Format(JobDefinitionRsrc.EXCEPTION_FIELD_MAP_KEY_NOT_FOUND, fieldName));
            }
        }

        private void Add(TransformRecordField field)
        {
            var i = 0;
            var value = NameToJSON(field.Name);
            var newValue = value;
            // The loop keeps output keys unique. For example, "a.b" and then "a_b" both convert to
            // "a_b"; for the second one i=0 gives "a_b0", which is free, so the loop stops.
            while (_map.ContainsValue(newValue))
            {
                newValue = value + i++;                
            }

            _map.Add(field.Name, newValue);
        }

        /// <summary>
        /// An empty name throws from Substring. For example, "1st.name" fails the first-character
        /// test and becomes "_1st_name".
        /// </summary>
        private string NameToJSON(string value)
        {
            var R = new Regex("^[a-zA-Z_\\$]*$");
            var tmp = value;
            var firstChar = tmp.Substring(0, 1);

            if (!R.IsMatch(firstChar))
            {
                tmp = "_" + tmp;
            }

            tmp = tmp.Replace('.', '_');
            return tmp;
        }

    }
}
