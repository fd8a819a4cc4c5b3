/*
 * Fluxor effects that fetch and save a ScriptTask for a transform hash over HTTP. The load handler
 * GETs the task and dispatches a success or failure action. The update handler POSTs a request
 * wrapping the hash and the task, then dispatches either an updated action or a save failure. Both
 * handlers catch all exceptions, so failures reach the store as actions instead of escaping the
 * effect.
 */
using System.Net.Http.Json;

using Fluxor;

using Pelrobex.JobDefinition.Model;

namespace Pelrobex.IManWebUI.Blazor.Store.ScriptTaskUseCase;

/// <summary>
/// ScriptTaskEffects - Fluxor side effects for the ScriptTask feature.
/// HandleAsync(LoadScriptTaskAction, Dispatcher).
/// HandleAsync(UpdateScriptTaskAction, Dispatcher).
/// </summary>
public partial class ScriptTaskEffects
{
   private const string GET_SCRIPT_TASK_URL = "integration/scripttask/getscripttask";
   private const string UPDATE_SCRIPT_TASK_URL = "integration/scripttask/updatescripttask";

   /// <summary>
   /// _httpClientFactory.
   /// </summary>
   private readonly System.Net.Http.IHttpClientFactory _httpClientFactory;

   public ScriptTaskEffects(System.Net.Http.IHttpClientFactory httpClientFactory)
   {
       _httpClientFactory = httpClientFactory;
   }

   /// <summary>The design service is called through the proxy with the signed-in session.</summary>
   private HttpClient CreateClient() => _httpClientFactory.CreateClient("authorizedClient");

   /// <summary>
   /// HandleAsync.
   /// </summary>
   /// <param name="action"></param>
   /// <param name="dispatcher"></param>
   /// <returns></returns>
   [EffectMethod]
   public async Task HandleAsync(LoadScriptTaskAction action, IDispatcher dispatcher)
   {
      try
      {
         // An empty string stands in for a null hash. EscapeDataString keeps a value such as "x&y"
         // from splitting the query by sending it as x%26y.
         string requestUri = GET_SCRIPT_TASK_URL + "?transformHash=" + Uri.EscapeDataString(action.TransformHash ?? string.Empty);

         // Transport errors, error statuses and bad JSON all throw here. A JSON null body comes
         // back as a null task and is still dispatched as a success.
         ScriptTask result = await CreateClient().GetFromJsonAsync<ScriptTask>(requestUri);
         dispatcher.Dispatch(new LoadScriptTaskSuccessAction(action.TransformHash, result));
      }
      catch (Exception ex)
      {
         // Only the exception message reaches the store.
         dispatcher.Dispatch(new LoadScriptTaskFailureAction(action.TransformHash, ex.Message));
      }
   }

   /// <summary>
   /// HandleAsync.
   /// </summary>
   /// <param name="action"></param>
   /// <param name="dispatcher"></param>
   /// <returns></returns>
   [EffectMethod]
   public async Task HandleAsync(UpdateScriptTaskAction action, IDispatcher dispatcher)
   {
      try
      {
         System.Net.Http.HttpClient client = CreateClient();
         UpdateScriptTaskRequest request = new UpdateScriptTaskRequest
         {
            TransformHash = action.TransformHash,
            ScriptTask = action.ScriptTask
         };
         // PostAsJsonAsync does not throw on an error status, so the status is checked next.
         System.Net.Http.HttpResponseMessage response = await client.PostAsJsonAsync(UPDATE_SCRIPT_TASK_URL, request);
         if (!response.IsSuccessStatusCode)
         {
            string message = await response.Content.ReadAsStringAsync();
            // An empty error body falls back to the reason phrase, so a bare 404 reports "Not
            // Found".
            dispatcher.Dispatch(new ScriptTaskSaveFailureAction(action.TransformHash, string.IsNullOrEmpty(message) ? response.ReasonPhrase : message));
            return;
         }

         // The store records the submitted task as saved, not a copy returned by the server.
         dispatcher.Dispatch(new ScriptTaskUpdatedAction(action.TransformHash, action.ScriptTask));
      }
      catch (Exception ex)
      {
         dispatcher.Dispatch(new ScriptTaskSaveFailureAction(action.TransformHash, ex.Message));
      }
   }
}
