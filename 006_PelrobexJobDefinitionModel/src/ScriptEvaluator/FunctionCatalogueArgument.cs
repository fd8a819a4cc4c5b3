
/*
 * Names one argument and flags it as optional, a param array, or both.
 */
namespace Pelrobex.JobDefinition.Model.ScriptEvaluator;

public class FunctionCatalogueArgument
{
    public string Name { get; set; } = null!;

    public bool IsOptional { get; set; }

    public bool IsParamArray { get; set; }
}
