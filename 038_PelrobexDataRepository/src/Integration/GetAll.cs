/*
 * Returns up to the requested number of integration instances as DTOs. It loads every instance and
 * keeps the first ones in whatever order RetrieveAll yields them.
 */
using MediatR;
using NHibernate.Linq;
using Pelrobex.Tenancy.Model;
using Pelrobex.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Pelrobex.Data.Model.Integration;

namespace Pelrobex.Data.Repository.Integration
{
  [Serializable]
  public class GetAllRequest : IRequest<IEnumerable<IntegrationInstanceDto>>
  {
    public GetAllRequest(int integrations)
    {
      Integrations = integrations;
    }
    public int Integrations { get; }
  }

  internal class GetAllHandler : IRequestHandler<GetAllRequest, IEnumerable<IntegrationInstanceDto>>
  {
    private readonly HibernateRepository _repository;

    public GetAllHandler(HibernateRepository repository)
    {
      _repository = repository;
    }

    public async Task<IEnumerable<IntegrationInstanceDto>> Handle(GetAllRequest request, CancellationToken cancellationToken)
    {
      var integrationInstance = await _repository.RetrieveAll<IntegrationInstance>();
      // Take with zero or a negative count yields an empty result, and the mapping is deferred
      // until the caller enumerates it.
      return integrationInstance.Take(request.Integrations).Select(IntegrationInstanceMapper.Build);
    }
  }
}
