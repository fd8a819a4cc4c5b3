using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Pelrobex.Authorization.DatabaseManagement.Models;

namespace Pelrobex.Authorization.DatabaseManagement.Data;

/// <summary>
/// The application's own data in the authorisation database: the tenants' rows.
/// </summary>
public interface IMansDbContext
{
    DbSet<CompanyTenant> CompanyTenants { get; }

    EntityEntry<TEntity> Add<TEntity>(TEntity entity) where TEntity : class;

    Task<int> SaveChangesAsync(CancellationToken cancellationToken = default);
}
