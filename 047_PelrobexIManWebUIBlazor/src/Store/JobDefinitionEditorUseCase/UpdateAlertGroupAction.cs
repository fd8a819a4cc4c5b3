/*
 * Immutable record carrying one alert group id string, null when not supplied.
 */
namespace Pelrobex.IManWebUI.Blazor.Store.JobDefinitionEditorUseCase;

public record UpdateAlertGroupAction
{
	public string AlertGroupId { get; init; } = null!;

	public UpdateAlertGroupAction()
	{
	}

	public UpdateAlertGroupAction(string alertGroupId)
	{
	    AlertGroupId = alertGroupId;
	}
}
