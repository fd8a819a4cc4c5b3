/*
 * Finds every JobSchedule whose JobId equals the request's JobId and returns their transfer forms.
 */
using MediatR;
using Pelrobex.Data.Model.Schedules;
using Pelrobex.Data.Repository.Integration;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Pelrobex.Data.Repository.Schedules
{
    public class GetSchedulesByJobIdHandler : IRequestHandler<GetSchedulesByJobIdRequest, IEnumerable<SchedulesDto>>
    {
        private readonly HibernateRepository _repository;

        public GetSchedulesByJobIdHandler(HibernateRepository repository)
        {
            _repository = repository;
        }

        public async Task<IEnumerable<SchedulesDto>> Handle(GetSchedulesByJobIdRequest request,
            CancellationToken cancellationToken)
        {
            // ToList runs the query at once and synchronously, so the database work is done before
            // the completed task is returned. Only the mapping stays deferred until the caller
            // enumerates.
            List<JobSchedule> schedules = _repository.Query<JobSchedule>().Where(p => p.JobId == request.JobId).ToList();

            return await Task.FromResult(schedules.Select(SchedulesMapper.Build));
        }
    }
}
