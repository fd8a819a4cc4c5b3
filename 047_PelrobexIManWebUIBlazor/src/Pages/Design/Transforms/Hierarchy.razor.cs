namespace Pelrobex.IManWebUI.Blazor.Pages.Design.Transforms;

using Pelrobex.Data.Model;
using Pelrobex.IManWebUI.Blazor.Components.FieldMapping;
using Pelrobex.IManWebUI.Blazor.Services;
using Pelrobex.JobDefinition.FieldMaps;
using Pelrobex.JobDefinition.Model;
using Syncfusion.Blazor.Navigations;

/// <summary>
/// Code-behind for the Hierarchy Target Mapping Tool. It shows the record tree with a record details
/// panel and the selected record's field grid. The page also provides a selection toolbar, adding
/// and deleting records, and batch edits that are saved together.
/// </summary>
public partial class Hierarchy : FieldMapEditorBase
{
    /// <summary>Loads this transform's setup beside the field map.</summary>
    protected override void DispatchLoadActions()
    {
        base.DispatchLoadActions();
        Dispatcher.Dispatch(new Pelrobex.IManWebUI.Blazor.Store.HierarchyUseCase.LoadHierarchySetupAction(TransformHash));
    }

    /// <summary>
    /// Keys are whole numbers from 0 to MAX_KEY_VALUE, both inclusive, and must be unique among the
    /// record's fields.
    /// </summary>
    private const int MAX_KEY_VALUE = 99;
    private const string KEY_RANGE_MESSAGE = "The key must be a whole number between 0 and 99.";
    private const string KEY_DUPLICATE_MESSAGE = "Another field already uses this key.";
    private const string SELECT_ALL_ID = "HierarchySelectAll";
    private const string DESELECT_ALL_ID = "HierarchyDeselectAll";
    private HierarchySetupDto _setup;
    private bool _setupLoaded;

    /// <summary>
    /// Tracks whether the root has already been selected after the first load.
    /// </summary>
    private bool _initialRootSelectionApplied;

    // Id of the record added since the last load, and the record to select after the next save.
    private string _newRecordId;
    /// <summary>
    /// Set before a save so the record can be reselected once the grid reloads.
    /// </summary>
    private string _pendingSelectRecordId;

    // Confirmations: the deselect-all dialog, the delete-record dialog (target record id) and the
    // discard dialog.
    private bool _showDeselectAllConfirm;
    private bool _showDeleteRecordConfirm;
    private bool _showDiscardBatchConfirm;
    /// <summary>
    /// Held only while the delete dialog is open.
    /// </summary>
    private string _pendingDeleteRecordId;

    // The action to run once the batch is confirmed discarded.
    private Action _pendingDiscardAction;

    // The record tree view component instance.
    private Pelrobex.IManWebUI.Blazor.Components.FieldMapping.HierarchyTreeView _treeView;

    #region Selection toolbar

    // Syncfusion item models for the selection toolbar: "Select all" and "Deselect all".
    private readonly ItemModel _selectAllItem = new()
    {
        Id = SELECT_ALL_ID,
        Text = "Select all",
        TooltipText = "Select all fields of the selected record"
    };

    /// <summary>
    /// Both items use fixed ids so toolbar clicks can be matched to an action.
    /// </summary>
    private readonly ItemModel _deselectAllItem = new()
    {
        Id = DESELECT_ALL_ID,
        Text = "Deselect all",
        TooltipText = "Deselect all fields of the selected record"
    };

    private List<ItemModel> _selectionToolbarItems;

    protected HierarchyRecordDto SelectedSetupRecord => _setup?.Records.FirstOrDefault(r => r.RecordId == SelectedRecordId);

    /// <summary>
    /// True once the hierarchy setup controls (record panel and toolbar) are usable.
    /// </summary>
    public bool SetupControlsEnabled
        => _setupLoaded;

    /// <summary>
    /// Editing of the selected record is blocked while the field panel is open.
    /// </summary>
    protected bool CanEditSelectedRecord
        => !_showFieldPanel;

    /// <summary>The edit capabilities of the selected record.</summary>
    public FieldMapCapabilities SelectedCapabilities
        => (FieldMapCapabilities)(SelectedRecord?.Capabilities ?? (int)FieldMapCapabilities.None);

    /// <summary>
    /// True when the selected record's capabilities allow selection.
    /// </summary>
    protected bool SelectedRecordSelectable
        => (SelectedCapabilities & FieldMapCapabilities.SelectableFields) != 0;

    protected bool SelectedRecordRenamable
        => (SelectedCapabilities & FieldMapCapabilities.RenamableFields) != 0;

    /// <summary>
    /// The parent id a new record is added under; null when none resolves.
    /// </summary>
    protected string AddParentId => SelectedSetupRecord?.RecordId ?? _setup?.HierarchyFromRecordId;

    /// <summary>
    /// A record can be added only when a parent resolves for it.
    /// </summary>
    protected bool CanAddRecord => AddParentId != null;

    // Computed only while the delete dialog is open.
    protected string DeleteConfirmMessage => _showDeleteRecordConfirm
        ? DeleteMessage(_pendingDeleteRecordId)
        : "";

    /// <summary>
    /// The selection toolbar items.
    /// </summary>
    private List<ItemModel> SelectionToolbarItems => _selectionToolbarItems ??= new List<ItemModel>
    {
        _selectAllItem,
        _deselectAllItem
    };

    /// <summary>
    /// Sets the selection state of every field in the selected record, then rebuilds the grid and
    /// persists the field map.
    /// </summary>
    private void SetAllFieldSelections(bool selected)
    {
        FieldMapRecordDto record = SelectedRecord;
        // A record with no fields, or none at all, is left untouched, and nothing is rebuilt or
        // persisted.
        if (record?.Fields == null || record.Fields.Count == 0)
        {
            return;
        }

        foreach (FieldMapFieldDto field in record.Fields)
        {
            field.Selected = selected;
        }

        // The grid is rebuilt before persisting so it shows the new selection state.
        RebuildGridRows();
        PersistFieldMap();
    }
    #endregion

    /// <summary>
    /// Saves the pending batch edits. Returns true when nothing was pending or the save succeeded.
    /// </summary>
    private async Task<bool> FlushBatchEditsAsync()
    {
        // The grid's unsaved batch is saved through the field map; nothing pending counts as saved.
        // Unlike a plain flush, the new record id is cleared once the save is sent.
        await CommitBatchAndJournalAsync();
        _newRecordId = null;
        return true;
    }
}
