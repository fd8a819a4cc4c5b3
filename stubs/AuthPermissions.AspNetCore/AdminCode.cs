// Stand-in for AuthPermissions.AspNetCore (not served): the admin services the code calls (role list, user sync, tenant
// change), the role list over the Identity role store.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Identity;

namespace Pelrobex.AuthPermissions.AdminCode
{
    public interface IAuthRolesAdminService
    {
        /// <summary>The names of the roles the user may see and give.</summary>
        List<string> GetRolesList(string userId);
    }

    /// <summary>Every role of the Identity role store: there are no tenants, so every user sees every role.</summary>
    public class AuthRolesAdminService<TRole> : IAuthRolesAdminService where TRole : IdentityRole
    {
        private readonly RoleManager<TRole> _roleManager;

        public AuthRolesAdminService(RoleManager<TRole> roleManager)
        {
            _roleManager = roleManager;
        }

        public List<string> GetRolesList(string userId)
        {
            return _roleManager.Roles.OrderBy(r => r.Name).Select(r => r.Name).ToList();
        }
    }

    /// <summary>A user as the authentication provider knows it.</summary>
    public class SyncAuthenticationUser
    {
        public SyncAuthenticationUser(string userId, string email, string userName)
        {
            UserId = userId;
            Email = email;
            UserName = userName;
        }

        public string UserId { get; }
        public string Email { get; }
        public string UserName { get; }
    }

    /// <summary>Reads the users of the authentication provider.</summary>
    public interface ISyncAuthenticationUsers
    {
        Task<IEnumerable<SyncAuthenticationUser>> GetAllActiveUserInfoAsync();
    }

    /// <summary>A tenant: its id, full name and the key that marks its data.</summary>
    public class Tenant
    {
        public Tenant(int tenantId, string tenantFullName)
        {
            TenantId = tenantId;
            TenantFullName = tenantFullName;
        }

        public int TenantId { get; }
        public string TenantFullName { get; }

        public string GetTenantDataKey() => TenantId + ".";
    }

    /// <summary>Updates the application's data when a tenant changes; each method returns an error or null.</summary>
    public interface ITenantChangeService
    {
        Task<string> CreateNewTenantAsync(Tenant tenant);
        Task<string> SingleTenantDeleteAsync(Tenant tenant);
        Task<string> SingleTenantUpdateNameAsync(Tenant tenant);
    }
}
