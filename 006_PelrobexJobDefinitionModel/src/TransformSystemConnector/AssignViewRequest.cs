using Pelrobex.Data.Model;

namespace Pelrobex.JobDefinition.Model.TransformSystemConnector;

/// <summary>
/// Assign the record's view.
/// </summary>
public class AssignViewRequest
{
    public string? TransformHash { get; set; }

    /// <summary>
    /// The view to assign to the record chosen by RecordHash, or to the document root.
    /// </summary>
    public string? ViewId { get; set; }

    /// <summary>
    /// Must be true to go ahead when the view change would clear existing fields, otherwise the
    /// result reports them.
    /// </summary>
    public bool ConfirmDestructive { get; set; }

    /// <summary>
    /// When present, the request targets a single record (the record_sublevels id).
    /// When absent, the server targets the document root.
    /// </summary>
    public string? RecordHash { get; set; }
}
