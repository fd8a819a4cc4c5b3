/*
 * Advances an integration's instance counter by a batch size in one database UPDATE, then reads
 * the row back and returns it as a DTO.
 */
using MediatR;
using NHibernate.Linq;
using Pelrobex.Data.Model.Integration;
using Pelrobex.Data.Repository.OM;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Pelrobex.Data.Repository.Integration
{
  [Serializable]
  public class IncrementInstanceCommand : IRequest<IntegrationInstanceDto>, ISerializableRequest
  {
    public IncrementInstanceCommand(string integratonId, int batchSize = 1)
    {
      IntegrationId = integratonId;
      BatchSize = batchSize;
    }

    public string IntegrationId { get; }
    public int BatchSize { get; }
  }
  public class IncrementInstanceCommandHandler : IRequestHandler<IncrementInstanceCommand, IntegrationInstanceDto>
  {
    private readonly HibernateRepository _repository;

    public IncrementInstanceCommandHandler(HibernateRepository repository)
    {
      _repository = repository;
    }
    public async Task<IntegrationInstanceDto> Handle(IncrementInstanceCommand request, CancellationToken cancellationToken)
    {
      // The addition NextInstance + BatchSize runs inside the UPDATE statement without loading the
      // entity, so 10 with BatchSize 5 becomes 15. Zero affected rows means no matching id and
      // raises NoMatchingEntityException.
      if (await _repository.Query<IntegrationInstance>().Where(intInstance => intInstance.IntegrationId == request.IntegrationId).UpdateBuilder().Set(intInstance => intInstance.NextInstance, ctrKey => ctrKey.NextInstance + request.BatchSize).UpdateAsync() == 0)
        throw new NoMatchingEntityException(string.Format(RepositoryRsrc.INTEGRATION_INSTANCE_JOB_INVALID, request.IntegrationId));

      // This separate query runs after the update, so its value reflects the row as read at that
      // moment.
      return IntegrationInstanceMapper.Build(await _repository.Query<IntegrationInstance>().Where(intInstance => intInstance.IntegrationId == request.IntegrationId).FirstOrDefaultAsync());
    }
  }
}
