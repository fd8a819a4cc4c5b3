using System.Net.Http.Json;

using Fluxor;

using Pelrobex.JobDefinition.Model;

namespace Pelrobex.IManWebUI.Blazor.Store.TransformFieldsUseCase;

/// <summary>
/// TransformFieldsEffects - Fluxor side effects for the TransformFields feature.
/// </summary>
public partial class TransformFieldsEffects
{
   private const string GET_TRANSFORM_FIELDS_URL = "integration/transformfields/get";
   private const string LOAD_FAILED_MESSAGE = "The merge fields could not be loaded.";

   /// <summary>
   /// _httpClientFactory.
   /// </summary>
   private readonly System.Net.Http.IHttpClientFactory _httpClientFactory;

   public TransformFieldsEffects(System.Net.Http.IHttpClientFactory httpClientFactory)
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
   public async Task HandleAsync(LoadTransformFieldsAction action, IDispatcher dispatcher)
   {
      try
      {
         // A null hash is sent as an empty query value, so the request still goes out and the
         // outcome is reported under the original, possibly null, hash.
         string requestUri = GET_TRANSFORM_FIELDS_URL + "?transformHash=" + Uri.EscapeDataString(action.TransformHash ?? string.Empty);

         TransformFieldsDto result = await CreateClient().GetFromJsonAsync<TransformFieldsDto>(requestUri);
         dispatcher.Dispatch(new LoadTransformFieldsSuccessAction(action.TransformHash, result));
      }
      catch (Exception)
      {
         // Every failure maps to one fixed message, so the cause of a network, HTTP or JSON error
         // never reaches the state.
         dispatcher.Dispatch(new LoadTransformFieldsFailureAction(action.TransformHash, LOAD_FAILED_MESSAGE));
      }
   }
}
