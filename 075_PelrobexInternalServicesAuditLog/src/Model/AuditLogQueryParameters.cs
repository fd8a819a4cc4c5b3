using System;

namespace Pelrobex.InternalServices.AuditLog.Model;

/// <summary>
/// Filters the AuditLog service applies to one query run.
/// </summary>
public class AuditLogQueryParameters
{
    public DateTime? StartDate { get; set; }
    public DateTime? EndDate { get; set; }
    public string? ProcessId { get; set; }
    public string? SearchTerm { get; set; }
    public int? MaxResults { get; set; }
}
