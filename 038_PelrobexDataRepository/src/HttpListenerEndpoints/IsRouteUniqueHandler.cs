/*
 * Checks whether a route and HTTP method pair is still free by asking the database whether any
 * other endpoint already uses it.
 */
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using NHibernate.Linq;
using Pelrobex.Resources;

namespace Pelrobex.Data.Repository.HttpListenerEndpoints
{
  public class IsRouteUniqueHandler : IRequestHandler<IsRouteUniqueRequest, bool>
  {
    private readonly HibernateRepository _repository;

    public IsRouteUniqueHandler(HibernateRepository repository)
    {
      _repository = repository;
    }

    public async Task<bool> Handle(IsRouteUniqueRequest request, CancellationToken cancellationToken)
    {
      return await IsUniqueRoute(request.RequestDto.Route, request.RequestDto.HttpMethod, request.RequestDto.HttpListenerEndpointId);
    }

    private async Task<bool> IsUniqueRoute(string route, HttpMethod httpMethod, string endpointId = null)
    {
      // A blank id counts every match; a set id excludes that endpoint itself. Example: endpoint A
      // holds POST /orders; checking POST /orders with id A gives true, and with no id gives
      // false.
      return await _repository.Query<HttpListenerEndpoint>()
        .AnyAsync(e => e.Route == route
                    && e.HttpMethod == httpMethod
                    && (string.IsNullOrWhiteSpace(endpointId) || e.HttpListenerEndpointId != endpointId))
        == false;
    }
  }
}
