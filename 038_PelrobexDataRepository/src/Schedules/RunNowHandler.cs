/*
 * Starts a job at once by inserting a new JobSchedule for the given JobId that repeats every
 * minute and ends one minute after it starts.
 */
using MediatR;
using Pelrobex.Data.Model.Schedules;
using Pelrobex.Data.Repository.Integration;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Pelrobex.Data.Repository.Schedules
{
    public class RunNowHandler : IRequestHandler<RunNowCommand, SchedulesDto>
    {
        private readonly HibernateRepository _repository;

        public RunNowHandler(HibernateRepository repository)
        {
            _repository = repository;
        }

        public async Task<SchedulesDto> Handle(
            RunNowCommand request,
            CancellationToken cancellationToken)
        {
            // Only JobId comes from the request. DateTime.Now is read twice, so a start read at T
            // gives an end of T plus one minute plus the ticks between the two reads.
            JobSchedule schedule = new JobSchedule
            {
                JobId = request.RunNowScheduleDto.JobId,
                StartDate = DateTime.Now,
                EndDate = DateTime.Now.AddMinutes(1),
                Frequency = Resources.JobScheduleFrequency.ByMinute,
                MinuteInterval = 1
            };
            await _repository.Insert(schedule);
            return SchedulesMapper.Build(schedule);
        }
    }
}
