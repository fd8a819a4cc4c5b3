/*
 * Sends reader setup requests through a named HTTP client that is created anew on each call, and
 * turns every outcome into a Fluxor action. Every update handler in the other parts of this
 * partial class goes through PostAsync, which dispatches either ReaderSetupUpdatedAction with the
 * setup the server returns or ReaderSetupSaveFailureAction. The load handler uses FetchSetupAsync
 * instead and dispatches its own success and failure actions. The URLs are relative, so they
 * resolve against the base address configured for the named client.
 */
using System;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json;
using System.Threading.Tasks;
using Fluxor;
using Pelrobex.JobDefinition.Model.ReaderSetup;

namespace Pelrobex.IManWebUI.Blazor.Store.ReaderSetupUseCase;

/// <summary>
/// Effects for the Reader Setup page. Calls the endpoints under
/// <c>integration/readersetup/*</c> and dispatches the response back as actions.
/// </summary>
public partial class ReaderSetupEffects
{
    private const string GET_SETUP_URL = "integration/readersetup/getsetup";
    private const string UPDATE_URL = "integration/readersetup/update";
    private const string UPDATE_IOCONTROLLER_URL = "integration/readersetup/updateiocontroller";
    private const string UPDATE_RECORD_URL = "integration/readersetup/updaterecord";
    private const string RESET_READ_POSITION_TO_NOW_URL = "integration/readersetup/resetreadpositiontonow";
    private const string RESET_READ_POSITION_TO_ZERO_URL = "integration/readersetup/resetreadpositiontozero";
    private const string ASSOCIATE_HTTP_LISTENER_URL = "integration/readersetup/associatehttplistener";

    private readonly IHttpClientFactory _httpClientFactory;

    public ReaderSetupEffects(IHttpClientFactory httpClientFactory)
    {
        _httpClientFactory = httpClientFactory;
    }

    /// <summary>The design service is called through the proxy with the signed-in session.</summary>
    private HttpClient CreateClient() => _httpClientFactory.CreateClient("authorizedClient");

    /// <summary>The reader's setup: options, IO controller and records.</summary>
    internal static async Task<ReaderSetupDto> FetchSetupAsync(HttpClient client, string transformHash)
        => await client.GetFromJsonAsync<ReaderSetupDto>($"{GET_SETUP_URL}?transformHash={Uri.EscapeDataString(transformHash)}");

    /// <summary>
    /// Every post expects the response body to be the whole updated ReaderSetupDto, so no handler
    /// needs a reply type of its own. The transformHash argument only tags the dispatched action
    /// and is not added to the URL.
    /// </summary>
    private async Task PostAsync<TRequest>(string url, TRequest request, string transformHash, IDispatcher dispatcher)
    {
        try
        {
            var response = await CreateClient().PostAsJsonAsync(url, request);
            if (!response.IsSuccessStatusCode)
            {
                // On a failing status the server's body becomes the error message. If the body is
                // empty, the status's reason phrase is used instead.
                var errorBody = await response.Content.ReadAsStringAsync();
                dispatcher.Dispatch(new ReaderSetupSaveFailureAction(
                    transformHash,
                    string.IsNullOrEmpty(errorBody) ? response.ReasonPhrase! : errorBody));
                return;
            }

            var setupResponse = await response.Content.ReadFromJsonAsync<ReaderSetupDto>();
            // The returned snapshot replaces the state as a whole, so the state shows what the
            // server saved, not the local edit.
            dispatcher.Dispatch(new ReaderSetupUpdatedAction(transformHash, setupResponse!));
        }
        catch (Exception e)
        {
            // Errors thrown by the request or by deserialisation become a save failure carrying
            // the exception's message, instead of faulting the effect's task.
            dispatcher.Dispatch(new ReaderSetupSaveFailureAction(transformHash, e.Message));
        }
    }
}
