/*
 * Fluxor effects that turn preview actions into server or JavaScript calls and dispatch result
 * actions keyed by the transform hash. Loading and running both post a PreviewRunRequest to the
 * same preview endpoint through the named "authorizedClient", and both answer with
 * RunPreviewSuccessAction carrying the returned job id and definition JSON. The two differ only in
 * the Run flag and in what happens on failure. Cancelling goes through a lazily created JS module
 * instead of HTTP and hands it the job id from an earlier success.
 */
using Fluxor;
using Microsoft.JSInterop;
using Pelrobex.JobDefinition.Model;
using System.Net.Http.Json;

namespace Pelrobex.IManWebUI.Blazor.Store.TransformPreviewUseCase;

public class TransformPreviewEffects
{
    private const string PREVIEW_URL = "integration/transformsetup/preview";
    private const string PREVIEW_MODULE_PATH = "./js/preview-control.js";

    private readonly IHttpClientFactory _httpClientFactory;
    private readonly Lazy<Task<IJSObjectReference>> _moduleTask;

    [EffectMethod]
    public async Task HandleLoadPreviewDefinition(LoadPreviewDefinitionAction action, IDispatcher dispatcher)
    {
        try
        {
            var client = _httpClientFactory.CreateClient("authorizedClient");
            // Run is set to false here, while HandleRunPreview leaves it at its default; the reply
            // still goes through the same success action as a real run.
            var req = new PreviewRunRequest { TransformHash = action.TransformHash, Run = false };
            var response = await client.PostAsJsonAsync(PREVIEW_URL, req);
            response.EnsureSuccessStatusCode();
            var result = await response.Content.ReadFromJsonAsync<PreviewRunResult>();
            dispatcher.Dispatch(new RunPreviewSuccessAction(action.TransformHash, result.JobId, result.TransformDefinitionJson));
        }
        catch { }
    }

    [EffectMethod]
    public async Task HandleRunPreview(RunPreviewAction action, IDispatcher dispatcher)
    {
        try
        {
            var client = _httpClientFactory.CreateClient("authorizedClient");
            var request = new PreviewRunRequest { TransformHash = action.TransformHash };
            var response = await client.PostAsJsonAsync(PREVIEW_URL, request);
            response.EnsureSuccessStatusCode();
            
            var result = await response.Content.ReadFromJsonAsync<PreviewRunResult>();
            dispatcher.Dispatch(new RunPreviewSuccessAction(action.TransformHash, result.JobId, result.TransformDefinitionJson));
        }
        catch (Exception ex)
        {
            dispatcher.Dispatch(new RunPreviewFailureAction(action.TransformHash, ex.Message));
        }
    }

    [EffectMethod]
    public async Task HandleCancelPreview(CancelPreviewAction action, IDispatcher dispatcher)
    {
        try
        {
            // Awaiting the shared Lazy task means the module is obtained on the first cancel and
            // reused by later ones; a failure to get it lands in the catch as a cancel failure.
            var module = await _moduleTask.Value;
            // The script's bool result is passed on as is, so a refused cancel is reported as a
            // result, not as a failure.
            var cancelled = await module.InvokeAsync<bool>("cancelPreview", action.JobId, action.TransformHash);
            dispatcher.Dispatch(new CancelPreviewResultAction(action.TransformHash, cancelled));
        }
        catch
        {
            dispatcher.Dispatch(new CancelPreviewFailureAction(action.TransformHash));
        }
    }
}
