/*
 * Keeps the System.Web route table in step with the listener endpoints. Each endpoint becomes one
 * or two Web API routes to the HttpListener controller's Handle action, tagged with its endpoint
 * id, followed by an OpenAPI schema route and ignore rules for OpenAPI files. The public methods
 * that change the table hold its write lock for the whole change. AddRoutes takes no lock itself,
 * leaving that to its caller.
 */
using System.Collections.Generic;
using System.Linq;
using Pelrobex.Data.Transform.HttpListener.Helpers;
using Pelrobex.Data.Model.HttpListenerEndpoints;
using Pelrobex.Data.Transform.HttpListener.Interfaces;
using Pelrobex.Resources;
using System.Web.Http;
using System.Web.Routing;

namespace Pelrobex.Data.Transform.HttpListener.Services
{
    public class RouteCollectionService : IRouteCollectionService
    {
        private const string HTTP_METHOD_CONSTRAINT = "httpMethod";
        
        /// <summary>
        /// Every endpoint route shares these defaults, so all endpoint traffic reaches the same
        /// controller action.
        /// </summary>
        private static RouteValueDictionary _defaultRouteDictionary = new RouteValueDictionary(new { controller = "HttpListener", action = "Handle" });
        private static RouteValueDictionary _openApiDictionary = new RouteValueDictionary(new { controller = "OpenApi", action = "Handle" });

        public void AddRoutes(RouteCollection collection, IReadOnlyDictionary<string, HttpListenerEndpointDto> endpoints)
        {
            foreach (var endpoint in endpoints.Values)
            {
                AddRouteForEndpoint(collection, endpoint);
            }

            // Routes match in table order and these come after the endpoint routes, so an endpoint
            // path that overlaps them wins.
            AddOpenApiRoute(collection);
            AddExceptions(collection);
        }

        public void RefreshRoutes(RouteCollection collection, IHttpListenerEndpointService listenerService)
        {
            using (collection.GetWriteLock())
            {
                // Removal covers routes tagged with endpoint-id, the OpenAPI route included, and
                // any route of exactly type Route. The list is copied first because removing while
                // enumerating the collection would throw, and every entry must be a Route or the
                // cast throws.
                var dynamicRoutes = collection.Cast<Route>().Where(r => r.IsDynamicRoute()).ToList();
                foreach (var dynamicRoute in dynamicRoutes)
                {
                    collection.Remove(dynamicRoute);
                }
                // Routes are rebuilt from whatever Endpoints holds at this moment, so the endpoint
                // map has to be reloaded first for changes to appear.
                AddRoutes(collection, listenerService.Endpoints);
            }
        }

        public void AddUpdateRoutesByEndpoint(RouteCollection collection, HttpListenerEndpointDto endPoint)
        {
            using (collection.GetWriteLock())
            {
                // Deleting first matters for two reasons. Route names are the endpoint id plus
                // method, and adding a name already in the table throws. An endpoint whose method
                // changed would otherwise keep its old route.
                DeleteRoutesPrivate(collection, endPoint.HttpListenerEndpointId);
                AddRouteForEndpoint(collection, endPoint);
            }
        }

        public void DeleteRoutesByEndpoint(RouteCollection collection, string httpEndpointId)
        {
            using (collection.GetWriteLock())
            {
                DeleteRoutesPrivate(collection, httpEndpointId);
            }
        }

        public List<Route> GetRoutesByEndpointId(RouteCollection routes, string endpoint)
        {
            // Searches without taking a lock. A null id matches every route that has no
            // endpoint-id token.
            return routes.Cast<Route>().Where(r => r.GetEndpointId() == endpoint).ToList();
        }

        private void AddRouteForEndpoint(RouteCollection collection, HttpListenerEndpointDto endpoint)
        {
            // POSTGET is split into a POST route on Route and a GET route on SecondRoute, and the
            // method suffix keeps their names apart.
            if (endpoint.HttpMethod == HttpMethod.POSTGET)
            {
                AddSingleRoute(collection, endpoint.HttpListenerEndpointId, HttpMethod.POST, endpoint.Route);
                AddSingleRoute(collection, endpoint.HttpListenerEndpointId, HttpMethod.GET, endpoint.SecondRoute);
            }
            else
            {
                AddSingleRoute(collection, endpoint.HttpListenerEndpointId, endpoint.HttpMethod, endpoint.Route);
            }
        }

        private void AddSingleRoute(RouteCollection routeCollection, string endpointId, HttpMethod httpMethod, string path)
        {
            var httpMethodAsString = httpMethod.ConvertToString();
            // For example, endpoint "abc" whose method converts to "GET" is named "abc_GET".
            var routeName = $"{endpointId}_{httpMethodAsString}";
            var constructedConstraints = new RouteValueDictionary {
                [HTTP_METHOD_CONSTRAINT] = new HttpMethodConstraint(httpMethodAsString)
            };

            var dataTokens = new RouteValueDictionary
            {
                { "endpoint-id", endpointId }
            };

            var cleansePath = CleansePath(path);
            var route = routeCollection.MapHttpRoute(routeName, cleansePath, _defaultRouteDictionary, constructedConstraints);

            // The token is set after mapping and replaces any tokens the route had. It marks the
            // route as dynamic and ties it to its endpoint.
            route.DataTokens = dataTokens;
        }
        
        private void DeleteRoutesPrivate(RouteCollection collection, string endpointId)
        {
            var routesToDelete = GetRoutesByEndpointId(collection, endpointId);

            if (!routesToDelete.Any()) 
                return;

            foreach (var route in routesToDelete)
            {
                collection.Remove(route);
            }
        }

        private string CleansePath(string path)
        {
            if (string.IsNullOrEmpty(path))
                return path;

            // Web API rejects route templates that start with a slash, so one leading slash is
            // dropped and any query string is cut: "/orders/{id}?x=1" becomes "orders/{id}". Null
            // or empty paths pass through unchanged.
            path = path[0] == '/' ? path.Substring(1) : path;
            
            if (!path.Contains('?'))
                return path;

            return path.Substring(0, path.IndexOf('?'));
        }

        private void AddOpenApiRoute(RouteCollection collection)
        {
            var constructedConstraints = new RouteValueDictionary
            {
                [HTTP_METHOD_CONSTRAINT] = new HttpMethodConstraint("GET")
            };

            // The tag lets RefreshRoutes remove this route before AddRoutes maps it again. Left
            // untagged, mapping the same name a second time would throw.
            var dataTokens = new RouteValueDictionary
            {
                { "endpoint-id", "openApiDocumentation" }
            };

            var openApiRoute = collection.MapHttpRoute("openApiDocumentation", "openapi/schema", _openApiDictionary, constructedConstraints);
            openApiRoute.DataTokens = dataTokens;
        }

        private void AddExceptions(RouteCollection collection)
        {
            // Requests matching these patterns stop routing here, so HTML and PNG files under
            // openapi get no route handler.
            collection.Ignore("openapi/{file}.html");
            collection.Ignore("openapi/{file}.png");
        }
    }
}
