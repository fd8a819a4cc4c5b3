/*
 * Three outcomes of a find: not found, found at the same rate, or found at a different rate.
 */
namespace Pelrobex.Connectors.Intacct
{
    internal enum eExchangeFindResult
    {
        eNotFound,
        eFoundWithSameRate,
        eFoundWithDifferentRate,
    }
}
