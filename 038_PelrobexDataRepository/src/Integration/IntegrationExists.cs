/*
 * Reports whether an integration id is present by counting the matching instance rows.
 */
using MediatR;
using NHibernate.Linq;
using Pelrobex.Utils;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Pelrobex.Data.Repository.Integration
{
  [Serializable]
  public class IntegrationExistsRequest : IRequest<bool>
  {
    public IntegrationExistsRequest(string integrationId)
    {
      IntegrationId = integrationId;
    }

    public string IntegrationId { get; }
  }

  public class IntegrationExistsHandler : IRequestHandler<IntegrationExistsRequest, bool>
  {
    private readonly HibernateRepository _repository;

    public IntegrationExistsHandler(HibernateRepository repository)
    {
      _repository = repository;
    }

    public async Task<bool> Handle(IntegrationExistsRequest request, CancellationToken cancellationToken)
    {
      // Only a count of exactly one gives true. Zero, or several rows sharing the IntegrationId
      // (which the composite key allows when their TenantId differs), gives false.
      return await _repository.Query<IntegrationInstance>().CountAsync(i => i.IntegrationId == request.IntegrationId) == 1;
    }
  }
}
