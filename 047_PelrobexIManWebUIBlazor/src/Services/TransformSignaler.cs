/*
 * Forwards tab-close events and changes to a transform's id or comment to a JavaScript module,
 * passing the transform hash to identify the transform. The module is imported on the first
 * signal, and every later call awaits that same import task. Disposal releases the module only if
 * it was imported.
 */
using Microsoft.JSInterop;
using System;
using System.Threading.Tasks;

namespace Pelrobex.IManWebUI.Blazor.Services
{
    public class TransformSignaler : ITransformSignaler, IAsyncDisposable
    {
        private const string MODULE_PATH = "./js/transform-helpers.js";
        private readonly Lazy<Task<IJSObjectReference>> _moduleTask;

        public TransformSignaler(IJSRuntime jsRuntime)
        {
            _moduleTask = new(() => jsRuntime.InvokeAsync<IJSObjectReference>("import", MODULE_PATH).AsTask());
        }

        public async ValueTask DisposeAsync()
        {
            // Returning here keeps disposal from starting an import just to release it.
            if (!_moduleTask.IsValueCreated) return;
            // The circuit may already be gone at disposal, so a JSDisconnectedException is
            // ignored.
            try
            {
                var module = await _moduleTask.Value;
                await module.DisposeAsync();
            }
            catch (JSDisconnectedException) { }
        }

        public async Task SignalCloseTabAsync(string transformHash)
        {
            var module = await _moduleTask.Value;
            await module.InvokeVoidAsync("signalCloseTab", transformHash);
        }

        public async Task SignalTransformCommentChangedAsync(string transformHash, string transformComment)
        {
            var module = await _moduleTask.Value;
            await module.InvokeVoidAsync("signalTransformCommentChanged",
                transformHash, transformComment);
        }

        public async Task SignalTransformIdChangedAsync(string transformHash, string transformId)
        {
            var module = await _moduleTask.Value;
            await module.InvokeVoidAsync("signalTransformIdChanged",
                transformHash, transformId);
        }
    }
}
