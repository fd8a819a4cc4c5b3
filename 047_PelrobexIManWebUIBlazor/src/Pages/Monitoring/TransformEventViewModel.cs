using Pelrobex.InternalServices.AuditLog.Model;

namespace Pelrobex.IManWebUI.Blazor.Pages.Monitoring;

/// <summary>
/// One row of a single transform's per-event progression — the processed / Ins / Upd / Del /
/// Err figures as the transform progressed.
/// </summary>
public class TransformEventViewModel
{
    /// <summary>Event time, pre-formatted for display (e.g. "14:32:05").</summary>
    public string? TimeDisplay { get; set; }

    /// <summary>Transform identifier (e.g. "T001").</summary>
    public string? TransformId { get; set; }

    /// <summary>
    /// Rolled-up figures across all record types of the transform as of this event; RecordMetrics
    /// holds the split when there is more than one level.
    /// </summary>
    public int Processed { get; set; }
    public int Inserted { get; set; }
    public int Updated { get; set; }
    public int Deleted { get; set; }
    public int Errors { get; set; }

    /// <summary>Marks the latest (most recent) snapshot row — used to style it.</summary>
    public bool IsLatest { get; set; }

    // Per-record-type metrics (when the transform records more than one record type — a
    // hierarchical transform). The figures above stay rolled up.
    public List<RecordLevelMetrics> RecordMetrics { get; set; } = [];

    /// <summary>True when this row has per-record-type breakdown to show (more than one level).</summary>
    public bool HasMultipleLevels => RecordMetrics.Count > 1;
}
