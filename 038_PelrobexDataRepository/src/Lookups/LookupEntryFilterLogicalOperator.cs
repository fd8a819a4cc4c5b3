/*
 * Lists the two ways lookup entry filter conditions can combine.
 */
namespace Pelrobex.Data.Repository.Lookups
{
    public enum LookupEntryFilterLogicalOperator
    {
        And,
        Or
    }
}
