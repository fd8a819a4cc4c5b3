using Pelrobex.Data.Model;

namespace Pelrobex.JobDefinition.Model.TransformMap;

/// <summary>
/// Request to update an existing field's expression and script-enabled flag.
/// </summary>
public class SaveFieldExpressionRequest
{
    public string? TransformHash { get; set; }

    public string? RecordId { get; set; }

    public string? FieldId { get; set; }

    /// <summary>
    /// Saved together with the expression; both replace the stored values.
    /// </summary>
    public bool EnableScript { get; set; }

    public string? FieldExpression { get; set; }
}
