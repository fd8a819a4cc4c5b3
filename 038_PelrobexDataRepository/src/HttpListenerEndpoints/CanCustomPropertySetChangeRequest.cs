/*
 * Request for CanCustomPropertySetChangeHandler, naming the endpoint whose custom property set may
 * be changed.
 */
using System;
using MediatR;

namespace Pelrobex.Data.Repository.HttpListenerEndpoints
{
    [Serializable]
    public class CanCustomPropertySetChangeRequest : IRequest<bool>
    {
        public CanCustomPropertySetChangeRequest(string httpEndpointId)
        {
            HttpEndpointId = httpEndpointId;
        }

        public string HttpEndpointId { get; }
    }
}
