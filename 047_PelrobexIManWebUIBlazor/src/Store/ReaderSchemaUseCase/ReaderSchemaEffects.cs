using System.Net.Http.Json;

using Fluxor;

using Pelrobex.IManWebUI.Blazor.Store.JobDefinitionEditorUseCase;
using Pelrobex.IManWebUI.Blazor.Store.ReaderReloadUseCase;
using Pelrobex.JobDefinition.Model;

namespace Pelrobex.IManWebUI.Blazor.Store.ReaderSchemaUseCase;

/// <summary>
/// ReaderSchemaEffects - Fluxor side effects for the Reader detection prompt feature.
/// HandleAsync(RefreshSchemaAction, ...): GET /integration/readerschema/detect.
/// HandleAsync(ApplySchemaChangesAction, ...): POST /integration/readerschema/apply (dry-run or commit).
/// </summary>
public partial class ReaderSchemaEffects
{
   private const string DETECT_URL = "integration/readerschema/detect";
   private const string APPLY_URL = "integration/readerschema/apply";

   /// <summary>
   /// _httpClientFactory.
   /// </summary>
   private readonly System.Net.Http.IHttpClientFactory _httpClientFactory;

   public ReaderSchemaEffects(System.Net.Http.IHttpClientFactory httpClientFactory)
   {
       _httpClientFactory = httpClientFactory;
   }

   /// <summary>The design service is called through the proxy with the signed-in session.</summary>
   private HttpClient CreateClient() => _httpClientFactory.CreateClient("authorizedClient");

   /// <summary>
   /// HandleAsync - executes the server-side detection and produces the reconciliation prompt data.
   /// </summary>
   /// <param name="action"></param>
   /// <param name="dispatcher"></param>
   /// <returns></returns>
   [EffectMethod]
   public async Task HandleAsync(RefreshSchemaAction action, IDispatcher dispatcher)
   {
      try
      {
         string requestUri = DETECT_URL + "?transformHash=" + Uri.EscapeDataString(action.TransformHash ?? string.Empty);

         ReaderSchemaDto detection = await CreateClient().GetFromJsonAsync<ReaderSchemaDto>(requestUri);
         dispatcher.Dispatch(new SchemaPromptReceivedAction(action.TransformHash, detection));
      }
      catch (Exception ex)
      {
         dispatcher.Dispatch(new SchemaDetectionFailureAction(action.TransformHash, ex.Message));
      }
   }

   /// <summary>
   /// HandleAsync - runs the reconciliation (dry run) or commits decisions (write).
   /// </summary>
   /// <param name="action"></param>
   /// <param name="dispatcher"></param>
   /// <returns></returns>
   [EffectMethod]
   public async Task HandleAsync(ApplySchemaChangesAction action, IDispatcher dispatcher)
   {
      // The request is built outside the try, so a fault while building it is not turned into a
      // detection failure action.
      ApplyReaderSchemaRequest request = new ApplyReaderSchemaRequest
      {
         TransformHash = action.TransformHash,
         DefinitionToken = action.DefinitionToken,
         AcceptedFingerprints = action.AcceptedFingerprints,
         AcknowledgedFingerprints = action.AcknowledgedFingerprints,
         PendingFingerprints = action.PendingFingerprints,
         Force = action.Force,
         ShapeOverrides = action.ShapeOverrides ?? new System.Collections.Generic.List<ReaderSchemaShapeOverrideDto>(),
         DryRun = action.DryRun
      };

      try
      {
         System.Net.Http.HttpResponseMessage response = await CreateClient().PostAsJsonAsync(APPLY_URL, request);
         if (!response.IsSuccessStatusCode)
         {
            string message = await response.Content.ReadAsStringAsync();
            // Apply errors reuse the detection failure action, so the prompt shows both kinds of
            // failure the same way.
            dispatcher.Dispatch(new SchemaDetectionFailureAction(action.TransformHash, string.IsNullOrEmpty(message) ? response.ReasonPhrase : message));
            return;
         }

         // The body may deserialize to null; the dry-run branch then sends a null schema, and the
         // commit branch reports the result but skips the reload.
         ApplyReaderSchemaResponse result = await response.Content.ReadFromJsonAsync<ApplyReaderSchemaResponse>();

         if (action.DryRun)
         {
            // Dry run: just refresh the comparison prompt; nothing has been committed.
            dispatcher.Dispatch(new SchemaPromptReceivedAction(action.TransformHash, result?.Schema));
         }
         else
         {
            // The applied result is dispatched first, before any reload or upstream change.
            dispatcher.Dispatch(new SchemaChangesAppliedAction(action.TransformHash, result));

            // A committed change rebuilt the Reader and its reachable upstream descendants. Reload the
            // active editor state (single Reader + its Fields) and replace stale wrapper models so the
            // per-node editor reflects the new reality immediately.
            if (result != null && result.Applied)
            {
               // The reload runs only when the server reports the change as applied; a commit that
               // applies nothing leaves the editor state as it was.
               dispatcher.Dispatch(new ReloadReaderAction(action.TransformHash));

               // Upstream models are replaced only when the server names at least one child hash;
               // null and empty lists both skip it.
               if (result.ChildTransformHashes != null && result.ChildTransformHashes.Count > 0)
               {
                  dispatcher.Dispatch(new UpstreamModelChangedAction(action.TransformHash, result.ChildTransformHashes));
               }
            }
         }
      }
      catch (Exception ex)
      {
         dispatcher.Dispatch(new SchemaDetectionFailureAction(action.TransformHash, ex.Message));
      }
   }
}
