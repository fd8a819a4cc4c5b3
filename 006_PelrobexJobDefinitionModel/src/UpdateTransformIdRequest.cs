/*
 * Pairs a transform hash with the new transform id to set.
 */
namespace Pelrobex.JobDefinition.Model;

public class UpdateTransformIdRequest
{
    public string TransformHash { get; set; }
    public string NewTransformId { get; set; }
}
