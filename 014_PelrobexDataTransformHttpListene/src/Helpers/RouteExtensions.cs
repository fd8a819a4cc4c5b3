/*
 * Reads the "endpoint-id" data token that marks routes built for listener endpoints, for both
 * System.Web routes and Web API routes, and decides from it whether a route is dynamic.
 */
using System.Collections.Generic;
using System.Web.Http.Routing;
using System.Web.Routing;

namespace Pelrobex.Data.Transform.HttpListener.Helpers
{
    public static class RouteExtensions
    {
        public static bool IsDynamicRoute(this Route route)
        {
            // A route of exactly type Route counts as dynamic even without the token, while
            // subclasses count only when tagged.
            return route.GetType() == typeof(Route) || (route.DataTokens?.ContainsKey("endpoint-id") ?? false);
        }

        public static bool IsDynamicRoute(this IHttpRoute route)
        {
            return route.DataTokens?.ContainsKey("endpoint-id") ?? false;
        }

        public static string GetEndpointId(this Route route)
        {
            return GetTokenValue(route.DataTokens, "endpoint-id");
        }

        public static string GetEndpointId(this IHttpRoute route)
        {
            return GetTokenValue(route.DataTokens, "endpoint-id");
        }

        /// <summary>
        /// Null tokens, a missing key and a non-string value all give null.
        /// </summary>
        private static string GetTokenValue(IDictionary<string, object> dataTokens, string tokenId)
        {
            if (dataTokens == null)
            {
                return null;
            }

            return dataTokens.TryGetValue(tokenId, out var value) ? value as string : null;
        }
    }
}
