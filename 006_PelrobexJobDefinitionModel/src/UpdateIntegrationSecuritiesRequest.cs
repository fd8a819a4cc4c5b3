/*
 * Record naming an integration, one security role and its assigned users.
 */
using Pelrobex.Resources;

namespace Pelrobex.JobDefinition.Model;
public record UpdateIntegrationSecuritiesRequest
{
    public string IntegrationId { get; set; }

    public eSecurityRoles SecurityRole { get; set; }

    public string[] AssignedUsers { get; set; }
}
