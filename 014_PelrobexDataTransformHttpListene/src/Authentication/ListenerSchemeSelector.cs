/*
 * Maps the current request to a listener authentication scheme name. Endpoints that need no
 * authentication go to the unauthenticated scheme first, so any credential header on them is
 * ignored. Otherwise the scheme of the Authorization header decides, and Bearer counts only when
 * the caller enables it.
 */
using System.Net.Http.Headers;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Pelrobex.Data.Model.HttpListenerEndpoints;
using Pelrobex.Data.Transform.HttpListener.Interfaces;

namespace Pelrobex.Data.Transform.HttpListener.Authentication;

/*
 *  Chooses which listener authentication scheme should authenticate the
 *  present request. Requests to anonymous or exempt endpoints go to the
 *  unauthenticated scheme. Otherwise a Basic header selects Basic, a Bearer
 *  header selects Bearer when it is enabled, and anything else goes to the
 *  unauthenticated scheme.
 */
public static class ListenerSchemeSelector
{
    private const string BASIC = "Basic";
    private const string BEARER = "Bearer";


    public static string SelectScheme(HttpContext context, bool bearerEnabled)
    {
        if (!RequiresAuthentication(context))
        {
            return ListenerAuthenticationSchemes.UNAUTHENTICATED_SCHEME;
        }

        if (AuthenticationHeaderValue.TryParse(context.Request.Headers.Authorization, out AuthenticationHeaderValue? authorizationValue))
        {
            if (string.Equals(authorizationValue.Scheme, BASIC, StringComparison.OrdinalIgnoreCase))
            {
                // This literal has the same value as BASIC_SCHEME, so it names the Basic handler's
                // scheme.
                return BASIC;
            }

            // When bearerEnabled is false, a Bearer header falls through to the unauthenticated
            // scheme, whose challenge then names Bearer.
            if (bearerEnabled && string.Equals(authorizationValue.Scheme, BEARER, StringComparison.OrdinalIgnoreCase))
            {
                return ListenerAuthenticationSchemes.BEARER_SCHEME;
            }
        }

        return ListenerAuthenticationSchemes.UNAUTHENTICATED_SCHEME;
    }


    /// <summary>
    /// No endpoint, anonymous metadata or exempt metadata means no authentication is needed. An
    /// endpoint without listener metadata, or with an unknown id, needs authentication, and a known
    /// id follows its AllowAnonymous flag.
    /// </summary>
    private static bool RequiresAuthentication(HttpContext context)
    {
        Microsoft.AspNetCore.Http.Endpoint? endpoint = context.GetEndpoint();

        if (endpoint == null
            || endpoint.Metadata.GetMetadata<IAllowAnonymous>() != null
            || endpoint.Metadata.GetMetadata<global::Pelrobex.Data.Transform.HttpListener.Routing.ListenerPipelineExemptMetadata>() != null)
        {
            return false;
        }

        string? endpointId = endpoint.Metadata.GetMetadata<global::Pelrobex.Data.Transform.HttpListener.Routing.HttpListenerEndpointMetadata>()?.EndpointId;

        if (endpointId == null)
        {
            return true;
        }

        // Resolved for each request from the request's services, and GetRequiredService throws
        // when the service is not registered.
        IHttpListenerEndpointService listenerService = context.RequestServices.GetRequiredService<IHttpListenerEndpointService>();

        return !listenerService.Endpoints.TryGetValue(endpointId, out HttpListenerEndpointDto? listenerEndpoint) || !listenerEndpoint.AllowAnonymous;
    }
}
