/*
 * Request for the property sets available to an endpoint; a null or empty EndpointId makes the
 * handler return every set.
 */
using System.Collections.Generic;
using MediatR;
using Pelrobex.Data.Model.CustomPropertySets;

namespace Pelrobex.Data.Repository.HttpListenerEndpoints
{
  public class GetCustomPropertySetsForEndpointRequest : IRequest<IEnumerable<CustomPropertySetDto>>
  {
    public GetCustomPropertySetsForEndpointRequest(string endpointId)
    {
      EndpointId = endpointId;
    }

    public string EndpointId { get; }
  }
}
