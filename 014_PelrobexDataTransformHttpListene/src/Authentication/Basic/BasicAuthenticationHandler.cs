/*
 * Authenticates a request from its Basic authorization header: the header is parsed into a name
 * and password, then the request's listener endpoint and user token are resolved. The web user
 * service must find a user matching that endpoint and token and must accept the credentials for
 * it. Any failure returns a failed result with its own message, and success returns a ticket under
 * this handler's scheme name. A challenge answers 401 with a Basic realm named after the request
 * host.
 */
using System.Net.Http.Headers;
using System.Security.Principal;
using System.Text.Encodings.Web;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Microsoft.Net.Http.Headers;
using Pelrobex.Data.Model.HttpListenerEndpoints;
using Pelrobex.Data.Repository.WebUsers;
using Pelrobex.Data.Transform.HttpListener.Interfaces;

namespace Pelrobex.Data.Transform.HttpListener.Authentication.Basic;

/*
 *  Authenticates requests carrying an HTTP Basic authorization header against
 *  the web user matched for the targeted listener endpoint and the user token
 *  of the request.
 */
public class BasicAuthenticationHandler : AuthenticationHandler<AuthenticationSchemeOptions>
{
    private const string BASIC = "Basic";
    private readonly IHttpListenerEndpointService _listenerService;
    private readonly IHttpRequestService _requestService;
    private readonly IWebUserService _webUserService;


    public BasicAuthenticationHandler(IOptionsMonitor<AuthenticationSchemeOptions> options, ILoggerFactory logger, UrlEncoder encoder,
            IHttpListenerEndpointService listenerService, IHttpRequestService requestService, IWebUserService webUserService)
            : base(options, logger, encoder)
    {
        _listenerService = listenerService;
        _requestService = requestService;
        _webUserService = webUserService;
    }


    /// <summary>
    /// The header is checked before any service call, so a missing or malformed header fails
    /// without looking up endpoints or users.
    /// </summary>
    protected override Task<AuthenticateResult> HandleAuthenticateAsync()
    {
        BasicAuthenticationIdentity? basicIdentity = ParseAuthorizationHeader();

        if (basicIdentity == null)
        {
            return Task.FromResult(AuthenticateResult.Fail("The Basic Authorization header is missing or malformed."));
        }

        // A name or password made only of whitespace counts as missing.
        if (string.IsNullOrWhiteSpace(basicIdentity.Name) || string.IsNullOrWhiteSpace(basicIdentity.Password))
        {
            return Task.FromResult(AuthenticateResult.Fail("The Basic credentials are incomplete."));
        }

        string? endpointId = _requestService.GetEndpointId(Context);

        // A null id and an id absent from the endpoint map fail in the same way.
        if (endpointId == null || !_listenerService.Endpoints.TryGetValue(endpointId, out HttpListenerEndpointDto? listenerEndpoint))
        {
            return Task.FromResult(AuthenticateResult.Fail("The request does not target a known listener endpoint."));
        }

        string? userToken = _requestService.GetUserToken(Context);

        // Evaluation stops at the first false, so Authorize runs only when a matching user was
        // found.
        if (!_webUserService.TryGetMatchingUser(listenerEndpoint, userToken, out WebUser? webUser)
                || !_webUserService.Authorize(webUser, basicIdentity.Name, basicIdentity.Password))
        {
            return Task.FromResult(AuthenticateResult.Fail("The Basic credentials were rejected."));
        }

        // Null roles give a principal with no role membership, and the parsed identity, password
        // included, becomes its identity.
        GenericPrincipal listenerPrincipal = new GenericPrincipal(basicIdentity, null);

        AuthenticationTicket ticket = new AuthenticationTicket(listenerPrincipal, Scheme.Name);

        return Task.FromResult(AuthenticateResult.Success(ticket));
    }


    protected override Task HandleChallengeAsync(AuthenticationProperties properties)
    {
        Response.StatusCode = 401;
        // Host leaves out the port, so the realm is only the host name.
        Response.Headers.Append(HeaderNames.WWWAuthenticate, "Basic realm=\"" + Request.Host.Host + "\"");

        return Task.CompletedTask;
    }


    private BasicAuthenticationIdentity? ParseAuthorizationHeader()
    {
        // Null when the header is absent, cannot be parsed, is not the Basic scheme in any letter
        // case, or has no credential part.
        if (!AuthenticationHeaderValue.TryParse(Request.Headers.Authorization, out AuthenticationHeaderValue? authorizationValue)
                || !string.Equals(authorizationValue.Scheme, BASIC, StringComparison.OrdinalIgnoreCase)
                || string.IsNullOrEmpty(authorizationValue.Parameter))
        {
            return null;
        }

        try
        {
            // A successful helper call is relied on to give at least two tokens, with the name
            // first and the password second.
            if (BasicAuthHelper.TryGetTokensFromBasicAuthHeaderParameter(authorizationValue.Parameter, out string[] tokens))
            {
                return new BasicAuthenticationIdentity(tokens[0], tokens[1]);
            }
        }
        catch (FormatException)
        {
            // The header was not valid Base64, which we treat as a failed authentication.
        }

        return null;
    }
}
