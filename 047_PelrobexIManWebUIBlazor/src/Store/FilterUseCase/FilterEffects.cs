/*
 * Fluxor effects that load and save the filter definition of one transform through the design
 * service. Loads and saves both report back as actions carrying the transform hash. Any exception,
 * including a non-success status on save, becomes a failure action with its message.
 */
using System.Net.Http.Json;
using Fluxor;
using Pelrobex.JobDefinition.Model;

namespace Pelrobex.IManWebUI.Blazor.Store.FilterUseCase;

public partial class FilterEffects
{
    private const string GET_FILTER_URL = "integration/filtertransform/getfilter";
    private const string UPDATE_FILTER_URL = "integration/filtertransform/updatefilter";

    private readonly IHttpClientFactory _httpClientFactory;

    public FilterEffects(IHttpClientFactory httpClientFactory)
    {
        _httpClientFactory = httpClientFactory;
    }

    /// <summary>The design service is called through the proxy with the signed-in session.</summary>
    private HttpClient CreateClient() => _httpClientFactory.CreateClient("authorizedClient");

    [EffectMethod]
    public async Task LoadFilter(LoadFilterAction action, IDispatcher dispatcher)
    {
        try
        {
            var http = CreateClient();
            // Uri.EscapeDataString keeps characters in the hash from breaking the query string,
            // and a null hash becomes an empty value.
            var filter = await http.GetFromJsonAsync<FilterDefinitionDto>($"{GET_FILTER_URL}?transformHash={Uri.EscapeDataString(action.TransformHash ?? string.Empty)}");

            dispatcher.Dispatch(new LoadFilterSuccessAction(action.TransformHash, filter));
        }
        catch (Exception ex)
        {
            dispatcher.Dispatch(new LoadFilterFailureAction(action.TransformHash, ex.Message));
        }
    }

    [EffectMethod]
    public async Task SaveFilter(UpdateFilterAction action, IDispatcher dispatcher)
    {
        try
        {
            var http = CreateClient();
            var request = new UpdateFilterRequest { TransformHash = action.TransformHash, Filter = action.Filter };
            var response = await http.PostAsJsonAsync(UPDATE_FILTER_URL, request);

            // Turns a non-success status into an exception so the catch below reports it as a save
            // failure.
            response.EnsureSuccessStatusCode();

            // The filter from the request is what gets dispatched as saved; nothing from the
            // response body is used.
            dispatcher.Dispatch(new FilterUpdatedAction(action.TransformHash, action.Filter));
        }
        catch (Exception ex)
        {
            dispatcher.Dispatch(new FilterSaveFailureAction(action.TransformHash, ex.Message));
        }
    }
}
