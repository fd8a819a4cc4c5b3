/*
 * Decides whether a field value appears in a comma-separated accept list, matching ordinally or
 * ignoring case. Build turns definition filters into row filters for one view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelrobex.Connectors;
using Pelrobex.Utils;

namespace Pelrobex.Data.Transform
{
    public class SpliceRowFilter
    {
        private readonly string[] _acceptValues;
        private readonly StringComparer _comparer;

        public SpliceRowFilter(string fieldId, string acceptList, bool ignoreCase)
        {
            FieldId = fieldId;
            // Entries are trimmed and blanks dropped: "a, b,,  " gives [a, b]; a null or blank
            // list leaves no values and makes the filter pass-through.
            _acceptValues = (acceptList ?? string.Empty).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(value => value.Trim()).Where(value => value != string.Empty).ToArray();
            _comparer = ignoreCase ? StringComparer.OrdinalIgnoreCase : StringComparer.Ordinal;
        }

        public string FieldId { get; private set; }

        public bool IsPassThrough
        {
            get { return _acceptValues.Length == 0; }
        }

        public bool Accepts(object value)
        {
            if (IsPassThrough)
            {
                return true;
            }
            // Values are compared through ToString, so the number 5 matches "5"; null never
            // matches a non-empty list.
            return value != null && _acceptValues.Contains(value.ToString(), _comparer);
        }

        public static List<SpliceRowFilter> Build(IEnumerable<SpliceFilter> filters, string viewId, Func<string, string> optionValue)
        {
            var rowFilters = new List<SpliceRowFilter>();
            foreach (var filter in filters)
            {
                // A filter with no view id applies to every view; one naming a different view is
                // skipped.
                if (!string.IsNullOrEmpty(filter.ViewId) && filter.ViewId != viewId)
                {
                    continue;
                }
                var rowFilter = new SpliceRowFilter(filter.FieldId, optionValue(filter.Option), filter.IgnoreCase);
                // Pass-through filters accept every row, so they are left out of the list.
                if (!rowFilter.IsPassThrough)
                {
                    rowFilters.Add(rowFilter);
                }
            }
            return rowFilters;
        }
    }
}
