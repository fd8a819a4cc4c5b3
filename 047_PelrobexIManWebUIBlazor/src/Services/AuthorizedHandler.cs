/*
 * Blocks outgoing requests when the authentication state has no authenticated user, returning a
 * local 401 without calling the server. Otherwise it sends the request and calls SignIn(null,
 * true) when the reply is 401.
 */
using System.Net;

namespace Pelrobex.IManWebUI.Blazor.Services;

public class AuthorizedHandler : DelegatingHandler
{
    private readonly HostAuthenticationStateProvider _authenticationStateProvider;

    public AuthorizedHandler(HostAuthenticationStateProvider authenticationStateProvider)
    {
        _authenticationStateProvider = authenticationStateProvider;
    }
    

    protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
    {
        if (!(await _authenticationStateProvider.GetAuthenticationStateAsync()).User.Identity.IsAuthenticated)
        {
            return new HttpResponseMessage(HttpStatusCode.Unauthorized);
        }

        var response = await base.SendAsync(request, cancellationToken);
        // The local check can pass while the server still rejects the call, so the reply status is
        // checked too.
        if (response.StatusCode == HttpStatusCode.Unauthorized)
        {
            _authenticationStateProvider.SignIn(null, true);
        }
        return response;
    }
}
