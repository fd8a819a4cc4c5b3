/*
 * Lists the custom property sets that may be picked for an endpoint, as id and name pairs. Other
 * handlers are built directly on the same repository and called in sequence. First comes the
 * endpoint lookup, then the check whether its set may change, then either a single set lookup or
 * the full list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using Pelrobex.Data.Model.CustomPropertySets;
using Pelrobex.Data.Model.HttpListenerEndpoints;

namespace Pelrobex.Data.Repository.HttpListenerEndpoints
{
  internal class GetCustomPropertySetsForEndpointHandler : IRequestHandler<GetCustomPropertySetsForEndpointRequest, IEnumerable<CustomPropertySetDto>>
  {
    private readonly HibernateRepository _repository;

    public GetCustomPropertySetsForEndpointHandler(HibernateRepository repository)
    {
      _repository = repository;
    }

    public async Task<IEnumerable<CustomPropertySetDto>> Handle(GetCustomPropertySetsForEndpointRequest request, CancellationToken cancellationToken)
    {
      // A null or empty id skips straight to the full list of sets.
      if (!string.IsNullOrEmpty(request.EndpointId))
      {
        var existingEndpoint = await new GetByIdHandler(_repository).Handle(new GetByIdRequest(request.EndpointId), cancellationToken);
      
        // Because && short-circuits, the change check runs only for an endpoint that exists, and a
        // missing endpoint falls through to the full list. Example: endpoint E1 uses set S1 and
        // may not change, so the result is just [S1]; if it may change, every set comes back.
        if (existingEndpoint != null && !await CanChangeCustomPropertySet(existingEndpoint, cancellationToken))
        {
          var customPropertySet = await new CustomPropertySets.GetByIdHandler(_repository).Handle(new CustomPropertySets.GetByIdRequest(existingEndpoint.CustomPropertySetId.Value, false), cancellationToken);
          return new List<CustomPropertySetDto>()
          {
            new CustomPropertySetDto
            {
              CustomPropertySetId = customPropertySet.CustomPropertySetId,
              Name = customPropertySet.Name
            }
          };
        }
      }
      
      // Each set is reduced to its id and name, the same shape as the single-item result above.
      var customPropertySets = await new CustomPropertySets.GetAllHandler(_repository).Handle(new CustomPropertySets.GetAllRequest(), cancellationToken);

      return customPropertySets
        .Select(s => new CustomPropertySetDto
        {
          CustomPropertySetId = s.CustomPropertySetId,
          Name = s.Name
        })
        .ToList();
    }

    /// <summary>
    /// Delegates to CanCustomPropertySetChangeHandler with the endpoint's id and returns that
    /// handler's answer unchanged.
    /// </summary>
    private async Task<bool> CanChangeCustomPropertySet(HttpListenerEndpointDto endpoint, CancellationToken cancellationToken)
    {
      return await new CanCustomPropertySetChangeHandler(_repository).Handle(new CanCustomPropertySetChangeRequest(endpoint.HttpListenerEndpointId), cancellationToken);
    }
  }
}
