/*
 * Serializable request that carries the endpoint id for GetByIdHandler; the id is fixed at
 * construction.
 */
using System;
using MediatR;

namespace Pelrobex.Data.Repository.HttpListenerEndpoints
{
  [Serializable]
  public class GetByIdRequest : IRequest<Model.HttpListenerEndpoints.HttpListenerEndpointDto>
  {
    public GetByIdRequest(string endpointId)
    {
      EndpointId = endpointId;
    }

    public string EndpointId { get; }
  }
}
