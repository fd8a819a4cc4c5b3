/*
 * Hosts a browser-side preview that a JavaScript module drives. The module is imported once, on
 * first use, and kept for the component's lifetime. After the first render the component sets up
 * the tabs and, when a transform hash is given, registers a .NET callback for that hash. On every
 * render it tries to start the preview, but only once both the job id and the transform definition
 * are present. Disposal unregisters the callback, tells the module to dispose the preview, then
 * releases the module and the .NET reference.
 */
using Fluxor;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;

namespace Pelrobex.IManWebUI.Blazor.Components;

public partial class PreviewControl : ComponentBase, IAsyncDisposable
{
    private const string MODULE_PATH = "./js/preview-control.js";

    /// <summary>
    /// Set by EnsureModuleAsync and shared by the render path and DisposeAsync. DisposeAsync sets
    /// it back to null.
    /// </summary>
    private IJSObjectReference? _module;
    private DotNetObjectReference<PreviewControl>? _dotNetRef;
    /// <summary>
    /// Keeps startPreview to a single run. It is reset when the start fails, so a later render can
    /// retry.
    /// </summary>
    private bool _started;
    private bool _tabsInitialised;

    [Inject] private IJSRuntime JSRuntime { get; set; } = default!;
    [Inject] private IDispatcher Dispatcher { get; set; } = default!;

    [Parameter] public string? JobId { get; set; }
    [Parameter] public string? TransformDefinitionJson { get; set; }
    [Parameter] public string? TransformHash { get; set; }
    [Parameter] public string? IdSuffix { get; set; }

    #region Start Render Methods

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (firstRender && !_tabsInitialised)
        {
            // The tabs must be set up through the module before anything else is sent to it. This
            // happens only on the first render.
            await EnsureModuleAsync();
            await _module!.InvokeVoidAsync("initTabs", IdSuffix);
            _tabsInitialised = true;

            if (!string.IsNullOrEmpty(TransformHash))
            {
                // Lets the JS module call back into this instance. It is kept in a field so
                // DisposeAsync can release it.
                _dotNetRef = DotNetObjectReference.Create(this);
                await _module.InvokeVoidAsync("registerRunStatusCallback", TransformHash, _dotNetRef);
            }
        }

        // Runs on every render, so the preview starts on the first render where both parameters
        // have values.
        await StartPreviewAsync();
    }

    private async Task EnsureModuleAsync()
    {
        if (_module is null)
            _module = await JSRuntime.InvokeAsync<IJSObjectReference>("import", MODULE_PATH);
    }

    private async Task StartPreviewAsync()
    {
        if (_started || string.IsNullOrEmpty(JobId) || string.IsNullOrEmpty(TransformDefinitionJson))
            return;

        // Set before the first await, so a render that arrives while the module is still importing
        // returns early instead of starting a second preview.
        _started = true;
        try
        {
            await EnsureModuleAsync();
            await _module!.InvokeVoidAsync("startPreview", JobId, TransformDefinitionJson, IdSuffix);
        }
        catch
        {
            _started = false;
            throw;
        }
    }

    #endregion

    #region Cleanup

    public async ValueTask DisposeAsync()
    {
        if (_module is not null)
        {
            // The field is cleared before any JS call, so a second DisposeAsync call skips the JS
            // teardown.
            var module = _module;
            _module = null;
            try
            {
                if (!string.IsNullOrEmpty(TransformHash))
                    await module.InvokeVoidAsync("unregisterRunStatusCallback", TransformHash);
                await module.InvokeVoidAsync("disposePreview");
                await module.DisposeAsync();
            }
            catch (JSDisconnectedException)
            {
                /* user navigated away */
            }
        }
        _dotNetRef?.Dispose();
        _dotNetRef = null;
    }

    #endregion
}
