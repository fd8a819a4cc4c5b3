/*
 * Links a browser script module for a code editor with .NET. EnsureRegisteredAsync imports the
 * module once, registers the language, pushes the function catalogue and hands JavaScript a
 * reference to this object for callbacks into GetFieldsAsync. The other methods forward editor
 * calls to the module. Per-editor contexts, keyed by editor id, decide which fields JavaScript
 * gets.
 */
using System.Collections.Concurrent;
using Microsoft.JSInterop;
using Pelrobex.IManWebUI.Blazor.Services;
using Pelrobex.JobDefinition.Model.ScriptEvaluator;

namespace Pelrobex.IManWebUI.Blazor.Components.Editor;

public sealed partial class ImanMonacoInterop : IAsyncDisposable
{
    private const string MODULE_PATH = "./js/iman-vbscript.js";

    private readonly IJSRuntime _js;
    private readonly IScriptCatalogueClient _catalogueClient;
    private readonly SemaphoreSlim _gate;
    private readonly ConcurrentDictionary<string, ScriptValidationContext> _contexts;

    private IJSObjectReference? _module;
    private DotNetObjectReference<ImanMonacoInterop>? _selfRef;
    private bool _ready;

    /// <summary>
    /// The unlocked test skips the semaphore once ready; the test inside it stops a waiting caller
    /// from registering twice. _ready is set only after every step succeeds, so an exception leaves
    /// it false and the next call retries from the import.
    /// </summary>
    public async Task EnsureRegisteredAsync()
    {
        if (_ready)
            return;

        await _gate.WaitAsync();
        try
        {
            if (_ready)
                return;

            _module = await _js.InvokeAsync<IJSObjectReference>("import", MODULE_PATH);
            await _module.InvokeVoidAsync("registerLanguage");
            // Must follow the assignment of _module, which PushCatalogueAsync dereferences without
            // a null check.
            await PushCatalogueAsync();

            // The reference has to exist before registerProviders so the JavaScript providers can
            // call back into this instance.
            _selfRef = DotNetObjectReference.Create(this);
            await _module.InvokeVoidAsync("registerProviders", _selfRef);

            _ready = true;
        }
        finally
        {
            _gate.Release();
        }
    }

    // Never let a catalogue outage drop the editor to a no-highlighting state.
    // Failures leave the table empty; the registered language is still fully usable.
    public async Task PushCatalogueAsync()
    {
        try
        {
            var functions = await _catalogueClient.GetFunctionsAsync();
            await _module!.InvokeVoidAsync("setCatalogue", functions);
        }
        catch
        {
            await _module!.InvokeVoidAsync("setCatalogue", Array.Empty<FunctionCatalogueEntry>());
        }
    }

    /// <summary>
    /// Called from JavaScript. An empty id, an id with no stored context or a blank transform hash
    /// yields an empty list without any catalogue request.
    /// </summary>
    [JSInvokable]
    public async Task<IReadOnlyList<FieldCatalogueEntry>> GetFieldsAsync(string editorId)
    {
        if (string.IsNullOrEmpty(editorId)
            || !_contexts.TryGetValue(editorId, out var context)
            || context == null
            || string.IsNullOrWhiteSpace(context.TransformHash))
            return Array.Empty<FieldCatalogueEntry>();

        return await _catalogueClient.GetFieldsAsync(context.TransformHash, context.RecordId);
    }

    public async Task ConfigureSingleLineAsync(string editorId)
    {
        // This guard and the same one in the following setters turn calls made before the module
        // import into silent no-ops.
        if (_module is null)
            return;

        await _module.InvokeVoidAsync("configureSingleLine", editorId);
    }

    public async Task SetMarkersAsync(string editorId, IEnumerable<ScriptMarker> markers)
    {
        if (_module is null)
            return;

        await _module.InvokeVoidAsync("setMarkers", editorId, markers);
    }

    public async Task ClearMarkersAsync(string editorId)
    {
        if (_module is null)
            return;

        await _module.InvokeVoidAsync("clearMarkers", editorId);
    }

    public async Task SetFieldEnabledAsync(string editorId, bool enabled)
    {
        if (_module is null)
            return;

        await _module.InvokeVoidAsync("setFieldEnabled", editorId, enabled);
    }

    public async Task SetEditorThemeAsync(bool dark)
    {
        if (_module is null)
            return;

        await _module.InvokeVoidAsync("setEditorTheme", dark);
    }

    public async Task UnregisterEditorAsync(string editorId)
    {
        // Removed before the module check, so GetFieldsAsync stops serving this editor even when
        // the module never loaded. A lost browser connection below is ignored.
        _contexts.TryRemove(editorId, out _);

        if (_module is null)
            return;

        try
        {
            await _module.InvokeVoidAsync("unregisterEditor", editorId);
        }
        catch (JSDisconnectedException)
        {
        }
    }

    public async ValueTask DisposeAsync()
    {
        // Released first so JavaScript can no longer call into this object while the module is
        // disposed.
        _selfRef?.Dispose();

        if (_module != null)
        {
            try
            {
                await _module.DisposeAsync();
            }
            catch (JSDisconnectedException)
            {
            }
        }
    }
}
