/*
 * Carries one flag saying whether the checked transform id is unique.
 */
namespace Pelrobex.JobDefinition.Model;

public class ValidateTransformIdResult
{
    public bool IsUnique { get; set; }
}
