using System;
using System.Collections.Generic;

namespace Pelrobex.InternalServices.AuditLog.Model;

/// <summary>
/// One transform event as the TransformEvent hub sends it to clients, numbered by the hub's
/// Sequence so a client can ask for what it missed.
/// </summary>
public class TransformEventDto
{
    public long Sequence { get; set; }
    public TransformEventKind EventKind { get; set; }
    public RunOutcome RunOutcome { get; set; }
    public string IntegrationId { get; set; } = string.Empty;
    public string InstanceId { get; set; } = string.Empty;
    public string TransformId { get; set; } = string.Empty;
    public short TransformType { get; set; }
    public short ErrorAction { get; set; }
    public DateTime Timestamp { get; set; }
    public int Processed { get; set; }
    public int Inserted { get; set; }
    public int Updated { get; set; }
    public int Deleted { get; set; }
    public int Errors { get; set; }
    public List<RecordLevelMetrics> RecordMetrics { get; set; } = new List<RecordLevelMetrics>();
}
