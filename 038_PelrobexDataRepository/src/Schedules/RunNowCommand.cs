/*
 * Wraps the run-now transfer object whose JobId names the job; its handler stores a short one-off
 * schedule for that job and returns it.
 */
using MediatR;
using Pelrobex.Data.Model.Schedules;
using System;

namespace Pelrobex.Data.Repository.Schedules
{
    [Serializable]
    public class RunNowCommand : IRequest<SchedulesDto>, IPersistableRequest
    {
        public RunNowCommand(RunNowScheduleDto runNowScheduleDto)
        {
            RunNowScheduleDto = runNowScheduleDto;
        }

        public RunNowScheduleDto RunNowScheduleDto { get; }
    }
}
