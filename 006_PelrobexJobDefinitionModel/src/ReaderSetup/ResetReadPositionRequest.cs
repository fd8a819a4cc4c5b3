/*
 * Carries only an optional transform hash, with no other fields.
 */
namespace Pelrobex.JobDefinition.Model.ReaderSetup;

public class ResetReadPositionRequest
{
    public string? TransformHash { get; set; }
}
