/*
 * MediatR request naming the endpoint for DeleteHandler to remove. The handler answers false when
 * the id is not found.
 */
using System;
using MediatR;
using Pelrobex.Data.Transform.HttpListener.Interchange.Control;

namespace Pelrobex.Data.Repository.HttpListenerEndpoints
{
    [Serializable]
    public class DeleteCommand : IRequest<bool>, IHttpListenerUpdatableRequest, IPersistableRequest
    {
        public DeleteCommand(string endpointId)
        {
            EndpointId = endpointId;
        }

        public string EndpointId { get; }
    }
}
