namespace Pelrobex.InternalServices.AuditLog.Model;

/// <summary>
/// Counters of one target record type within a transform event.
/// </summary>
public class RecordLevelMetrics
{
    public string RecordId { get; set; } = string.Empty;
    public int Processed { get; set; }
    public int Inserted { get; set; }
    public int Updated { get; set; }
    public int Deleted { get; set; }
    public int Errors { get; set; }
}
