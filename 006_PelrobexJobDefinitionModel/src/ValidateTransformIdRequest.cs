/*
 * Pairs a transform hash with a candidate transform id to check.
 */
namespace Pelrobex.JobDefinition.Model;

public class ValidateTransformIdRequest
{
    public string TransformHash { get; set; }
    public string TransformId { get; set; }
}
