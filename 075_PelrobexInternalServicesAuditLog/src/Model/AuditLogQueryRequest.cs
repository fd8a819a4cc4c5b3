using System;

namespace Pelrobex.InternalServices.AuditLog.Model;

/// <summary>
/// Body of POST api/auditlog/query. Every filter is optional; without a QueryId the service
/// makes one.
/// </summary>
public class AuditLogQueryRequest
{
    public Guid? QueryId { get; set; }
    public DateTime? StartDate { get; set; }
    public DateTime? EndDate { get; set; }
    public string? ProcessId { get; set; }
    public string? SearchTerm { get; set; }
    public int? MaxResults { get; set; }
}
