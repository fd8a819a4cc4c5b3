/*
 * Wraps one schedule transfer object as a MediatR request whose handler inserts or updates the job
 * schedule row and returns the saved form.
 */
using MediatR;
using Pelrobex.Data.Model.Schedules;
using System;

namespace Pelrobex.Data.Repository.Schedules
{
    [Serializable]
    public class AddUpdateCommand : IRequest<SchedulesDto>, IPersistableRequest
    {
        public AddUpdateCommand(SchedulesDto schedulesDto)
        {
            SchedulesDto = schedulesDto;
        }

        public SchedulesDto SchedulesDto { get; }
    }
}
