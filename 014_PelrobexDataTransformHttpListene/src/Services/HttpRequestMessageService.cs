/*
 * Reads per-request facts from an incoming message: the endpoint id stored on the matched route,
 * the endpoint looked up in the listener service's loaded map, the caller's user token and web
 * user, and whether design mode was asked for. GetWebUser relies on GetHttpListenerEndpoint, which
 * in turn relies on GetEndpointId.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Pelrobex.Data.Model.HttpListenerEndpoints;
using Pelrobex.Data.Transform.HttpListener.Helpers;
using Pelrobex.Data.Transform.HttpListener.Interfaces;
using Pelrobex.Data.Repository.WebUsers;

namespace Pelrobex.Data.Transform.HttpListener.Services
{
    public class HttpRequestMessageService : IHttpRequestMessageService
    {
        private readonly IHttpListenerEndpointService _listenerService;
        private readonly IWebUserService _webUserService;

        public HttpRequestMessageService(IHttpListenerEndpointService listenerService, IWebUserService webUserService)
        {
            _listenerService = listenerService;
            _webUserService = webUserService;
        }

        public string GetEndpointId(HttpRequestMessage request)
        {
            return request.GetRouteData().Route.GetEndpointId();
        }

        public HttpListenerEndpointDto GetHttpListenerEndpoint(HttpRequestMessage request)
        {
            var found = GetEndpointId(request);
            // Only the already-loaded map is searched, so an endpoint added since the last rebuild
            // throws here.
            if (_listenerService.Endpoints.TryGetValue(found, out var retVal))
            {
                return retVal;
            }

            throw new KeyNotFoundException($"The route {found} can not be found");
        }

        public WebUser GetWebUser(HttpRequestMessage request)
        {
            var webUserToken = GetUserToken(request);
            var endPoint = GetHttpListenerEndpoint(request);

            // A missing token on an anonymous endpoint gives null at once. On any other endpoint
            // the lookup runs even with no token and yields null when nothing matches.
            if (string.IsNullOrWhiteSpace(webUserToken) && endPoint.AllowAnonymous)
                return null;

            _webUserService.TryGetMatchingUser(endPoint, webUserToken, out var webUser);

            return webUser;
        }

        public bool IsDesign(HttpRequestMessage request)
        {
            // Any header named debug, in any case, whose first value is true, in any case, turns
            // design mode on.
            return request.Headers.Any(header =>
                header.Key.Equals("debug", StringComparison.InvariantCultureIgnoreCase) &&
                header.Value.FirstOrDefault().Equals("true", StringComparison.InvariantCultureIgnoreCase));
        }

        public string GetUserToken(HttpRequestMessage request)
        {
            if (!request.Headers.TryGetValues("X-User-Token", out var values))
                return null;

            // Only the first X-User-Token value counts, and it is upper-cased invariantly before
            // matching.
            return values.First().ToUpperInvariant();
        }
    }
}
