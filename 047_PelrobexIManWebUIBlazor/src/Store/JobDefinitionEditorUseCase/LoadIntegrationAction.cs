/*
 * Immutable request record naming the integration to load, a choice of what to do with the
 * currently loaded integration, and a job-definition file type. The parameterless constructor
 * leaves IntegrationId null until an initializer sets it.
 */
using Pelrobex.JobDefinition.Model;
using Pelrobex.Resources;

namespace Pelrobex.IManWebUI.Blazor.Store.JobDefinitionEditorUseCase;

public record LoadIntegrationAction
{
	public string IntegrationId { get; init; } = null!;
	public LoadedIntegrationSaveOption LoadedIntegrationSaveOption { get; init; }
	public JobDefinitionOpenFileType JobDefinitionOpenFile { get; init; }

	public LoadIntegrationAction()
	{
	}

	public LoadIntegrationAction(string integrationId, LoadedIntegrationSaveOption loadedIntegrationSaveOption, JobDefinitionOpenFileType jobDefinitionOpenFile)
	{
	    IntegrationId = integrationId;
	    LoadedIntegrationSaveOption = loadedIntegrationSaveOption;
	    JobDefinitionOpenFile = jobDefinitionOpenFile;
	}
}
