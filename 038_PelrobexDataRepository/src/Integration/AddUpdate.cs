/*
 * Saves an integration instance from a DTO. Handle looks up the stored row by IntegrationId,
 * inserts a new entity when none is found and otherwise updates the loaded one.
 * IntegrationInstanceMapper converts the DTO to an entity and back again, so both paths return a
 * DTO rebuilt from what was written. On insert the instance counter is raised to at least the
 * highest instance number already held in the audit log.
 */
using MediatR;
using NHibernate;
using NHibernate.Linq;
using Pelrobex.Utils;
using System.Threading;
using System.Threading.Tasks;
using Pelrobex.Data.Repository.AuditLogs;
using Pelrobex.Data.Transform.HttpListener.Interchange.Control;
using System;
using System.Linq;
using Pelrobex.Data.Model.Integration;

namespace Pelrobex.Data.Repository.Integration
{
  [Serializable]
  public class AddUpdateCommand : IRequest<IntegrationInstanceDto>, IPersistableRequest, IHttpListenerUpdatableRequest
  {
    public AddUpdateCommand(IntegrationInstanceDto integrationInstanceDto)
    {
      IntegrationInstanceDto = integrationInstanceDto;
    }

    public IntegrationInstanceDto IntegrationInstanceDto { get; }
  }

  public class AddUpdateHandler : IRequestHandler<AddUpdateCommand, IntegrationInstanceDto>
  {
    private readonly HibernateRepository _repository;

    public AddUpdateHandler(HibernateRepository repository)
    {
      _repository = repository;
    }

    public async Task<IntegrationInstanceDto> Handle(AddUpdateCommand request, CancellationToken cancellationToken)
    {
      IntegrationInstance integrationInstanceDb = null;
      // An empty or null IntegrationId skips the lookup and leaves null, which selects the create
      // path just as a missing row does.
      if (!string.IsNullOrEmpty(request.IntegrationInstanceDto.IntegrationId))
        integrationInstanceDb = await _repository.Retrieve<IntegrationInstance>(request.IntegrationInstanceDto.IntegrationId, false);

      IntegrationInstanceDto integrationInstanceDto;
      if (integrationInstanceDb == null)
        integrationInstanceDto = await CreateIntegrationInstance(request.IntegrationInstanceDto);
      else
        integrationInstanceDto = await UpdateIntegrationInstance(integrationInstanceDb, request.IntegrationInstanceDto);

      return integrationInstanceDto;
    }

    private async Task<IntegrationInstanceDto> UpdateIntegrationInstance(IntegrationInstance integrationInstanceDb, IntegrationInstanceDto integrationInstance)
    {
      var updatedIntegrationInstance = IntegrationInstanceMapper.Build(integrationInstance, integrationInstanceDb);
      await _repository.Update(updatedIntegrationInstance);

      return IntegrationInstanceMapper.Build(updatedIntegrationInstance);
    }

    private async Task<IntegrationInstanceDto> CreateIntegrationInstance(IntegrationInstanceDto integrationInstanceDto)
    {
      var integrationInstance = IntegrationInstanceMapper.Build(integrationInstanceDto);
      // For example, a DTO counter of 5 with audit rows up to 12 stores 12; with no audit rows the
      // helper gives 0 and 5 is kept.
      integrationInstance.NextInstance = Math.Max(integrationInstanceDto.NextInstance, DetermineNextSequence(integrationInstanceDto.IntegrationId));
      await _repository.Insert(integrationInstance);

      return IntegrationInstanceMapper.Build(integrationInstance);
    }

    private long DetermineNextSequence(string jobId)
    {
      // This yields the highest InstanceId among audit rows whose ProcessId equals the integration
      // id, or 0 when there are none.
      var auditLog = _repository.Query<AuditLog>().Where(i => i.ProcessId == jobId).OrderByDescending(i => i.InstanceId).FirstOrDefault();
      return auditLog?.InstanceId ?? 0;
    }
  }
}
