using Fluxor;

using Pelrobex.IManWebUI.Blazor.Store.FieldMapUseCase;
using Pelrobex.IManWebUI.Blazor.Store.HierarchyUseCase;
using Pelrobex.IManWebUI.Blazor.Store.ReaderSetupUseCase;

namespace Pelrobex.IManWebUI.Blazor.Store.ReaderReloadUseCase;

/// <summary>
/// ReaderReloadEffects - coordinates reloading the active editor state after a reconciled change.
/// Reloads the single Reader setup, its Fields (Field Map), and the Hierarchy definition so any
/// surface the user has visited reflects the updated Reader and reachable upstream descendants.
/// When every aspect loads, one combined reload action is dispatched. Otherwise failures are isolated
/// per aspect: a failed aspect surfaces as that aspect's failure and does not hide an already-refreshed aspect.
/// </summary>
public partial class ReaderReloadEffects
{
   /// <summary>
   /// _httpClientFactory.
   /// </summary>
   private readonly System.Net.Http.IHttpClientFactory _httpClientFactory;

   public ReaderReloadEffects(System.Net.Http.IHttpClientFactory httpClientFactory)
   {
       _httpClientFactory = httpClientFactory;
   }

   /// <summary>
   /// HandleAsync.
   /// </summary>
   /// <param name="action"></param>
   /// <param name="dispatcher"></param>
   /// <returns></returns>
   [EffectMethod]
   public async Task HandleAsync(ReloadReaderAction action, IDispatcher dispatcher)
   {
      // Fetch the three aspects concurrently.
      System.Net.Http.HttpClient client = _httpClientFactory.CreateClient("authorizedClient");
      // All three fetches start before any await, so they run at once on one shared client.
      System.Threading.Tasks.Task<Pelrobex.JobDefinition.Model.FieldMapDto> fieldMapTask = FieldMapEffects.FetchFieldMapAsync(client, action.TransformHash);
      System.Threading.Tasks.Task<Pelrobex.JobDefinition.Model.HierarchySetupDto> hierarchyTask = HierarchyEffects.FetchSetupAsync(client, action.TransformHash);
      System.Threading.Tasks.Task<Pelrobex.JobDefinition.Model.ReaderSetup.ReaderSetupDto> readerSetupTask = ReaderSetupEffects.FetchSetupAsync(client, action.TransformHash);

      // The typed task variables are kept beside this array so each aspect's result or fault can
      // be read on its own after WhenAll.
      System.Threading.Tasks.Task[] tasks = new System.Threading.Tasks.Task[] { fieldMapTask, hierarchyTask, readerSetupTask };
      try
      {
         // WhenAll throws only the first fault, but waits for every task, so each one has finished
         // by the time the catch inspects it.
         await System.Threading.Tasks.Task.WhenAll(tasks);
      }
      catch (Exception)
      {
         // A faulted task is reported through its own aspect's failure instead of failing the whole
         // reload, so the succeeded aspects survive.
         if (fieldMapTask.IsCompletedSuccessfully)
         {
             dispatcher.Dispatch(new LoadFieldMapSuccessAction(action.TransformHash, fieldMapTask.Result));
         }
         else
         {
             // Each aspect is checked alone: one failure dispatches its own failure action, and
             // the aspects that loaded still dispatch success.
             dispatcher.Dispatch(new LoadFieldMapFailureAction(action.TransformHash, Message(fieldMapTask)));
         }

         if (hierarchyTask.IsCompletedSuccessfully)
         {
             dispatcher.Dispatch(new HierarchySetupLoadedAction(action.TransformHash, hierarchyTask.Result));
         }
         else
         {
             dispatcher.Dispatch(new HierarchySetupFailureAction(action.TransformHash, Message(hierarchyTask)));
         }

         if (readerSetupTask.IsCompletedSuccessfully)
         {
             dispatcher.Dispatch(new LoadReaderSetupSuccessAction(action.TransformHash, readerSetupTask.Result));
         }
         else
         {
             dispatcher.Dispatch(new LoadReaderSetupFailureAction(action.TransformHash, Message(readerSetupTask)));
         }

         // A partial reload never dispatches the combined action, so the reducers see either one
         // combined reload or three separate outcomes.
         return;
      }

      // This is reached only when all three tasks succeeded, so reading Result here cannot throw.
      dispatcher.Dispatch(new ReaderReloadedAction(action.TransformHash, fieldMapTask.Result, hierarchyTask.Result, readerSetupTask.Result));
   }
}
