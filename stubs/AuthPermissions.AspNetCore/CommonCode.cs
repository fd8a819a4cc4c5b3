// Stand-in for AuthPermissions.AspNetCore (not served): the user-id claim lookup, the data-key marker, the unpacked
// permissions of a user and the bulk-load and tenant-version shapes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;

namespace Pelrobex.AuthPermissions.BaseCode.CommonCode
{
    public static class ClaimsExtensions
    {
        /// <summary>The user id: the name identifier claim, else the OpenID subject.</summary>
        public static string GetUserIdFromUser(this ClaimsPrincipal user)
        {
            return user?.FindFirst(ClaimTypes.NameIdentifier)?.Value ?? user?.FindFirst("sub")?.Value;
        }
    }

    /// <summary>An entity whose rows belong to the tenant its DataKey names.</summary>
    public interface IDataKeyFilterReadWrite
    {
        string DataKey { get; set; }
    }
}

namespace Pelrobex.AuthPermissions.BaseCode.PermissionsCode
{
    public interface IUsersPermissionsService
    {
        List<string> PermissionsFromUser(ClaimsPrincipal user);
    }

    /// <summary>The names of the permissions packed in the user's "Permissions" claim.</summary>
    public class UsersPermissionsService : IUsersPermissionsService
    {
        private readonly Type _permissionsEnumType;

        public UsersPermissionsService(Type permissionsEnumType)
        {
            _permissionsEnumType = permissionsEnumType;
        }

        public List<string> PermissionsFromUser(ClaimsPrincipal user)
        {
            var packed = user?.Claims.FirstOrDefault(c => c.Type == PermissionConstants.PackedPermissionClaimType)?.Value;
            return PermissionUnpacker.ConvertPackedPermissionToNames(packed, _permissionsEnumType) ?? new List<string>();
        }
    }
}

namespace Pelrobex.AuthPermissions.BaseCode.SetupCode
{
    /// <summary>A role to load: its name, description and permission names, comma separated.</summary>
    public class BulkLoadRolesDto
    {
        public BulkLoadRolesDto(string roleName, string description, string permissionsCommaDelimited)
        {
            RoleName = roleName;
            Description = description;
            PermissionsCommaDelimited = permissionsCommaDelimited;
        }

        public string RoleName { get; }
        public string Description { get; }
        public string PermissionsCommaDelimited { get; }
    }

    /// <summary>A user to load with the names of its roles, comma separated.</summary>
    public class BulkLoadUserWithRolesTenant
    {
        public BulkLoadUserWithRolesTenant(string email, string userName, string roleNamesCommaDelimited, string userId)
        {
            Email = email;
            UserName = userName;
            RoleNamesCommaDelimited = roleNamesCommaDelimited;
            UserId = userId;
        }

        public string Email { get; }
        public string UserName { get; }
        public string RoleNamesCommaDelimited { get; }
        public string UserId { get; }
    }
}

namespace Pelrobex.AuthPermissions.SupportCode
{
    /// <summary>The roles a tenant of each version gets, and the roles its admin user gets.</summary>
    public class MultiTenantVersionData
    {
        public Dictionary<string, List<string>> TenantRolesForEachVersion { get; set; }
        public Dictionary<string, List<string>> TenantAdminRoles { get; set; }
    }
}
