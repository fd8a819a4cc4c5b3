/*
 * Immutable record carrying the id string of one integration, null when not supplied.
 */
namespace Pelrobex.IManWebUI.Blazor.Store.JobDefinitionEditorUseCase;

public record DeleteIntegrationCompleteAction
{
	public string IntegrationId { get; init; } = null!;

	public DeleteIntegrationCompleteAction()
	{
	}

	public DeleteIntegrationCompleteAction(string integrationId)
	{
	    IntegrationId = integrationId;
	}
}
