/*
 * Carries one monitor DTO as a MediatR request that returns the saved monitor DTO and is marked
 * IPersistableRequest.
 */
using Pelrobex.Data.Model.Monitor;

namespace Pelrobex.Data.Repository.Monitor
{
    using MediatR;

    [System.Serializable]
    public class AddUpdateCommand : IRequest<MonitorDto>, IPersistableRequest
    {
        public AddUpdateCommand(MonitorDto monitorDto)
        {
            this.MonitorDto = monitorDto;
        }

        public MonitorDto MonitorDto { get; }
    }
}
