using System.Collections.Generic;
using Pelrobex.Data.Model;

namespace Pelrobex.JobDefinition.Model.TransformSystemConnector;

/// <summary>
/// Outcome of an assign-view apply.
/// </summary>
public class AssignViewResult
{
    public bool Success { get; set; }

    /// <summary>
    /// True when the change removes mapped fields, whether or not it was applied.
    /// </summary>
    public bool DestructiveChanges { get; set; }

    /// <summary>
    /// Populated when DestructiveChanges is true and Success is false.
    /// </summary>
    public List<string>? FieldsCleared { get; set; }

    public string? TransformHash { get; set; }

    /// <summary>
    /// When non-null, one or more records were truncated to 0 fields because
    /// their view was shared with another record.
    /// </summary>
    public string? ErrorMessage { get; set; }
}
