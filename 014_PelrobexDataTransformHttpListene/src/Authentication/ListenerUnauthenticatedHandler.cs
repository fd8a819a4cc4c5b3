using System.Net.Http.Headers;
using System.Text.Encodings.Web;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Microsoft.Net.Http.Headers;

namespace Pelrobex.Data.Transform.HttpListener.Authentication;

/*
 *  Sink for requests that should not be authenticated. Declines to
 *  authenticate so that anonymous requests remain anonymous. On challenge it
 *  names Bearer when the request carried a Bearer header, otherwise both
 *  Basic and Bearer.
 */
public class ListenerUnauthenticatedHandler : AuthenticationHandler<AuthenticationSchemeOptions>
{
    private const string BEARER = "Bearer";
    private const string CHALLENGE_SCHEMES = "Basic, Bearer";


    public ListenerUnauthenticatedHandler(IOptionsMonitor<AuthenticationSchemeOptions> options, ILoggerFactory logger, UrlEncoder encoder)
            : base(options, logger, encoder)
    {
    }


    /// <summary>
    /// NoResult rather than Fail keeps the user anonymous so the authorization handler can still
    /// admit anonymous endpoints.
    /// </summary>
    protected override Task<AuthenticateResult> HandleAuthenticateAsync()
    {
        return Task.FromResult(AuthenticateResult.NoResult());
    }


    protected override Task HandleChallengeAsync(AuthenticationProperties properties)
    {
        // A Bearer caller is answered with a Bearer-only challenge so its client does not fall
        // back to Basic.
        bool bearerRequest = AuthenticationHeaderValue.TryParse(Request.Headers.Authorization, out AuthenticationHeaderValue? authorizationValue)
                && string.Equals(authorizationValue.Scheme, BEARER, StringComparison.OrdinalIgnoreCase);

        Response.StatusCode = 401;
        // The realm is the request host name without the port, for example "api.local" for
        // "api.local:8443".
        Response.Headers.Append(HeaderNames.WWWAuthenticate, (bearerRequest ? BEARER : CHALLENGE_SCHEMES) + " realm=\"" + Request.Host.Host + "\"");

        return Task.CompletedTask;
    }
}
