
namespace Pelrobex.JobDefinition.Model.ScriptEvaluator;

public class ScriptResult
{
    /// <summary>
    /// When false, Line and Column may still be zero if the position is unknown.
    /// </summary>
    public bool OK { get; set; }

    public string? Message { get; set; }

    /// <summary>
    /// One-based line number of the first error. Zero when unknown.
    /// </summary>
    public int Line { get; set; }

    /// <summary>
    /// One-based character position within the line. Zero when unknown.
    /// </summary>
    public int Column { get; set; }
}
