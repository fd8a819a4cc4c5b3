/*
 * Returns every monitor row as DTOs. The handler loads all MonitorEntity objects through the
 * repository and projects each one through MonitorMapper.Build. An empty table yields an empty
 * sequence, not null.
 */
namespace Pelrobex.Data.Repository.Monitor
{
    using MediatR;
    using Model.Monitor;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;

    internal class GetAllHandler : IRequestHandler<GetAllRequest, IEnumerable<MonitorDto>>
    {
        private readonly HibernateRepository _repository;

        public GetAllHandler(HibernateRepository repository)
        {
            this._repository = repository;
        }

        public async Task<IEnumerable<MonitorDto>> Handle(GetAllRequest request, CancellationToken cancellationToken)
        {
            IEnumerable<MonitorEntity> reports = await this
                ._repository
                .RetrieveAll<MonitorEntity>();

            // Select is lazy: mapping runs when the caller enumerates, and again on each
            // enumeration, after this method has returned.
            return reports.Select(MonitorMapper.Build);
        }
    }
}
