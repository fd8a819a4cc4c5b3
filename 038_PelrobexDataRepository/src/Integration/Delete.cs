/*
 * Deletes one integration instance and then clears what refers to it by id. Job schedules, file
 * events and monitors are deleted one by one, while HTTP listener endpoints are kept but unlinked
 * by blanking their JobId. Handle returns false and touches nothing when no instance matches, and
 * true after all steps have run.
 */
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using NHibernate.Linq;
using Pelrobex.Data.Repository.FileEvents;
using Pelrobex.Data.Repository.HttpListenerEndpoints;
using Pelrobex.Data.Repository.Monitor;
using System;
using System.Linq;

namespace Pelrobex.Data.Repository.Integration
{
  [Serializable]
  public class DeleteCommand : IRequest<bool>, IPersistableRequest
  {
    public DeleteCommand(string integratonId)
    {
      IntegrationId = integratonId;
    }

    public string IntegrationId { get; }
  }

  public class DeleteHandler : IRequestHandler<DeleteCommand, bool>
  {
    private readonly HibernateRepository _repository;

    public DeleteHandler(HibernateRepository repository)
    {
      _repository = repository;
    }
    public async Task<bool> Handle(DeleteCommand request, CancellationToken cancellationToken)
    {
      // Retrieve is passed false, so an unknown id gives null and the handler returns false
      // without removing any dependent rows.
      var integrationInstance = await _repository.Retrieve<IntegrationInstance>(request.IntegrationId, false);
      if (integrationInstance == null)
        return false;

      // The instance is refreshed before it is deleted, and it is deleted before its dependents.
      await _repository.RefreshObject(integrationInstance);
      await _repository.Delete(integrationInstance);

      await DeleteSchedules(request);
      await DeleteFileEvents(request);
      await DeleteMonitors(request);
      await DisassociateHttpListener(request);

      return true;
    }

    private async Task DeleteSchedules(DeleteCommand request)
    {
      var scheduleForRemoval = _repository.Query<JobSchedule>().Where(sched => sched.JobId == request.IntegrationId);
      foreach (var schedule in scheduleForRemoval)
        await _repository.Delete(schedule);
    }

    private async Task DeleteFileEvents(DeleteCommand request)
    {
      // File events are matched on their InstanceId field, which is compared against the
      // integration id.
      var fileEvents = _repository.Query<FileEvent>().Where(evt => evt.InstanceId == request.IntegrationId);
      foreach (var fileEvent in fileEvents)
        await _repository.Delete(fileEvent);
    }

    private async Task DeleteMonitors(DeleteCommand request)
    {
      var monitors = _repository.Query<MonitorEntity>().Where(evt => evt.JobId == request.IntegrationId);
      foreach (var monitor in monitors)
        await _repository.Delete(monitor);
    }

    private async Task DisassociateHttpListener(DeleteCommand request)
    {
      var endpoints = _repository.Query<HttpListenerEndpoint>().Where(endpoint => endpoint.JobId == request.IntegrationId);
      foreach (var endpoint in endpoints)
      {
        // Endpoints survive the deletion; an empty JobId leaves them unassigned.
        endpoint.JobId = string.Empty;
        await _repository.Update(endpoint);
      }
    }
  }
}
