/*
 * Immutable record holding two init-only flags, for the loaded and for the requested integration,
 * each telling whether it has autosaved data; both default to false.
 */
namespace Pelrobex.IManWebUI.Blazor.Store.JobDefinitionEditorUseCase;

public record LoadFailedWithAutosavedIntegrationAction
{
	public bool LoadedIntegrationHasAutosaved { get; init; }
	public bool RequestedIntegrationHasAutosaved { get; init; }

	public LoadFailedWithAutosavedIntegrationAction()
	{
	}

	public LoadFailedWithAutosavedIntegrationAction(bool loadedIntegrationHasAutosaved, bool requestedIntegrationHasAutosaved)
	{
	    LoadedIntegrationHasAutosaved = loadedIntegrationHasAutosaved;
	    RequestedIntegrationHasAutosaved = requestedIntegrationHasAutosaved;
	}
}
