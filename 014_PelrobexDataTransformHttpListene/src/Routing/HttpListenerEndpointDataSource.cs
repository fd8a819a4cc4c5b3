/*
 * Turns the endpoint definitions held by the listener service into ASP.NET Core route endpoints
 * and tells routing when they change. The list is built lazily on first access and rebuilt by
 * Refresh, which swaps in a new list and change token under a lock and then cancels the old token
 * so routing re-reads Endpoints. Each definition becomes one or two route endpoints whose delegate
 * hands the request to HttpListenerRequestHandler and whose metadata carries the endpoint id and
 * method for matching.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;
using Microsoft.AspNetCore.Routing.Patterns;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Primitives;
using NLog;
using Pelrobex.Data.Transform.HttpListener.Interfaces;
using Pelrobex.Resources;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading;

namespace Pelrobex.Data.Transform.HttpListener.Routing
{
    /// <summary>
    /// Builds a route endpoint for every registered HttpListener endpoint definition.
    /// </summary>
    public class HttpListenerEndpointDataSource : EndpointDataSource
    {
        private static readonly Logger _logger = LogManager.GetCurrentClassLogger();

        private readonly IHttpListenerEndpointService _listenerService;

        /// <summary>
        /// Volatile so the lock-free null check and read see a list published by another thread; a
        /// list is replaced whole rather than changed in place.
        /// </summary>
        private volatile List<Endpoint> _endpoints;
        /// <summary>
        /// Owns the token handed out by GetChangeToken; cancelling it is what tells routing to
        /// reload.
        /// </summary>
        private CancellationTokenSource _changeTokenSource;
        private IChangeToken _changeToken;
        private readonly object _lock = new object();

        public HttpListenerEndpointDataSource(IHttpListenerEndpointService listenerService)
        {
            _listenerService = listenerService;
        }

        public override IReadOnlyList<Endpoint> Endpoints
        {
            get
            {
                EnsureEndpoints();
                return _endpoints;
            }
        }

        public override IChangeToken GetChangeToken()
        {
            EnsureEndpoints();
            lock (_lock)
            {
                return _changeToken;
            }
        }

        /// <summary>Rebuilds the route endpoints after the endpoint definitions have changed and signals the routing layer.</summary>
        public void Refresh()
        {
            CancellationTokenSource previousSource;
            lock (_lock)
            {
                // The old source is captured so it can be cancelled only after the new list and
                // token are in place; a consumer reacting to the cancellation then reads the new
                // list and gets an uncancelled token.
                previousSource = _changeTokenSource;
                _endpoints = BuildEndpoints();
                _changeTokenSource = new CancellationTokenSource();
                _changeToken = new CancellationChangeToken(_changeTokenSource.Token);
            }
            // Cancelled outside the lock so callbacks registered on the token run without this
            // lock held.
            previousSource?.Cancel();
        }

        private void EnsureEndpoints()
        {
            // Double-checked: the fast path skips the lock once a list exists, and the second
            // check inside stops two first callers from both building.
            if (_endpoints != null)
            {
                return;
            }

            lock (_lock)
            {
                if (_endpoints != null)
                {
                    return;
                }

                _endpoints = BuildEndpoints();
                _changeTokenSource = new CancellationTokenSource();
                _changeToken = new CancellationChangeToken(_changeTokenSource.Token);
            }
        }

        private List<Endpoint> BuildEndpoints()
        {
            var endpoints = new List<Endpoint>();
            // Keys are "METHOD template" compared case-insensitively; the first definition in
            // enumeration order wins and later equivalents are dropped.
            var seenRoutes = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

            foreach (var endpointDefinition in _listenerService.Endpoints.Values)
            {
                // PostPut registers POST on Route and GET on SecondRoute as two separate route
                // endpoints.
                if (endpointDefinition.HttpMethod == Pelrobex.Resources.HttpMethod.PostPut)
                {
                    AddEndpoint(endpoints, seenRoutes, endpointDefinition.HttpListenerEndpointId, Pelrobex.Resources.HttpMethod.Post, endpointDefinition.Route);
                    AddEndpoint(endpoints, seenRoutes, endpointDefinition.HttpListenerEndpointId, Pelrobex.Resources.HttpMethod.Get, endpointDefinition.SecondRoute);
                }
                else
                {
                    AddEndpoint(endpoints, seenRoutes, endpointDefinition.HttpListenerEndpointId, endpointDefinition.HttpMethod, endpointDefinition.Route);
                }
            }

            return endpoints;
        }

        private void AddEndpoint(List<Endpoint> endpoints, HashSet<string> seenRoutes, string endpointId, Resources.HttpMethod httpMethod, string path)
        {
            var httpMethodString = ResourceEnumConverter.ConvertToString(httpMethod);

            // A template which fails to parse would fail the whole route table,
            // so skip the invalid entry instead.
            var routeTemplate = CleansePath(path);
            RoutePattern routePattern;
            try
            {
                routePattern = RoutePatternFactory.Parse(routeTemplate);
            }
            catch (Exception ex)
            {
                _logger.Error("The endpoint [{0}] route [{1}] is not a valid route template and has been skipped: {2}",
                              endpointId, path, ex.Message);
                return;
            }
            
            // Example: "GET orders/{id}" and a later "GET Orders/{orderId:int}" both reduce to
            // "GET orders/{}" up to case, since every brace group, constraints included, becomes
            // "{}", so the second is skipped.
            if (!seenRoutes.Add(httpMethodString + " " + NormalizeTemplate(routeTemplate)))
            {
                _logger.Warn("The endpoint [{0}] route [{1}] ({2}) duplicates an already registered route and has been skipped.", endpointId, path, httpMethodString);
                return;
            }

            RequestDelegate requestDelegate = async (HttpContext context) =>
            {
                // Resolved per request from the request's service provider rather than captured
                // when the route is built.
                var requestHandler = context.RequestServices.GetRequiredService<Services.HttpListenerRequestHandler>();
                await requestHandler.HandleAsync(context);
            };

            // Order 0 for every listener route, so precedence between them is left to the route
            // pattern.
            var endpointBuilder = new RouteEndpointBuilder(requestDelegate,
                                                           routePattern,
                                                           0)
            {
                DisplayName = endpointId + "_" + httpMethodString
            };

            // Read by ListenerHttpMethodMatcherPolicy to filter by method and by
            // HttpRequestService to find the endpoint id.
            endpointBuilder.Metadata.Add(new HttpListenerEndpointMetadata(endpointId, httpMethodString));
            endpoints.Add(endpointBuilder.Build());
        }

        private static string CleansePath(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return path;
            }

            // Drops one leading slash and any query part, so "/orders/{id}?a=1" becomes
            // "orders/{id}"; null or empty paths are returned unchanged for Parse to judge.
            path = path[0] == '/' ? path[1..] : path;
            return path.Contains('?') ? path[..path.IndexOf('?')] : path;
        }

        /// <summary>Parameter names do not affect matching, so templates differing only in naming must collapse to one entry.</summary>
        private static string NormalizeTemplate(string template) => Regex.Replace(template, @"\{[^}]*\}", "{}");
    }
}
