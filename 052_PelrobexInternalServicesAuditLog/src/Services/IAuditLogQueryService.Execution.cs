/*
 * Declares part of the audit log query contract: a query whose results reach the caller through a
 * callback in read-only batches, and a direct lookup of logs by process and instance.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using Pelrobex.Data.Model.AuditLogs;
using Pelrobex.InternalServices.AuditLog.Model;
using Pelrobex.Tenancy.Providers;
using Pelrobex.Data.Repository;

namespace Pelrobex.InternalServices.AuditLog.Services
{
    public partial interface IAuditLogQueryService
    {
        /// <summary>
        /// The returned Task carries no results; callers see data only through onBatchReceived.
        /// </summary>
        Task ExecuteQueryAsync(AuditLogQueryParameters parameters,
                               Func<IReadOnlyList<AuditLogDto>, Task> onBatchReceived,
                               CancellationToken cancellationToken = default);

        Task<IEnumerable<AuditLogDto>> GetByInstanceIdAsync(string processId, long instanceId, CancellationToken cancellationToken = default);
    }
}
