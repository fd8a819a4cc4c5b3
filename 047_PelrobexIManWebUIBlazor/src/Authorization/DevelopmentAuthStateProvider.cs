/*
 * Stands in for real sign-in during development by implementing both the authentication state
 * contract and the access token contract. Every state check reports a signed-in user named
 * Development, and every token request succeeds at once.
 */
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using System.Security.Claims;

namespace Pelrobex.IManWebUI.Blazor.Authorization;

public partial class DevelopmentAuthStateProvider: AuthenticationStateProvider, IAccessTokenProvider
{
    /// <summary>
    /// Development stub: the user is always signed in, as a development user.
    /// </summary>
    public override Task<AuthenticationState> GetAuthenticationStateAsync()
    {
        // Passing an authentication type as the second argument makes IsAuthenticated true;
        // without it the principal would count as anonymous.
        var identity = new ClaimsIdentity(new[] { new Claim(ClaimTypes.Name, "Development") }, "Development");
        return Task.FromResult(new AuthenticationState(new ClaimsPrincipal(identity)));
    }

    public ValueTask<AccessTokenResult> RequestAccessToken() {
        // The token has no value set and expires 365 days after the local current time, so expiry
        // checks pass for a year.
        AccessTokenResult accessTokenResult = new AccessTokenResult(AccessTokenResultStatus.Success, new AccessToken() { Expires = DateTime.Now + new TimeSpan(365, 0,0,0) }, "", new InteractiveRequestOptions() { Interaction = InteractionType.GetToken, ReturnUrl = "" });
        return new ValueTask<AccessTokenResult>(accessTokenResult);
    }

    /// <summary>
    /// Ignores the options and builds the same result as the parameterless overload.
    /// </summary>
    public ValueTask<AccessTokenResult> RequestAccessToken(AccessTokenRequestOptions options)
    {
        AccessTokenResult accessTokenResult = new AccessTokenResult(AccessTokenResultStatus.Success, new AccessToken() { Expires = DateTime.Now + new TimeSpan(365, 0, 0, 0) }, "", new InteractiveRequestOptions() { Interaction = InteractionType.GetToken, ReturnUrl = "" });
        return new ValueTask<AccessTokenResult>(accessTokenResult);
    }
}
