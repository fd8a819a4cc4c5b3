/*
 * MediatR request asking AssociateJobHandler to link one job id to one endpoint and unlink that
 * job from every other endpoint.
 */
using System;
using MediatR;
using Pelrobex.Data.Transform.HttpListener.Interchange.Control;

namespace Pelrobex.Data.Repository.HttpListenerEndpoints
{
    [Serializable]
    public class AssociateJobCommand : IRequest<bool>, IPersistableRequest, IHttpListenerUpdatableRequest
    {
        public AssociateJobCommand(string httpEndpointId, string jobId)
        {
            HttpEndpointId = httpEndpointId;
            JobId = jobId;
        }

        public string HttpEndpointId { get; }
        public string JobId { get; }
    }
}
