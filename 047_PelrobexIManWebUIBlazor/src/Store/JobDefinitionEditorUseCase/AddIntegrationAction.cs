/*
 * Immutable request record naming the integration to add, a choice of what to do with the
 * currently loaded integration, and a job-definition file type. The parameterless constructor
 * leaves NewIntegrationId null until an initializer sets it.
 */
using Pelrobex.JobDefinition.Model;
using Pelrobex.Resources;

namespace Pelrobex.IManWebUI.Blazor.Store.JobDefinitionEditorUseCase;

public record AddIntegrationAction
{
	public string NewIntegrationId { get; init; } = null!;
	public LoadedIntegrationSaveOption LoadedIntegrationSaveOption { get; init; }
	public JobDefinitionOpenFileType JobDefinitionOpenFile { get; init; }

	public AddIntegrationAction()
	{
	}

	public AddIntegrationAction(string newIntegrationId, LoadedIntegrationSaveOption loadedIntegrationSaveOption, JobDefinitionOpenFileType jobDefinitionOpenFile)
	{
	    NewIntegrationId = newIntegrationId;
	    LoadedIntegrationSaveOption = loadedIntegrationSaveOption;
	    JobDefinitionOpenFile = jobDefinitionOpenFile;
	}
}
