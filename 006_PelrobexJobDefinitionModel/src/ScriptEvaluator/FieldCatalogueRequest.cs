
/*
 * Names a record within a transform by hash and record id; both optional.
 */
namespace Pelrobex.JobDefinition.Model.ScriptEvaluator;

public class FieldCatalogueRequest
{
    public string? TransformHash { get; set; }

    public string? RecordId { get; set; }
}
