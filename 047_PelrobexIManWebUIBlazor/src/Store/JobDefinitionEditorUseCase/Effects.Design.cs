using Fluxor;
using System.Threading.Tasks;
using Pelrobex.Resources;

namespace Pelrobex.IManWebUI.Blazor.Store.JobDefinitionEditorUseCase;

/// <summary>The service answered a save of the loaded definition.</summary>
public record SaveIntegrationCompleteAction;

public partial class Effects
{
    /// <summary>The job definition API behind the proxy's integration route.</summary>
    private static string GetApiRequestUrl(string apiMethod) => $"integration/jobdefinition/{apiMethod}";

    /// <summary>The page asks for the definition the service has loaded (or the empty one with the palette).</summary>
    [EffectMethod]
    public async Task HandleAction(GetLoadedIntegration action, IDispatcher dispatcher)
    {
        await HandleAction(new GetIntegrationAction(), dispatcher);
    }

    /// <summary>The Save button: the loaded definition is saved, not autosaved.</summary>
    [EffectMethod]
    public async Task HandleAction(SaveIntegrationDefinitionAction action, IDispatcher dispatcher)
    {
        await Save(JobDefinitionOpenFileType.Saved, dispatcher);
        dispatcher.Dispatch(new SaveIntegrationCompleteAction());
    }
}
