using System.Linq;
using System.Threading.Tasks;
using Pelrobex.IManWebUI.Blazor.Components.FieldMapping;
using Pelrobex.IManWebUI.Blazor.Store.HierarchyUseCase;
using Syncfusion.Blazor.Navigations;

namespace Pelrobex.IManWebUI.Blazor.Pages.Design.Transforms;

/// <summary>
/// The rest of Hierarchy (was missing): the setup taken from its store entry, the record tree's handlers (select,
/// add, delete once confirmed, rename, reparent) and the selection toolbar's.
/// </summary>
public partial class Hierarchy
{
    /// <summary>Open while a record's fields are edited in the grid's panel.</summary>
    private bool _showFieldPanel;

    private string _newRecordName;

    protected HierarchyEntry HierarchySlot => EditorSlot?.Hierarchy ?? HierarchyEntry.Empty;

    protected override async Task OnParametersSetAsync()
    {
        await base.OnParametersSetAsync();
        TakeSetup();
    }

    protected override bool ShouldRender()
    {
        TakeSetup();
        return base.ShouldRender();
    }

    /// <summary>Takes each new setup the store holds; the root is selected after the first load, a new record after its save.</summary>
    private void TakeSetup()
    {
        HierarchySetupDto loaded = HierarchySlot.Setup;
        if (loaded == null || ReferenceEquals(loaded, _setup))
            return;
        _setup = loaded;
        _setupLoaded = true;
        string select = _pendingSelectRecordId;
        if (!_initialRootSelectionApplied)
        {
            _initialRootSelectionApplied = true;
            select ??= loaded.HierarchyFromRecordId;
        }
        _pendingSelectRecordId = null;
        if (select != null && Records.Any(r => r.Id == select))
            OnRecordIdChanged(select);
    }

    private void OnNodeSelected(string recordId) => OnRecordIdChanged(recordId);

    private void AddRecord()
    {
        string name = _newRecordName?.Trim();
        if (string.IsNullOrEmpty(name) || !CanAddRecord)
            return;
        _newRecordId = name;
        _pendingSelectRecordId = name;
        _newRecordName = null;
        Dispatcher.Dispatch(new AddHierarchyRecordAction(TransformHash, name, AddParentId));
    }

    private void RequestDelete(string recordId)
    {
        _pendingDeleteRecordId = recordId;
        _showDeleteRecordConfirm = true;
    }

    private void ConfirmDelete(bool confirmed)
    {
        if (confirmed && _pendingDeleteRecordId != null)
            Dispatcher.Dispatch(new DeleteHierarchyRecordAction(TransformHash, _pendingDeleteRecordId));
        _showDeleteRecordConfirm = false;
        _pendingDeleteRecordId = null;
    }

    /// <summary>The delete confirmation: the record and, where it has any, the records beneath it go.</summary>
    private string DeleteMessage(string recordId)
    {
        int children = _setup?.Records.Count(r => r.ParentRecordId == recordId) ?? 0;
        return children == 0
            ? $"Delete the record '{recordId}' and its fields?"
            : $"Delete the record '{recordId}', its fields and the records beneath it?";
    }

    private void OnRenameRequested(string recordId)
    {
        string name = _newRecordName?.Trim();
        if (string.IsNullOrEmpty(name) || name == recordId)
            return;
        _pendingSelectRecordId = name;
        _newRecordName = null;
        Dispatcher.Dispatch(new RenameHierarchyRecordAction(TransformHash, recordId, name));
    }

    private void OnReparentRequested(HierarchyReparentRequest request) =>
        Dispatcher.Dispatch(new ReparentHierarchyRecordAction(TransformHash, request.RecordId, request.NewParentId));

    /// <summary>Select all at once; deselecting all is confirmed first.</summary>
    private void OnSelectionToolbarClicked(ClickEventArgs args)
    {
        switch (args?.Item?.Id)
        {
            case SELECT_ALL_ID:
                SetAllFieldSelections(selected: true);
                break;
            case DESELECT_ALL_ID:
                _showDeselectAllConfirm = true;
                break;
        }
    }

    private void ConfirmDeselectAll(bool confirmed)
    {
        if (confirmed)
            SetAllFieldSelections(selected: false);
        _showDeselectAllConfirm = false;
    }
}
