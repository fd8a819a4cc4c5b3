/*
 * Script Task section editor that asks the store to load this transform's setup by dispatching
 * LoadScriptTaskAction keyed by TransformHash. It holds a local ScriptTask and a flag for whether
 * it has loaded, and enables its controls from Enabled.
 */
using Fluxor;
using Microsoft.AspNetCore.Components;
using Pelrobex.JobDefinition.Model;
using System.Text.Json;
using System.Threading.Tasks;

namespace Pelrobex.IManWebUI.Blazor.Pages.Design.Transforms;

/// <summary>
/// Section editor for the Script Task controller.
/// </summary>
public partial class ScriptTaskControl : TransformEditorBase
{
    /// <summary>Loads this transform's setup.</summary>
    protected override void DispatchLoadActions()
    {
        // The action carries TransformHash, so the store loads the setup of this transform only.
        Dispatcher.Dispatch(new Pelrobex.IManWebUI.Blazor.Store.ScriptTaskUseCase.LoadScriptTaskAction(TransformHash));
    }

    private const int DEFAULT_TIMEOUT = 60;
    private ScriptTask _scriptTask = new ScriptTask();
    private bool _scriptTaskLoaded;
    protected bool ControlsEnabled => Enabled;
}
