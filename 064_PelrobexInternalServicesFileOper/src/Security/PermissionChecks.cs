using Pelrobex.InternalServices.Authorisation.AuthPermisssion;
using Pelrobex.InternalServices.Authorisation.AuthPermisssionExtensions;
using System.Linq;
using System.Security.Claims;

namespace Pelrobex.InternalServices.FileOperations.Security
{
    /// <summary>
    /// The permission test of the [HasPermission] policies, for checks made inside an action.
    /// </summary>
    public static class PermissionChecks
    {
        public static bool HasPermission(ClaimsPrincipal user, AuthPPermissions permission)
        {
            var userPermissions = user.UnpackPermissions(typeof(AuthPPermissions));
            return userPermissions.Contains(nameof(AuthPPermissions.AccessAll)) || userPermissions.Contains(permission.ToString());
        }
    }
}
