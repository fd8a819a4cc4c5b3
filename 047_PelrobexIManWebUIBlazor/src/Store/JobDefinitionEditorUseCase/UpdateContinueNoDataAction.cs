/*
 * Immutable record carrying one boolean setting, false unless passed in or initialized.
 */
namespace Pelrobex.IManWebUI.Blazor.Store.JobDefinitionEditorUseCase;

public record UpdateContinueNoDataAction
{
	public bool ContinueNoData { get; init; }

	public UpdateContinueNoDataAction()
	{
	}

	public UpdateContinueNoDataAction(bool continueNoData)
	{
	    ContinueNoData = continueNoData;
	}
}
