/*
 * Lists the eight comparisons a lookup entry filter condition can name.
 */
namespace Pelrobex.Data.Repository.Lookups
{
    public enum LookupEntryFilterComparisonOperator
    {
        Equal,
        NotEqual,
        LessThan,
        LessThanOrEqual,
        GreaterThan,
        GreaterThanOrEqual,
        Like,
        NotLike
    }
}
