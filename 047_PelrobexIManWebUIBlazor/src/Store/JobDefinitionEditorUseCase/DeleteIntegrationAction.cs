/*
 * Immutable record carrying a single confirmation string, null when created without one.
 */
namespace Pelrobex.IManWebUI.Blazor.Store.JobDefinitionEditorUseCase;

public record DeleteIntegrationAction
{
	public string DeleteConfirmation { get; init; } = null!;

	public DeleteIntegrationAction()
	{
	}

	public DeleteIntegrationAction(string deleteConfirmation)
	{
	    DeleteConfirmation = deleteConfirmation;
	}
}
