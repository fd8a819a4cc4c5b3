/*
 * Fluxor effects that turn email-task load and update actions into HTTP calls against the
 * integration endpoints, then dispatch a matching success or failure action. Each result action
 * carries the incoming action's TransformHash so reducers can tie it to the right task. Every
 * handler creates its client from the named factory client, and any exception becomes a failure
 * action instead of escaping the effect.
 */
using System.Net.Http.Json;
using Fluxor;
using Pelrobex.JobDefinition.Model;

namespace Pelrobex.IManWebUI.Blazor.Store.EmailTaskUseCase
{
    public partial class EmailTaskEffects
    {
        private const string GET_EMAIL_TASK_URL = "integration/emailtask/getemailtask";
        private const string UPDATE_EMAIL_TASK_URL = "integration/emailtask/updateemailtask";
        private readonly IHttpClientFactory _httpClientFactory;

        public EmailTaskEffects(IHttpClientFactory httpClientFactory)
        {
            _httpClientFactory = httpClientFactory;
        }

        /// <summary>The design service is called through the proxy with the signed-in session.</summary>
        private HttpClient CreateClient() => _httpClientFactory.CreateClient("authorizedClient");

        [EffectMethod]
        public async Task HandleAsync(LoadEmailTaskAction action, IDispatcher dispatcher)
        {
            try
            {
                var client = CreateClient();
                // A null TransformHash is sent as an empty query value, and escaping keeps
                // characters such as & or + from breaking the query string.
                var requestUrl = $"{GET_EMAIL_TASK_URL}?transformHash={Uri.EscapeDataString(action.TransformHash ?? string.Empty)}";
                var emailTask = await client.GetFromJsonAsync<EmailTask>(requestUrl);
                // The null-forgiving operator only silences the compiler, so a JSON null body
                // would still pass null to the success action.
                dispatcher.Dispatch(new LoadEmailTaskSuccessAction(action.TransformHash, emailTask!));
            }
            catch (Exception ex)
            {
                // GetFromJsonAsync throws on a non-success status, so HTTP errors also end up here
                // with just the exception message.
                dispatcher.Dispatch(new LoadEmailTaskFailureAction(action.TransformHash, ex.Message));
            }
        }

        [EffectMethod]
        public async Task HandleAsync(UpdateEmailTaskAction action, IDispatcher dispatcher)
        {
            try
            {
                var client = CreateClient();
                var request = new UpdateEmailTaskRequest
                {
                    TransformHash = action.TransformHash,
                    EmailTask = action.EmailTask
                };

                var response = await client.PostAsJsonAsync(UPDATE_EMAIL_TASK_URL, request);
                if (!response.IsSuccessStatusCode)
                {
                    var errorContent = await response.Content.ReadAsStringAsync();
                    // Prefers the server's error body and falls back to ReasonPhrase when the body
                    // is empty, which can itself be null.
                    dispatcher.Dispatch(new EmailTaskSaveFailureAction(action.TransformHash, string.IsNullOrEmpty(errorContent) ? response.ReasonPhrase : errorContent));
                    return;
                }

                // Echoes the locally held EmailTask rather than reading the response, so state
                // reflects what was sent.
                dispatcher.Dispatch(new EmailTaskUpdatedAction(action.TransformHash, action.EmailTask));
            }
            catch (Exception ex)
            {
                dispatcher.Dispatch(new EmailTaskSaveFailureAction(action.TransformHash, ex.Message));
            }
        }
    }
}
