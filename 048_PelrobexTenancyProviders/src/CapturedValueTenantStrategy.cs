/*
 * Identifies the tenant as the id captured at construction, boxed as an int; identification always
 * succeeds, so callers never reach a not-found path.
 */
using Autofac.Multitenant;
namespace Pelrobex.Tenancy.Providers
{
    public class CapturedValueTenantStrategy : ITenantIdentificationStrategy
    {
        private readonly int _tenantId;
        public CapturedValueTenantStrategy(int tenantId)
        {
            _tenantId = tenantId;
        }
        public bool TryIdentifyTenant(out object tenantId)
        {
            tenantId = _tenantId;
            return true;
        }
    }
}
