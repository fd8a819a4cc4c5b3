/*
 * Decides, for each Web API action it decorates, whether the request may go on. OnAuthorization
 * first asks IsBypassed whether the request needs no credentials at all. Otherwise it reads the
 * Authorization header and hands the whole action context to the Bearer or Basic filter, chosen by
 * the header's scheme. A missing header or any other scheme ends in Challenge, which puts a 401
 * response on the context so the action does not run.
 */
using Pelrobex.Data.Transform.HttpListener.Authentication.Basic;
using Pelrobex.Data.Transform.HttpListener.Authentication.Bearer;
using Pelrobex.Data.Transform.HttpListener.Helpers;
using Pelrobex.Data.Transform.HttpListener.Interfaces;
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Web.Http.Controllers;
using System.Web.Http.Filters;

namespace Pelrobex.Data.Transform.HttpListener.Authentication
{
    /// <summary>
    /// Applies authorisation based on the consumer of the service, dispatching to the
    /// Bearer or Basic implementation according to the scheme of the Authorization header.
    /// Basic Authentication is kept for compatibility reasons.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method)]
    public sealed class HttpListenerAuthenticationFilter : AuthorizationFilterAttribute
    {
        private const string BASIC_SCHEME = "Basic";
        private const string BEARER_SCHEME = "Bearer";
        /// <summary>
        /// Joined into the challenge value "Basic, Bearer", which tells the client that either
        /// scheme is accepted.
        /// </summary>
        private const string CHALLENGE_SCHEMES = BASIC_SCHEME + ", " + BEARER_SCHEME;

        private readonly BasicAuthenticationFilter _basicFilter;
        private readonly BearerAuthenticationFilter _bearerFilter;
        private readonly IHttpActionContextService _httpActionContextService;
        private readonly IHttpListenerEndpointService _httpListenerEndpointService;
        private readonly IHttpRequestMessageService _httpRequestMessageService;

        public HttpListenerAuthenticationFilter(
            BasicAuthenticationFilter basicFilter,
            BearerAuthenticationFilter bearerFilter,
            IHttpRequestMessageService httpRequestMessageService,
            IHttpListenerEndpointService httpListenerEndpointService,
            IHttpActionContextService httpActionContextService)
        {
            _basicFilter = basicFilter;
            _bearerFilter = bearerFilter;
            _httpRequestMessageService = httpRequestMessageService;
            _httpListenerEndpointService = httpListenerEndpointService;
            _httpActionContextService = httpActionContextService;
        }

        public override void OnAuthorization(HttpActionContext actionContext)
        {
            // The bypass check runs before the header is read, so a schema or anonymous request
            // passes even when it carries an unknown Authorization header.
            if (IsBypassed(actionContext))
            {
                return;
            }

            var auth = actionContext
                .Request
                .Headers
                .Authorization;

            if (auth is null)
            {
                Challenge(actionContext);

                return;
            }

            // Scheme matching ignores case, so "bearer" and "BEARER" both go to the Bearer filter;
            // the credentials themselves are left for that filter to check.
            if (string.Equals(auth.Scheme, BEARER_SCHEME, StringComparison.OrdinalIgnoreCase))
            {
                _bearerFilter.OnAuthorization(actionContext);

                return;
            }

            if (string.Equals(auth.Scheme, BASIC_SCHEME, StringComparison.OrdinalIgnoreCase))
            {
                _basicFilter.OnAuthorization(actionContext);

                return;
            }

            // A header with any other scheme, such as Digest, gets the same 401 challenge as a
            // missing one.
            Challenge(actionContext);
        }

        private bool IsBypassed(HttpActionContext actionContext)
        {
            // We don't want to validate for schema.
            if (actionContext.Request.RequestUri.AbsolutePath.Contains("openapi/schema")
                && !actionContext.Request.GetRouteData().Route.IsDynamicRoute())
            {
                return true;
            }
            
            // We don't always want to run this filter, we mark action or controller with AllowAnonymousAuth attribute.
            if (_httpActionContextService.IsAllowAnonymousAuth(actionContext))
            {
                return true;
            }

            // Is endpoint configured to allow anonymous?
            var endpointId = _httpRequestMessageService.GetEndpointId(actionContext.Request);
            
            // An endpoint id with no entry in the endpoint map is not bypassed, so the request
            // falls through to the normal checks.
            if (_httpListenerEndpointService.Endpoints.TryGetValue(endpointId, out var endpoint) && endpoint.AllowAnonymous)
            {
                return true;
            }

            return false;
        }

        private static void Challenge(HttpActionContext actionContext)
        {
            var host = actionContext.Request.RequestUri.DnsSafeHost;

            actionContext.Response = actionContext.Request.CreateResponse(HttpStatusCode.Unauthorized);
            // The value takes the form Basic, Bearer realm="host", with host taken from the
            // request URI's DNS-safe host, so an IPv6 literal appears without brackets.
            actionContext.Response.Headers.Add("WWW-Authenticate", $"{CHALLENGE_SCHEMES} realm=\"{host}\"");
        }
    }
}
