/*
 * Code-behind for a Blazor page that edits the audit settings of a job definition held in a Fluxor
 * store: report groups with their email groups and subjects, the alert group, transform failure
 * handling, audit report and debug flags. It reads the header part of the editor state through a
 * state selection, and nearly every edit is sent to the store as a dispatched action rather than
 * changing the model here. When the selected state changes, the selected report group, email group
 * index and alert group index are derived again from the store and the page re-renders. Email
 * group indices come from the Syncfusion email group drop-down's items, so they can only be
 * computed once that drop-down has rendered.
 */
using Pelrobex.IManWebUI.Blazor.Components;
using Fluxor;
using Fluxor.Blazor.Web.Components;
using Microsoft.AspNetCore.Components;
using Pelrobex.Resources;
using Pelrobex.Data.Model.EmailGrp;
using Pelrobex.IManWebUI.Blazor.Store.JobDefinitionEditorUseCase;
using Pelrobex.JobDefinition.Model;
using Syncfusion.Blazor.DropDowns;
using Syncfusion.Blazor.Inputs;
using Syncfusion.Blazor.Navigations;
using Microsoft.JSInterop;

namespace Pelrobex.IManWebUI.Blazor.Pages.Design
{
    public partial class Audit : AsyncDisposableFluxorComponent
    {
        /// <summary>
        /// Every user edit on this page goes to the store through this dispatcher; the page keeps
        /// no copy of the definition of its own.
        /// </summary>
        [Inject]
        protected IDispatcher Dispatcher { get; set; } = null!;
        /// <summary>
        /// Narrowed to the state's Header in OnInitialized; all State.Value reads below go through
        /// that header.
        /// </summary>
        [Inject]
        private IStateSelection<JobDefinitionEditorState, JobDefinitionHeader> State { get; set; } = null!;

        /// <summary>
        /// Text typed for a new report group; reset to empty on init and when a new group is
        /// started.
        /// </summary>
        private string? _addNewReportGroupValue;
        /// <summary>
        /// Read with the null-forgiving operator in AddNewReportGroupValueAsync, so it must hold
        /// the rendered text box by then.
        /// </summary>
        private SfTextBox? _reportGroupTextBox;
        protected ReportGroupModel? SelectedReportGroupModel { get; set; }
        private int _reportGroupTextBoxKey = 0;
        /// <summary>
        /// Null until computed; once set from FindIndex, -1 means no matching item.
        /// </summary>
        protected int? SelectedReportGroupIndex { get; set; } = null;
        protected int? SelectedEmailGroupIndex { get; set; } = null;
        protected int? SelectedAlertGroupIndex { get; set; } = null;
        protected string? EmailSubject { get; }
        /// <summary>
        /// Set by OnNewReportGroupInputHandlerAsync on each keystroke.
        /// </summary>
        public bool IsDuplicate { get; set; }
        protected bool AddDisabled { get; }
        public bool ShowSpinner { get; set; } = false;
        /// <summary>
        /// Toggled by mouse enter and leave on the report group area, and cleared when a delete is
        /// dispatched.
        /// </summary>
        protected bool ShowDeleteReportGroup { get; set; } = false;
        private SfDropDownList<string, ReportGroupModel>? _reportGroupDropDown;
        /// <summary>
        /// Source of the email group list used for index lookups and for the default email group;
        /// it exists only after the first render.
        /// </summary>
        private SfDropDownList<string, SimpleEmailGroupDto>? _emailGroupDropDown;
        protected override void OnInitialized()
        {
            base.OnInitialized();

            // The selection must be set before StateChanged is hooked, so the handler only fires
            // for changes to the header.
            State.Select(state => state.Header);

            State.StateChanged += OnStateHasChanged;

            // These subscriptions keep the selected indices in step when report group or alert
            // group actions pass through the store.
            SubscribeToAction<UpdateReportGroupValueActionComplete>(OnUpdateReportGroupValueActionComplete);
            SubscribeToAction<UpdateAlertGroupAction>(OnUpdateAlertGroupAction);

            _addNewReportGroupValue = string.Empty;
        }

        /// <summary>
        /// Do not remove next line, the RefreshDataAsync does not work as expected
        /// If you remove it, selecting a new report group will NOT update the email group drop down
        /// This doesn't work that way because the SfDropDownList is not rendered with the data on first render
        /// after the state has been loaded (so after the first render). However, the data is available in the store.. 
        /// So we need to call RefreshDataAsync again to reload the data from the store and update the email group drop down
        /// If you remove it, selecting a new report group will NOT update the email group drop down
        /// and neither will the alert group dropdown
        /// </summary>
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            // Component references are only filled after the first render, so the refresh and
            // index lookup wait until then.
            if (firstRender)
            {
                await _emailGroupDropDown!.RefreshDataAsync();
                if (SelectedReportGroupModel is not null)
                {
                    await SetEmailGroupIndex();
                    // A selected group with no email group gets the first drop-down item's Id, set
                    // directly on the model object; with items [A, B] its EmailGroup becomes A's
                    // Id, or null if the list is empty.
                    if (string.IsNullOrEmpty(SelectedReportGroupModel?.EmailGroup))
                    {
                        var oFirst = SelectedReportGroupModel;
                        var groups = await _emailGroupDropDown.GetItemsAsync();
                        oFirst!.EmailGroup = groups.FirstOrDefault()?.Id;
                        this.StateHasChanged();
                    }
                }
            }
        }

        /// <summary>
        /// Unhooking stops store changes from running OnStateHasChanged on a disposed component.
        /// </summary>
        protected override ValueTask DisposeAsyncCore(bool disposing)
        {
            if (disposing)
                State.StateChanged -= OnStateHasChanged;
            return base.DisposeAsyncCore(disposing);
        }

        public async void OnNewReportGroupClicked(ClickEventArgs args)
        {
            _addNewReportGroupValue = string.Empty;
            ResetSelectionFromState();

            await Task.CompletedTask;
        }

        /// <summary>
        /// A new group gets the typed name, the first email group's Id (null when the drop-down has
        /// no items) and the default subject from the resources.
        /// </summary>
        public async Task AddNewReportGroupValueAsync()
        {
            var reportGroupName = _reportGroupTextBox!.Value;
            var emailGroupId = await _emailGroupDropDown!.GetItemsAsync();
            var firstEmailGroupId = emailGroupId.FirstOrDefault()?.Id;
            var emailSubject = GlobalResources.AUD_LOG_TRANSFORM_RESULTS_DEFAULT_SUBJECT;
            Dispatcher.Dispatch(new AddReportGroupAction(ReportGroupName: reportGroupName!, EmailGroupId: firstEmailGroupId,
                EmailSubject: emailSubject));

            await Task.CompletedTask;
        }

        /// <summary>
        /// After the report group list binds, the email group list is reloaded so its index matches
        /// the current selection.
        /// </summary>
        protected async Task OnReportGroupDropDownDataBound()
        {
            if (_emailGroupDropDown is null)
                return;

            await _emailGroupDropDown.RefreshDataAsync();
            if (SelectedReportGroupModel is not null)
            {
                await SetEmailGroupIndex();
            }

            StateHasChanged();
        }

        /// <summary>
        /// Handles the completion action this page dispatches in OnUpdateReportGroupValueComplete:
        /// it selects the matching group by id, recomputes indices, then hides the spinner.
        /// </summary>
        private async void OnUpdateReportGroupValueActionComplete(UpdateReportGroupValueActionComplete x)
        {
            SelectedReportGroupModel = State.Value.JobDefinitionModel.ReportGroups.FirstOrDefault(rg =>
                rg.ReportGroupId == x.ReportGroupId);
            SetReportGroupSelectedIndex();
            await SetEmailGroupIndex();

            SelectedAlertGroupIndex =
                AlertReportGroups.FindIndex(rg => rg.ReportGroupId == State.Value.JobDefinitionModel.AlertGroup);
            ShowSpinner = false;
        }

        private async void OnUpdateAlertGroupAction(UpdateAlertGroupAction x)
        {
            SelectedAlertGroupIndex = AlertReportGroups.FindIndex(rg => rg.ReportGroupId == x.AlertGroupId);

            await Task.CompletedTask;
        }

        protected async Task OnMouseEnterReportGroup()
        {
            ShowDeleteReportGroup = true;

            await Task.CompletedTask;
        }

        protected async Task OnMouseLeaveReportGroup()
        {
            ShowDeleteReportGroup = false;

            await Task.CompletedTask;
        }

        /// <summary>
        /// True only when more than one report group exists and one is selected, e.g. 2 groups with
        /// one selected gives true, 1 group gives false, so the last group cannot be deleted.
        /// </summary>
        public bool CanDeleteReportGroup =>
            ((State.Value.JobDefinitionModel.ReportGroups.Count > 1) && (SelectedReportGroupModel is not null));

        public async Task DeleteReportGroupAsync()
        {
            ShowDeleteReportGroup = false;
            this.Dispatcher.Dispatch(new DeleteReportGroupAction(SelectedReportGroupModel!.ReportGroupId));
            await Task.CompletedTask;
        }

        /// <summary>
        /// True only for a definition that has been loaded and is not new.
        /// </summary>
        protected bool HasLoadedIntegration => State.Value.HasLoadedDefinition && !State.Value.IsNewDefinition;

        public async Task SaveIntegration()
        {
            Dispatcher.Dispatch(new SaveIntegrationDefinitionAction());
            await Task.CompletedTask;
        }

        #region AlertGroup
        public List<ReportGroupModel> AlertReportGroups => new();

        public async Task OnContinueNoDataChange(bool value)
        {
            Dispatcher.Dispatch(new UpdateContinueNoDataAction(value));
            await Task.CompletedTask;
        }
        #endregion

        public async Task OnWriteDebugDataChange(bool value)
        {
            Dispatcher.Dispatch(new UpdateWriteDebugDataChange(value));
            await Task.CompletedTask;
        }

        /// <summary>
        /// The duplicate check ignores case, so typing "sales" when "Sales" exists sets IsDuplicate
        /// to true.
        /// </summary>
        public async Task OnNewReportGroupInputHandlerAsync(InputEventArgs value)
        {
            _addNewReportGroupValue = value.Value;
            IsDuplicate = State.Value.JobDefinitionModel.ReportGroups.Any(x =>
                x.ReportGroupId.Equals(value.Value, StringComparison.OrdinalIgnoreCase));
            await Task.CompletedTask;
        }

        public async Task OnActionTransformFailureChange(ChangeEventArgs<eTransformFailure, EnumOption<eTransformFailure>> e)
        {
            // A change event that carries the value the store already holds dispatches nothing.
            if (e.Value == State.Value.JobDefinitionModel.TransformFailure)
                return;

            Console.WriteLine("OnActionTransformFailureChange - " + e.Value);
            Dispatcher.Dispatch(new UpdateTransformFailureChange(e.Value));
            await Task.CompletedTask;
        }

        /// <summary>
        /// Same guard as the transform failure handler, against the stored default error action.
        /// </summary>
        public async Task OnDefaultTransformErrorActionChange(ChangeEventArgs<eTransformErrorAction, EnumOption<eTransformErrorAction>> e)
        {
            if (e.Value == State.Value.JobDefinitionModel.DefaultTransformErrorAction)
                return;

            Console.WriteLine("OnDefaultTransformErrorActionChange - " + e.Value);
            Dispatcher.Dispatch(new UpdateTransformErrorActionChange(e.Value));
            await Task.CompletedTask;
        }

        public async Task OnProduceAuditReportChange(ChangeEventArgs<eJobSendAuditReport,
            EnumOption<eJobSendAuditReport>> e)
        {
            // Same guard, against the stored audit report setting.
            if (e.Value == State.Value.JobDefinitionModel.SendAuditReport)
                return;

            Console.WriteLine("OnProduceAuditReportChange - " + e.Value);
            Dispatcher.Dispatch(new UpdateProduceAuditReportChange(e.Value));
            await Task.CompletedTask;
        }

        public async Task OnAlertGroupChanged(ChangeEventArgs<string, ReportGroupModel> e)
        {
            // Same guard, against the stored alert group id.
            if (e.Value == State.Value.JobDefinitionModel.AlertGroup)
                return;
            
            System.Console.WriteLine("OnAlertGroupChanged - " + e.Value);
            Dispatcher.Dispatch(new UpdateAlertGroupAction(e.Value));
            await Task.CompletedTask;
        }

        /// <summary>
        /// The store event can arrive outside the renderer's context, so the re-render is
        /// marshalled with InvokeAsync after the selection is rebuilt.
        /// </summary>
        private async void OnStateHasChanged(object? sender, EventArgs e)
        {
            await ResetSelectionFromState();
            await InvokeAsync(StateHasChanged);
        }

        protected async Task OnUpdateReportGroupValueComplete(ChangeEventArgs<string, ReportGroupModel> e)
        {
            // Round trip: the selected id goes to the store, and the subscription set up in
            // OnInitialized updates the selection when the action is dispatched.
            this.Dispatcher.Dispatch(new UpdateReportGroupValueActionComplete(e.Value!));

            await Task.CompletedTask;
        }

        private async Task ResetSelectionFromState()
        {
            // The selection follows the store's SelectedReportGroup id; when no group matches, the
            // model is null and the email group index is left as it was.
            SelectedReportGroupModel =
                State.Value.JobDefinitionModel.ReportGroups.FirstOrDefault(x =>
                    x.ReportGroupId == State.Value.SelectedReportGroup);

            SetReportGroupSelectedIndex();
            if (SelectedReportGroupModel is not null)
                await SetEmailGroupIndex();
            SelectedAlertGroupIndex = AlertReportGroups.FindIndex(x =>
                x.ReportGroupId == State.Value.JobDefinitionModel.AlertGroup);
        }

        /// <summary>
        /// Finds the drop-down item whose Id equals the selected group's EmailGroup; with items [A,
        /// B, C] and EmailGroup equal to B's Id the index is 1, and with no match it is -1.
        /// </summary>
        private async Task SetEmailGroupIndex()
        {
            var groups = await _emailGroupDropDown!.GetItemsAsync();
            this.SelectedEmailGroupIndex =
                groups.ToList().FindIndex(x => x.Id == this.SelectedReportGroupModel!.EmailGroup!);
        }

        public async Task EmailSubjectChanged(string value)
        {
            // The subject update is keyed by the selected group's id, so a report group must be
            // selected.
            this.Dispatcher.Dispatch(new UpdateEmailSubjectAction(SelectedReportGroupModel!.ReportGroupId, value));
            await Task.CompletedTask;
        }
    }
}
