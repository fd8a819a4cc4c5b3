/*
 * Carries a route, HTTP method and endpoint id for a route-uniqueness check.
 */
using Pelrobex.Resources;

namespace Pelrobex.Data.Model.HttpListenerEndpoints
{
    public class IsUniqueRouteDto
    {
        public string Route { get; set; }
        public HttpMethod HttpMethod { get; set; }
        public string HttpListenerEndpointId { get; set; }
    }
}
