// Stand-in for Autofac.Multitenant's ITenantIdentificationStrategy (the package is not served).
namespace Autofac.Multitenant
{
    /// <summary>
    /// Tells which tenant the current operation runs for; false means the default tenant.
    /// </summary>
    public interface ITenantIdentificationStrategy
    {
        bool TryIdentifyTenant(out object tenantId);
    }
}
