/*
 * Fluxor effects that fetch and store a transform's file task settings through the design service,
 * keyed by transform hash. Each call turns its outcome into a success or failure action, and any
 * exception's message becomes the failure text.
 */
using System.Net.Http.Json;
using Fluxor;
using Pelrobex.JobDefinition.Model;

namespace Pelrobex.IManWebUI.Blazor.Store.FileTaskUseCase;

public partial class FileTaskEffects
{
    private const string GET_FILE_TASK_URL = "integration/filetask/getfiletask";
    private const string UPDATE_FILE_TASK_URL = "integration/filetask/updatefiletask";

    private readonly IHttpClientFactory _httpClientFactory;

    public FileTaskEffects(IHttpClientFactory httpClientFactory)
    {
        _httpClientFactory = httpClientFactory;
    }

    /// <summary>The design service is called through the proxy with the signed-in session.</summary>
    private HttpClient CreateClient() => _httpClientFactory.CreateClient("authorizedClient");

    [EffectMethod]
    public async Task LoadFileTask(LoadFileTaskAction action, IDispatcher dispatcher)
    {
        try
        {
            var http = CreateClient();
            // A null hash is sent as an empty, escaped query value rather than being left out of
            // the URL.
            var task = await http.GetFromJsonAsync<FileTask>($"{GET_FILE_TASK_URL}?transformHash={Uri.EscapeDataString(action.TransformHash ?? string.Empty)}");

            dispatcher.Dispatch(new LoadFileTaskSuccessAction(action.TransformHash, task!));
        }
        catch (Exception ex)
        {
            dispatcher.Dispatch(new LoadFileTaskFailureAction(action.TransformHash, ex.Message));
        }
    }

    [EffectMethod]
    public async Task SaveFileTask(UpdateFileTaskAction action, IDispatcher dispatcher)
    {
        try
        {
            var http = CreateClient();
            var request = new UpdateFileTaskRequest { TransformHash = action.TransformHash, FileTask = action.FileTask };
            var response = await http.PostAsJsonAsync(UPDATE_FILE_TASK_URL, request);

            // A non-success status throws here, so it reaches the catch and becomes a save failure
            // carrying the exception's message.
            response.EnsureSuccessStatusCode();

            // The response body is never read; the state is updated with the file task that was
            // sent.
            dispatcher.Dispatch(new FileTaskUpdatedAction(action.TransformHash, action.FileTask));
        }
        catch (Exception ex)
        {
            dispatcher.Dispatch(new FileTaskSaveFailureAction(action.TransformHash, ex.Message));
        }
    }
}
