using Fluxor;
using global::Blazor.BroadcastChannel;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using Microsoft.Extensions.Configuration;
using Pelrobex.IManWebUI.Blazor.Components;
using Pelrobex.IManWebUI.Blazor.Components.FieldMapping;
using Pelrobex.IManWebUI.Blazor.Services;
using Pelrobex.IManWebUI.Blazor.Store.WriterSetupUseCase;
using Pelrobex.JobDefinition.Model;
using Pelrobex.JobDefinition.Model.WriterSetup;
using Syncfusion.Blazor.Buttons;
using Syncfusion.Blazor.Grids;
using Syncfusion.Blazor.Inputs;
using Syncfusion.Blazor.Navigations;

namespace Pelrobex.IManWebUI.Blazor.Pages.Design.Transforms
{
    /// <summary>
    /// Shared save/persist machinery for the writer editors. Persisting is via field mappings plus one
    /// target-specific options map.
    /// </summary>
    public abstract partial class WriterEditorBase : FieldMapEditorBase
    {
        #region Members

        /// <summary>
        /// Toolbar item ids; the toolbar click handling matches on these to choose between
        /// selecting and deselecting every field.
        /// </summary>
        private const string SELECT_ALL_ID = "WriterSelectAll";
        private const string DESELECT_ALL_ID = "WriterDeselectAll";
        /// <summary>
        /// Key into each field's Values map; SetAllExport writes bool.TrueString or
        /// bool.FalseString under it.
        /// </summary>
        private const string VALUE_EXPORT = "export";
        private WriterSetupDto? _setup;
        private Dictionary<string, string>? _options;
        private TransformFieldsDto? _mergeFields;
        private List<MergeFieldRecord> _mergeFieldRecords = new();

        private readonly ItemModel _selectAllItem = new()
        {
            Id = SELECT_ALL_ID,
            Text = "Select all",
            IconCss = "e-export"
        };

        private readonly ItemModel _deselectAllItem = new()
        {
            Id = DESELECT_ALL_ID,
            Text = "Deselect all",
            IconCss = "e-exit"
        };

        private List<ItemModel> _selectionToolbarItems = new();

        private bool _isInitialized;

        /// <summary>Derived writers populate their <see cref="Options"/> here; none by default.</summary>
        protected virtual void SeedWriterOptions()
        {
        }

        /// <summary>Writers load their setup beside the field map.</summary>
        protected override void DispatchLoadActions()
        {
            base.DispatchLoadActions();
            Dispatcher.Dispatch(new LoadWriterSetupAction(TransformHash));
        }

        /// <summary>Options a writer adds before its options are saved; none by default.</summary>
        protected virtual Dictionary<string, string> PreSaveOptionSeed() => new();

        /// <summary>Checks the form before it is saved; true lets the save go on.</summary>
        protected virtual Task<bool> ValidateSaveAsync() => Task.FromResult(true);

        /// <summary>Saves the writer's data: its form and field map.</summary>
        protected virtual Task SaveDataAsync() => SaveFormEditor();

        #endregion Members

        #region Properties

        /// <summary>
        /// Null until the store holds an entry for this transform; InitializeFormEditor waits for
        /// DataLoaded on it before doing anything.
        /// </summary>
        protected WriterSetupEntry? WriterSetupSlot => EditorSlot?.WriterSetup;

        protected WriterSetupDto? Setup { get { return _setup; } private set { _setup = value; } }
        protected Dictionary<string, string>? Options { get { return _options; } private set { _options = value; } }

        /// <summary>
        /// Null when no record is selected or the selected hash is not a writer record, which makes
        /// PersistWriterRecordAttributes do nothing.
        /// </summary>
        protected WriterRecordDto? SelectedWriterRecord => Setup?.Records.FirstOrDefault(x => x.RecordHash == SelectedRecordHash);

        /// <summary>
        /// Setup stays disabled until this transform's setup has been taken into the editor.
        /// </summary>
        protected bool SetupEnabled => Setup != null && Setup.TransformHash == TransformHash;

        protected List<MergeFieldRecord> MergeFieldRecords { get { return _mergeFieldRecords; } private set { _mergeFieldRecords = value; } }

        /// <summary>The first writer record's hash.</summary>
        protected string TopRecordId => Setup?.Records.FirstOrDefault()?.RecordHash ?? string.Empty;

        /// <summary>Drives the deselect-all confirmation dialog.</summary>
        protected bool ShowDeselectAllConfirm { get; set; }

        protected List<ItemModel> SelectionToolbarItems => _selectionToolbarItems;

        #endregion Properties

        #region Toolbar actions

        /// <summary>
        /// Sets the export attribute on every row of the currently selected record and persists the change.
        /// </summary>
        private void SetAllExport(bool export)
        {
            FieldMapRecordDto? record = SelectedRecord;
            // A missing or empty record leaves the grid and the store untouched.
            if (record?.Fields == null || record.Fields.Count == 0)
            {
                return;
            }

            // Stored as "True"/"False" text, so the flag is kept as a string in the field's value
            // map.
            string value = export ? bool.TrueString : bool.FalseString;
            foreach (FieldMapFieldDto field in record.Fields)
            {
                field.Values[VALUE_EXPORT] = value;
            }

            // The grid is rebuilt before persisting so the visible rows match what is written.
            RebuildGridRows();
            PersistFieldMap();
        }

        #endregion Toolbar actions

        #region Handle method calls from form inputs

        protected void OnCommitOptionsChanged(Dictionary<string, string> commitOptions)
        {
            foreach (KeyValuePair<string, string> kvp in commitOptions)
            {
                // Assumes Options was seeded by SeedWriterOptions during initialization; before
                // then it is null and this throws. Later keys overwrite earlier values.
                Options![kvp.Key] = kvp.Value;
            }

            // Not awaited: several quick edits end up as one debounced write instead of one per
            // change.
            PersistDebouncedAsync();
        }

        #endregion Region

        #region Methods

        /// <summary>
        /// When false (default), IOController property edits dispatch only
        /// <see cref="UpdateIOControllerAction"/>. When true, pending options are folded into the
        /// <see cref="UpdateWriterRecordAction"/> dispatch.
        /// </summary>
        protected virtual bool FoldPendingOptionsIntoRecordUpdates => false;

        /// <summary>
        /// Flushes pending batch edits first, then flushes pending persistence.
        /// </summary>
        protected async Task EnsureOptionsFlushedBeforePersistAsync()
        {
            await FlushBatchEditsAsync();
            await FlushBeforePersistAsync();
        }

        /// <summary>
        /// When the user changes IOController type or its properties, dispatch a write-back. Does not fold the
        /// editor's pending output options.
        /// </summary>
        protected virtual void OnControllerPropertiesChanged(Dictionary<string, string> properties)
        {
            // Without a controller on the setup there is nothing to write back, so the change is
            // dropped.
            if (Setup?.IOController == null)
            {
                return;
            }

            foreach (KeyValuePair<string, string> kvp in properties)
            {
                // The local copy is updated as well, so reads from Setup reflect the edit before
                // the store round-trips.
                Setup.IOController.Properties[kvp.Key] = kvp.Value;
            }

            // Only the changed properties are sent, not the full property map.
            Dispatcher.Dispatch(new UpdateIOControllerAction(TransformHash, Setup.IOController.Type, properties));
        }

        /// <summary>
        /// Persists changes to the selected writer record. When <see cref="FoldPendingOptionsIntoRecordUpdates"/> is true and
        /// the editor has un-persisted options (<see cref="PersistPending"/>), this cancels the debounced timer and includes
        /// the current options snapshot in the same action. Otherwise only <paramref name="attributes"/> are written on the record.
        /// </summary>
        protected void PersistWriterRecordAttributes(Dictionary<string, string> attributes)
        {
            WriterRecordDto? record = SelectedWriterRecord;
            if (record == null)
            {
                return;
            }

            foreach (KeyValuePair<string, string> kvp in attributes)
            {
                record.Attributes[kvp.Key] = kvp.Value;
            }

            Dictionary<string, string>? optionsToPersist = null;
            // Cancelling the timer and sending the snapshot in the same action keeps a later
            // debounced persist from writing the same options a second time.
            if (FoldPendingOptionsIntoRecordUpdates && PersistPending)
            {
                CancelPendingPersist();
                optionsToPersist = BuildOptionsToPersist();
            }

            Dispatcher.Dispatch(new UpdateWriterRecordAction(TransformHash, record.RecordHash, attributes, optionsToPersist));
        }

        #endregion Methods

        public override async Task InitializeFormEditor()
        {
            // Runs once per editor instance and only after the slot has loaded; earlier calls
            // return and can be repeated later.
            if (_isInitialized || WriterSetupSlot?.DataLoaded != true)
            {
                return;
            }

            // Pending batch edits are flushed before the setup is replaced, so edits to the
            // previous state are not lost.
            await FlushBatchEditsAsync();

            _isInitialized = true;
            // Edits go to a deep copy so they never mutate store state directly; changes reach the
            // store only through dispatched actions.
            Setup = WriterSetupSlot.Setup.JsonClone()!;

            _mergeFields = EditorSlot?.TransformFields?.TransformFields;
            _mergeFieldRecords.Clear();
            _mergeFieldRecords.AddRange(MergeFieldRecordMapper.Map(_mergeFields));

            OnFormInitializing();
            // Selection starts at the first record.
            SelectedRecordHash = TopRecordId;

            // The field map is the service's (loaded beside the setup), so none is generated here.
            // Options are seeded from the setup's, so derived writers can read them.
            Options = new Dictionary<string, string>(Setup.Options ?? new Dictionary<string, string>());
            SeedWriterOptions();
            RebuildGridRows();

            OnFormInitialized();
        }

        public override async Task SaveFormEditor()
        {
            // Order matters: batch edits go into the options before the pending persist flushes,
            // and only then is the final map dispatched.
            await FlushBatchEditsAsync();
            await FlushBeforePersistAsync();
            PersistFieldMap();
        }
    }
}
