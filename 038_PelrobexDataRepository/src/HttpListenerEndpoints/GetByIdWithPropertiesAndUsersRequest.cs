/*
 * Serializable request that carries the endpoint id for the detailed lookup, which includes users
 * and the custom property set.
 */
using System;
using MediatR;
using Pelrobex.Data.Model.HttpListenerEndpoints;

namespace Pelrobex.Data.Repository.HttpListenerEndpoints
{
  [Serializable]
  public class GetByIdWithPropertiesAndUsersRequest : IRequest<HttpListenerEndpointDto>
  {
    public GetByIdWithPropertiesAndUsersRequest(string endpointId)
    {
      EndpointId = endpointId;
    }

    public string EndpointId { get; }
  }
}
