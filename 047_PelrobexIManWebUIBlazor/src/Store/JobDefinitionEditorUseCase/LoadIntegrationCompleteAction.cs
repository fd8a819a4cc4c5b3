/*
 * Immutable result record pairing a loaded job definition model with a list of message strings;
 * both are null unless passed in or initialized.
 */
using Pelrobex.JobDefinition.Model;

namespace Pelrobex.IManWebUI.Blazor.Store.JobDefinitionEditorUseCase;

public record LoadIntegrationCompleteAction
{
	public JobDefinitionModel JobDefinitionModel { get; init; } = null!;
	public List<string> Messages { get; init; } = null!;

	public LoadIntegrationCompleteAction()
	{
	}

	public LoadIntegrationCompleteAction(JobDefinitionModel jobDefinitionModel, List<string> messages)
	{
	    JobDefinitionModel = jobDefinitionModel;
	    Messages = messages;
	}
}
