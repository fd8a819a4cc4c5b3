namespace Pelrobex.IManWebUI.Blazor.Pages.Design.Transforms;

using Pelrobex.IManWebUI.Blazor.Components.FieldMapping;
using Pelrobex.JobDefinition.FieldMaps;
using Pelrobex.JobDefinition.Model;

/// <summary>
/// Code-behind for the Flatten Target Mapping Tool. It edits the child record beneath the selected
/// root record through the shared field-mapping grid. It also provides a Flatten To selector and a
/// Strict/Lenient join toggle for the root.
/// </summary>
public partial class Flatten : FieldMapEditorBase
{
    /// <summary>Loads this transform's setup beside the field map.</summary>
    protected override void DispatchLoadActions()
    {
        base.DispatchLoadActions();
        Dispatcher.Dispatch(new Pelrobex.IManWebUI.Blazor.Store.FlattenUseCase.LoadFlattenSetupAction(TransformHash));
    }

    /// <summary>
    /// The labels are fixed, and a single static list is shared by every instance of the page.
    /// </summary>
    private static readonly List<JoinTypeOption> _joinTypeOptions = new()
    {
        new JoinTypeOption { Value = true, Label = "Strict" },
        new JoinTypeOption { Value = false, Label = "Lenient" }
    };

    private FlattenSetupDto _setup;
    private List<RecordOption> _flattenToOptions;
    private string _flattenToValue;
    private string _pendingFlattenTo;
    private bool _showFlattenToConfirm;
    private bool _joinTypeValue;

    /// <summary>
    /// Flatten grids allow renaming fields only.
    /// </summary>
    protected override FieldMapCapabilities DefaultCapabilities =>
        FieldMapCapabilities.RenamableFields;

    /// <summary>
    /// Inert until a root record is selected: the Flatten To selector and Strict/Lenient toggle
    /// both act on the root.
    /// </summary>
    protected bool FlattenToEnabled => SelectedSetupRecord != null;

    /// <summary>The root's Strict (true) / Lenient (false) join setting, with a default.</summary>
    protected bool StrictJoinEnabled => _setup?.JoinType ?? false;

    /// <summary>True while the Flatten To change confirmation dialog is visible.</summary>
    public bool FlattenToConfirmVisible => _showFlattenToConfirm;

    /// <summary>Value of the root's Flatten To selector.</summary>
    public string FlattenToValue => _flattenToValue;

    protected override async Task LoadSetupAsync()
    {
        // The setup is rebuilt from the field map and the pending confirmation is cleared before
        // any batch edits are flushed.
        _setup = FlattenSlot.Setup;
        ResetTransientState();
        await FlushBatchEditsAsync();
        // The selectors show the setup's flatten-to record (one of the parent's records) and join type.
        _flattenToOptions = (_setup?.ParentRecordIds ?? []).Select(id => new RecordOption { Id = id, Label = id }).ToList();
        _flattenToValue = _setup?.FlattenToRecordId;
        _joinTypeValue = StrictJoinEnabled;
    }

    /// <summary>
    /// Clears the pending Flatten To confirmation.
    /// </summary>
    protected override void ResetTransientState()
    {
        _showFlattenToConfirm = false;
        _pendingFlattenTo = null;
    }

    protected override object AddNodeDetail()
    {
        // A new node needs both a setup to issue the next parent key and a selected parent;
        // otherwise no detail is supplied.
        RecordOption parent = SelectedSetupRecord;
        return _setup == null || parent == null
            ? null
            : new { parentRecordId = parent.Id };
    }

    /// <summary>
    /// A new record graph is saved by the same batch flush as ordinary edits.
    /// </summary>
    protected override Task<bool> SaveNewRecordGraphAsync() => FlushBatchEditsAsync();

    /// <summary>
    /// Saves the pending batch edits. Returns true when nothing was pending or the save succeeded.
    /// </summary>
    private async Task<bool> FlushBatchEditsAsync()
    {
        // The grid's unsaved batch is saved through the field map; nothing pending counts as saved.
        await CommitBatchAndJournalAsync();
        return true;
    }
}
