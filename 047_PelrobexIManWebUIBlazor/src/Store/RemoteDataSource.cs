/*
 * Implements IDataManager over HTTP against a remote entity-persistence service. Each public
 * method maps to one endpoint under the "entityPersistence/" prefix and goes through one of two
 * helpers: Get for query-string calls, Post for calls that send a JSON body. Both helpers take a
 * client from the factory's "authorizedClient" configuration, read the whole body as text, and
 * deserialize it into the expected type when the status is a success. On any other status they
 * parse the body as an ErrorResponse and throw ApiException with its title, detail, errors and
 * status, so callers get failures as exceptions rather than as empty results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Pelrobex.Data.Model.Lookups;
using Pelrobex.IManWebUI.Blazor.Model;

namespace Pelrobex.IManWebUI.Blazor.Store;

public partial class RemoteDataSource : IDataManager
{
    /// <summary>
    /// Static, so every instance shares one options object; case-insensitive matching lets
    /// camelCase JSON from the service bind to PascalCase DTO properties.
    /// </summary>
    private static readonly JsonSerializerOptions _jsonSerializerOptions = new() { PropertyNameCaseInsensitive = true };
    
    private readonly IHttpClientFactory _httpClientFactory;
    private readonly NavigationManager _navigationManager;

    public RemoteDataSource(IHttpClientFactory httpClientFactory, NavigationManager navigationManager)
    {
        _httpClientFactory = httpClientFactory;
        _navigationManager = navigationManager;
    }

    private HttpClient GetHttpClient()
    {
        // A client is created per request rather than cached; the factory owns the pooled
        // handlers, so the client is not disposed here.
        return _httpClientFactory.CreateClient("authorizedClient");
    }

    private async Task<TResponse> Get<TResponse>(string url)
    {
        // The path is relative and resolves against the base address configured for the named
        // client.
        var response = await GetHttpClient().GetAsync("entityPersistence/" + url);
        // The body is read before the status check so the same text feeds both the success branch
        // and the error branch.
        var content = await response.Content.ReadAsStringAsync();

        if (response.IsSuccessStatusCode)
        {
            return JsonSerializer.Deserialize<TResponse>(content, _jsonSerializerOptions);
        }
        else
        {
            // The error body is parsed with default options, so its property names must match
            // ErrorResponse's casing exactly.
            var errorResponse = JsonSerializer.Deserialize<ErrorResponse>(content);

            // The message is fixed text; the service's own explanation is carried only in the
            // properties.
            throw new ApiException("Http Request did not return a success status")
            {
                Title = errorResponse.Title,
                Detail = errorResponse.Detail,
                Errors = errorResponse.Errors,
                Status = errorResponse.Status
            };
        }
    }

    private async Task<TResponse> Post<TRequest, TResponse>(string url, TRequest request)
    {
        // PostAsJsonAsync serializes the request with web defaults, so property names go out in
        // camelCase.
        var response = await GetHttpClient().PostAsJsonAsync("entityPersistence/" + url, request);
        var content = await response.Content.ReadAsStringAsync();

        if (response.IsSuccessStatusCode)
        {
            return JsonSerializer.Deserialize<TResponse>(content, _jsonSerializerOptions);
        }
        else
        {
            var errorResponse = JsonSerializer.Deserialize<ErrorResponse>(content);

            // Here the exception message is the service's error title, whereas Get uses fixed
            // text.
            throw new ApiException(errorResponse.Title)
            {
                Title = errorResponse.Title,
                Detail = errorResponse.Detail,
                Errors = errorResponse.Errors,
                Status = errorResponse.Status
            };
        }
    }

    public async Task<List<LookupKeyDefinitionDto>> GetEntryDefinitions()
    {
        return await Get<List<LookupKeyDefinitionDto>>("LookupKeyDefinition/GetEntryDefinitions");
    }

    public async Task<List<LookupKeyDto>> GetKeys(string lookupId, string[] lookupKeyContext)
    {
        // Context values are joined with commas and the joined value is escaped, so a value
        // containing a comma is still split by the service; e.g. ["a","b"] becomes
        // lookupKeyContext=a%2Cb. An empty array sends an empty value and a null array throws.
        var context = Uri.EscapeDataString(string.Join(",", lookupKeyContext.Select(c => c)));
        return await Get<List<LookupKeyDto>>($"LookupKey/GetKeys?lookupId={Uri.EscapeDataString(lookupId)}&lookupKeyContext={context}");
    }

    public async Task<LookupMultiKeyDto> GetMultiKeyById(int id)
    {
        return await Get<LookupMultiKeyDto>($"LookupMultiKey/GetById?id={id}");
    }

    public async Task<IEnumerable<LookupMultiKeyDto>> GetMultiKeysWithHeaders()
    {
        // The list is returned typed as IEnumerable, so callers can't add to it without casting.
        return await Get<List<LookupMultiKeyDto>>("LookupMultiKey/GetMultiKeysWithHeaders");
    }

    public async Task<LookupMultiKeyDto> AddOrUpdateMultiKeys(LookupMultiKeyDto lookupMultiKeyDto)
    {
        // The same DTO type is sent and returned; the result is whatever record the service sends
        // back after saving.
        return await Post<LookupMultiKeyDto, LookupMultiKeyDto>("LookupMultiKey/AddOrUpdate", lookupMultiKeyDto);
    }

    public async Task<GetNextKeysResult> GetNextKeyDefinitions(GetNextKeyRequest request)
    {
        // Sent as POST so the request object travels as a JSON body instead of in the query
        // string.
        return await Post<GetNextKeyRequest, GetNextKeysResult>("LookupKeyDefinition/GetNextKeyDefinitions", request);
    }

    public async Task<HasKeysResult> HasKeys(string lookupId, string[] lookupKeyContext)
    {
        // Same comma-joined, escaped encoding as GetLookupKeys, so both endpoints see the same
        // context for the same input.
        var context = Uri.EscapeDataString(string.Join(",", lookupKeyContext.Select(c => c)));
        return await Get<HasKeysResult>($"LookupKey/HasKeys?lookupId={Uri.EscapeDataString(lookupId)}&lookupKeyContext={context}");
    }

    public async Task<LookupKeyDefinitionDeleteFromParentResult> LookupKeyDefinitionDeleteFromParent(LookupKeyDefinitionDeleteFromParentDto request)
    {
        return await Post<LookupKeyDefinitionDeleteFromParentDto, LookupKeyDefinitionDeleteFromParentResult>("LookupKeyDefinition/DeleteFromParent", request);
    }

    public async Task<LookupKeyDistinctDefinitionByNameResult> LookupKeyDistinctDefinitionByName(string lookupId)
    {
        return await Get<LookupKeyDistinctDefinitionByNameResult>($"LookupKeyDefinition/LookupKeyDistinctDefinitionByName?lookupId={lookupId}"); 
    }

    public async Task<List<LookupKeyDto>> UpdateKeys(UpdateLookupKeysRequest updateRequest)
    {
        return await Post<UpdateLookupKeysRequest, List<LookupKeyDto>>("LookupKey/UpdateKeys", updateRequest);
    }

    public async Task<UpdateLookupKeyDefinitionsResult> UpdateNonValueDefinitions(UpdateNonValueLookupKeyDefinitionsRequest updateRequest)
    {
        return await Post<UpdateNonValueLookupKeyDefinitionsRequest, UpdateLookupKeyDefinitionsResult>("LookupKeyDefinition/UpdateDefinitionsForNonValue", updateRequest);
    }

    public async Task<UpdateLookupKeyDefinitionsResult> UpdateValueDefinitions(UpdateValueLookupKeyDefinitionsRequest updateRequest)
    {
        return await Post<UpdateValueLookupKeyDefinitionsRequest, UpdateLookupKeyDefinitionsResult>("LookupKeyDefinition/UpdateDefinitionsForValue", updateRequest);
    }
}
