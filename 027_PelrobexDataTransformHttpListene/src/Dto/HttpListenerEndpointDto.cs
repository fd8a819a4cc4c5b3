/*
 * Endpoint settings a context carries: an id, a description, a route and the id of the associated
 * job.
 */
namespace Pelrobex.Data.Transform.HttpListener.Interchange.Dto
{
    using System;

    [Serializable]
    public class HttpListenerEndpointDto
    {
        public string HttpListenerEndpointId { get; set; }

        public string Description { get; set; }

        public string Route { get; set; }

        public string JobId { get; set; }
    }
}
