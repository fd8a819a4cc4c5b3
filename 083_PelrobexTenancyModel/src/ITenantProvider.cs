/*
 * Contract for obtaining the current ITenantInfo through one GetTenant call.
 */
namespace Pelrobex.Tenancy.Model
{
    public interface ITenantProvider
    {
        ITenantInfo GetTenant();
    }

}
