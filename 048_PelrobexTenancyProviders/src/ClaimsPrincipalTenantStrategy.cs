/*
 * Identifies the Autofac multitenant tenant from the single "DataKey" claim of a principal fixed
 * at construction.
 */
using System.Security.Claims;
using System.Linq;
using Autofac.Multitenant;

namespace Pelrobex.Tenancy.Providers
{
    public class ClaimsPrincipalTenantStrategy : ITenantIdentificationStrategy
    {
        private const string DATA_KEY_CLAIM_TYPE = "DataKey";

        private readonly ClaimsPrincipal _user;
        public ClaimsPrincipalTenantStrategy(ClaimsPrincipal user)
        {
            _user = user;
        }

        public bool TryIdentifyTenant(out object tenantId)
        {
            tenantId = null;
            // A null user or claims list yields null; more than one DataKey claim makes
            // SingleOrDefault throw.
            var tenantIdAsString = _user?.Claims?.SingleOrDefault(c => c.Type == DATA_KEY_CLAIM_TYPE)?.Value;
            if (string.IsNullOrEmpty(tenantIdAsString))
                return false;
            // Trailing dots are stripped, so "acme.." becomes "acme".
            tenantId = tenantIdAsString.TrimEnd('.');
		    return true;
        }
    }
}
