using System.Security.Claims;
using System.Security.Principal;
using Microsoft.AspNetCore.Identity;
using Microsoft.Extensions.Options;
using Pelrobex.Authorization.DatabaseManagement.Models;
using Pelrobex.AuthPermissions;
using Pelrobex.AuthPermissions.AspNetCore.Services;

namespace Pelrobex.InternalServices.Authorisation.CustomAuthServices
{
    /// <summary>
    /// Custom ClaimsPrincipalFactory that adds the 'amr' (authentication method reference) claim.
    /// <c>amr=mfa</c> is set when the user has two-factor authentication enabled;
    /// <c>amr=pwd</c> is set otherwise.
    /// </summary>
    public class AdditionalUserClaimsPrincipalFactory : AddPermissionsToUserClaims<ApplicationUser>
    {
        public AdditionalUserClaimsPrincipalFactory(
            UserManager<ApplicationUser> userManager,
            IOptions<IdentityOptions> optionsAccessor,
            IClaimsCalculator claimsCalculator)
            : base(userManager, optionsAccessor, claimsCalculator)
        {
        }

        /// <summary>
        /// The base factory builds the claims first, including any permission claims; "amr" is then
        /// added on top of them.
        /// </summary>
        protected override async Task<ClaimsIdentity> GenerateClaimsAsync(ApplicationUser user)
        {
            var claims = await base.GenerateClaimsAsync(user);

            // The value shows whether two-factor is enabled for the account, not whether it was
            // used in this sign-in.
            if (user.TwoFactorEnabled)
                claims.AddClaim(new Claim("amr", "mfa"));
            else
                claims.AddClaim(new Claim("amr", "pwd"));

            return claims;
        }
    }
}
