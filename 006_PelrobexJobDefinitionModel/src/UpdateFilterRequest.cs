/*
 * Pairs a transform hash with the filter definition to apply.
 */
namespace Pelrobex.JobDefinition.Model;

public class UpdateFilterRequest
{
    public string TransformHash { get; set; }
    public FilterDefinitionDto Filter { get; set; }
}
