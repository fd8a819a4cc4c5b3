/*
 * Turns FTP task load and save actions into HTTP calls to the integration service, then reports
 * each outcome by dispatching a success or failure action tagged with the request's transform
 * hash. Load reads one task as JSON for a hash. Update posts the hash together with the task and,
 * on success, echoes the submitted task rather than anything the server returns. Exceptions inside
 * both handlers become failure actions, so neither handler throws back to Fluxor.
 */
using System;
using System.Text.Json;
using System.Threading.Tasks;
using Fluxor;
using Pelrobex.IManWebUI.Blazor.Services;
using Pelrobex.JobDefinition.Model;
using System.Net.Http;
using System.Net.Http.Json;

namespace Pelrobex.IManWebUI.Blazor.Store.FtpTaskUseCase
{
    public partial class FtpTaskEffects
    {
        /// <summary>
        /// Relative paths, so they resolve against the base address of the named client.
        /// </summary>
        private const string GET_FTP_TASK_URL =    "integration/ftptask/getftptask";
        private const string UPDATE_FTP_TASK_URL = "integration/ftptask/updateftptask";

        private readonly IHttpClientFactory _httpClientFactory;

        public FtpTaskEffects(IHttpClientFactory httpClientFactory)
        {
            _httpClientFactory = httpClientFactory;
        }

        /// <summary>The design service is called through the proxy with the signed-in session.</summary>
        private HttpClient CreateClient() => _httpClientFactory.CreateClient("authorizedClient");

        [EffectMethod]
        public async Task HandleLoadFtpTaskAction(LoadFtpTaskAction action, IDispatcher dispatcher)
        {
            try
            {
                // GET /integration/ftptask/getftptask?transformHash={hash}
                var ftpTask = await CreateClient()
                    .GetFromJsonAsync<FtpTask>(
                        $"{GET_FTP_TASK_URL}?transformHash={Uri.EscapeDataString(action.TransformHash ?? string.Empty)}");

                // GetFromJsonAsync throws on a non-success status, so HTTP errors reach the catch
                // below; a JSON null body arrives here as a null task.
                dispatcher.Dispatch(new LoadFtpTaskSuccessAction(action.TransformHash, ftpTask));
            }
            catch (Exception ex)
            {
                // The hash passes through unchanged so the failure can be matched to the task that
                // was requested.
                dispatcher.Dispatch(new LoadFtpTaskFailureAction(action.TransformHash, ex.Message));
            }
        }

        [EffectMethod]
        public async Task HandleUpdateFtpTaskAction(UpdateFtpTaskAction action, IDispatcher dispatcher)
        {
            try
            {
                // POST /integration/ftptask/updateftptask
                var request = new UpdateFtpTaskRequest
                {
                    TransformHash = action.TransformHash,
                    FtpTask       = action.FtpTask
                };

                // Unlike GetFromJsonAsync, PostAsJsonAsync does not throw on an error status,
                // which is why the status is checked explicitly.
                var response = await CreateClient().PostAsJsonAsync(UPDATE_FTP_TASK_URL, request);

                if (!response.IsSuccessStatusCode)
                {
                    // HTTP error (e.g. 400 Bad Request) — surface the error to the UI.
                    var errorBody = await response.Content.ReadAsStringAsync();
                    dispatcher.Dispatch(new FtpTaskSaveFailureAction(
                        action.TransformHash,
                        string.IsNullOrEmpty(errorBody) ? response.ReasonPhrase : errorBody));
                    return;
                }

                // The state is updated from the task the user submitted, not from the response
                // body.
                dispatcher.Dispatch(new FtpTaskUpdatedAction(action.TransformHash, action.FtpTask));
            }
            catch (Exception ex)
            {
                dispatcher.Dispatch(new FtpTaskSaveFailureAction(action.TransformHash, ex.Message));
            }
        }
    }
}
