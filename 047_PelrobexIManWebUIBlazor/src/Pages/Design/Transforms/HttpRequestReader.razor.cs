namespace Pelrobex.IManWebUI.Blazor.Pages.Design.Transforms;

using System.Net.Http.Json;
using Microsoft.AspNetCore.Components;
using Pelrobex.JobDefinition.Model;
using Pelrobex.JobDefinition.Model.ReaderSetup;

/// <summary>
/// Code-behind for the HTTP Request Reader editor. It adds an endpoint selector to the generic reader
/// editor. The endpoint options are the agent's registered HTTP listener endpoints, fetched when the
/// editor opens.
/// </summary>
public partial class HttpRequestReader : ReaderEditorBase
{
    /// <summary>
    /// The option key under which the chosen endpoint id is stored.
    /// </summary>
    private const string HTTP_LISTENER_ID_OPT = "httplistener";

    // GET endpoint returning the registered HTTP listener endpoints.
    private const string ENDPOINTS_URL = "integration/readersetup/httplistenerendpoints";

    private string _endpointId;
    private List<HttpListenerEndpointOptionDto> _endpoints;

    [Inject] private IHttpClientFactory HttpClientFactory { get; set; }

    /// <summary>
    /// Resets the reader editor, then fetches the HTTP listener endpoint options.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        // The reader editor is reset before the endpoint options are loaded.
        await ResetForReaderEditorAsync();
        await LoadEndpointsAsync();
    }

    /// <summary>
    /// Fetches the endpoint options for the transform. A failed fetch yields an empty list.
    /// </summary>
    private async Task LoadEndpointsAsync()
    {
        try
        {
            // The transform hash is escaped into the query; a null hash is sent as an empty value,
            // and a null response becomes an empty list.
            _endpoints = await HttpClientFactory.CreateClient("authorizedClient")
                .GetFromJsonAsync<List<HttpListenerEndpointOptionDto>>(
                    $"{ENDPOINTS_URL}?transformHash={Uri.EscapeDataString(TransformHash ?? "")}")
                ?? new List<HttpListenerEndpointOptionDto>();
        }
        catch (Exception)
        {
            // Any failure, network or JSON, leaves an empty selector rather than failing the
            // editor.
            _endpoints = new List<HttpListenerEndpointOptionDto>();
        }
    }
}
