/*
 * Immutable record holding two init-only flags, one for the loaded integration and one for the
 * requested integration, each telling whether it has autosaved data.
 */
namespace Pelrobex.IManWebUI.Blazor.Store.JobDefinitionEditorUseCase;

public record AddFailedWithAutosavedIntegrationAction
{
	public bool LoadedIntegrationHasAutosaved { get; init; }
	public bool RequestedIntegrationHasAutosaved { get; init; }

	/// <summary>
	/// The parameterless form leaves both flags false until an object initializer sets them.
	/// </summary>
	public AddFailedWithAutosavedIntegrationAction()
	{
	}

	public AddFailedWithAutosavedIntegrationAction(bool loadedIntegrationHasAutosaved, bool requestedIntegrationHasAutosaved)
	{
	    LoadedIntegrationHasAutosaved = loadedIntegrationHasAutosaved;
	    RequestedIntegrationHasAutosaved = requestedIntegrationHasAutosaved;
	}
}
