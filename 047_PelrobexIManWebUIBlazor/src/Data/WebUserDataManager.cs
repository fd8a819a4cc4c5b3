/*
 * Wraps HTTP calls for web-user records and for HTTP-listener partner credentials, using the
 * client from the base class. Reads go through the inherited Get and creation through the
 * inherited Post. Deletion, GUID retrieval, partner provisioning and secret rotation build their
 * requests directly. The partner calls target fixed manage/HttpListenerPartner paths rather than
 * the web-user base path. A failed partner call raises an ApiException with the HTTP status
 * attached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Fluxor;
using Pelrobex.Authorization.Data.Models.Request;
using Pelrobex.Authorization.Data.Models.Responses;
using Pelrobex.Data.Model.WebUsers;
using Pelrobex.IManWebUI.Blazor.Model;
using System.Net.Http.Json;
using System.Text.Json;

namespace Pelrobex.IManWebUI.Blazor.Data;

public class WebUserDataManager : EntityPersistenceDataManager<WebUserDto>
{

    public WebUserDataManager(IHttpClientFactory httpClientFactory)
        : base("WebUser", httpClientFactory)
    {
    }

    public async Task<WebUserDto> CreateWebUser(WebUserDto webUser)
    {
        // Post is called with a null first argument and an empty path; the new user is the body
        // and the reply is returned as a WebUserDto.
        return await this.Post<WebUserDto, WebUserDto>(null, string.Empty, webUser);
    }

    public async Task<bool> DeleteWebUser(string webUserId)
    {
        var response = await this.GetHttpClient().DeleteAsync($"{_basePath}/{webUserId}");
        // Unlike the partner methods, a failed delete is reported as false rather than thrown.
        return response.IsSuccessStatusCode;
    }
    public async Task<IEnumerable<WebUserDto>> GetAllWebUsers()
    {
        return await Get(string.Empty);
    }

    public async Task<WebUserDto> GetWebUser(string webUserId)
    {
        var response = await this.Get(webUserId);
        // Get yields a sequence and only its first entry is used, so an empty result returns null.
        return response.FirstOrDefault();
    }

    public async Task<string> GetNewGuid()
    {
        try
        {
            var response = await this.GetHttpClient().GetAsync($"{_basePath}/GetNewGuid");
            if (response.IsSuccessStatusCode)
            {
                var guidStr = await response.Content.ReadAsStringAsync();
                // Trim any quotes if it's returned as a JSON string
                var cleanGuidStr = guidStr.Trim('"', ' ', '\n', '\r', '\t');
                // Trimming is needed because a JSON-serialized string keeps its surrounding
                // quotes, which Guid.TryParse would reject.
                if (Guid.TryParse(cleanGuidStr, out var guid))
                {
                    // A GUID from the server comes back in lowercase, while the locally generated
                    // fallbacks below are uppercased.
                    return guid.ToString();
                }
            }
            // Fallback to local generation if API fails
            return Guid.NewGuid().ToString().ToUpper();
        }
        catch (Exception ex)
        {
            // Any exception, including a network failure, is written to the console and replaced
            // by a local GUID, so request errors never escape this method.
            Console.WriteLine($"Error generating GUID: {ex.Message}");
            return Guid.NewGuid().ToString().ToUpper();
        }
    }

    public async Task<HttpListenerPartnerCredentialsResponse?> ProvisionPartner(string clientId, string displayName)
    {
        var request = new CreateHttpListenerPartnerRequest(clientId, displayName);
        var response = await this.GetHttpClient().PostAsJsonAsync("manage/HttpListenerPartner", request);
        // The body is read before the status check so it can go into the exception message on
        // failure.
        var responseContent = await response.Content.ReadAsStringAsync();

        if (!response.IsSuccessStatusCode)
        {
            throw new ApiException($"Failed to provision partner: {responseContent}")
            {
                Status = (int)response.StatusCode
            };
        }

        // Case-insensitive matching lets camelCase JSON fields bind to the response properties,
        // and a literal null body yields null.
        return JsonSerializer.Deserialize<HttpListenerPartnerCredentialsResponse>(
            responseContent,
            new JsonSerializerOptions { PropertyNameCaseInsensitive = true });
    }

    public async Task<HttpListenerPartnerCredentialsResponse?> RegeneratePartnerSecret(string clientId)
    {
        // No request body is sent; the client ID in the path picks the partner whose secret is
        // rotated.
        var response = await this.GetHttpClient().PostAsync($"manage/HttpListenerPartner/{clientId}/rotate-secret", null);
        var responseContent = await response.Content.ReadAsStringAsync();

        if (!response.IsSuccessStatusCode)
        {
            throw new ApiException($"Failed to regenerate partner secret: {responseContent}")
            {
                Status = (int)response.StatusCode
            };
        }

        return JsonSerializer.Deserialize<HttpListenerPartnerCredentialsResponse>(
            responseContent,
            new JsonSerializerOptions { PropertyNameCaseInsensitive = true });
    }
}
