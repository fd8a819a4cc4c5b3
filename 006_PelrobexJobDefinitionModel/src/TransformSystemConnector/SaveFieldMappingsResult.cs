using System.Collections.Generic;
using Pelrobex.Data.Model;

namespace Pelrobex.JobDefinition.Model.TransformSystemConnector;

/// <summary>
/// Outcome of a field mapping save.
/// </summary>
public class SaveFieldMappingsResult
{
    public bool Success { get; set; }

    /// <summary>
    /// Read together with Success: true and false means nothing was saved yet.
    /// </summary>
    public bool DestructiveChanges { get; set; }

    /// <summary>
    /// Populated when DestructiveChanges is true and Success is false. The names of the source fields
    /// in the record's current Columns that the supplied mappings do not cover.
    /// </summary>
    public List<string>? FieldsCleared { get; set; }

    public string? TransformHash { get; set; }

    /// <summary>
    /// When non-null, one or more records were truncated to 0 fields because their view was shared with another record.
    /// </summary>
    public string? ErrorMessage { get; set; }
}
