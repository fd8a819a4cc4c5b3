/*
 * Runs audit log queries for an explicit tenant id string. ExecuteQueryAsync streams results to a
 * callback batch by batch, and GetByInstanceIdAsync returns the rows of one instance within one
 * process. The controller passes the current tenant's id to both.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Pelrobex.Data.Model.AuditLogs;
using Pelrobex.InternalServices.AuditLog.Model;

namespace Pelrobex.InternalServices.AuditLog.Services
{
    public interface IAuditLogQueryExecutor
    {
        Task ExecuteQueryAsync(
            string tenantId,
            AuditLogQueryParameters parameters,
            Func<IReadOnlyList<AuditLogDto>, Task> onBatchReceived,
            CancellationToken cancellationToken = default);

        Task<IEnumerable<AuditLogDto>> GetByInstanceIdAsync(
            string tenantId,
            string processId,
            long instanceId,
            CancellationToken cancellationToken = default);
    }
}
