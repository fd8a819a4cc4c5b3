/*
 * Returns one TenantInfo built in the constructor from the given id and two empty strings; each
 * GetTenant call hands back that same instance.
 */
using Pelrobex.Tenancy.Model;
namespace Pelrobex.Tenancy.Providers
{
    public class CapturedValueTenantProvider : ITenantProvider
    {
        private readonly TenantInfo _tenantInfo;
        public CapturedValueTenantProvider(int tenantId)
        {
            _tenantInfo = new TenantInfo(tenantId, string.Empty, string.Empty);
        }
        
        public ITenantInfo GetTenant()
        {
            return _tenantInfo;
        }
    }
}
