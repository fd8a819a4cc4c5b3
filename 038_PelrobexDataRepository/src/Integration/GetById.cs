/*
 * Fetches one integration instance by id, refreshes it and maps it to a DTO.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using Pelrobex.Data.Model.Integration;

namespace Pelrobex.Data.Repository.Integration
{
  [Serializable]
  public class GetByIdRequest : IRequest<IntegrationInstanceDto>
  {
    public GetByIdRequest(string integrationId, bool throwNoMatch = true)
    {
      IntegrationId = integrationId;
      ThrowNoMatch = throwNoMatch;
    }
    public string IntegrationId { get; }
    public bool ThrowNoMatch { get; }
  }

  public class GetByIdHandler : IRequestHandler<GetByIdRequest, IntegrationInstanceDto>
  {
    private readonly HibernateRepository _repository;

    public GetByIdHandler(HibernateRepository repository)
    {
      _repository = repository;
    }

    public async Task<IntegrationInstanceDto> Handle(GetByIdRequest request, CancellationToken cancellationToken)
    {
      // ThrowNoMatch is handed to Retrieve; with false, an unknown id yields null, which is
      // returned as is without mapping.
      var integrationInstance = await _repository.Retrieve<IntegrationInstance>(request.IntegrationId, request.ThrowNoMatch);

      if (integrationInstance == null)
        return null;

      // The refresh comes before mapping, so the DTO, including its security entries, is built
      // from the entity after that refresh.
      await _repository.RefreshObject(integrationInstance);

      return IntegrationInstanceMapper.Build(integrationInstance);
    }
  }
}
