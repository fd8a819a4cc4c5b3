
/*
 * Carries script code plus the transform, record and field context it is checked against.
 */
namespace Pelrobex.JobDefinition.Model.ScriptEvaluator;

public class CheckSyntaxRequest
{
    public string? TransformHash { get; set; }

    public string? RecordId { get; set; }

    public string? ExistingField { get; set; }

    public string? RenamedField { get; set; }

    public string? FunctionCode { get; set; }

    /// <summary>
    /// Starts true unless it is set.
    /// </summary>
    public bool WholeFunction { get; set; } = true;
}
