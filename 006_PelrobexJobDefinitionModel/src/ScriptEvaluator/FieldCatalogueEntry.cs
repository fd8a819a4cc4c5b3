
/*
 * Pairs a field name with a type name; both are nullable.
 */
namespace Pelrobex.JobDefinition.Model.ScriptEvaluator;

public class FieldCatalogueEntry
{
    public string? Name { get; set; }

    public string? Type { get; set; }
}
