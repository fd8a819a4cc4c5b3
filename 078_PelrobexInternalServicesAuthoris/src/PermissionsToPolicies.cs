using Pelrobex.InternalServices.Authorisation.AuthPermisssion;
using System;
using System.Linq;
using System.Reflection;
using Pelrobex.InternalServices.Authorisation.AuthPermisssionExtensions;

using Microsoft.AspNetCore.Authorization;

namespace Pelrobex.InternalServices.Authorisation.AuthPermisssionExtensions
{
    public static class PermissionsToPolicies
    {
        /// <summary>
        /// This generates a set of policies that check that the user has a permission that allows it to proceed.
        /// The policies are named after the permission and are added to the AuthorizationOptions.
        /// </summary>
        public static void AddAuthPermissionToPolicy(this AuthorizationOptions options)
        {

            foreach (var permission in Enum.GetValues(typeof(AuthPPermissions)).Cast<AuthPPermissions>())
            {
                var memInfo = typeof(AuthPPermissions).GetField(permission.ToString());
                var attrib = memInfo?.GetCustomAttribute<ObsoleteAttribute>();
                // Rights marked Obsolete get no policy, so only active rights become named rules.
                if (attrib is { } == false)
                {
                    // The policy name is the right's name, which is the string passed to
                    // Authorize.
                    options.AddPolicy(permission.ToString(), policy =>
                    {
                        policy.RequireAuthenticatedUser();

                        policy.RequireAssertion(context =>
                        {
                            // The claim is unpacked again on each check, so a changed claim
                            // applies at once.
                            var userPermissions = context.User.UnpackPermissions(typeof(AuthPPermissions));
                            // Holding "AccessAll" passes every generated policy, whatever other
                            // rights the claim holds.
                            return userPermissions.Contains("AccessAll") || userPermissions.Contains(permission.ToString());
                        });
                    });
                }
            }

            return;
        }

    }
}
