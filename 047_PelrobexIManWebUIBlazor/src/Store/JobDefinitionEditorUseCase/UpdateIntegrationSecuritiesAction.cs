/*
 * Record pairing a security role with an array of user ids, set only by object initializer.
 */
using Pelrobex.Resources;

namespace Pelrobex.IManWebUI.Blazor.Store.JobDefinitionEditorUseCase;

public record UpdateIntegrationSecuritiesAction
{
	public eSecurityRoles SecurityRole { get; init; }
	public string[] AssignedUserIds { get; init; } = null!;
}
