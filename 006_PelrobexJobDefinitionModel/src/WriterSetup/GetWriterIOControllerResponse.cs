/*
 * Describes a writer's input/output controller: its integer type, supported types, string
 * properties, field id lists, monitor and read-position flags, and an optional read position.
 * Every list and dictionary starts empty rather than null.
 */
using System;
using System.Collections.Generic;

namespace Pelrobex.JobDefinition.Model.WriterSetup;

public class ReadPositionDto
{
    public long LastUid { get; set; }

    /// <summary>
    /// Nullable, so it can hold no time at all.
    /// </summary>
    public DateTime? LastRead { get; set; }
}

public class IOControllerDto
{
    public int Type { get; set; }

    public List<int> SupportedTypes { get; set; } = new();
    public Dictionary<string, string> Properties { get; set; } = new();
    public string HttpListenerDescription { get; set; }
    public List<string> TopRecordFieldIds { get; set; } = new();
    public List<string> ConnectionParameterNames { get; set; } = new();
    public bool SupportsMonitor { get; set; }
    public bool Monitor { get; set; }
    public bool SupportsReadPosition { get; set; }
    public ReadPositionDto ReadPosition { get; set; }
    public List<string> InputFieldIds { get; set; } = new();
}
