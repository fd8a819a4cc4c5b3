namespace Pelrobex.IManWebUI.Blazor.Components.IOControllers;

/// <summary>
/// Designer-time panel for <c>TransactionIOController</c>. Renders the
/// Entity Read Field selector, fed by the active connection's top-record
/// MergeFields (passed in via <see cref="TopRecordFieldIds"/>). When no
/// value is stored yet, the schema's <see cref="TopRecordType.KeyId"/>
/// is used as the displayed fallback; the user can change the picker to
/// override.
/// </summary>
public partial class TransactionIOControllerPanel
{
    private const string READ_FIELD_PROPERTY = "readfield";

    // Tracks the last (stored, selected) pair this panel successfully
    // emitted.
    private (string? Stored, string? Selected) _persistedFallback;

    [Parameter] public Dictionary<string, string> Properties { get; set; } = default!;

    [Parameter] public List<string> TopRecordFieldIds { get; set; }

    [Parameter] public bool Enabled { get; set; }

    [Parameter] public EventCallback<Dictionary<string, string>> PropertiesChanged { get; set; }

    protected override async Task OnParametersSetAsync()
    {
        // Persisting comes before hydration, so a displayed fallback key is written back as a real
        // value before local state is rebuilt from the parameters.
        await PersistDisplayedFallbackAsync();
        await HydrateAsync();
    }

    private async Task OnFieldChangedAsync(ChangeEventArgs<string, string> args)
    {
        // Re-picking the value already shown emits nothing, which avoids a parameter round-trip
        // that would only re-render the same state.
        if (args.Value == SelectedField())
        {
            return;
        }

        await EmitFieldAsync(args.Value);
    }

    private async Task PersistDisplayedFallbackAsync()
    {
        string? stored   = StoredField();
        string? selected = SelectedField();
        
        (string? Stored, string? Selected) current = (stored, selected);

        // Emits only when editing is enabled, something is displayed, it differs from what is
        // stored, and this exact pair was not emitted before. For example, stored null with
        // selected "Id" emits once; later parameter sets with the same pair are skipped, which
        // prevents an emit loop.
        if (!Enabled || selected == null || selected == stored || current == _persistedFallback)
        {
            return;
        }

        // Recorded before awaiting the callback, so a re-entrant parameter set during the emit
        // sees the pair as handled.
        _persistedFallback = current;

        await EmitFieldAsync(selected);
    }
}
