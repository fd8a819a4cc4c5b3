/*
 * Splits all users into selected and unselected lists for one security role, using the
 * IntegrationSecurities rows of the job definition held in the Fluxor store. On initialisation it
 * subscribes to the load-complete and securities-update-complete actions, reads every user through
 * UserDataManager and builds both lists. Each of those actions, and each change of role in the
 * dropdown, rebuilds the lists from the cached Users and re-renders. Saving is only dispatched to
 * the store.
 */
using Fluxor;
using Fluxor.Blazor.Web.Components;
using Microsoft.AspNetCore.Components;
using Syncfusion.Blazor.DropDowns;
using Pelrobex.IManWebUI.Blazor.Data;
using Pelrobex.IManWebUI.Blazor.Store.JobDefinitionEditorUseCase;
using Pelrobex.Resources;
using Pelrobex.Authorization.Data.Models.ViewModels;

namespace Pelrobex.IManWebUI.Blazor.Pages.Design
{
	public partial class Security : FluxorComponent
	{
        [Inject]
        protected IDispatcher Dispatcher { get; set; } = null!;

        [Inject]
        private IStateSelection<JobDefinitionEditorState, JobDefinitionHeader> State { get; set; } = null!;

        [Inject]
        protected UserDataManager UserDataManager { get; set; } = null!;

        protected bool HasLoadedIntegration => true;

        protected List<UserDetailsViewModel> Users { get; set; } = [];

        protected eSecurityRoles SelectedSecurityRole { get; set; } = eSecurityRoles.eScheduleJob;

        protected List<UserProjection> UnselectedUsers { get; set; } = [];

        protected List<UserProjection> SelectedUsers { get; set; } = [];

        /// <summary>
        /// Test id and accessible label for the unselected-users listbox.
        /// </summary>
        private readonly Dictionary<string, object> listbox1Attr = new()
        {
            { "data-testid", "integration-unselected-users-listbox" },
            { "aria-label", "Unselected integration users" }
        };

        private readonly Dictionary<string, object> listbox2Attr = new()
        {
            { "data-testid", "integration-selected-users-listbox" },
            { "aria-label", "Selected integration users" }
        };

        private SfListBox<string[], UserProjection> _selectedUsersDropDown = null!;

        protected override async Task OnInitializedAsync()
        {
            // Narrows the subscription to the job definition header, whose model holds the
            // integration's IntegrationSecurities.
            State.Select(s => s.Header);

            // Both completion actions rebuild the lists, so a reload or a saved security change
            // shows up without reading the users again.
            SubscribeToAction<UpdateIntegrationSecuritiesCompleteAction>(OnUpdateIntegrationSecuritiesComplete);
            SubscribeToAction<LoadIntegrationCompleteAction>(OnLoadIntegrationComplete);

            // The cast requires ReadAsync to return a List<UserDetailsViewModel>; any other result
            // type throws InvalidCastException.
            var allResult = await UserDataManager.ReadAsync(new Syncfusion.Blazor.DataManagerRequest());
            Users = (List<UserDetailsViewModel>)allResult;

            // Users must be loaded before this call, because both lists are filtered from Users.
            SetUsersLists();

            await RefreshStateAsync();
        }

        /// <summary>
        /// InvokeAsync runs StateHasChanged on the component's dispatcher, because the store action
        /// may be raised outside it.
        /// </summary>
        private async void OnUpdateIntegrationSecuritiesComplete(UpdateIntegrationSecuritiesCompleteAction obj)
        {
            SetUsersLists();

            await InvokeAsync(StateHasChanged);
        }

        private async void OnLoadIntegrationComplete(LoadIntegrationCompleteAction obj)
        {
            SetUsersLists();

            await InvokeAsync(StateHasChanged);
        }

        /// <summary>
        /// Rebuilds both lists from Users for the current role: the users with an
        /// IntegrationSecurities row of that role are selected, the rest unselected.
        /// </summary>
        private void SetUsersLists()
        {
            if (UnselectedUsers != null)
            {
                UnselectedUsers.Clear();
            }
            else
            {
                UnselectedUsers = [];
            }

            if (SelectedUsers != null)
            {
                SelectedUsers.Clear();
            }
            else
            {
                SelectedUsers = [];
            }

            // A missing model or missing IntegrationSecurities gives an empty id list, so every
            // user ends up unselected. Example: rows (u1, role A) and (u2, role B) with role A
            // selected give [u1].
            var roleUserIds = State.Value.JobDefinitionModel?.IntegrationSecurities?
                .Where(w => w.RoleId == (int)SelectedSecurityRole).Select(s => s.UserId).ToList() ?? [];

            // The two filters are complements, so each user appears in exactly one of the lists.
            SelectedUsers = [.. Users.Where(w => roleUserIds.Contains(w.Id)).Select(s => new UserProjection
            {   UserId = s.Id,
                UserName = s.UserName,
            }).OrderBy(o => o.UserName)];

            UnselectedUsers = [.. Users.Where(w => !roleUserIds.Contains(w.Id)).Select(s => new UserProjection
            {   UserId = s.Id,
                UserName = s.UserName,
            })];

            // The unselected list is sorted by name afterwards, as the selected one is.
            UnselectedUsers = [.. UnselectedUsers.OrderBy(o => o.UserName)];

            // The listbox reference may still be null before it has rendered. Its refresh is
            // started here but not awaited.
            _selectedUsersDropDown?.RefreshDataSourceAsync();
        }
		

        private Task RefreshStateAsync() => InvokeAsync(StateHasChanged);

        protected async Task EditedIntegration(int extra)
        {
            // Dispatches the save without waiting for it to finish.
            Dispatcher.Dispatch(new SaveIntegrationDefinitionAction());

            await Task.CompletedTask;
        }

        protected async Task SecurityRoleDropdown_ValueChange(ChangeEventArgs<eSecurityRoles, EnumOption<eSecurityRoles>> e)
        {
            // The role decides which IntegrationSecurities rows count as selected, so both lists
            // are rebuilt before the re-render.
            SelectedSecurityRole = e.Value;
            SetUsersLists();

            StateHasChanged();

            await Task.CompletedTask;
        }
    }

    /// <summary>
    /// Id and name pair shown in the two listboxes.
    /// </summary>
    public record UserProjection
    {
        public string UserId { get; set; }

        public string UserName { get; set; }
    }
}
