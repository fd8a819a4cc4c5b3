/*
 * Reads every JobSchedule row and hands back their transfer forms.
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
    internal class GetAllHandler : IRequestHandler<GetAllRequest, IEnumerable<SchedulesDto>>
    {
        private readonly HibernateRepository _repository;

        public GetAllHandler(HibernateRepository repository)
        {
            _repository = repository;
        }

        public async Task<IEnumerable<SchedulesDto>> Handle(GetAllRequest request, CancellationToken cancellationToken)
        {
            IList<JobSchedule> jobSchedules = await _repository.RetrieveAll<JobSchedule>();
            // Select is lazy, so each row is mapped, and its password decrypted, only when the
            // caller enumerates the result. Enumerating twice maps twice.
            return jobSchedules.Select(SchedulesMapper.Build);
        }
    }
}
