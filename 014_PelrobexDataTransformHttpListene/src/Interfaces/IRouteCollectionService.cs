/*
 * Keeps a System.Web route collection in line with endpoint DTOs: it adds routes for a whole
 * endpoint map, refreshes them from the endpoint service, or updates and deletes one endpoint's
 * routes by id.
 */
using Pelrobex.Data.Model.HttpListenerEndpoints;
using System.Collections.Generic;
using System.Web.Routing;

namespace Pelrobex.Data.Transform.HttpListener.Interfaces
{
    public interface IRouteCollectionService
    {
        void AddRoutes(RouteCollection collection, IReadOnlyDictionary<string, HttpListenerEndpointDto> endpoints);

        void RefreshRoutes(RouteCollection collection, IHttpListenerEndpointService listenerService);
        void AddUpdateRoutesByEndpoint(RouteCollection collection, HttpListenerEndpointDto endPoint);
        void DeleteRoutesByEndpoint(RouteCollection collection, string httpEndpointId);
    }
}
