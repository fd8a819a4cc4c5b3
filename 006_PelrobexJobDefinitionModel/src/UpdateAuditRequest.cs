/*
 * Pairs a transform hash with the audit definition to apply.
 */
namespace Pelrobex.JobDefinition.Model;

public class UpdateAuditRequest
{
    public string TransformHash { get; set; }
    public AuditDefinitionDto Audit { get; set; }
}
