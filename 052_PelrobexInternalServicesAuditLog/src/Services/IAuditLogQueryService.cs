/*
 * Exposes query building, so callers can apply the tenant, date, process and search filters and
 * descending Id order to any AuditLog queryable.
 */
using System.Linq;
using Pelrobex.Data.Repository.AuditLogs;
using Pelrobex.InternalServices.AuditLog.Model;

namespace Pelrobex.InternalServices.AuditLog.Services
{
    public partial interface IAuditLogQueryService
    {
        IQueryable<Pelrobex.Data.Repository.AuditLogs.AuditLog> BuildQuery(IQueryable<Pelrobex.Data.Repository.AuditLogs.AuditLog> source, AuditLogQueryParameters parameters);
    }
}
