/*
 * Immutable result record pairing a job definition model with a list of message strings; both stay
 * null when built with the parameterless constructor and no initializer.
 */
using Pelrobex.JobDefinition.Model;

namespace Pelrobex.IManWebUI.Blazor.Store.JobDefinitionEditorUseCase;

public record AddIntegrationCompleteAction
{
	public JobDefinitionModel JobDefinitionModel { get; init; } = null!;
	public List<string> Messages { get; init; } = null!;

	public AddIntegrationCompleteAction()
	{
	}

	public AddIntegrationCompleteAction(JobDefinitionModel jobDefinitionModel, List<string> messages)
	{
	    JobDefinitionModel = jobDefinitionModel;
	    Messages = messages;
	}
}
