/*
 * Reads the tenant id from the user's DataKey claim, giving null if the user, the claim or its
 * value is missing or not an integer.
 */
using System.Linq;
using System.Security.Claims;

namespace Pelrobex.InternalServices.DataService.Services
{
    public static class TenantClaim
    {
        private const string DATA_KEY_CLAIM_TYPE = "DataKey";

        public static int? From(ClaimsPrincipal? user)
        {
            string? value = user?.Claims?.SingleOrDefault(c => c.Type == DATA_KEY_CLAIM_TYPE)?.Value;
            if (string.IsNullOrEmpty(value))
            {
                return null;
            }

            // Trailing dots are trimmed first, so "12." parses as 12; more than one DataKey claim
            // makes SingleOrDefault throw.
            return int.TryParse(value.TrimEnd('.'), out int tenantId) ? tenantId : null;
        }
    }
}
