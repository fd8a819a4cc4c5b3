/*
 * Wraps the HTTP calls for HttpListener endpoints: it reads endpoints with their properties and
 * users, the compatible custom property sets and the permitted web users, and posts
 * route-uniqueness checks and user assignments. Each GET method builds its URL under the inherited
 * _basePath. On a success status it deserializes the JSON body, and otherwise it throws
 * ApiException with the status code. The POST calls go through the inherited Post helper.
 */
using Fluxor;
using Pelrobex.IManWebUI.Blazor.Store.SetupEntityUseCase;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Options;
using Pelrobex.Data.Model.HttpListenerEndpoints;
using Pelrobex.IManWebUI.Blazor.Model;
using System.Net.Http.Json;
using Pelrobex.Data.Model.CustomPropertySets;

namespace Pelrobex.IManWebUI.Blazor.Data;

public class HttpListenerEndpointDataManager : NotifyingDataManager<HttpListenerEndpointDto>
{

    /// <summary>
    /// The base receives the resource name, the client factory, the Fluxor dispatcher and
    /// SetupEntity.HttpListenerEndpoint.
    /// </summary>
    public HttpListenerEndpointDataManager(IHttpClientFactory httpClientFactory, IDispatcher dispatcher)
        : base("HttpListenerEndpoint", httpClientFactory, dispatcher, SetupEntity.HttpListenerEndpoint)
    {
    }

    public async Task<IEnumerable<HttpListenerEndpointDto>?> GetHttpListenerEndpointsWithPropertiesAndUsers()
    {
        var respMsg = await GetHttpClient().GetAsync($"{_basePath}/WithPropertiesAndUsers");

        // Any non-success status ends in an ApiException carrying the status code, so callers get
        // an exception instead of a null or empty result.
        if (respMsg.IsSuccessStatusCode)
        {
            return await respMsg.Content.ReadFromJsonAsync<IEnumerable<HttpListenerEndpointDto>>();
        }
        else
        {
            throw new Model.ApiException($"Error calling WithPropertiesAndUsers: {respMsg.StatusCode}");
        }
    }

    /// <summary>
    /// Get a list of CustomPropertySetDto containing the property sets compatiable with the endpoint (if its a service endpoint i.e. WCF, ASP.NET) or the endpoints parent structure (if its an interface or a binding in a WCF service)
    /// </summary>
    /// <param name="httpListenerEndpointId"></param>
    /// <returns></returns>
    public async Task<List<CustomPropertySetDto>> GetCustomPropertySets(string? httpListenerEndpointId)
    {
        // A null id becomes an empty string, so the path ends in "GetCustomPropertySets/" instead
        // of containing the text "null".
        var respMsg = await GetHttpClient().GetAsync($"{_basePath}/GetCustomPropertySets/{httpListenerEndpointId ?? string.Empty}");

        if (respMsg.IsSuccessStatusCode)
        {
            var result = await respMsg.Content.ReadFromJsonAsync<List<CustomPropertySetDto>>();

            return result;
        }
        else
        {
            throw new Model.ApiException($"Error calling {_basePath}/GetCustomPropertySets: {respMsg.StatusCode}");
        }
    }

    public async Task<IEnumerable<PermittedWebUserDto>?> GetWebUsers(string httpListenerEndpointId)
    {
        var respMsg = await GetHttpClient().GetAsync($"{_basePath}/WebUsers/{httpListenerEndpointId}");

        if (respMsg.IsSuccessStatusCode)
        {
            return await respMsg.Content.ReadFromJsonAsync<IEnumerable<PermittedWebUserDto>>();
        }
        else
        {
            throw new Model.ApiException($"Error calling WebUsers: {respMsg.StatusCode}");
        }
    }

    public async Task<bool> IsUniqueRoute(IsUniqueRouteDto request)
    {
        // The route check is posted to the relative path "IsUniqueRoute", and the response body is
        // read as a bool.
        return await Post<IsUniqueRouteDto, bool>(null, $"IsUniqueRoute", request);
    }

    public async Task<bool> SaveEndpointWebUsers(string httpListenerEndpointId, IEnumerable<string> userIds)
    {
        // The endpoint id goes in the path, and only the user id strings are sent as the body.
        return await Post<IEnumerable<string>, bool>(null, $"WebUsers/{httpListenerEndpointId}", userIds);
    }


}
