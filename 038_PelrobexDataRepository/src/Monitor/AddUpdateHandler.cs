/*
 * Saves a monitor DTO as an update or an insert. A lookup by MonitorId happens only when the id is
 * non-zero. If a monitor is found, its fields are overwritten from the DTO and it is updated.
 * Otherwise a new entity is built and inserted. The stored entity is then mapped back to a DTO.
 */
namespace Pelrobex.Data.Repository.Monitor
{
    using MediatR;
    using Model.Monitor;
    using System.Threading;
    using System.Threading.Tasks;

    public class AddUpdateHandler : IRequestHandler<AddUpdateCommand, MonitorDto>
    {
        private readonly HibernateRepository _repository;

        public AddUpdateHandler(HibernateRepository repository)
        {
            this._repository = repository;
        }

        public async Task<MonitorDto> Handle(AddUpdateCommand request, CancellationToken cancellationToken)
        {
            MonitorEntity monitor = null;
            // MonitorId 0 marks a new monitor; a non-zero id that matches no row also ends in
            // CreateMonitor.
            if (request.MonitorDto.MonitorId != 0)
            {
                monitor = await this
                    ._repository
                    .Retrieve<MonitorEntity>(request.MonitorDto.MonitorId);
            }

            // A null monitor covers both the zero-id case and a failed lookup.
            return monitor == null ? await this.CreateMonitor(request.MonitorDto) : await this.UpdateMonitor(monitor, request.MonitorDto);
        }

        private async Task<MonitorDto> UpdateMonitor(MonitorEntity monitorDb, MonitorDto monitorDto)
        {
            // Changes the session's own loaded entity, so the update carries its row version for
            // the optimistic lock in MonitorMap.
            MonitorEntity monitor = MonitorMapper.BuildForUpdate(monitorDto, monitorDb);
            await _repository.Update(monitor);
            return MonitorMapper.Build(monitor);
        }

        private async Task<MonitorDto> CreateMonitor(MonitorDto monitorDto)
        {
            // The database assigns MonitorId through the identity mapping, and the DTO returned
            // reflects the entity after Insert.
            MonitorEntity monitor = MonitorMapper.BuildForInsert(monitorDto);
            await _repository.Insert(monitor);
            return MonitorMapper.Build(monitor);
        }
    }
}
