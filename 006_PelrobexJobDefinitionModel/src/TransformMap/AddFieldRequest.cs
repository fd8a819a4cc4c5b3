using Pelrobex.Data.Model;

namespace Pelrobex.JobDefinition.Model.TransformMap;

/// <summary>
/// Request to add a new field to a record's TransformMap.
/// </summary>
public class AddFieldRequest
{
    public string? TransformHash { get; set; }

    public string? RecordId { get; set; }

    public string? NewFieldId { get; set; }

    /// <summary>
    /// Passed as a raw int, so the value must match the server's field type numbering.
    /// </summary>
    public int FieldType { get; set; }

    /// <summary>
    /// Decides whether FieldExpression is run as a script or used as it stands.
    /// </summary>
    public bool EnableScript { get; set; }

    public string? FieldExpression { get; set; }
}
