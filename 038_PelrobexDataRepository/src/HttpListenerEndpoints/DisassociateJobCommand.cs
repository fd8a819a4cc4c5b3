/*
 * MediatR request that removes one job id from every endpoint. HttpEndpointId is settable so the
 * handler can record an endpoint it changed.
 */
using System;
using MediatR;
using Pelrobex.Data.Transform.HttpListener.Interchange.Control;

namespace Pelrobex.Data.Repository.HttpListenerEndpoints
{
    [Serializable]
    public class DisassociateJobCommand : IRequest<bool>, IPersistableRequest, IHttpListenerUpdatableRequest
    {
        public DisassociateJobCommand(string jobId)
        {
            JobId = jobId;
        }

        public string HttpEndpointId { get; set; }
        public string JobId { get; }
    }
}
