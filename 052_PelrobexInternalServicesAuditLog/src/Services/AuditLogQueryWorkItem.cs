/*
 * Carries one queued audit log search from the controller to its consumer. It holds the filters,
 * the result cap, the tenant id as a string and the cancellation token registered for QueryId.
 */
using System;
using System.Threading;

namespace Pelrobex.InternalServices.AuditLog.Services
{
    public class AuditLogQueryWorkItem
    {
        public Guid QueryId { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public string? SearchTerm { get; set; }
        public string? ProcessId { get; set; }
        public int? MaxResults { get; set; }
        public int BatchSize { get; set; } = 100;
        public CancellationToken CancellationToken { get; set; }
        public string TenantId { get; set; }
    }
}
