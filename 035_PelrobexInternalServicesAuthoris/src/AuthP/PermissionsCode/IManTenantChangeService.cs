using System.Threading.Tasks;
using Pelrobex.AuthPermissions.AdminCode;
using Pelrobex.Authorization.DatabaseManagement;
using Pelrobex.Authorization.DatabaseManagement.Data;
using Pelrobex.Authorization.DatabaseManagement.Models;
using Microsoft.Extensions.Logging;

namespace  Pelrobex.InternalServices.Authorisation.AuthP.PermissionsCode
{

    /// <summary>
    /// This implements the ITenantChangeService interface that AuthPermissions.AspNetCore uses
    /// to update the application's data when an authorisation multi-tenant changes
    /// </summary>
    public class IManTenantChangeService : ITenantChangeService
    {
        private readonly IMansDbContext _context;
        private readonly ILogger _logger;

        /// <summary>
        /// Holds the TenantId of the removed tenant account.
        /// </summary>
        public int DeletedTenantId { get; private set; }
        
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="context"></param>
        /// <param name="logger"></param>
        public IManTenantChangeService(IMansDbContext context, ILogger<IManTenantChangeService> logger)
        {
            _context = context;
            _logger = logger;
        }
        
        /// <summary>
        /// This handles the creation of new tenant or a feature enabling a database tenant with no databaseInfo name.
        /// This creates a new CompanyTenant database entry
        /// </summary>
        /// <param name="tenant"></param>
        /// <returns>If error it returns a string. If successful it returns null</returns>
        public async Task<string> CreateNewTenantAsync(Tenant tenant)
        {
            // One CompanyTenant row per tenant, linked by AuthPTenantId and carrying the tenant's
            // DataKey, so application data can be filtered to that tenant.
            _context.Add(new CompanyTenant
            {
                DataKey = tenant.GetTenantDataKey(),
                AuthPTenantId = tenant.TenantId,
                CompanyName = tenant.TenantFullName
            });
            // If SaveChangesAsync throws, the exception propagates rather than coming back as an
            // error string.
            await _context.SaveChangesAsync();
            // Null tells the caller the tenant was created without error.
            return null;
        }

        /// <summary>
        /// This makes no change when a tenant is deleted
        /// </summary>
        /// <param name="tenant"></param>
        /// <returns>Always returns null</returns>
        public async Task<string> SingleTenantDeleteAsync(Tenant tenant)
        {
            // Nothing is removed on delete, so the tenant's CompanyTenant row remains.
            return await Task.FromResult<string>(null);
        }

        /// <summary>
        /// This makes no change when a tenant's name is updated
        /// </summary>
        /// <param name="tenant"></param>
        /// <returns>Always returns null</returns>
        public async Task<string> SingleTenantUpdateNameAsync(Tenant tenant)
        {
            // CompanyName is not changed here, so it keeps the name given when the tenant was
            // created.
            return await Task.FromResult<string>(null);
        }
    }
}
