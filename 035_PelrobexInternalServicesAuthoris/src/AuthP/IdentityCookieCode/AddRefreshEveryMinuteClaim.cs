/*
 * Supplies one extra claim for a signed-in user, built by the shared time-claim helper from a
 * one-minute span.
 */
using System;
using System.Security.Claims;
using System.Threading.Tasks;
using Pelrobex.AuthPermissions;

namespace  Pelrobex.InternalServices.Authorisation.AuthP.IdentityCookieCode
{
    public class AddRefreshEveryMinuteClaim : IClaimsAdder
    {
        public Task<Claim> AddClaimToUserAsync(string userId)
        {
            // The userId argument is never read, so every user gets the same claim name and span.
            var claim = TimeClaimExtensions
                .CreateClaimDateTimeTicks("TimeToRefreshUserClaim", TimeSpan.FromMinutes(1));

            return Task.FromResult(claim);
        }
    }
}
