using Pelrobex.IManWebUI.Blazor.Components;
using System.Net.Http.Json;
using System.Text.Json;
using Fluxor;
using Fluxor.Blazor.Web.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.JSInterop;
using Pelrobex.IManWebUI.Blazor.Store.ChatFeatureUseCase;
using Pelrobex.IManWebUI.Blazor.Store.JobDefinitionEditorUseCase;
using Pelrobex.IManWebUI.Blazor.Store.LicenseInfoUseCase;
using Pelrobex.IManWebUI.Blazor.Store.TransformPreviewUseCase;
using Pelrobex.IManWebUI.Blazor.Store.TransformSetupUseCase;
using Pelrobex.JobDefinition.Model;
using Syncfusion.Blazor.Navigations;
using Syncfusion.Blazor.Popups;
using TabItem = Syncfusion.Blazor.Navigations.TabItem;

namespace Pelrobex.IManWebUI.Blazor.Pages.Design;

[Route("/Design")]
public partial class Design : AsyncDisposableFluxorComponent
{
    private const int OPTIONS_TAB_INDEX         = 0;
    private const int TFM_SETUP_TAB_INDEX       = 1;
    private const int SECURITY_TAB_INDEX        = 3;

    /// <summary>
    /// Index of the first per-Transform editor tab. Tabs 0 to 4 are fixed;
    /// transform tabs are appended after the last fixed tab.
    /// </summary>
    private const int TRANSFORM_TAB_START_INDEX = 5;

    /// <summary>
    /// Web defaults use camel-case names, which the diagram JSON sent to the JS modules relies on.
    /// </summary>
    private static readonly JsonSerializerOptions _jsonSerializerOptions = new
                                                                           (JsonSerializerDefaults.Web);

    private SfTab                           _tabControl;
    private DotNetObjectReference<Design>   _designPageReference;
    private bool                            _bypassTabCloseGate;
    private IJSObjectReference?             _diagrammerReference;
    private IJSObjectReference?             _tabManagerReference;
    private string                          _navigationTarget       = string.Empty;
    private bool                            _isChatOpen;

    // True once the diagrammer has been created.
    private bool                            _diagramHasBeenRendered;

    protected override async ValueTask DisposeAsyncCore(bool disposing)
    {
        if (disposing)
        {
            // Each dispose is wrapped separately so that a failure in one does not stop the other
            // or the base disposal.
            try { _tabControl?.Dispose(); } catch { }
            try { _designPageReference?.Dispose(); } catch { }
            // _diagrammerReference is disposed in UnloadDiagrammer
        }

        await base.DisposeAsyncCore(disposing);
    }
    
    #region Services and State

    [Inject]
    protected IDispatcher               Dispatcher                      { get; set; }

    [Inject]
    private IState<LicenseInfoState>    LicenseState                    { get; set; }

    [Inject]
    private IStateSelection<JobDefinitionEditorState,
                            JobDefinitionHeader>
                                        DesignerState                   { get; set; }

    [Inject]
    private IState<ChatFeatureState>    ChatFeatureState                { get; set; }

    [Inject]
    private IState<TransformPreviewRunState>
                                        PreviewRunState                 { get; set; }

    [Inject]
    public IJSRuntime                   JSRuntime                       { get; set; }

    [Inject]
    public NavigationManager            NavigationManager               { get; set; }

    [Inject]
    public AuthenticationStateProvider  AuthenticationStateProvider     { get; set; }
    [Inject]
    public IHttpClientFactory           HttpClientFactory               { get; set; }

    private bool                        ShowNavigationPrompt            { get; set; }

    private bool                        IntegrationHasChanges           { get; set; }

    private LoadedIntegrationSaveOption ConfirmNavigateSaveType         { get; set; }

    protected         int               SelectedTab                     { get; set; }
    
    protected bool ShowTransformSetupLoading { get; set; }

    #endregion

    #region State Accessors

    /// <summary>
    /// Exposes the chat feature state to the razor template.
    /// </summary>
    protected bool ChatEnabled       => ChatFeatureState.Value.Enabled;

    /// <summary>
    /// True once an integration definition has been loaded into the store.
    /// </summary>
    protected bool HasLoadedIntegration => DesignerState.Value.HasLoadedDefinition &&
                                           !DesignerState.Value.IsNewDefinition;

    /// <summary>
    /// True while a Load Integration request is outstanding.
    /// </summary>
    protected bool IsLoadingIntegration => DesignerState.Value.IsLoading &&
                                           DesignerState.Value.IsIdle;

    #endregion

    #region Lifecycle

    /// <summary>
    /// First-render wiring: load the diagrammer + tab-manager JS modules from the
    /// static web assets.
    /// </summary>
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (firstRender)
        {
            // The modules are imported only after the first render, since JS interop is not
            // available before then.
            _diagrammerReference = await JSRuntime.InvokeAsync<IJSObjectReference>("import", "./js/diagrammer.js");
            _tabManagerReference = await JSRuntime.InvokeAsync<IJSObjectReference>("import", "./js/tab-manager.js");
        }
    }

    #endregion

    #region Fluxor Setup

    protected override async Task OnInitializedAsync()
    {
        // Selects the job definition model so that the header-typed DesignerState follows changes
        // to that part of the store.
        DesignerState.Select(s => s.Header);

        SubscribeToAction<LoadIntegrationCompleteAction>(x => EnsureTransformTabsThenShowSetup(x));
        SubscribeToAction<AddIntegrationCompleteAction>(async _ => await CloseTransformTabs());
        SubscribeToAction<DeleteIntegrationCompleteAction>(async _ => await CloseTransformTabs());
        // Tab changes requested through the store are routed to the same handler as tab selection.
        SubscribeToAction<ChangeTabAction>(x => OnSelectionChanged(x));

        // The reference is created before the diagrammer is used, because createSetDiagrammer and
        // resetDiagrammer receive it as their callback target.
        _designPageReference = DotNetObjectReference.Create(this);

        Dispatcher.Dispatch(new GetLoadedIntegration());
        Dispatcher.Dispatch(new LoadChatFeatureAction());

        await LoadInitialStateAsync();
    }

    #endregion

    #region Tab Control

    /// <summary>
    /// Closes any open per-transform tabs and, if the diagram has already been created,
    /// resets it with the newly loaded model and shows the Transform Setup tab.
    /// </summary>
    private async void EnsureTransformTabsThenShowSetup(LoadIntegrationCompleteAction x)
    {
        // Ensure any previously opened transform tabs are closed so 
        // that transforms from the previous integration are no longer available.
        await CloseTransformTabs();

        // Before the diagram has been created there is nothing to reset; the new model is drawn
        // when Transform Setup is first selected.
        if (_diagramHasBeenRendered)
        {
            var json = System.Text.Json.JsonSerializer.Serialize(x.JobDefinitionModel.DiagramModel, _jsonSerializerOptions);
            await _diagrammerReference!.InvokeVoidAsync("resetDiagrammer", _designPageReference, json);
            Dispatcher.Dispatch(new LoadDiagramCompleteAction());
            Dispatcher.Dispatch(new ChangeTabAction(TFM_SETUP_TAB_INDEX));
        }
    }

    /// <summary>
    /// Closes every per-transform tab, cancelling any preview still running in it and
    /// evicting its editor state.
    /// </summary>
    private async Task CloseTransformTabs()
    {
        // Set before any removal so that OnTabRemoving lets every transform tab go, even one whose
        // preview is still active; the preview is cancelled here instead of blocking the close.
        _bypassTabCloseGate = true;

        try
        {
            // Iterates from the last tab down to the first transform tab so that removing a tab
            // never shifts the index of a tab still to be visited; counting upward would skip
            // every other tab.
            for (var index = _tabControl.Items.Count - 1; index >= TRANSFORM_TAB_START_INDEX; index--)
            {
                var transformHash = _tabControl.Items[index].ID;
                var entry         = PreviewRunState.Value.EntryFor(transformHash);

                // A cancel is only requested for a preview that is running or already cancelling
                // and has a job id; without a job id there is nothing to cancel on the server.
                if ((entry.Phase == PreviewRunPhase.Running || entry.Phase == PreviewRunPhase.Cancelling) &&
                    !string.IsNullOrEmpty(entry.JobId))
                {
                    Dispatcher.Dispatch(new CancelPreviewAction(transformHash, entry.JobId));
                }

                // The tab is removed before its editor state is evicted, so the editor content is
                // gone before its state disappears.
                await _tabControl.RemoveTab(index);
                Dispatcher.Dispatch(new EvictTransformEditorStateAction(transformHash));
            }
        }
        finally
        {
            // Reset in finally so that a failing RemoveTab or dispatch cannot leave the close gate
            // open for later user-initiated closes.
            _bypassTabCloseGate = false;
        }
    }

    /// <summary>
    /// Closes the per-transform tab for the given Transform unless a preview is still running in it.
    /// </summary>
    protected async Task CloseTransformTab(string transformHash)
    {
        // A tab with an active preview stays open; the store is told the close was blocked so the
        // user can be informed, and no editor state is evicted.
        if (PreviewRunState.Value.IsActive(transformHash))
        {
            Dispatcher.Dispatch(new PreviewCloseBlockedAction(transformHash));
            return;
        }

        for (var index = TRANSFORM_TAB_START_INDEX; index < _tabControl.Items.Count; index++)
        {
            if (_tabControl.Items[index].ID == transformHash)
            {
                await _tabControl.RemoveTab(index);
                break;
            }
        }

        // Eviction runs even when no tab with this hash was found, so stale editor state for the
        // hash is still cleared.
        Dispatcher.Dispatch(new EvictTransformEditorStateAction(transformHash));
    }

    private async Task OnBeforeTabClose(BeforeCloseEventArgs args)
    {
        // Only a dismissal by Escape or the close icon discards the pending target and the save
        // choice; other closes keep them for OnLoaded.
        if (args.ClosedBy == "Escape" || args.ClosedBy == "Close Icon")
        {
            _navigationTarget = string.Empty;
            ConfirmNavigateSaveType = LoadedIntegrationSaveOption.Undefined;
        }
        ShowNavigationPrompt = false;
        await Task.CompletedTask;
    }

    /// <summary>
    /// Selects a newly added tab.
    /// </summary>
    private async Task OnTabAdded(AddEventArgs args)
    {
        _tabControl.SelectedItem = args.AddedItems[0].TabIndex;
        await Task.CompletedTask;
    }

    /// <summary>
    /// Blocks closing a per-transform tab while a preview is running in it; otherwise
    /// evicts the tab's editor state.
    /// </summary>
    private async Task OnTabRemoving(RemoveEventArgs args)
    {
        // Closes made by CloseTransformTabs, fixed tabs and out-of-range indexes pass through
        // without checks; the last test also guards the Items lookup below.
        if (_bypassTabCloseGate || 
            args.RemovedIndex < TRANSFORM_TAB_START_INDEX || 
            args.RemovedIndex >= _tabControl.Items.Count)
        {
            await Task.CompletedTask;
            return;
        }

        var transformHash = _tabControl.Items[args.RemovedIndex].ID;

        if (PreviewRunState.Value.IsActive(transformHash))
        {
            // Cancelling the removal keeps the tab, and with it the running preview, on screen.
            args.Cancel = true;
            Dispatcher.Dispatch(new PreviewCloseBlockedAction(transformHash));
        }
        else
        {
            Dispatcher.Dispatch(new EvictTransformEditorStateAction(transformHash));
        }

        await Task.CompletedTask;
    }

    /// <summary>
    /// After the first transform tab is removed, selects the next transform tab or
    /// falls back to the Transform Setup tab.
    /// </summary>
    private async Task OnTabRemoved(RemoveEventArgs args)
    {
        // Only a removal at the first transform slot changes the selection: the next transform tab
        // has moved into that slot, and with none left, Transform Setup is selected.
        if (args.RemovedIndex == TRANSFORM_TAB_START_INDEX)
        {
            if (_tabControl.Items.Count > TRANSFORM_TAB_START_INDEX)
            {
                _tabControl.SelectedItem = TRANSFORM_TAB_START_INDEX;
            }
            else
            {
                _tabControl.SelectedItem = TFM_SETUP_TAB_INDEX;
            }
        }

        await Task.CompletedTask;
    }

    /// <summary>
    /// Creates the diagrammer and the tab manager the first time the Transform Setup tab
    /// is shown for a model whose diagram has not been loaded yet.
    /// </summary>
    private async Task OnSelectedTabChanged(int selectedItem)
    {
        // HasLoadedDiagram stays false until LoadDiagramCompleteAction is handled, so the
        // diagrammer and tab manager are created on the first visit to Transform Setup, not on
        // every visit.
        if (selectedItem == TFM_SETUP_TAB_INDEX && !DesignerState.Value.HasLoadedDiagram)
        {
            var json = System.Text.Json.JsonSerializer.Serialize(DesignerState.Value.JobDefinitionModel.DiagramModel, _jsonSerializerOptions);
            // Both module references are assigned on first render; this relies on the tab not
            // being selected before OnAfterRenderAsync has imported them.
            await _diagrammerReference!.InvokeVoidAsync("createSetDiagrammer", _designPageReference, json);
            await _tabManagerReference!.InvokeVoidAsync("createTabManager");

            // From here on, a newly loaded integration resets the existing diagrammer in
            // EnsureTransformTabsThenShowSetup instead of creating a new one.
            _diagramHasBeenRendered = true;
            Dispatcher.Dispatch(new LoadDiagramCompleteAction());
        }

        await Task.CompletedTask;
    }

    /// <summary>
    /// Creates or focuses a per-transform editor tab for the given Transform.
    /// </summary>
    [JSInvokable]
    public async Task OnModelSelected(string transformHash, string transformId, int tfmType, int tfmSubType, int siblingCount, int windowHeight)
    {
        // Only one tab is created per transform hash; selecting a transform that is already open
        // only focuses its tab.
        var existingIndex = IndexOfTransformTab(transformHash);

        if (existingIndex < 0)
        {
            // Seed the initial sibling count for the new tab.
            Dispatcher.Dispatch(new SeedSiblingCountAction(transformHash, siblingCount));

            var newTabCollection = new List<TabItem>
            {
                new ()
                {
                    ID              = transformHash,
                    Header          = new () { Text = transformId },
                    ContentTemplate = CreateComponent(tfmType, tfmSubType, transformHash, windowHeight)
                }
            };

            // The new tab is appended after every existing tab; with only the five fixed tabs, the
            // first transform tab gets index 5.
            var newIndex = _tabControl.Items.Count;     // last tab index
            await _tabControl.AddTab(newTabCollection, newIndex);
            existingIndex = newIndex;
        }

        // SelectedTab and the control's SelectedItem are both set so that the bound value and the
        // control agree.
        SelectedTab = existingIndex;
        _tabControl.SelectedItem = existingIndex;
        StateHasChanged();
    }

    /// <summary>
    /// Updates the header text on an existing per-transform tab when the user renames a Transform in the modal.
    /// </summary>
    [JSInvokable]
    public async Task OnTransformRenamed(string transformHash, string transformId)
    {
        var item = _tabControl.GetTabItemById(transformHash);
        if (item != null)
        {
            item.Header.Text = transformId;
            StateHasChanged();
        }
        await Task.CompletedTask;
    }

    /// <summary>
    /// Prevents dragging of fixed tabs such that they stay at the front of the tab header.
    /// Transform editor tabs can be rearranged freely.
    /// </summary>
    public async Task OnTabDragging(DragEventArgs args)
    {
        // If a fixed tab is being dragged then deny it, any other tab
        // (Transform Editor tabs) are fair game.
        if (args.Index < TRANSFORM_TAB_START_INDEX) 
        {
            args.Cancel = true;
        }

        await Task.CompletedTask;
    }

    /// <summary>
    /// Prevents dragging of ListBox items such that the Options, Transform Setup, Audit
    /// and Security remain a static prefix to the drop down for quick select.
    /// </summary>
    public async Task OnDrag(DragEventArgs args)
    {
        // These are non-movable - User may move all other items
        switch (args.DraggedItem.ID.ToLowerInvariant())
        {
            // IDs are compared in lower case, so these fixed entries are matched regardless of
            // casing.
            case "options":
            case "transformsetup":
            case "audit":
            case "security" :
            case "spacer":
                args.Cancel = true;
                break;
        }

        await Task.CompletedTask;
    }

    #endregion

    #region Event Callbacks

    /// <summary>
    /// Informs the store that a Transform's model has changed so its child Transforms can be refreshed.
    /// </summary>
    [JSInvokable]
    public async Task OnUpstreamModelChanged(string changedTransformHash, string[] childTransformHashes)
    {
        Dispatcher.Dispatch(new UpstreamModelChangedAction(changedTransformHash, childTransformHashes));
        await Task.CompletedTask;
    }

    #endregion

    #region Navigate Away

    /// <summary>
    /// Saves the loaded integration definition.
    /// </summary>
    protected async Task SaveIntegration()
    {
        Dispatcher.Dispatch(new SaveIntegrationDefinitionAction());
        await Task.CompletedTask;
    }

    /// <summary>
    /// Tears down the diagrammer and the tab manager and releases their JS module references.
    /// </summary>
    private async Task UnloadDiagrammer()
    {
        if (_diagrammerReference != null)
        {
            await _diagrammerReference.InvokeVoidAsync("unloadDiagrammer");
            await _diagrammerReference.DisposeAsync();
            _diagrammerReference = null;
        }

        if (_tabManagerReference != null)
        {
            await _tabManagerReference.InvokeVoidAsync("destroyTabManager");
            await _tabManagerReference.DisposeAsync();
            _tabManagerReference = null;
        }
    }

    #endregion

    #region Tab Helpers

    /// <summary>
    /// Executed in response to the modal closing against non user actions.
    /// </summary>
    /// <param name="arguments">Arguments detailing the modal closing context.</param>
    private async Task OnClosingModal(BeforeCloseEventArgs arguments)
    {
        ShowNavigationPrompt = false;
        _navigationTarget = string.Empty;
        ConfirmNavigateSaveType = LoadedIntegrationSaveOption.Undefined;
        await Task.CompletedTask;
    }

    /// <summary>
    /// Unloads the diagrammer and leaves the page. Without a save choice the pending target is
    /// navigated to directly; otherwise the store is asked to navigate away, saving first when requested.
    /// </summary>
    private async Task OnLoaded()
    {
        ShowNavigationPrompt    = false;
         
        await UnloadDiagrammer();

        // With no save choice, the target is navigated to directly, and the field is cleared
        // first. Because the target then equals an empty _navigationTarget, the location-changing
        // handler treats this navigation as new.
        if (ConfirmNavigateSaveType == LoadedIntegrationSaveOption.Undefined)
        {
            ConfirmNavigateSaveType = LoadedIntegrationSaveOption.Undefined;
            var temp                = _navigationTarget;
            _navigationTarget       = string.Empty;
            NavigationManager.NavigateTo(temp, forceLoad:false, replace: false);
            await Task.CompletedTask;
        }
        else
        {
            // The target is passed to the store, which handles saving, when requested, before
            // navigating.
            Dispatcher.Dispatch(new DiagramNavigateAwayAction(_navigationTarget, 
                                                              ConfirmNavigateSaveType == LoadedIntegrationSaveOption.Save));
            ConfirmNavigateSaveType = LoadedIntegrationSaveOption.Undefined;
        }
    }

    /// <summary>
    /// Location changing handler which determines if we need to prompt the user before
    /// leaving a loaded integration or allow the navigation.
    /// </summary>
    private async Task HandleLocationChanging(LocationChangingContext locationChangingContext)
    {
        // If the target URL has "authorize", we allow navigation as we need to navigate to the auth page
        bool isTargetingAuthorize   = locationChangingContext.TargetLocation.Contains("authorize") ||
                                      locationChangingContext.TargetLocation.Contains("login");
        // Navigation is allowed without a prompt for same-page moves, auth or login pages, when no
        // integration is loaded, for navigations that are not intercepted, and for the target
        // already confirmed by the user.
        if (IsSamePageNavigation(NavigationManager.BaseUri, 
                                 NavigationManager.Uri,
                                 locationChangingContext.TargetLocation) || 
            isTargetingAuthorize || !HasLoadedIntegration ||
            !locationChangingContext.IsNavigationIntercepted ||
            locationChangingContext.TargetLocation == _navigationTarget)
        {
            _navigationTarget       = string.Empty;
            ConfirmNavigateSaveType = LoadedIntegrationSaveOption.Undefined;
            await Task.CompletedTask;
            return;
        }

        // If the user is not authenticated, allow the interaction (session probably terminated)
        var authState = await AuthenticationStateProvider.GetAuthenticationStateAsync();
        // Identity is dereferenced without a null check; the handler assumes the authentication
        // state always carries one.
        if (!authState.User.Identity.IsAuthenticated)
        {
            _navigationTarget       = string.Empty;
            ConfirmNavigateSaveType = LoadedIntegrationSaveOption.Undefined;
            await Task.CompletedTask;
            return;
        }


        // The target is stored before navigation is prevented so that the prompt can resume it
        // later.
        _navigationTarget = locationChangingContext.TargetLocation;
        locationChangingContext.PreventNavigation();
        
        // A failed check counts as having changes, so the user is offered a save rather than
        // losing work.
        IntegrationHasChanges = await CheckForChangesAsync();
        ShowNavigationPrompt = true;
    }
    
    #endregion

    #region Service Calls

    /// <summary>
    /// Service call to determine if the LoadedIntegration is dirty (relative to DB content)
    /// </summary>
    /// <returns>true if it is dirty or the check fails, otherwise false.</returns>
    private async Task<bool> CheckForChangesAsync()
    {
        const string endpointUri = "integration/jobdefinition/hasChanges";
        try
        {
            var client              = HttpClientFactory.CreateClient("authorizedClient");
            var response            = await client.GetFromJsonAsync<HasChangesResult>(endpointUri);
            
            // A null response counts as no changes, while an exception counts as changes.
            return response?.HasChanges ?? false;
        }
        catch
        {
            return true;
        }
    }

    #endregion
}
