namespace Pelrobex.Data.Model.Lookups
{
    /// <summary>
    /// The kind of a lookup key or key definition. A query parameter of type Simple or Selection
    /// matches its key exactly, Range matches Min &lt; value &lt;= Max and MultiKey matches one of
    /// the key's values by its match type. Fixed and TieredLookup are other names of Simple and
    /// Tiered.
    /// </summary>
    public enum LookupKeyType
    {
        Simple = 0,
        Selection = 1,
        Range = 2,
        MultiKey = 3,
        Value = 4,
        Tiered = 5,
        Single = 6,
        ResultValue = 7,
        Numeric = 8,
        ExpandKey = 9,
        ValueCondition = 10,
        Context = 11,
        CatchAll = 12,
        Constant = 13,
        FixedLookup = 14,
        EditLookupRange = 15,
        Edit2LookupRange = 16,
        MultiValueLookup = 17,
        SingleKey = 18,
        PatternKey = 19,
        MultiSelectKey = 20,
        Fixed = Simple,
        TieredLookup = Tiered
    }
}
