/*
 * Decides the listener policy requirement: an authenticated user always satisfies it, while an
 * anonymous user satisfies it only through IsAnonymousAccessAllowed. The handler never calls Fail,
 * so when it does not succeed, the outcome depends on any other handlers for the requirement.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Pelrobex.Data.Model.HttpListenerEndpoints;
using Pelrobex.Data.Transform.HttpListener.Interfaces;

namespace Pelrobex.Data.Transform.HttpListener.Authorization;

/*
 *  Grants the listener policy to any authenticated request, and to anonymous
 *  requests when no endpoint was resolved or the resolved listener endpoint
 *  allows anonymous access.
 */
public class ListenerEndpointAuthorizationHandler : AuthorizationHandler<ListenerEndpointRequirement>
{
    private readonly IHttpListenerEndpointService _listenerService;


    public ListenerEndpointAuthorizationHandler(IHttpListenerEndpointService listenerService)
    {
        _listenerService = listenerService;
    }


    protected override Task HandleRequirementAsync(AuthorizationHandlerContext context, ListenerEndpointRequirement requirement)
    {
        bool authenticated = context.User.Identity?.IsAuthenticated ?? false;

        if (authenticated || IsAnonymousAccessAllowed(context.Resource as HttpContext))
        {
            context.Succeed(requirement);
        }

        return Task.CompletedTask;
    }


    /// <summary>
    /// A resource that is not an HttpContext denies anonymous access, while a request with no
    /// routed endpoint allows it. Otherwise the endpoint's listener id must be known, and its
    /// listener endpoint must allow anonymous access.
    /// </summary>
    private bool IsAnonymousAccessAllowed(HttpContext? httpContext)
    {
        if (httpContext == null)
        {
            return false;
        }

        Microsoft.AspNetCore.Http.Endpoint? aspNetEndpoint = httpContext.GetEndpoint();

        if (aspNetEndpoint == null)
        {
            return true;
        }

        string? endpointId = aspNetEndpoint.Metadata.GetMetadata<global::Pelrobex.Data.Transform.HttpListener.Routing.HttpListenerEndpointMetadata>()?.EndpointId;

        return endpointId != null
            && _listenerService.Endpoints.TryGetValue(endpointId, out HttpListenerEndpointDto? listenerEndpoint)
            && listenerEndpoint.AllowAnonymous;
    }
}
