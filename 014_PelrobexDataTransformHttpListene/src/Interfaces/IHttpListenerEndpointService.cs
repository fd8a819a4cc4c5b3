/*
 * Holds the endpoint map keyed by endpoint id. The filters look it up with request endpoint ids,
 * and the OpenAPI controller enumerates its values.
 */
using Pelrobex.Data.Model.HttpListenerEndpoints;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Pelrobex.Data.Transform.HttpListener.Interfaces
{
    public interface IHttpListenerEndpointService
    {
        void Rebuild();

        Task RebuildAsync();

        IReadOnlyDictionary<string, HttpListenerEndpointDto> Endpoints { get; }
        HttpListenerEndpointDto GetEndpoint(string endpointId);
    }
}
