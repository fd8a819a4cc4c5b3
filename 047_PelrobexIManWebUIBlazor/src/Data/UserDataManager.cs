/*
 * Sends user delete and update requests to the user-management endpoint over HTTP. It overrides
 * two base-class operations so that each one targets a per-user URL built from the base path. Both
 * methods reject a missing identifier with an ApiException. Both also turn any unsuccessful
 * response into an ApiException that carries the response body.
 */
using Fluxor;
using Pelrobex.Authorization.Data.Models.ViewModels;
using Pelrobex.IManWebUI.Blazor.Model;
using System.Net.Http.Json;

namespace Pelrobex.IManWebUI.Blazor.Data;

public class UserDataManager : BaseDataManager<UserDetailsViewModel>
{

    /// <summary>The users of the authorisation service.</summary>
    public UserDataManager(IHttpClientFactory httpClientFactory)
        : base("manage/users", httpClientFactory)
    {
    }

    /// <summary>
    /// The defaultResourcePath argument is ignored. The URL is always the base path plus the user
    /// name taken from primaryColumnValue, so "alice" gives {_basePath}/alice.
    /// </summary>
    public override async Task<object> Delete(string defaultResourcePath, object primaryColumnValue)
    {
        var userName = primaryColumnValue?.ToString();
        if (string.IsNullOrEmpty(userName))
        {
            throw new ApiException("Username cannot be null or empty");
        }

        var url = $"{_basePath}/{userName}";
        
        var response = await GetHttpClient().DeleteAsync(url);

        if (!response.IsSuccessStatusCode)
        {
            var errorContent = await response.Content.ReadAsStringAsync();
            throw new ApiException($"Failed to delete user: {errorContent}");
        }

        // On success the caller gets back the key object it passed in, not anything read from the
        // response.
        return primaryColumnValue!;
    }

    public override async Task<object> UpdateBaseResource(object record, string? defaultResourcePath = null)
    {
        if (record is not UserDetailsViewModel user || string.IsNullOrEmpty(user.Id))
        {
            throw new ApiException("Invalid user data or missing ID");
        }

        var url = $"{_basePath}/{user.Id}";
        // The update is a POST of the whole view model to the user's Id URL, and only a successful
        // response is parsed.
        var response = await GetHttpClient().PostAsJsonAsync(url, user);

        if (!response.IsSuccessStatusCode)
        {
            var errorContent = await response.Content.ReadAsStringAsync();
            throw new ApiException($"Failed to update user: {errorContent}");
        }

        return await ProcessResponse<UserDetailsViewModel>(response);
    }
}
