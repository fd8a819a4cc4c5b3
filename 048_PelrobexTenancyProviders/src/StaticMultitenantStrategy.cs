/*
 * Always identifies tenant 1, boxed as an int, whatever the request or context; it needs no
 * dependencies.
 */
using Autofac.Multitenant;
namespace Pelrobex.Tenancy.Providers
{
    public class StaticMultitenantStrategy : ITenantIdentificationStrategy
    {
        public StaticMultitenantStrategy()
        {
        }

        public bool TryIdentifyTenant(out object tenantId)
        {
            tenantId = 1;
            return true;
        }
    }
}
