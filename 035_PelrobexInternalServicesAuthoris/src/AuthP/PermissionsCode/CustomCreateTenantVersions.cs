/*
 * Maps each tenant version name to two role lists: the roles set for tenants of that version, and
 * the roles given to a tenant admin user.
 */
using System.Collections.Generic;
using Pelrobex.AuthPermissions.SupportCode;

namespace  Pelrobex.InternalServices.Authorisation.AuthP.PermissionsCode
{
    public static class CustomCreateTenantVersions
    {
        /// <summary>
        /// Keys come from TenantVersionTypes ToString, so they must match the enum member names
        /// exactly. The Free entry in TenantRolesForEachVersion is null, not an empty list. Pro and
        /// Enterprise share the same four admin roles.
        /// </summary>
        public static readonly MultiTenantVersionData TenantSetupData = new()
        {
            TenantRolesForEachVersion = new Dictionary<string, List<string>>
            {
                { AuthP.PermissionsCode.TenantVersionTypes.Free.ToString(), null },
                { AuthP.PermissionsCode.TenantVersionTypes.Pro.ToString(), ["Tenant Admin"] },
                { AuthP.PermissionsCode.TenantVersionTypes.Enterprise.ToString(), ["Tenant Admin", "Enterprise"] },
            },
            TenantAdminRoles = new Dictionary<string, List<string>>
                {
                    { AuthP.PermissionsCode.TenantVersionTypes.Free.ToString(), ["Designer"] },
                    { AuthP.PermissionsCode.TenantVersionTypes.Pro.ToString(), ["Designer", "Scheduler", "SetUp", "Tenant Admin"] },
                    { AuthP.PermissionsCode.TenantVersionTypes.Enterprise.ToString(), ["Designer", "Scheduler", "SetUp", "Tenant Admin"] },
                },
        };
 
    }
}
