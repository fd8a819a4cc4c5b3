using System.Collections.Generic;

namespace Pelrobex.JobDefinition.Model.WriterSetup;

/// <summary>
/// Attributes are required at the full-setup endpoint because they are part of what the future details-panel editor needs to show.
/// </summary>
public class WriterRecordDto
{
    /// <summary>
    /// Marked non-null with null!, so the producer must always fill it before serialising.
    /// </summary>
    public string RecordHash { get; set; } = null!;

    public string RecordId { get; set; } = null!;

    public int Depth { get; set; }

    /// <summary>
    /// Always sent as a full dictionary here, even when empty, so the panel can repopulate.
    /// </summary>
    public Dictionary<string, string> Attributes { get; set; } = new();
}
