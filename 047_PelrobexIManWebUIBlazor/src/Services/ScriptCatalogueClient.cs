/*
 * Fetches function and field catalogue entries over HTTP, using a client taken from the factory
 * for each call. Functions come from a GET with no parameters. Fields come from a POST that
 * carries a transform hash and a record id. A null JSON body becomes an empty list.
 */
using Pelrobex.JobDefinition.Model.ScriptEvaluator;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;

namespace Pelrobex.IManWebUI.Blazor.Services;

// Fetches the function and field catalogues from the server. The function endpoint needs no
// record, the field endpoint is queried for a record's transform. A failed or empty response
// degrades to an empty list.
public partial class ScriptCatalogueClient : IScriptCatalogueClient
{
    private readonly IHttpClientFactory _httpClientFactory;

    public ScriptCatalogueClient(IHttpClientFactory httpClientFactory)
    {
        _httpClientFactory = httpClientFactory;
    }

    /// <summary>
    /// Each call asks the factory for the "authorizedClient" registration, so every request gets
    /// that client's configuration.
    /// </summary>
    private HttpClient GetHttpClient() => _httpClientFactory.CreateClient("authorizedClient");

    private const string FUNCTIONS_URI = "integration/scriptEvaluator/functions";
    private const string FIELDS_URI = "integration/scriptEvaluator/fields";

    public async Task<IReadOnlyList<FunctionCatalogueEntry>> GetFunctionsAsync()
    {
        HttpClient client = GetHttpClient();
        // GetFromJsonAsync throws on a non-success status, so the fallback below only covers a
        // JSON null body.
        var entries = await client.GetFromJsonAsync<List<FunctionCatalogueEntry>>(FUNCTIONS_URI);
        return entries ?? new List<FunctionCatalogueEntry>();
    }

    public async Task<IReadOnlyList<FieldCatalogueEntry>> GetFieldsAsync(string transformHash, string recordId)
    {
        HttpClient client = GetHttpClient();
        var request = new FieldCatalogueRequest
        {
            TransformHash = transformHash,
            RecordId = recordId
        };

        HttpResponseMessage response = await client.PostAsJsonAsync(FIELDS_URI, request);
        // A non-success status returns an empty list without reading the body.
        if (!response.IsSuccessStatusCode)
            return new List<FieldCatalogueEntry>();

        var entries = await response.Content.ReadFromJsonAsync<List<FieldCatalogueEntry>>();
        return entries ?? new List<FieldCatalogueEntry>();
    }
}
