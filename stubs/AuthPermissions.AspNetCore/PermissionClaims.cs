// Stand-in for AuthPermissions.AspNetCore (not served): the claims a signed-in user gets (packed permissions from the
// user's Identity roles), the claims principal factory that adds them, and the extra-claim and time-claim helpers.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Identity;
using Microsoft.Extensions.Options;

namespace Pelrobex.AuthPermissions
{
    public static class PermissionConstants
    {
        /// <summary>The claim that carries the packed permissions, on a user and on a role (there as names, comma separated).</summary>
        public const string PackedPermissionClaimType = "Permissions";
    }

    /// <summary>Works out the claims to add to a user as they sign in.</summary>
    public interface IClaimsCalculator
    {
        Task<List<Claim>> GetClaimsForAuthUserAsync(string userId);
    }

    /// <summary>Supplies one extra claim for a user.</summary>
    public interface IClaimsAdder
    {
        Task<Claim> AddClaimToUserAsync(string userId);
    }

    /// <summary>
    /// Packs the permissions of the user's roles into one claim: one character per permission, its code the permission's
    /// value. A role holds its permissions as a "Permissions" role claim of names; a name that is not a member of the enum
    /// grants nothing.
    /// </summary>
    public class ClaimsCalculator<TUser, TRole, TPermissions> : IClaimsCalculator
        where TUser : class where TRole : class where TPermissions : struct, Enum
    {
        private readonly UserManager<TUser> _userManager;
        private readonly RoleManager<TRole> _roleManager;

        public ClaimsCalculator(UserManager<TUser> userManager, RoleManager<TRole> roleManager)
        {
            _userManager = userManager;
            _roleManager = roleManager;
        }

        public async Task<List<Claim>> GetClaimsForAuthUserAsync(string userId)
        {
            var claims = new List<Claim>();
            var user = await _userManager.FindByIdAsync(userId);
            if (user == null)
                return claims;

            var permissions = new SortedSet<char>();
            foreach (var roleName in await _userManager.GetRolesAsync(user))
            {
                var role = await _roleManager.FindByNameAsync(roleName);
                if (role == null)
                    continue;
                foreach (var claim in (await _roleManager.GetClaimsAsync(role)).Where(c => c.Type == PermissionConstants.PackedPermissionClaimType))
                {
                    foreach (var name in claim.Value.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
                    {
                        if (Enum.TryParse(name, false, out TPermissions permission) && Enum.IsDefined(permission))
                            permissions.Add((char)Convert.ToUInt16(permission));
                    }
                }
            }

            if (permissions.Count > 0)
                claims.Add(new Claim(PermissionConstants.PackedPermissionClaimType, new string(permissions.ToArray())));
            return claims;
        }
    }

    public static class TimeClaimExtensions
    {
        /// <summary>A claim holding the UTC time, in ticks, that lies the given span ahead.</summary>
        public static Claim CreateClaimDateTimeTicks(string claimType, TimeSpan timeToExpire)
        {
            return new Claim(claimType, DateTime.UtcNow.Add(timeToExpire).Ticks.ToString());
        }
    }
}

namespace Pelrobex.AuthPermissions.AspNetCore.Services
{
    /// <summary>The Identity claims principal factory that adds the calculated claims (the packed permissions).</summary>
    public class AddPermissionsToUserClaims<TUser> : UserClaimsPrincipalFactory<TUser> where TUser : class
    {
        private readonly IClaimsCalculator _claimsCalculator;

        public AddPermissionsToUserClaims(UserManager<TUser> userManager, IOptions<IdentityOptions> optionsAccessor, IClaimsCalculator claimsCalculator)
            : base(userManager, optionsAccessor)
        {
            _claimsCalculator = claimsCalculator;
        }

        protected override async Task<ClaimsIdentity> GenerateClaimsAsync(TUser user)
        {
            var identity = await base.GenerateClaimsAsync(user);
            var userId = identity.FindFirst(Options.ClaimsIdentity.UserIdClaimType)?.Value;
            identity.AddClaims(await _claimsCalculator.GetClaimsForAuthUserAsync(userId));
            return identity;
        }
    }
}
