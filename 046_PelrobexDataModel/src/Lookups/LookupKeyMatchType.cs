namespace Pelrobex.Data.Model.Lookups
{
    /// <summary>
    /// How a multi-key value is matched against the query value: exactly, or as a value the query
    /// starts with, ends with or contains.
    /// </summary>
    public enum LookupKeyMatchType
    {
        Exact = 0,
        MatchValueFromStart = 1,
        MatchValueFromEnd = 2,
        ContainsValueFromStart = 3,
        Equals = 4
    }
}
