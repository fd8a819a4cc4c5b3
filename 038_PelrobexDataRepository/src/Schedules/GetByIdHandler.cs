/*
 * Loads one JobSchedule by the request's DataServerId and maps it to its transfer form.
 */
using MediatR;
using Pelrobex.Data.Model.Schedules;
using Pelrobex.Data.Repository.Integration;
using System.Threading;
using System.Threading.Tasks;

namespace Pelrobex.Data.Repository.Schedules
{
    internal class GetByIdHandler : IRequestHandler<GetByIdRequest, SchedulesDto>
    {
        private readonly HibernateRepository _repository;

        public GetByIdHandler(HibernateRepository repository)
        {
            _repository = repository;
        }

        public async Task<SchedulesDto> Handle(GetByIdRequest request, CancellationToken cancellationToken)
        {
            // This lookup passes true as Retrieve's extra argument, which the other handlers here
            // leave out.
            JobSchedule jobSchedule = await _repository.Retrieve<JobSchedule>(request.DataServerId, true);
            return SchedulesMapper.Build(jobSchedule);
        }
    }
}
