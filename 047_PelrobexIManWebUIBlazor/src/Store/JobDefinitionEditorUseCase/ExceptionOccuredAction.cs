/*
 * Immutable record carrying one error message string, null when not supplied.
 */
namespace Pelrobex.IManWebUI.Blazor.Store.JobDefinitionEditorUseCase;

public record ExceptionOccuredAction
{
	public string ErrorMessage { get; init; } = null!;

	public ExceptionOccuredAction()
	{
	}

	public ExceptionOccuredAction(string errorMessage)
	{
	    ErrorMessage = errorMessage;
	}
}
