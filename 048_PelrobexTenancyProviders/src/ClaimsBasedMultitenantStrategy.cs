/*
 * Takes the tenant id from the current request user's DataKey claim and returns it as a string; it
 * reports failure with a null id when there is no user or no non-empty claim.
 */
using Autofac.Multitenant;
using Microsoft.AspNetCore.Http;
using System.Linq;

namespace Pelrobex.Tenancy.Providers
{
    public class ClaimsBasedMultitenantStrategy : ITenantIdentificationStrategy
    {
        private const string DATA_KEY_CLAIM_TYPE = "DataKey";

        private readonly IHttpContextAccessor _httpContextAccessor;

        public ClaimsBasedMultitenantStrategy(IHttpContextAccessor httpContextAccessor)
        {
            _httpContextAccessor = httpContextAccessor;
        }

        public bool TryIdentifyTenant(out object tenantId)
        {
            tenantId = null;

            var hasClaims = _httpContextAccessor?.HttpContext?.User;
            if (hasClaims == null)
            {
                return false;
            }

            // SingleOrDefault throws if the user carries more than one DataKey claim.
            var value = hasClaims.Claims.SingleOrDefault(c => c.Type == DATA_KEY_CLAIM_TYPE)?.Value;
            if (string.IsNullOrEmpty(value))
            {
                return false;
            }
            
            // Trailing dots are dropped, so "42.." gives "42"; a value made only of dots gives an
            // empty string but still reports success.
            tenantId = value.TrimEnd('.');
            return true;
        }
    }
}
