/*
 * Reads listener-specific facts from an HTTP request: the matched endpoint id from route metadata,
 * the endpoint definition from the listener service, the caller's user token and web user, and
 * whether the debug header is set.
 */
using Microsoft.AspNetCore.Http;
using Pelrobex.Data.Model.HttpListenerEndpoints;
using Pelrobex.Data.Repository.WebUsers;
using Pelrobex.Data.Transform.HttpListener.Interfaces;
using Pelrobex.Data.Transform.HttpListener.Routing;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pelrobex.Data.Transform.HttpListener.Services
{
    public class HttpRequestService : IHttpRequestService
    {
        private readonly IHttpListenerEndpointService _listenerService;
        private readonly IWebUserService _webUserService;

        public HttpRequestService(IHttpListenerEndpointService listenerService,
                                  IWebUserService webUserService)
        {
            _listenerService = listenerService;
            _webUserService = webUserService;
        }

        /// <summary>
        /// Null when routing matched no endpoint or the endpoint is not a listener route.
        /// </summary>
        public string GetEndpointId(HttpContext context) => context.GetEndpoint()
                                                                   ?.Metadata
                                                                    .GetMetadata<HttpListenerEndpointMetadata>()
                                                                    ?.EndpointId;

        public HttpListenerEndpointDto GetHttpListenerEndpoint(HttpContext context)
        {
            var endpointId = GetEndpointId(context);
            // Missing metadata and unknown ids both throw; with a null id the message simply shows
            // an empty route name.
            if (endpointId != null && _listenerService.Endpoints.TryGetValue(endpointId, out var endpoint))
            {
                return endpoint;
            }

            throw new KeyNotFoundException("The route " + endpointId + " can not be found");
        }

        public WebUser? GetWebUser(HttpContext context)
        {
            var userToken = GetUserToken(context);
            var endpoint = GetHttpListenerEndpoint(context);

            // Only an endpoint that allows anonymous access, with no token or a whitespace-only
            // one, short-circuits to null; otherwise the user comes from the out value of
            // TryGetMatchingUser, whose bool result is ignored.
            if (string.IsNullOrWhiteSpace(userToken) && endpoint.AllowAnonymous)
            {
                return null;
            }

            _ = _webUserService.TryGetMatchingUser(endpoint, userToken, out var user);
            return user;
        }

        /// <summary>
        /// True only when a header named "debug", in any case, has a first value of "true", in any
        /// case.
        /// </summary>
        public bool IsDesign(HttpContext context) => context.Request.Headers.Any(header => header.Key.Equals("debug", StringComparison.InvariantCultureIgnoreCase) && 
                                            header.Value.FirstOrDefault().Equals("true", StringComparison.InvariantCultureIgnoreCase));

        public string? GetUserToken(HttpContext context)
        {
            if (!context.Request.Headers.TryGetValue("X-User-Token", out var tokenResult))
            {
                return null;
            }

            // Only the first header value is used, and it is upper-cased with the invariant
            // culture.
            return tokenResult.First().ToUpperInvariant();
        }
    }
}
