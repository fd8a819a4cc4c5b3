/*
 * Option values, with zero for None and one for Behaviour.
 */
namespace Pelrobex.Data.Repository.WebserviceLookup
{
    public enum GetWebserviceLookupOptions
    {
        None = 0,
        Behaviour = 1
    }
}
