/*
 * Turns a token that the OpenIddict validation scheme has already validated into a listener
 * identity. The validated principal must be authenticated and carry a client id, the request must
 * target a known listener endpoint, and the web user service must find a user for that endpoint
 * and client id and allow OAuth2 access for it. The resulting principal keeps every validated
 * claim and adds the web user's id as its name identifier. A challenge adds a Bearer realm header
 * and then hands over to the OpenIddict challenge.
 */
using System.Security.Claims;
using System.Text.Encodings.Web;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Microsoft.Net.Http.Headers;
using OpenIddict.Abstractions;
using OpenIddict.Validation.AspNetCore;
using Pelrobex.Data.Model.HttpListenerEndpoints;
using Pelrobex.Data.Repository.WebUsers;
using Pelrobex.Data.Transform.HttpListener.Interfaces;

namespace Pelrobex.Data.Transform.HttpListener.Authentication.Bearer;

/*
 *  Authenticates requests carrying an OpenId Connect access token by letting
 *  the OpenIddict validation handler do the heavy lifting, then mapping the
 *  resulting client id back to a web user.
 */
public class ListenerBearerAuthenticationHandler : AuthenticationHandler<AuthenticationSchemeOptions>
{
    private const string BEARER = "Bearer";
    /// <summary>
    /// Fallback claim that is read for the client id when the standard client_id claim is absent.
    /// </summary>
    private const string PRIVATE_CLIENT_ID_CLAIM = "oi_clt_id";
    private readonly IHttpListenerEndpointService _listenerService;
    private readonly IHttpRequestService _requestService;
    private readonly IWebUserService _webUserService;


    public ListenerBearerAuthenticationHandler(IOptionsMonitor<AuthenticationSchemeOptions> options, ILoggerFactory logger, UrlEncoder encoder,
            IHttpListenerEndpointService listenerService, IHttpRequestService requestService, IWebUserService webUserService)
            : base(options, logger, encoder)
    {
        _listenerService = listenerService;
        _requestService = requestService;
        _webUserService = webUserService;
    }


    protected override async Task<AuthenticateResult> HandleAuthenticateAsync()
    {
        // Any unsuccessful validation result, whether a failure or no result, is passed back
        // unchanged, so its reason is kept.
        AuthenticateResult validationResult = await Context.AuthenticateAsync(OpenIddictValidationAspNetCoreDefaults.AuthenticationScheme);

        if (!validationResult.Succeeded)
        {
            return validationResult;
        }

        ClaimsPrincipal? validatedPrincipal = validationResult.Principal;

        if (validatedPrincipal?.Identity == null || !validatedPrincipal.Identity.IsAuthenticated)
        {
            return AuthenticateResult.Fail("The bearer token did not produce an authenticated principal.");
        }

        // The standard client_id claim wins, and the fallback is read only when that claim is
        // missing.
        string? clientId = validatedPrincipal.FindFirst(OpenIddictConstants.Claims.ClientId)?.Value
                ?? validatedPrincipal.FindFirst(PRIVATE_CLIENT_ID_CLAIM)?.Value;

        if (string.IsNullOrEmpty(clientId))
        {
            return AuthenticateResult.Fail("The bearer token carries no client id claim.");
        }

        string? endpointId = _requestService.GetEndpointId(Context);

        if (endpointId == null || !_listenerService.Endpoints.TryGetValue(endpointId, out HttpListenerEndpointDto? listenerEndpoint))
        {
            return AuthenticateResult.Fail("The request does not target a known listener endpoint.");
        }

        // The client id takes the place that the user token has in Basic authentication when a web
        // user is matched.
        if (!_webUserService.TryGetMatchingUser(listenerEndpoint, clientId, out WebUser? webUser)
                || !_webUserService.AuthorizeOAuth2(webUser))
        {
            return AuthenticateResult.Fail("The bearer client is not authorised for the endpoint.");
        }

        // A non-empty authentication type makes the new identity count as authenticated, and the
        // added claim comes after the copied ones.
        ClaimsIdentity listenerIdentity = new ClaimsIdentity(validatedPrincipal.Claims, BEARER);
        listenerIdentity.AddClaim(new Claim(ClaimTypes.NameIdentifier, webUser.WebUserId.ToString()));

        AuthenticationTicket ticket = new AuthenticationTicket(new ClaimsPrincipal(listenerIdentity), Scheme.Name);

        return AuthenticateResult.Success(ticket);
    }


    protected override Task HandleChallengeAsync(AuthenticationProperties properties)
    {
        Response.Headers.Append(HeaderNames.WWWAuthenticate, "Bearer realm=\"" + Request.Host.Host + "\"");

        // The realm header is appended before the handover, so it is already on the response when
        // the OpenIddict challenge runs.
        return Context.ChallengeAsync(OpenIddictValidationAspNetCoreDefaults.AuthenticationScheme, properties);
    }
}
