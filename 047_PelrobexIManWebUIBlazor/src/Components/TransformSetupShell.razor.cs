using Fluxor;
using Fluxor.Blazor.Web.Components;
using Microsoft.AspNetCore.Components;
using Pelrobex.IManWebUI.Blazor.Components.FieldMapping;
using Pelrobex.IManWebUI.Blazor.Services;
using Pelrobex.IManWebUI.Blazor.Store.JobDefinitionEditorUseCase;
using Pelrobex.IManWebUI.Blazor.Store.TransformPreviewUseCase;
using Syncfusion.Blazor.Navigations;

namespace Pelrobex.IManWebUI.Blazor.Components;

/// <summary>
/// Shared shell for the transform Setup and Middle tabs. Owns the Setup toolbar (Refresh/Cancel and
/// Close), renders the caller-supplied <see cref="SetupBody"/>, <see cref="FieldMapping"/> and
/// <see cref="TaskBody"/> fragments, tracks the field-map edit lock from
/// <see cref="JobDefinitionEditorState.IsCommitted"/>, and dispatches the preview run off the Refresh button.
/// </summary>
public partial class TransformSetupShell : FluxorComponent
{
    /// <summary>
    /// How long the attention pulse stays on after it is raised before the timer clears it, in
    /// milliseconds.
    /// </summary>
    private const int PULSE_DURATION_MS = 1200;
    private const double PANE_MIN_PERCENT = 30.0;
    private const double PANE_MAX_PERCENT = 70.0;
    private const double PANE_DEFAULT_PERCENT = 50.0;

    /// <summary>
    /// Hash whose options were last loaded. It stays null until the first parameter pass, so the
    /// first pass always loads.
    /// </summary>
    private string? _loadedHash;
    /// <summary>
    /// Guards against a second Refresh click starting another run while the awaited callback or
    /// gate is still pending.
    /// </summary>
    private bool _refreshClickPending;
    private bool _attentionPulse;
    private System.Threading.Timer? _pulseTimer;
    private SplitterPaneSizeBinder? _paneSizeBinder;
    private readonly FieldMapEditLock _editLock = new();

    [Inject] private IDispatcher Dispatcher { get; set; } = null!;
    [Inject] private ITransformSignaler Signaler { get; set; } = null!;
    [Inject] private IStateSelection<JobDefinitionEditorState, bool> SetupLoadedState { get; set; } = null!;
    [Inject] private IStateSelection<TransformPreviewRunState, PreviewRunEntry> RunEntryState { get; set; } = null!;
    [Inject] private IUserOptionsService UserOptionsService { get; set; } = null!;

    [Parameter] public TransformSetupTabMode Mode { get; set; }
    [Parameter] public ContentLoad TabLoadOn { get; set; } = ContentLoad.Demand;
    [Parameter] public string TransformHash { get; set; } = null!;
    [Parameter] public bool Enabled { get; set; }
    [Parameter] public RenderFragment? SetupBody { get; set; }
    [Parameter] public bool FullWidthSetupBody { get; set; }
    [Parameter] public RenderFragment? FieldMapping { get; set; }
    [Parameter] public string? MiddleTabHeader { get; set; }
    [Parameter] public RenderFragment? TaskBody { get; set; }
    [Parameter] public EventCallback OnBeforePreviewRefresh { get; set; }

    /// <summary>
    /// Optional pre-refresh gate. When non-<c>null</c>, the Refresh click awaits this delegate
    /// after <see cref="OnBeforePreviewRefresh"/> and before dispatching <see cref="RunPreviewAction"/>;
    /// returning <c>false</c> suppresses the preview run. When <c>null</c>, Refresh dispatches the
    /// preview unconditionally.
    /// </summary>
    [Parameter] public Func<Task<bool>>? PreviewRefreshGate { get; set; }

    /// <summary>
    /// Live mode always enables the setup controls. Other modes need both the Enabled parameter and
    /// a committed editor state.
    /// </summary>
    private bool SetupTabControlsEnabled =>
        Mode == TransformSetupTabMode.Live || (Enabled && SetupLoadedState.Value);

    protected FieldMapEditLock EditLock => _editLock;

    protected bool EditLocked => _editLock.IsLocked;

    protected override async Task OnInitializedAsync()
    {
        _paneSizeBinder = new SplitterPaneSizeBinder(UserOptionsService, NotifySurfaceChanged);
        await _paneSizeBinder.InitializeAsync();
        await LoadOptionsAsync();
    }

    protected override async Task OnParametersSetAsync()
    {
        // Options are reloaded only when the transform hash actually changes. Ordinal comparison
        // means a difference in case counts as a new transform.
        if (string.Equals(_loadedHash, TransformHash, StringComparison.Ordinal))
        {
            return;
        }

        _loadedHash = TransformHash;
        await LoadOptionsAsync();
    }

    protected override void OnInitialized()
    {
        // A committed editor state locks field-map editing. The surface is notified only when the
        // lock flips, and only while the shell is enabled.
        SetupLoadedState.Select(state => state.IsCommitted, selectedValueChanged: loaded =>
        {
            bool wasLocked = _editLock.IsLocked;
            _editLock.SetLocked(loaded);
            MarkAttentionPulseIfDirty();
            if (Enabled && wasLocked != loaded)
            {
                NotifySurfaceChanged();
            }
        });
        // The selector reads TransformHash each time it runs, so the shell follows the run entry
        // for the current transform.
        RunEntryState.Select(state => state.GetEntry(TransformHash), selectedValueChanged: _ =>
        {
            MarkAttentionPulseIfDirty();
            NotifySurfaceChanged();
        });
        base.OnInitialized();

        // Seed the lock and the attention pulse from the current store state so a freshly-mounted
        // shell starts in the right state.
        _editLock.SetLocked(SetupLoadedState.Value);
        if (((EditorOptions<TransformPreview>)UserOptionsService.Options).Value.IsEnabled &&
            (SetupLoadedState.Value || UserOptionsService.HasUnrefreshedResourceChange))
        {
            _attentionPulse = true;
        }
    }

    protected override void Dispose(bool disposing)
    {
        // Disposing the timer first keeps a pending reset from calling InvokeAsync on a component
        // that is already disposed.
        _pulseTimer?.Dispose();
        _pulseTimer = null;
        base.Dispose(disposing);
    }

    private PreviewRunPhase RunPhase => RunEntryState.Value.Phase;

    private string RefreshButtonLabel => RunPhase == PreviewRunPhase.Running ? "Cancel" : "Refresh";

    private string RefreshButtonCss => RunPhase == PreviewRunPhase.Running ? "e-danger" : "e-info";

    /// <summary>
    /// Cancel stays clickable while a run is in progress even when the shell is disabled.
    /// </summary>
    private bool RefreshButtonDisabled => !(RunPhase == PreviewRunPhase.Running || Enabled);

    private string CloseButtonCss => _editLock.IsLocked ? "e-danger" : "e-secondary";

    private async Task OnRefreshClicked()
    {
        // While a run is active, the same button cancels that run's job instead of starting a new
        // one.
        if (RunPhase == PreviewRunPhase.Running)
        {
            Dispatcher.Dispatch(new CancelPreviewAction(TransformHash, RunEntryState.Value.JobId));
            return;
        }

        // A new run starts only from the Idle phase. Other non-running phases ignore the click.
        if (!Enabled || RunPhase != PreviewRunPhase.Idle || _refreshClickPending)
        {
            return;
        }

        _refreshClickPending = true;
        try
        {
            await OnBeforePreviewRefresh.InvokeAsync();
            // A gate returning false leaves the preview as it was before the click.
            if (PreviewRefreshGate is not null && !await PreviewRefreshGate())
            {
                return;
            }

            Dispatcher.Dispatch(new RunPreviewAction(TransformHash));
        }
        finally
        {
            // Cleared in finally so that an exception in the callback or the gate does not leave
            // Refresh blocked for good.
            _refreshClickPending = false;
        }
    }

    private void MarkAttentionPulseIfDirty()
    {
        // Returns at once while a pulse is already showing. This also stops the per-render call
        // from rescheduling the timer on every render.
        if (_attentionPulse || !((EditorOptions<TransformPreview>)UserOptionsService.Options).Value.IsEnabled)
        {
            return;
        }

        if (SetupLoadedState.Value || UserOptionsService.HasUnrefreshedResourceChange)
        {
            _attentionPulse = true;
            SchedulePulseReset();
            NotifySurfaceChanged();
        }
    }

    private void SchedulePulseReset()
    {
        _pulseTimer?.Dispose();
        // One-shot timer: the infinite period means it fires once, after PULSE_DURATION_MS. It is
        // marshalled back onto the renderer through InvokeAsync.
        _pulseTimer = new System.Threading.Timer(
            _ => _ = InvokeAsync(() =>
            {
                _attentionPulse = false;
                NotifySurfaceChanged();
                StateHasChanged();
            }),
            state: null,
            dueTime: PULSE_DURATION_MS,
            period: System.Threading.Timeout.Infinite);
    }

    /// <summary>
    /// Re-evaluates the attention pulse on every render so unrefreshed resource changes that do not
    /// flow through <c>SetupLoadedState</c> or <c>RunEntryState</c> still drive the chevron.
    /// <c>MarkAttentionPulseIfDirty</c> is idempotent once <c>_attentionPulse</c> is true.
    /// </summary>
    protected override void OnAfterRender(bool firstRender)
    {
        MarkAttentionPulseIfDirty();
    }

    private async Task LoadOptionsAsync()
    {
        // Options are fetched and loaded before the pulse check, because the check reads the
        // loaded options.
        var options = await Signaler.GetOptionsAsync(TransformHash);
        UserOptionsService.Load(options, TransformHash);
        if (((EditorOptions<TransformPreview>)UserOptionsService.Options).Value.IsEnabled &&
            (SetupLoadedState.Value || UserOptionsService.HasUnrefreshedResourceChange))
        {
            // Sets the flag and schedules the timer that clears it.
            _attentionPulse = true;
            SchedulePulseReset();
        }
    }

    private void NotifySurfaceChanged()
    {
        Signaler.NotifyChanged("Resources");
    }
}
