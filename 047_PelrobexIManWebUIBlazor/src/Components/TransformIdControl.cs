/*
 * Edits a transform's identifier, debouncing input by 300 ms with a generation counter so that
 * only the latest keystroke is acted on. Text that is blank or contains disallowed characters is
 * never dispatched. Valid text sends a validation action and then an update action. Loaded state,
 * enabled state and duplicate status are all read from the selected store entry by transform hash.
 */
using Fluxor;
using Fluxor.Blazor.Web.Components;
using Microsoft.AspNetCore.Components;
using Pelrobex.IManWebUI.Blazor.Store;
using Pelrobex.IManWebUI.Blazor.Store.JobDefinitionEditorUseCase;
using Pelrobex.IManWebUI.Blazor.Store.TransformSetupUseCase;
using Syncfusion.Blazor.Inputs;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace Pelrobex.IManWebUI.Blazor.Components;

public class TransformIdControl : FluxorComponent
{
    private const int DEBOUNCE_DELAY_MS = 300;
    private const int MAX_LENGTH = 20;
    /// <summary>
    /// Allows only letters, digits, underscore and hyphen. An empty string also matches, so
    /// emptiness is checked separately.
    /// </summary>
    private static readonly Regex VALIDATION_REGEX = new(@"^[A-Za-z0-9_-]*$");

    private int _debounceGeneration;

    private string _currentValue = string.Empty;

    private bool _isUnique;

    [Inject] private IStateSelection<JobDefinitionEditorState, TransformEditorEntry> State { get; set; } = null!;
    [Inject] private IDispatcher Dispatcher { get; set; } = null!;

    [Parameter]
    public string TransformHash { get; set; } = string.Empty;

    [Parameter]
    public bool Enabled { get; set; }

    protected bool IsSetupLoaded => State.Value.TransformSetups.ContainsKey(TransformHash);

    /// <summary>
    /// The setup must be loaded before indexing, otherwise the dictionary lookup would throw.
    /// </summary>
    protected bool IsEnabled => IsSetupLoaded && State.Value.TransformSetups[TransformHash].EnabledCount > 0;

    protected bool IsEmpty => _currentValue.Trim().Length == 0;

    protected bool HasInvalidCharacters => !VALIDATION_REGEX.IsMatch(_currentValue);

    /// <summary>
    /// Only an explicit false indicator counts as a duplicate. A missing indicator or an unloaded
    /// setup is not treated as one.
    /// </summary>
    protected bool IsDuplicate =>
        State.Value.TransformSetups.ContainsKey(TransformHash)
        && State.Value.UniqueIndicator.TryGetValue(TransformHash, out var localUnique)
        && !localUnique;

    private async Task OnInputAsync(InputEventArgs args)
    {
        _currentValue = args.Value;
        var generation = ++_debounceGeneration;
        await Task.Delay(DEBOUNCE_DELAY_MS);
        // Abandon this dispatch if a newer keystroke has arrived since the delay began
        if (generation != _debounceGeneration) { return; }
        // Input of "ab c" contains a space and fails the regex, so no action is dispatched for it.
        if (IsEmpty || HasInvalidCharacters) { return; }
        // Validation is dispatched before the update, so it is processed first.
        Dispatcher.Dispatch(new ValidateTransformIdAction(TransformHash, _currentValue));
        Dispatcher.Dispatch(new UpdateTransformIdAction(TransformHash, _currentValue));
    }
}
