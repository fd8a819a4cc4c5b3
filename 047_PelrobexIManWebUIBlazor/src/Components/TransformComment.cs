/*
 * Edits a transform's comment, keeping the typed text locally and dispatching UpdateCommentAction
 * only after typing pauses for 300 ms. A generation counter shared across pending delays lets only
 * the most recent keystroke's delay dispatch.
 */
using Fluxor;
using Fluxor.Blazor.Web.Components;
using Microsoft.AspNetCore.Components;
using Pelrobex.IManWebUI.Blazor.Store;
using Pelrobex.IManWebUI.Blazor.Store.JobDefinitionEditorUseCase;
using Pelrobex.IManWebUI.Blazor.Store.TransformSetupUseCase;
using Syncfusion.Blazor.Inputs;
using System.Threading.Tasks;

namespace Pelrobex.IManWebUI.Blazor.Components;

public partial class TransformComment : FluxorComponent
{
    private const int DEBOUNCE_DELAY_MS = 300;

    private int _debounceGeneration;

    private string _currentValue = string.Empty;

    private bool _expanded;

    [Inject] private IStateSelection<JobDefinitionEditorState, TransformEditorEntry> State { get; set; } = null!;
    [Inject] private IDispatcher Dispatcher { get; set; } = null!;

    [Parameter]
    public string TransformHash { get; set; } = string.Empty;

    [Parameter]
    public bool Enabled { get; set; }

    private async Task OnInputAsync(InputEventArgs args)
    {
        _currentValue = args.Value;
        // Keystrokes at 0 ms and 100 ms take generations 1 and 2. The first wakes at 300 ms, sees
        // 2 and returns, and the second dispatches at 400 ms.
        var generation = ++_debounceGeneration;
        await Task.Delay(DEBOUNCE_DELAY_MS);
        // Abandon this dispatch if a newer keystroke has arrived since the delay began
        if (generation != _debounceGeneration) { return; }
        Dispatcher.Dispatch(new UpdateCommentAction(TransformHash, _currentValue));
    }
}
