/*
 * MediatR request carrying one endpoint DTO to AddUpdateHandler, which creates the endpoint or
 * updates an existing one and answers with the saved endpoint as a DTO.
 */
using System;
using MediatR;
using Pelrobex.Data.Model.HttpListenerEndpoints;
using Pelrobex.Data.Repository.CustomProperties;
using Pelrobex.Data.Transform.HttpListener.Interchange.Control;
using Pelrobex.Resources;

namespace Pelrobex.Data.Repository.HttpListenerEndpoints
{
    [Serializable]
    public class AddUpdateCommand : IRequest<HttpListenerEndpointDto>, IPersistableRequest, IHttpListenerUpdatableRequest
    {
        public AddUpdateCommand(HttpListenerEndpointDto endpointDto)
        {
            EndpointDto = endpointDto;
        }

        public HttpListenerEndpointDto EndpointDto { get; }
    }
}
