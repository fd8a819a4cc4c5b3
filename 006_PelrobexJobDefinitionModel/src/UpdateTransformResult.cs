/*
 * Carries a single success flag, which is false by default.
 */
namespace Pelrobex.JobDefinition.Model;

public class UpdateTransformResult
{
    public bool OK { get; set; }
}
