/*
 * Pairs a transform hash with its new integer priority.
 */
namespace Pelrobex.JobDefinition.Model;

public class UpdatePriorityRequest
{
    public string TransformHash { get; set; }
    public int Priority { get; set; }
}
