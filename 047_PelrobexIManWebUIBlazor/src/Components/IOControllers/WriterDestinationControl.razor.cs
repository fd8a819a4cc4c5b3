using Pelrobex.JobDefinition.Model;

namespace Pelrobex.IManWebUI.Blazor.Components.IOControllers;

/// <summary>
/// Reusable editor for the transformation's output (destination)
/// IOController. Owns the Type dropdown, the Materialised-URL display, and
/// the type-specific panel selection (HttpWriter → advanced HTTP fields,
/// Transaction → Entity Read Field, written back via
/// <see cref="PropertiesChanged"/>). Used from the New/Edit transformation
/// modals and the Designer tab through the shared
/// <see cref="WriterIOControllerPanel"/> render partial, so all three
/// natively share the same panel set and behaviour.
/// </summary>
public partial class WriterDestinationControl
{
    private ConfirmDialog<string> _confirmDialog;

    // Dropdown is bound back to its own state so declining the replace-
    // values confirmation restores the previously selected option.
    private int _selectedType;

    // The dropdown's last-observed Type: only a real Type change (user
    // pick or parent replacement) resets Properties — surviving
    // same-type optionality edits are preserved.
    private int _observedType;

    private int _pendingType;

    [Parameter] public string TransformHash { get; set; }

    [Parameter] public WriterSetup.IOControllerDto Controller { get; set; } = default!;

    [Parameter] public bool Enabled { get; set; }

    [Parameter] public bool IsBinary { get; set; }

    /// <summary>
    /// Show the Binary/UTF-8 encoding selector. On for the Designer
    /// (mirrors the Source ReaderPanel); off for the modals.
    /// </summary>
    [Parameter] public bool DisplayEncodingMethod { get; set; }

    /// <summary>
    /// Reveal the Destination HTTP Options toggle (Designer's Destination
    /// section); when off the panel mirrors the legacy modal rendering.
    /// </summary>
    [Parameter] public bool ShowAdvancedHttp { get; set; }

    /// <summary>
    /// Show the Content-Type field. It configures the out-body renderer
    /// — the Designer-only switch for the Folder checkbox + JSON4 (whose
    /// entry &lt;nested&gt; elements carry the JSON4 type, so the renderer
    /// must know it is writing JSON4); the modals keep it hidden.
    /// </summary>
    [Parameter] public bool ShowContentType { get; set; }

    /// <summary>
    /// Records available for tooltip templates of type Transaction. The modals
    /// pass <see cref="ModalState.Records"/>; the Designer passes <see cref="DesignerState.Records"/>.
    /// </summary>
    [Parameter] public List<MergeFieldRecord> Records { get; set; }

    [Parameter] public string TopRecordId { get; set; }

    [Parameter] public EventCallback<int> ControllerTypeChanged { get; set; }

    [Parameter] public EventCallback<Dictionary<string, string>> PropertiesChanged { get; set; }

    /// <summary>
    /// Closes the replace-values confirmation begun by a type pick held in _pendingType.
    /// </summary>
    private async Task OnTypeChangeConfirmedAsync(bool confirmed)
    {
        if (!confirmed)
        {
            // Declining snaps the dropdown back to the controller's current type and drops the
            // pending pick, so no change event reaches the parent.
            _selectedType = Controller.Type;
            _pendingType  = 0;

            return;
        }

        // The dropdown shows the new type at once; the controller itself changes only when the
        // parent handles ControllerTypeChanged.
        _selectedType = _pendingType;

        await ControllerTypeChanged.InvokeAsync(_pendingType);

        // Cleared after the callback so a later pick starts from zero; 0 therefore stands for "no
        // pending type".
        _pendingType = 0;
    }
}
