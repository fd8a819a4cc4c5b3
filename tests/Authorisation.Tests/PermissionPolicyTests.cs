/*
 * Checks the authorisation policies that AddAuthPermissionToPolicy registers, looked up by
 * permission name, against users whose Permissions claim packs their permissions into a string.
 * User turns each permission into one char of that string. Allowed builds a fresh service provider
 * for each check, finds the policy by name and reports false when no policy of that name exists.
 */
using System;
using System.Security.Claims;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.Extensions.DependencyInjection;
using Pelrobex.InternalServices.Authorisation.AuthPermisssion;
using Pelrobex.InternalServices.Authorisation.AuthPermisssionExtensions;
using Xunit;

namespace Authorisation.Tests
{
    public class PermissionPolicyTests
    {
        private static ClaimsPrincipal User(params AuthPPermissions[] permissions)
        {
            var packed = new string(Array.ConvertAll(permissions, p => (char)(ushort)p));
            return new ClaimsPrincipal(new ClaimsIdentity(new[] { new Claim("Permissions", packed) }, "test"));
        }

        private static async Task<bool> Allowed(ClaimsPrincipal user, string policy)
        {
            var services = new ServiceCollection().AddLogging().AddAuthorization(o => o.AddAuthPermissionToPolicy()).BuildServiceProvider();
            var options = services.GetRequiredService<Microsoft.Extensions.Options.IOptions<AuthorizationOptions>>().Value;
            // AuthorizeAsync throws for an unknown policy name, so a missing policy is reported as
            // refused instead.
            if (options.GetPolicy(policy) == null)
                return false;
            return (await services.GetRequiredService<IAuthorizationService>().AuthorizeAsync(user, policy)).Succeeded;
        }

        [Fact]
        public async Task APolicyPassesOnlyTheUsersWhoseClaimHoldsItsPermission()
        {
            Assert.True(await Allowed(User(AuthPPermissions.ReadDesigner), nameof(AuthPPermissions.ReadDesigner)));
            Assert.False(await Allowed(User(AuthPPermissions.ReadDesigner), nameof(AuthPPermissions.DeleteDesigner)));
            // A user with no Permissions claim at all is refused.
            Assert.False(await Allowed(new ClaimsPrincipal(new ClaimsIdentity("test")), nameof(AuthPPermissions.ReadDesigner)));
        }

        [Fact]
        public async Task AccessAllPassesEveryPolicyAndObsoletePermissionsHaveNone()
        {
            Assert.True(await Allowed(User(AuthPPermissions.AccessAll), nameof(AuthPPermissions.DeleteDesigner)));
#pragma warning disable CS0612
            Assert.False(await Allowed(User(AuthPPermissions.AccessAll), nameof(AuthPPermissions.EmployeeRead)));
#pragma warning restore CS0612
        }
    }
}
