/*
 * Holds the fixed list of 24 lookup columns, each pairing a column name with a LookupEntry
 * property name, plus a case-insensitive index over the column names. Both are built once by
 * static field initialisers, and the index is built from the list. LookupEntryQueryCriteriaBuilder
 * uses All to build its projection and TryGetByColumnName to turn filter column names into
 * property names.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Pelrobex.Data.Repository.Lookups
{
    /// <summary>
    /// Fixed, order-defining catalogue of the lookup entry columns, mapping each column name to the
    /// mapped <see cref="LookupEntry"/> property.
    /// </summary>
    public static class LookupEntryColumns
    {
        private static readonly ReadOnlyCollection<LookupEntryColumn> _all = BuildColumns();

        /// <summary>
        /// Must stay below _all: static field initialisers run in textual order, and if this line
        /// ran first BuildColumnNameIndex would receive null and the type's initialisation would
        /// fail.
        /// </summary>
        private static readonly Dictionary<string, LookupEntryColumn> _byColumnName = BuildColumnNameIndex(_all);

        /// <summary>
        ///     Every lookup entry column, in declaration order.
        /// </summary>
        public static IReadOnlyList<LookupEntryColumn> All
        {
            get { return _all; }
        }

        /// <summary>
        ///     Resolves a column name (matched case-insensitively) to its definition.
        /// </summary>
        public static bool TryGetByColumnName(string? columnName, out LookupEntryColumn? column)
        {
            // A null name is reported as not found instead of reaching the dictionary, whose
            // TryGetValue throws ArgumentNullException on a null key.
            if (columnName == null)
            {
                column = null;

                return false;
            }

            // Matching ignores case, so "fld01" and "FLD01" both resolve to the FLD01 entry with
            // property Fld01.
            return _byColumnName.TryGetValue(columnName, out column);
        }

        private static ReadOnlyCollection<LookupEntryColumn> BuildColumns()
        {
            // The order of this list is the order of the values in each query row: LOOKUPID at
            // index 0, LKUPKEY at 1, LKUPDESC at 3, FLD01 at 4 and FLD20 at 23.
            return new ReadOnlyCollection<LookupEntryColumn>(new List<LookupEntryColumn>
            {
                new LookupEntryColumn("LOOKUPID", "LookupId"),
                new LookupEntryColumn("LKUPKEY", "LookupKey"),
                new LookupEntryColumn("LKUPRESULT", "LookupResult"),
                new LookupEntryColumn("LKUPDESC", "Description"),
                new LookupEntryColumn("FLD01", "Fld01"),
                new LookupEntryColumn("FLD02", "Fld02"),
                new LookupEntryColumn("FLD03", "Fld03"),
                new LookupEntryColumn("FLD04", "Fld04"),
                new LookupEntryColumn("FLD05", "Fld05"),
                new LookupEntryColumn("FLD06", "Fld06"),
                new LookupEntryColumn("FLD07", "Fld07"),
                new LookupEntryColumn("FLD08", "Fld08"),
                new LookupEntryColumn("FLD09", "Fld09"),
                new LookupEntryColumn("FLD10", "Fld10"),
                new LookupEntryColumn("FLD11", "Fld11"),
                new LookupEntryColumn("FLD12", "Fld12"),
                new LookupEntryColumn("FLD13", "Fld13"),
                new LookupEntryColumn("FLD14", "Fld14"),
                new LookupEntryColumn("FLD15", "Fld15"),
                new LookupEntryColumn("FLD16", "Fld16"),
                new LookupEntryColumn("FLD17", "Fld17"),
                new LookupEntryColumn("FLD18", "Fld18"),
                new LookupEntryColumn("FLD19", "Fld19"),
                new LookupEntryColumn("FLD20", "Fld20")
            });
        }

        private static Dictionary<string, LookupEntryColumn> BuildColumnNameIndex(IEnumerable<LookupEntryColumn> columns)
        {
            var index = new Dictionary<string, LookupEntryColumn>(StringComparer.OrdinalIgnoreCase);

            foreach (var column in columns)
            {
                // Add throws on a duplicate key, so two entries whose names differ only in letter
                // case would fail the type's static initialisation.
                index.Add(column.ColumnName, column);
            }

            return index;
        }
    }
}
