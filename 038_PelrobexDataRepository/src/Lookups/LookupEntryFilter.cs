using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Pelrobex.Data.Repository.Lookups
{
    /// <summary>
    /// A row filter expression over lookup entry columns. Compose a simple test, or group tests with a
    /// logical relationship.
    /// </summary>
    [Serializable]
    public abstract class LookupEntryFilter
    {
        protected LookupEntryFilter()
        {
        }
    }

    /// <summary>
    /// A comparison between a single lookup column and a literal value.
    /// </summary>
    [Serializable]
    public sealed class LookupEntryFilterComparison : LookupEntryFilter
    {
        public LookupEntryFilterComparison(string columnName, LookupEntryFilterComparisonOperator comparisonOperator, string value)
        {
            ColumnName = columnName;
            ComparisonOperator = comparisonOperator;
            Value = value;
        }

        public string ColumnName { get; }

        public LookupEntryFilterComparisonOperator ComparisonOperator { get; }

        public string Value { get; }
    }

    /// <summary>
    /// A boolean grouping of child filter expressions that share a single logical operator.
    /// </summary>
    [Serializable]
    public sealed class LookupEntryFilterGroup : LookupEntryFilter
    {
        /// <summary>
        /// Operands wraps the caller's list rather than copying it, so later changes to that list
        /// show through.
        /// </summary>
        public LookupEntryFilterGroup(LookupEntryFilterLogicalOperator logicalOperator, IList<LookupEntryFilter> operands)
        {
            LogicalOperator = logicalOperator;
            Operands = new ReadOnlyCollection<LookupEntryFilter>(operands);
        }

        public LookupEntryFilterLogicalOperator LogicalOperator { get; }

        public IReadOnlyList<LookupEntryFilter> Operands { get; }
    }

    /// <summary>
    /// A set-membership test of a single lookup column against the supplied candidate values.
    /// </summary>
    [Serializable]
    public sealed class LookupEntryFilterIn : LookupEntryFilter
    {
        /// <summary>
        /// Values wraps the caller's list rather than copying it; an empty list is rejected only
        /// when the query is built.
        /// </summary>
        public LookupEntryFilterIn(string columnName, IList<string> values)
        {
            ColumnName = columnName;
            Values = new ReadOnlyCollection<string>(values);
        }

        public string ColumnName { get; }

        public IReadOnlyList<string> Values { get; }
    }

    /// <summary>
    /// A null test of a single lookup column.
    /// </summary>
    [Serializable]
    public sealed class LookupEntryFilterNull : LookupEntryFilter
    {
        public LookupEntryFilterNull(string columnName, bool isNull)
        {
            ColumnName = columnName;
            IsNull = isNull;
        }

        public string ColumnName { get; }

        public bool IsNull { get; }
    }
}
