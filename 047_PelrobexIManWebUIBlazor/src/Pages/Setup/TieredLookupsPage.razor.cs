/*
 * Lets the user pick a tiered lookup from a dropdown and edit it through Fluxor state, while
 * guarding unsaved edits. On creation it dispatches a fetch of the lookups. When EditState reports
 * changes, picking another lookup opens a confirm dialog that carries the chosen item; otherwise
 * the lookup is initialised at once. A navigation away is checked the same way: with unsaved
 * changes and a signed-in user, it is blocked, the target is stored in _navigationTarget and the
 * same dialog is shown. OnConfirmedSave then uses _navigationTarget to tell a blocked navigation
 * from a dropdown switch and dispatches the matching save, initialise or unload actions.
 */
using Fluxor;
using Fluxor.Blazor.Web.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Routing;
using Pelrobex.Data;
using Pelrobex.Data.Lookups;
using Pelrobex.Data.Model.Lookups;
using Pelrobex.IManWebUI.Blazor.Components;
using Pelrobex.IManWebUI.Blazor.Store;
using Pelrobex.IManWebUI.Blazor.Store.EditLookupKeyDefinitionUseCase;
using Pelrobex.IManWebUI.Blazor.Store.EditUseCase;
using Syncfusion.Blazor.DropDowns;

namespace Pelrobex.IManWebUI.Blazor.Pages.Setup
{
    [Route("/Setup/TieredLookups")]
    public partial class TieredLookupsPage : FluxorComponent
    {

        #region Components
        private SfDropDownList<string, LookupKeyDefinitionDto> _tieredLookupDropDown; // tieredLookup Ddl
        private LookupKeyDefinitionsEditForm LookupKeyDefinitionEditForm;
        private FormEditParentControl FormEditParentControl;
        /// <summary>
        /// Dialog shared by the dropdown switch and the navigation guard; its Item holds the chosen
        /// dropdown lookup, and it is null when the dialog is opened for a navigation.
        /// </summary>
        private ConfirmDialog<LookupKeyDefinitionDto> _confirmSaveDialog;
        #endregion

        #region Parameters

        [Parameter]
        public string pageRoute { get; set; }

        #endregion

        #region Variables
        protected LookupKeyDefinitionDto NewLookupKeyDefinition { get; set; }
        /// <summary>
        /// Set once a lookup has been picked with no pending changes.
        /// </summary>
        protected bool ShowFormEditParentControl {  get; set; }
        #endregion

        #region Injections

        [Inject]
        public NavigationManager NavigationManager { get; set; }

        [Inject]
        protected IState<EditLookupKeyDefinitionState> EditLookupKeyDefinitionState { get; set; }

        [Inject]
        protected IState<EditState> EditState { get; set; }

        [Inject]
        protected IDispatcher Dispatcher { get; set; }

        #endregion

        #region LocationChangingHandler
        /// <summary>
        /// Target of the blocked navigation while the dialog is open; an empty value means the
        /// dialog came from the dropdown.
        /// </summary>
        private string _navigationTarget;
        #region Inject AuthenticationStateProvider
        [Inject]
        public AuthenticationStateProvider AuthenticationStateProvider { get; set; }

        #endregion
        /// <summary>
        /// The guard applies only when all of these hold: the target is not an authorize or login
        /// route, there are unsaved changes, the navigation was intercepted, and the target differs
        /// from the one already stored, so a navigation to the stored target is not blocked a
        /// second time.
        /// </summary>
        protected async Task LocationChangingHandler(LocationChangingContext locationChangingContext)
        {
            // Do Not Guard if target path is authorize or login.
            if (!(locationChangingContext.TargetLocation.Contains("authorize") ||
                  locationChangingContext.TargetLocation.Contains("login"))
                && EditState.Value.HasChanges
                && locationChangingContext.IsNavigationIntercepted
                && !(locationChangingContext.TargetLocation == _navigationTarget))
            {
                var authState = await AuthenticationStateProvider.GetAuthenticationStateAsync();

                // A signed-out user is not prompted: edits are unloaded and the navigation goes
                // ahead.
                if (!authState.User.Identity.IsAuthenticated)
                {
                    _navigationTarget = string.Empty;
                    Dispatcher.Dispatch(new UnloadForNavigateAwayAction());
                    await Task.CompletedTask;
                }
                else
                {
                    _navigationTarget = locationChangingContext.TargetLocation;
                    // Navigation is held here; the user's answer in the dialog decides whether it
                    // resumes, and Show gets null because no dropdown item is involved.
                    locationChangingContext.PreventNavigation();
                    _confirmSaveDialog.Show(null);
                }
            }
            else
            {
                // Unguarded navigations still unload the edit state before leaving the page.
                _navigationTarget = string.Empty;
                Dispatcher.Dispatch(new UnloadForNavigateAwayAction());
                await Task.CompletedTask;
            }
        }

        /// <summary>
        /// Yes with a stored target hands both the save and the navigation to
        /// SaveKeysAndNavigateAwayAction; yes with no target saves, then opens the lookup the user
        /// chose in the dropdown.
        /// </summary>
        protected async Task OnConfirmedSave(bool confirmed)
        {
            if (confirmed)
            {
                if (!string.IsNullOrEmpty(_navigationTarget))
                {
                    Dispatcher.Dispatch(new SaveKeysAndNavigateAwayAction(_navigationTarget));
                }
                else
                {
                    Dispatcher.Dispatch(new InitialiseTieredLookupAction(_confirmSaveDialog.Item, SaveChanges: true));
                }
            }
            else
            {
                // Declining always discards the pending edits first, then either resumes the
                // navigation or switches lookups.
                Dispatcher.Dispatch(new UnloadForNavigateAwayAction());
                // When the user declines, navigation resumes to the stored target; a dropdown change
                // (no target) opens the chosen lookup without saving.
                if (string.IsNullOrEmpty(_navigationTarget))
                    Dispatcher.Dispatch(new InitialiseTieredLookupAction(_confirmSaveDialog.Item, SaveChanges: false));
                else
                    NavigationManager.NavigateTo(_navigationTarget, false, false);
                _navigationTarget = string.Empty;
            }
            await Task.CompletedTask;
        }

        private async Task<bool> CanNavigateAwayAsync()
        {
            return await Task.FromResult(true);
        }

        #endregion

        #region Event Handlers

        protected override void OnInitialized()
        {
            base.OnInitialized();
            // Loads the lookup list for the dropdown once, when the page is created.
            Dispatcher.Dispatch(new FetchTieredLookupsAction());
        }

        protected async Task OntieredLookupChanging(Syncfusion.Blazor.DropDowns.SelectEventArgs<LookupKeyDefinitionDto> evtArgs)
        {
            // With unsaved changes the switch waits for the dialog; the chosen item travels
            // through Show and is read back from _confirmSaveDialog.Item in OnConfirmedSave.
            if (EditState.Value.HasChanges)
            {
                _confirmSaveDialog.Show(evtArgs.ItemData);
            }
            else
            {
                Dispatcher.Dispatch(new InitialiseTieredLookupAction(evtArgs.ItemData, SaveChanges: false));
                ShowFormEditParentControl = true;
                await Task.Delay(1); // Emulate Causing Transition as well to allow state to reset (Stateful Component)

            }
        }
        #endregion

        #region Props
        /// <summary>
        /// The page counts as loading while either the lookup definition state or the edit state is
        /// loading.
        /// </summary>
        protected bool IsLoading => EditLookupKeyDefinitionState.Value.IsLoading || EditState.Value.IsLoading;
        #endregion
    }

}
