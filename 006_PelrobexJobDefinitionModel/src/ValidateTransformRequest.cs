/*
 * Carries only the hash of the transform to validate.
 */
namespace Pelrobex.JobDefinition.Model;

public class ValidateTransformRequest
{
    public string TransformHash { get; set; }
}
