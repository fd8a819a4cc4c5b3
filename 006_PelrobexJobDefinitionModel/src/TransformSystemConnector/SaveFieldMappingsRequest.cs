using System.Collections.Generic;
using Pelrobex.Data.Model;

namespace Pelrobex.JobDefinition.Model.TransformSystemConnector;

/// <summary>
/// Save per-field mappings for a record targeted by the request.
/// </summary>
public class SaveFieldMappingsRequest
{
    public string? TransformHash { get; set; }

    /// <summary>
    /// Treated as the complete set for the record, so uncovered source fields count as destructive.
    /// </summary>
    public List<FieldMapping>? Mappings { get; set; }

    /// <summary>
    /// Without this, a save that leaves fields unmapped is rejected and FieldsCleared lists them.
    /// </summary>
    public bool ConfirmDestructive { get; set; }

    /// <summary>
    /// When present, the request targets a single record (the record_sublevels id).
    /// When absent, the server targets the document root.
    /// </summary>
    public string? RecordHash { get; set; }
}
