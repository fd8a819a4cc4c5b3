// Stand-in for AuthPermissions.AspNetCore (not served): unpacking of the "Permissions" claim.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pelrobex.AuthPermissions.BaseCode.PermissionsCode
{
    /// <summary>
    /// A packed permission claim holds one character per permission, the character's code being the
    /// permission's numeric value in its enum.
    /// </summary>
    public static class PermissionUnpacker
    {
        public static List<string> ConvertPackedPermissionToNames(string packedPermissions, Type permissionsEnumType)
        {
            if (packedPermissions == null)
                return null;

            return packedPermissions
                .Select(c => Enum.ToObject(permissionsEnumType, (ushort)c))
                .Where(p => Enum.IsDefined(permissionsEnumType, p))
                .Select(p => p.ToString())
                .ToList();
        }
    }
}
