/*
 * Immutable route metadata naming the listener endpoint id and the HTTP method string a route
 * endpoint serves.
 */
namespace Pelrobex.Data.Transform.HttpListener.Routing
{
    public class HttpListenerEndpointMetadata
    {
        public HttpListenerEndpointMetadata(string endpointId, string httpMethod)
        {
            EndpointId = endpointId;
            HttpMethod = httpMethod;
        }

        public string EndpointId { get; }
        public string HttpMethod { get; }
    }
}
