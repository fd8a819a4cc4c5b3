/*
 * Fluxor effects that load and save a ProcessTask over HTTP, keyed by a transform hash. The load
 * handler GETs the task and dispatches a success or a failure action. The update handler POSTs the
 * edited task, then dispatches either an updated action carrying the submitted task or a save
 * failure carrying a message. Every outcome action repeats the hash, so reducers can match each
 * result to the node that asked for it.
 */
using System.Net.Http.Json;

using Fluxor;

using Pelrobex.JobDefinition.Model;

namespace Pelrobex.IManWebUI.Blazor.Store.ProcessTaskUseCase;

/// <summary>
/// ProcessTaskEffects - Fluxor side effects for the Post-ingest transformation (ProcessTask) editor.
/// HandleAsync(LoadProcessTaskAction, Dispatcher).
/// HandleAsync(UpdateProcessTaskAction, Dispatcher).
/// </summary>
public partial class ProcessTaskEffects
{
   private const string GET_PROCESS_TASK_URL = "integration/processtask/getprocesstask";
   private const string UPDATE_PROCESS_TASK_URL = "integration/processtask/updateprocesstask";

   /// <summary>
   /// _httpClientFactory.
   /// </summary>
   private readonly System.Net.Http.IHttpClientFactory _httpClientFactory;

   public ProcessTaskEffects(System.Net.Http.IHttpClientFactory httpClientFactory)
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
   public async Task HandleAsync(LoadProcessTaskAction action, IDispatcher dispatcher)
   {
      try
      {
         // A null hash is sent as an empty value, and escaping keeps special characters intact, so
         // hash "a b" becomes ?transformHash=a%20b.
         string requestUri = GET_PROCESS_TASK_URL + "?transformHash=" + Uri.EscapeDataString(action.TransformHash ?? string.Empty);

         // A non-success status or malformed JSON throws here and is caught below, so the store
         // gets a failure action instead of an unhandled exception.
         ProcessTask result = await CreateClient().GetFromJsonAsync<ProcessTask>(requestUri);
         dispatcher.Dispatch(new LoadProcessTaskSuccessAction(action.TransformHash, result));
      }
      catch (Exception ex)
      {
         dispatcher.Dispatch(new LoadProcessTaskFailureAction(action.TransformHash, ex.Message));
      }
   }

   /// <summary>
   /// HandleAsync.
   /// </summary>
   /// <param name="action"></param>
   /// <param name="dispatcher"></param>
   /// <returns></returns>
   [EffectMethod]
   public async Task HandleAsync(UpdateProcessTaskAction action, IDispatcher dispatcher)
   {
      try
      {
         System.Net.Http.HttpClient client = CreateClient();
         UpdateProcessTaskRequest request = new UpdateProcessTaskRequest
         {
            TransformHash = action.TransformHash,
            ProcessTask = action.ProcessTask
         };

         System.Net.Http.HttpResponseMessage response = await client.PostAsJsonAsync(UPDATE_PROCESS_TASK_URL, request);
         if (!response.IsSuccessStatusCode)
         {
            string message = await response.Content.ReadAsStringAsync();
            // PostAsJsonAsync does not throw on an error status, so that case is handled here. The
            // response body text is preferred, and the status reason phrase is used only when the
            // body is empty.
            dispatcher.Dispatch(new ProcessTaskSaveFailureAction(action.TransformHash, string.IsNullOrEmpty(message) ? response.ReasonPhrase : message));
            return;
         }

         // The store records the task that was sent, not anything returned by the server.
         dispatcher.Dispatch(new ProcessTaskUpdatedAction(action.TransformHash, action.ProcessTask));
      }
      catch (Exception ex)
      {
         dispatcher.Dispatch(new ProcessTaskSaveFailureAction(action.TransformHash, ex.Message));
      }
   }
}
