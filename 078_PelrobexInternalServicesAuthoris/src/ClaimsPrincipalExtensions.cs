/*
 * Turns the user's packed "Permissions" claim into permission names for the given enum type via
 * PermissionUnpacker, giving an empty sequence when that claim is missing or empty.
 */
using Pelrobex.AuthPermissions.BaseCode.PermissionsCode;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;

namespace Pelrobex.InternalServices.Authorisation.AuthPermisssionExtensions
{
    public static class ClaimsPrincipalExtensions
    {
        public static IEnumerable<string> UnpackPermissions(this ClaimsPrincipal user, Type permissionsEnumType)
        {
            // Only the first claim of this type is read, and any later ones are ignored.
            var packedValue = user.Claims.FirstOrDefault(c => c.Type == "Permissions")?.Value;
            if (string.IsNullOrEmpty(packedValue))
                return Enumerable.Empty<string>();

            return PermissionUnpacker.ConvertPackedPermissionToNames(packedValue, permissionsEnumType);
        }
    }
}
