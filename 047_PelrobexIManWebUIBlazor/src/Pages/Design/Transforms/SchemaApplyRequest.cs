using System.Collections.Generic;

namespace Pelrobex.IManWebUI.Blazor.Pages.Design.Transforms;

/// <summary>
///   The decisions taken in the schema changes dialog, posted in one go when OK is pressed.
/// </summary>
public class SchemaApplyRequest
{
    /// <summary>
    /// Every listed revision lands in exactly one of these three lists, according to the decision
    /// it was given.
    /// </summary>
    public List<string> AcceptedFingerprints { get; set; } = [];
    public List<string> AcknowledgedFingerprints { get; set; } = [];
    public List<string> PendingFingerprints { get; set; } = [];

    /// <summary>Set when any accepted revision is destructive.</summary>
    public bool Force { get; set; }
}
