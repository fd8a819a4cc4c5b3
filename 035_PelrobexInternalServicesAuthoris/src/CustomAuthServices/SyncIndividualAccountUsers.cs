using Microsoft.AspNetCore.Identity;
using Microsoft.EntityFrameworkCore;
using Pelrobex.Tenancy.Model;
using Pelrobex.Authorization.DatabaseManagement.Models;
using Pelrobex.AuthPermissions.AdminCode;

namespace Pelrobex.InternalServices.Authorisation.CustomAuthServices;

/// <summary>
/// Supports the synchronization of the IndividualAccounts' users to AuthPermissions' users without tenants.
/// </summary>
public class SyncIndividualAccountUsers : ISyncAuthenticationUsers
{
     private readonly UserManager<ApplicationUser> _userManager;

    /// <summary>
    /// Only the user manager is needed, because sync reads the users directly from it.
    /// </summary>
    public SyncIndividualAccountUsers(UserManager<ApplicationUser> userManager)
    {
        _userManager = userManager;
    }

    /// <summary>
    /// This gets a list of active users for sync with AuthPermissions
    /// </summary>
    public async Task<IEnumerable<SyncAuthenticationUser>> GetAllActiveUserInfoAsync()
    {
        // Every user row is returned with no filter, so "active" here means all stored accounts.
        // The query runs in the database through Entity Framework Core.
        return await _userManager.Users.Select(x =>
            new SyncAuthenticationUser(
                userId: x.Id,
                email: x.Email,
                userName: x.UserName
            )).ToListAsync();
    }

}
