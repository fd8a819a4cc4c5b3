/*
 * Wraps the account's authenticator endpoints in async calls on one injected HttpClient. The read
 * calls turn the JSON body straight into a bool, an int, a string[] or the setup model. The
 * enable, disable and reset calls post the user's code and pass the raw response to
 * OperationResult.FromResponseAsync. All paths are relative, so the client must have a base
 * address.
 */
using System.Net.Http.Json;
using Pelrobex.Authorization.Data.Models;

namespace Pelrobex.IManWebUI.Blazor.Services;

public class AuthenticatorService : IAuthenticatorService
{
    /// <summary>
    /// Creates a new instance of the <see cref="AuthenticatorService"/>.
    /// </summary>
    /// <param name="httpClient">Injected <see cref="HttpClient"/> instance.</param>
    public AuthenticatorService(HttpClient httpClient) : base()
    {
        this.httpClient = httpClient;
    }
    private readonly HttpClient httpClient;

    public async Task<bool> CheckIsAuthenticatorEnabledAsync()
    {
        // GetFromJsonAsync throws HttpRequestException on a non-success status rather than
        // returning false, so callers see failures as exceptions.
        return await httpClient.GetFromJsonAsync<bool>("manage/authenticator/isenabled");
    }

    public async Task<EnableAuthenticatorModel> GetAuthenticatorSetupConfigurationAsync()
    {
        return await httpClient.GetFromJsonAsync<EnableAuthenticatorModel>("manage/authenticator");
    }

    public async Task<OperationResult> EnableAuthenticatorAsync(string code)
    {
        // The code is sent as a bare JSON string, such as "123456" with its quotes, not wrapped in
        // an object.
        return await OperationResult.FromResponseAsync(await httpClient.PostAsJsonAsync("manage/authenticator/enable", code));
    }

    public async Task<OperationResult> DisableAuthenticatorAsync(string code)
    {
        return await OperationResult.FromResponseAsync(await httpClient.PostAsJsonAsync("manage/authenticator/disable", code));
    }

    public async Task<OperationResult> ResetAuthenticatorAsync(string code)
    {
        return await OperationResult.FromResponseAsync(await httpClient.PostAsJsonAsync("manage/authenticator/reset", code));
    }

    public async Task<string[]> GenerateRecoveryCodesAsync()
    {
        return await httpClient.GetFromJsonAsync<string[]>("manage/authenticator/recoverycodes");
    }

    public async Task<int> GetRecoveryCodesCountAsync()
    {
        return await httpClient.GetFromJsonAsync<int>("manage/authenticator/recoverycodescount");
    }

    public async Task<bool> IsMfaEnforcedAsync()
    {
        return await httpClient.GetFromJsonAsync<bool>("manage/authenticator/ismfaenforced");
    }

}
