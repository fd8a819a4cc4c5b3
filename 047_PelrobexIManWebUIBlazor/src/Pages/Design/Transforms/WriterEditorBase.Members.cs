using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using Pelrobex.IManWebUI.Blazor.Store.WriterSetupUseCase;
using Pelrobex.JobDefinition.Model.WriterSetup;
using Syncfusion.Blazor.Navigations;

namespace Pelrobex.IManWebUI.Blazor.Pages.Design.Transforms
{
    /// <summary>
    /// The rest of WriterEditorBase (was missing): the setup taken from its store once loaded, the
    /// selected record by hash, the options' debounced save and the toolbar's select/deselect all.
    /// </summary>
    public abstract partial class WriterEditorBase
    {
        /// <summary>Why the writer's check refused the last save; null when it did not.</summary>
        protected string? _formError;

        /// <summary>The setup or the field map is still on its way.</summary>
        protected bool IsLoading => WriterSetupSlot == null || WriterSetupSlot.IsLoading || FieldMapSlot == null || FieldMapSlot.IsLoading;

        /// <summary>The selected record's hash; setting it selects the field map's record with that hash.</summary>
        protected string SelectedRecordHash
        {
            get => SelectedRecord?.RecordHash ?? string.Empty;
            set
            {
                string? recordId = FieldMap?.Records?.FirstOrDefault(r => r.RecordHash == value)?.RecordId;
                if (recordId != null)
                    OnRecordIdChanged(recordId);
            }
        }

        /// <summary>The commit section's description and help; the section's own where null.</summary>
        protected virtual string? CommitDescription => null;

        protected virtual string? CommitHelp => null;

        /// <summary>The writer's own field edit form in the grid; the grid's where null.</summary>
        protected virtual Microsoft.AspNetCore.Components.RenderFragment<Pelrobex.IManWebUI.Blazor.Components.FieldMapping.FieldMappingRow>? EditFormTemplate => null;

        /// <summary>Runs before the form takes the setup; nothing by default.</summary>
        protected virtual void OnFormInitializing()
        {
        }

        /// <summary>Runs once the form has taken the setup; nothing by default.</summary>
        protected virtual void OnFormInitialized()
        {
        }

        protected override async Task OnParametersSetAsync()
        {
            await base.OnParametersSetAsync();
            if (_selectionToolbarItems.Count == 0)
                _selectionToolbarItems.AddRange([_selectAllItem, _deselectAllItem]);
            await InitializeFormEditor();
            TakeController();
        }

        /// <summary>Takes the setup as soon as the store holds it.</summary>
        protected override bool ShouldRender()
        {
            _ = InitializeFormEditor();
            TakeController();
            return base.ShouldRender();
        }

        /// <summary>The options a save sends: the form's, with the writer's own added.</summary>
        private Dictionary<string, string> BuildOptionsToPersist()
        {
            Dictionary<string, string> options = new(Options ?? new Dictionary<string, string>());
            foreach (KeyValuePair<string, string> kvp in PreSaveOptionSeed())
                options[kvp.Key] = kvp.Value;
            return options;
        }

        /// <summary>A changed option: kept in the form (read back by the writer) and saved with the others.</summary>
        protected void OnOptionChanged(string key, string? value)
        {
            OnCommitOptionsChanged(new Dictionary<string, string> { [key] = value ?? string.Empty });
            SeedWriterOptions();
        }

        /// <summary>Saves the options once the debounce has passed.</summary>
        protected Task PersistDebouncedAsync() => SchedulePersistAsync();

        /// <summary>The options are sent with the setup's namespace declarations.</summary>
        protected override void PersistPendingChanges()
        {
            if (Setup == null)
                return;
            Dispatcher.Dispatch(new UpdateWriterOptionsAction(TransformHash, BuildOptionsToPersist(), Setup.NamespaceDeclarations));
        }

        /// <summary>Saves the options the debounce still holds back, now.</summary>
        protected Task FlushBeforePersistAsync()
        {
            if (PersistPending)
            {
                CancelPendingPersist();
                PersistPendingChanges();
            }
            return Task.CompletedTask;
        }

        /// <summary>Another target type: the controller is re-typed with its values replaced; the service's comes back.</summary>
        protected void OnControllerTypeChanged(int controllerType)
        {
            if (Setup?.IOController == null)
                return;
            Setup.IOController.Type = controllerType;
            Setup.IOController.Properties = new Dictionary<string, string>();
            Dispatcher.Dispatch(new UpdateIOControllerAction(TransformHash, controllerType, new Dictionary<string, string>()));
        }

        /// <summary>The controller the service hands back after a save replaces the editor's (its options stay the editor's).</summary>
        private void TakeController()
        {
            WriterSetupDto? saved = WriterSetupSlot?.Setup;
            if (Setup == null || saved?.IOController == null || ReferenceEquals(saved, _controllerSource))
                return;
            _controllerSource = saved;
            Setup.IOController = saved.IOController.JsonClone()!;
        }

        private WriterSetupDto? _controllerSource;

        /// <summary>Save: the writer's check first, then its data.</summary>
        protected async Task SaveAsync()
        {
            if (!await ValidateSaveAsync())
                return;
            await SaveDataAsync();
        }

        /// <summary>A writer's dropdown items: each member of the enum by its number, with its label.</summary>
        protected static List<KeyValuePair<int, string>> EnumItems<TEnum>() where TEnum : struct, System.Enum =>
            EnumFormatHelper.GetEnumOptions<TEnum>().Select(o => new KeyValuePair<int, string>(System.Convert.ToInt32(o.Key), o.Value)).ToList();

        protected void OnSelectionToolbarClicked(ClickEventArgs args)
        {
            switch (args?.Item?.Id)
            {
                case SELECT_ALL_ID:
                    SetAllExport(true);
                    break;
                case DESELECT_ALL_ID:
                    ShowDeselectAllConfirm = true;
                    break;
            }
        }

        protected void OnDeselectAllConfirmed(bool confirmed)
        {
            ShowDeselectAllConfirm = false;
            if (confirmed)
                SetAllExport(false);
        }
    }

    /// <summary>A deep copy through JSON (was missing).</summary>
    internal static class JsonCloneExtensions
    {
        public static T? JsonClone<T>(this T? value) where T : class =>
            value == null ? null : JsonSerializer.Deserialize<T>(JsonSerializer.Serialize(value));
    }
}
