/*
 * Backs a designer options panel where the user picks, adds, loads, deletes and saves integrations
 * held in a Fluxor job-definition state. Button handlers set IsLoading and dispatch actions, and
 * handlers that take the matching completion or failure actions clear the flag, refresh the
 * integration dropdown and update the selection. A small JavaScript helper module, set up after
 * the first render, reports dropdown picks back through the JS-invokable
 * SelectedIntegrationChanged. Dialogs for delete, upload, autosave conflicts and result messages
 * are driven by the Show flags. Disposal tears down the JS helper and releases the object
 * references.
 */
using Pelrobex.IManWebUI.Blazor.Components;
using Fluxor;
using Fluxor.Blazor.Web.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using Pelrobex.Data.Model.Integration;
using Pelrobex.IManWebUI.Blazor.Data;
using Pelrobex.IManWebUI.Blazor.Store.JobDefinitionEditorUseCase;
using Pelrobex.IManWebUI.Blazor.Store.LicenseInfoUseCase;
using Pelrobex.JobDefinition.Model;
using Pelrobex.Resources;
using Pelrobex.Utils.Common;
using Syncfusion.Blazor.DropDowns;
using Syncfusion.Blazor.Inputs;

namespace Pelrobex.IManWebUI.Blazor.Pages.Design
{
    public partial class Options : AsyncDisposableFluxorComponent
    {
        private const string DROPDOWN_HELPER_JS_PATH = "./js/dropdown-helper.js";
        private const string INTEGRATION_DROPDOWN_ID = "IntegrationDropDown";

        private IJSObjectReference? _libraryReference = null;
        private IJSObjectReference? _dropdownHelperReference = null;
        private DotNetObjectReference<Options>? _dotNetReference = null;
        private SfDropDownList<string, IntegrationEssenceDto>? _integrationDropDown;
        private SfTextBox? _integrationIdTextBox;
        private int _integrationIdTextBoxKey = 0;
        private string _deleteConfirmationValue = string.Empty;
        private string _addNewIntegrationValue = string.Empty;
        private string? _selectedIntegrationId = null;

        [Inject]
        public IJSRuntime JSRuntime { get; set; } = default!;

        [Inject]
        protected IDispatcher Dispatcher { get; set; } = default!;
        [Inject]
        private IStateSelection<JobDefinitionEditorState, JobDefinitionHeader> State { get; set; } = default!;
        [Inject]
        private IState<LicenseInfoState> LicenseInfoState { get; set; } = default!;
        [Inject]
        private DesignerIntegrationEssenceDataManager IntegrationDataManager { get; set; } = default!;

        protected bool IsLoading { get; set; } = false;
        protected bool IsDuplicate { get; set; } = false;
        protected bool IsTrialLicense { get => LicenseInfoState.Value.Status == LicenceInfoStatus.Trial; }
        protected bool CanAddIntegration { get => LicenseInfoState.Value.Status == LicenceInfoStatus.Valid || LicenseInfoState.Value.Status == LicenceInfoStatus.Trial; }
        protected string LicenseInfoMessage { get => LicenseInfoState.Value.Status.ToMessage(); }
        protected bool AddDisabled
        {
            // Enabled only for an id of at least three characters, each a letter or digit, that is
            // not a duplicate: "ab1" passes, "ab" is too short and "a b" fails on the space.
            get =>
                string.IsNullOrEmpty(_integrationIdTextBox?.Value) ||
                _integrationIdTextBox.Value.Length < 3 ||
                !_integrationIdTextBox.Value.All(c => c != ' ' && char.IsLetterOrDigit(c)) ||
                IsDuplicate;
        }
        protected bool ShowDelete { get; set; } = false;
        protected bool ShowUpload { get; set; } = false;
        protected bool ShowAutosaved { get; set; } = false;
        protected Action ConfirmAutoSave { get; set; } = default!;
        protected bool RequestedHasAutosaved { get; set; } = false;
        protected JobDefinitionOpenFileType ConfirmLoadRequestedAutosaved { get; set; } = default!;
        protected bool LoadedHasAutosaved { get; set; } = false;
        protected LoadedIntegrationSaveOption ConfirmCurrentIntegrationSaveOption { get; set; } = default!;
        protected string ConfirmCurrentIntegrationSaveOptionString { get; set; } = string.Empty;
        protected bool ShowMessages { get; set; } = false;
        protected List<string> IntegrationMessages { get; set; } = default!;
        protected bool HasLoadedIntegration { get => State.Value.JobDefinitionModel?.IntegrationId != null; }
        /// <summary>
        /// The user must retype the selected id exactly, with case-sensitive ordinal equality. With
        /// nothing selected, null never equals the confirmation text, so delete stays blocked.
        /// </summary>
        protected bool CanConfirmDelete { get => _selectedIntegrationId == _deleteConfirmationValue; }
        protected bool CanLoad { get; set; } = false;
        /// <summary>
        /// When no model is loaded and nothing is selected, both sides are null and this reads
        /// true.
        /// </summary>
        protected bool IsSelectedIntegrationLoaded { get => State.Value.JobDefinitionModel?.IntegrationId == _selectedIntegrationId; }
        protected string LoadButtonTitle
        {
            get
            {
                if (!CanLoad)
                    return Resources.LoadButtonTitle;
                else if (IsSelectedIntegrationLoaded)
                    return Resources.ReloadButtonTitle;
                else
                    return Resources.LoadButtonTitle;
            }
        }

        /// <summary>
        /// Component references such as _integrationDropDown are only bound after a render, so the
        /// first dropdown refresh and the JS setup happen here rather than in initialisation.
        /// </summary>
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (firstRender)
            {
                Dispatcher.Dispatch(new LoadLicenseInfoAction());
                IsLoading = true;
                // Each StateHasChanged brackets the refresh so the loading state is shown while
                // the data is fetched, then hidden.
                StateHasChanged();

                await _integrationDropDown!.RefreshDataAsync();

                IsLoading = false;
                StateHasChanged();

                _libraryReference = await JSRuntime.InvokeAsync<IJSObjectReference>("import", "./js/diagrammer.js");
                _dropdownHelperReference = await JSRuntime.InvokeAsync<IJSObjectReference>("import", DROPDOWN_HELPER_JS_PATH);
                // This reference is handed to the helper's setup call so the script can call back
                // into SelectedIntegrationChanged. It is disposed in DisposeAsyncCore.
                _dotNetReference = DotNetObjectReference.Create(this);

                await _dropdownHelperReference.InvokeVoidAsync("setup", INTEGRATION_DROPDOWN_ID, _dotNetReference);
            }
        }

        private async Task OnAddChange(Syncfusion.Blazor.Inputs.InputEventArgs value)
        {
            _addNewIntegrationValue = value.Value!;

            // Checks the typed text against the items the dropdown currently holds, by exact
            // case-sensitive match. AddDisabled reads the resulting IsDuplicate.
            var integrations = await _integrationDropDown!.GetItemsAsync();

            IsDuplicate = integrations.Any(i => i.IntegrationId == value.Value);
        }

        private async Task ClickAdd()
        {
            IsLoading = true;

            // IsLoading stays true until a completion or autosave-failure action for the add is
            // handled.
            Dispatcher.Dispatch(new AddIntegrationAction(_integrationIdTextBox!.Value, LoadedIntegrationSaveOption.Undefined, JobDefinitionOpenFileType.Saved));
        }

        private async void AddComplete(AddIntegrationCompleteAction action)
        {
            // The list is refreshed before the new id is selected, so the selection refers to an
            // item the dropdown has already fetched.
            await _integrationDropDown!.RefreshDataAsync();

            _selectedIntegrationId = action.JobDefinitionModel.IntegrationId;
            _addNewIntegrationValue = string.Empty;
            // The key counter changes after every add, load and delete outcome, whether success or
            // failure.
            _integrationIdTextBoxKey++;
            IsLoading = false;

            if (action.Messages.Count > 0)
            {
                IntegrationMessages = action.Messages;
                ShowMessages = true;
            }
            StateHasChanged();
        }

        private async void AddFailedWithAutosaved(AddFailedWithAutosavedIntegrationAction action)
        {
            IsLoading = false;
            // The autosave dialog's confirm callback is set to the add variant. The load failure
            // path sets the load variant instead, and both only close the dialog.
            ConfirmAutoSave = ClickConfirmAdd;
            RequestedHasAutosaved = action.RequestedIntegrationHasAutosaved;
            LoadedHasAutosaved = action.LoadedIntegrationHasAutosaved;
            ShowAutosaved = true;
            StateHasChanged();
        }

        private async void UpdateDescription(UpdateJobDescriptionAction action)
        {
            await _integrationDropDown!.RefreshDataAsync();
            await RefreshSelectedIntegrationTextAsync(action.IntegrationId, action.Description);
            StateHasChanged();
        }

        /// <summary>
        /// Rewrites the dropdown's displayed text only when the helper is loaded, an id is selected
        /// and it matches ignoring case. For example, with "abc" selected, an update for "ABC" with
        /// description "Orders" shows "ABC - Orders", built from the incoming id.
        /// </summary>
        private async Task RefreshSelectedIntegrationTextAsync(string integrationId, string description)
        {
            if (_dropdownHelperReference is not null &&
                !string.IsNullOrEmpty(_selectedIntegrationId) &&
                string.Equals(_selectedIntegrationId, integrationId, StringComparison.OrdinalIgnoreCase))
            {
                await _dropdownHelperReference.InvokeVoidAsync(
                    "refreshSelectedText",
                    INTEGRATION_DROPDOWN_ID,
                    $"{integrationId} - {description}");
            }
        }

        private async Task RefreshIntegrations()
        {
            // The cache is cleared first, so the refresh that follows does not reuse the manager's
            // cached entries.
            IntegrationDataManager.ClearCache();
            await _integrationDropDown!.RefreshDataAsync();
            StateHasChanged();
        }

        private async Task BeginDelete()
        {
            ShowDelete = true;
        }

        private async Task CancelDelete()
        {
            ShowDelete = false;
        }

        private async Task ClickConfirmDelete()
        {
            IsLoading = true;

            // The confirmation text equals the selected id whenever CanConfirmDelete allows this
            // step.
            Dispatcher.Dispatch(new DeleteIntegrationAction(_deleteConfirmationValue));
        }

        private async void DeleteComplete()
        {
            // On success the selection is cleared and loading is disabled, because the deleted
            // integration is no longer in the list.
            ShowDelete = false;
            CanLoad = false;
            _deleteConfirmationValue = string.Empty;
            _integrationIdTextBoxKey++;
            _selectedIntegrationId = null;

            await _integrationDropDown!.RefreshDataAsync();

            IsLoading = false;
            StateHasChanged();
        }

        private async void DeleteFailed()
        {
            ShowDelete = false;
            // On failure the selection is kept and loading stays possible.
            CanLoad = true;
            _deleteConfirmationValue = string.Empty;
            _integrationIdTextBoxKey++;
            IsLoading = false;
            StateHasChanged();
        }

        private Task OnLoadChange(Syncfusion.Blazor.DropDowns.ChangeEventArgs<string, IntegrationEssenceDto> args)
        {
            _selectedIntegrationId = args.Value;
            // An empty or null pick disables loading.
            CanLoad = !string.IsNullOrEmpty(args.Value);
            return Task.CompletedTask;
        }

        [JSInvokable]
        public async Task SelectedIntegrationChanged(string integrationId)
        {
            // Unlike OnLoadChange, this path enables loading without checking the id for
            // emptiness. It closes the popup and pauses 100 ms before recording the selection.
            await _integrationDropDown!.HidePopupAsync();
            await Task.Delay(100);

            _selectedIntegrationId = integrationId;
            CanLoad = true;
            StateHasChanged();
        }

        private async Task BeginLoad()
        {
            IsLoading = true;

            // Requires a selected id, which OnLoadChange or SelectedIntegrationChanged supply.
            // Reloading the already loaded integration uses the same action.
            Dispatcher.Dispatch(new LoadIntegrationAction(_selectedIntegrationId!, LoadedIntegrationSaveOption.Undefined, JobDefinitionOpenFileType.Saved));
        }

        private async void LoadComplete(LoadIntegrationCompleteAction action)
        {
            IsLoading = false;
            // The selection is taken from the loaded model rather than the requested id.
            _selectedIntegrationId = action.JobDefinitionModel.IntegrationId;
            _addNewIntegrationValue = string.Empty;
            _integrationIdTextBoxKey++;

            if (action.Messages.Count > 0)
            {
                IntegrationMessages = action.Messages;
                ShowMessages = true;
            }

            StateHasChanged();
        }

        private async void LoadFailedWithAutosaved(LoadFailedWithAutosavedIntegrationAction action)
        {
            IsLoading = false;
            ConfirmAutoSave = ClickConfirmLoad;
            RequestedHasAutosaved = action.RequestedIntegrationHasAutosaved;
            LoadedHasAutosaved = action.LoadedIntegrationHasAutosaved;
            ShowAutosaved = true;
            StateHasChanged();
        }

        private async Task BeginSave()
        {
            // Unlike add, load and delete, saving does not set IsLoading.
            Dispatcher.Dispatch(new SaveIntegrationDefinitionAction());
        }

        private async Task BeginUpload()
        {
            ShowUpload = true;
        }

        private async Task CancelUpload()
        {
            ShowUpload = false;
        }

        private async Task CancelAutoSave()
        {
            ShowAutosaved = false;
        }

        private async Task CloseAutoSave()
        {
            ShowAutosaved = false;
            await Task.CompletedTask;
        }

        private void ClickConfirmAdd()
        {
            ShowAutosaved = false;
        }

        private void ClickConfirmLoad()
        {
            ShowAutosaved = false;
        }

        private async Task CancelMessages()
        {
            ShowMessages = false;
            await Task.CompletedTask;
        }

        /// <summary>
        /// Each step has its own try block so that a failing JS call, for example after the circuit
        /// has disconnected, does not skip the later releases. The helper's teardown runs before
        /// its module is disposed, and the base class is disposed last.
        /// </summary>
        protected override async ValueTask DisposeAsyncCore(bool disposing)
        {
            try
            {
                if (_dropdownHelperReference is not null)
                {
                    await _dropdownHelperReference.InvokeVoidAsync("teardown");
                    await _dropdownHelperReference.DisposeAsync();
                }
            }
            catch
            {
            }

            try
            {
                _dotNetReference?.Dispose();
            }
            catch
            {
            }

            try
            {
                if (_libraryReference is not null)
                    await _libraryReference.DisposeAsync();
            }
            catch
            {
            }

            await base.DisposeAsyncCore(disposing);
        }
    }
}
