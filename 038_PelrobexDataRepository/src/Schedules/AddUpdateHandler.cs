/*
 * Saves a job schedule by looking the row up by its integer Id. It either builds a new JobSchedule
 * from the DTO and inserts it, or refreshes the stored one, overwrites it from the DTO and updates
 * it. Both paths return a DTO rebuilt from the saved entity, so the password comes back decrypted
 * and the date stamps are the ones the mapper set.
 */
using MediatR;
using Pelrobex.Data.Model.Schedules;
using Pelrobex.Data.Repository.Integration;
using System.Threading;
using System.Threading.Tasks;

namespace Pelrobex.Data.Repository.Schedules
{
    public class AddUpdateHandler : IRequestHandler<AddUpdateCommand, SchedulesDto>
    {
        private readonly HibernateRepository _repository;

        public AddUpdateHandler(HibernateRepository repository)
        {
            _repository = repository;
        }

        public async Task<SchedulesDto> Handle(AddUpdateCommand request,
            CancellationToken cancellationToken)
        {
            JobSchedule scheduleInDb = null;
            // An Id of zero skips the lookup and goes straight to create; a nonzero Id that finds
            // nothing also creates.
            if(request.SchedulesDto.Id != 0)
            {
                scheduleInDb = await _repository.Retrieve<JobSchedule>(request.SchedulesDto.Id);
            }
            return scheduleInDb == null ? await CreateSchedule(request.SchedulesDto) : await UpdateSchedule(scheduleInDb, request.SchedulesDto);
        }

        private async Task<SchedulesDto> UpdateSchedule(
            JobSchedule scheduleDb,
            SchedulesDto scheduleDto)
        {
            await _repository.RefreshObject(scheduleDb);

            JobSchedule jobSchedule = SchedulesMapper.Build(scheduleDto, scheduleDb);
            await _repository.Update(jobSchedule);

            return SchedulesMapper.Build(jobSchedule);
        }

        private async Task<SchedulesDto> CreateSchedule(SchedulesDto scheduleDto)
        {
            JobSchedule jobSchedule = SchedulesMapper.Build(scheduleDto);
            await _repository.Insert(jobSchedule);

            return SchedulesMapper.Build(jobSchedule);
        }
    }
}
