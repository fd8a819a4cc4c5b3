namespace Pelrobex.Data.Repository.Lookups
{
    /// <summary>
    /// A single lookup entry column, pairing its underlying configuration column name with
    /// the mapped <see cref="LookupEntry"/> property name.
    /// </summary>
    public sealed class LookupEntryColumn
    {
        /// <summary>
        /// Internal so that only the fixed catalogue in LookupEntryColumns creates columns.
        /// </summary>
        internal LookupEntryColumn(string columnName, string propertyName)
        {
            ColumnName = columnName;
            PropertyName = propertyName;
        }

        /// <summary>
        ///     The underlying lookup column name (LOOKUPID, LKUPKEY, LKUPRESULT, LKUPDESC, FLD01..FLD20).
        /// </summary>
        public string ColumnName { get; }

        /// <summary>
        ///     The mapped <see cref="LookupEntry"/> property (LookupId, LookupKey, LookupResult, Description, Fld01..Fld20).
        /// </summary>
        public string PropertyName { get; }
    }
}
