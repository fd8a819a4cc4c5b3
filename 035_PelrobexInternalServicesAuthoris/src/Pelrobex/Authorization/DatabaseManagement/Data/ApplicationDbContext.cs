using Microsoft.AspNetCore.Identity.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore;
using Pelrobex.Authorization.DatabaseManagement.Models;

namespace Pelrobex.Authorization.DatabaseManagement.Data;

/// <summary>
/// The authorisation database: the Identity users and roles, the OpenIddict entities (added by UseOpenIddict where the
/// context is registered) and the tenants' rows.
/// </summary>
public class ApplicationDbContext : IdentityDbContext<ApplicationUser>, IMansDbContext
{
    public ApplicationDbContext(DbContextOptions<ApplicationDbContext> options) : base(options)
    {
    }

    public DbSet<CompanyTenant> CompanyTenants { get; set; }
}
