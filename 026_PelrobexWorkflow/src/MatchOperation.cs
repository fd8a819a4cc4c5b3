/*
 * Enumerates three match operations, Amount, Percent and Equality, numbered from one.
 */
namespace Pelrobex.Workflow
{
    public enum MatchOperation
    {
        Amount = 1,
        Percent = 2,
        Equality = 3
    }
}
