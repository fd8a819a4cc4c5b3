
namespace Pelrobex.JobDefinition.Model.ScriptEvaluator;

public class FunctionCatalogueEntry
{
    public string Name { get; set; } = null!;

    /// <summary>
    /// Must be an array even for zero arguments, since null! allows no null.
    /// </summary>
    public FunctionCatalogueArgument[] Arguments { get; set; } = null!;

    /// <summary>
    /// True for a niladic helper that can never take an argument list
    /// (e.g. LastRunDate). See IFunctionCatalogueEntry.IsParenless.
    /// </summary>
    public bool IsParenless { get; set; }

    /// <summary>
    /// Required text naming where the function comes from.
    /// </summary>
    public string Source { get; set; } = null!;

    public string? Description { get; set; }
}
