/*
 * Turns the injected strategy's result into a validated numeric tenant. The id's string form must
 * be all digits and parse to a positive int, or TenantProviderException is thrown. The result
 * carries that id with empty strings for the other fields.
 */
using Autofac.Multitenant;
using Pelrobex.Tenancy.Model;
using System;
namespace Pelrobex.Tenancy.Providers
{
    [Serializable]
    public class TenantProvider : ITenantProvider
    {
        private readonly ITenantIdentificationStrategy _tenantIdentificationStrategy;
        public TenantProvider(ITenantIdentificationStrategy tenantIdentificationStrategy)
        {
            _tenantIdentificationStrategy = tenantIdentificationStrategy;
        }
        public ITenantInfo GetTenant()
        {
            var hasTenantId = _tenantIdentificationStrategy.TryIdentifyTenant(out var id);
            // A null id becomes an empty string, which passes the digit loop and then fails
            // int.TryParse.
            var tid = id?.ToString() ?? string.Empty;
            // Any non-digit character throws before the parse; for example, "-3" fails on '-'.
            foreach (var c in tid)
            {
                if (char.IsDigit(c) == false)
                {
                    throw new TenantProviderException(TenantProvidersRsrc.INVALID_TENANT);
                }
            }
            // All-digit strings can still fail here: "0" is not positive, and "99999999999"
            // overflows int, so TryParse returns false.
            if (!hasTenantId || !int.TryParse(tid, out var tenantId) || tenantId <= 0)
            {
                throw new TenantProviderException(TenantProvidersRsrc.INVALID_TENANT);
            }
            return new TenantInfo(tenantId, string.Empty, string.Empty);
        }
    }
}
