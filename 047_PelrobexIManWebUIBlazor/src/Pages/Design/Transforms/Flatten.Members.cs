using Pelrobex.IManWebUI.Blazor.Components.FieldMapping;
using Pelrobex.IManWebUI.Blazor.Store.FlattenUseCase;

namespace Pelrobex.IManWebUI.Blazor.Pages.Design.Transforms;

/// <summary>
/// The rest of Flatten (was missing): the setup taken from its store entry, the selected flatten-to record and the
/// handlers of the Flatten To selector (confirmed first: the field map follows the record) and the join toggle.
/// </summary>
public partial class Flatten
{
    protected FlattenEntry FlattenSlot => EditorSlot?.Flatten ?? FlattenEntry.Empty;

    /// <summary>The flatten-to record chosen in the selector, or null.</summary>
    private RecordOption SelectedSetupRecord => _flattenToOptions?.Find(o => o.Id == _flattenToValue);

    protected override async Task OnParametersSetAsync()
    {
        await base.OnParametersSetAsync();
        if (FlattenSlot.Setup != null && !ReferenceEquals(FlattenSlot.Setup, _setup))
            await LoadSetupAsync();
    }

    /// <summary>Takes each new setup the store holds.</summary>
    protected override bool ShouldRender()
    {
        if (FlattenSlot.Setup != null && !ReferenceEquals(FlattenSlot.Setup, _setup))
            _ = LoadSetupAsync();
        return base.ShouldRender();
    }

    private void OnFlattenToChanged(string recordId)
    {
        if (recordId == _flattenToValue)
            return;
        _pendingFlattenTo = recordId;
        _showFlattenToConfirm = true;
    }

    private void ConfirmFlattenTo(bool confirmed)
    {
        if (confirmed && _pendingFlattenTo != null)
        {
            _flattenToValue = _pendingFlattenTo;
            Dispatcher.Dispatch(new ChangeFlattenToAction(TransformHash, _pendingFlattenTo));
        }
        ResetTransientState();
    }

    private void OnJoinTypeChanged(bool strict)
    {
        _joinTypeValue = strict;
        Dispatcher.Dispatch(new ChangeFlattenJoinTypeAction(TransformHash, strict));
    }
}
