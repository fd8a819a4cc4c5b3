/*
 * Returns the monitor whose JobId equals the requested integration id. The handler runs a LINQ
 * query over MonitorEntity and takes the first match. It returns null when there is none, and
 * otherwise returns the mapped DTO.
 */
namespace Pelrobex.Data.Repository.Monitor
{
    using MediatR;
    using Model.Monitor;
    using NHibernate.Linq;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;

    internal class GetByIntegrationIdHandler : IRequestHandler<GetByIntegrationIdRequest, MonitorDto>
    {
        private readonly HibernateRepository _repository;

        public GetByIntegrationIdHandler(HibernateRepository repository)
        {
            this._repository = repository;
        }

        public async Task<MonitorDto> Handle(
            GetByIntegrationIdRequest request,
            CancellationToken cancellationToken)
        {
            // FirstOrDefault executes the query synchronously; if several monitors share a JobId,
            // whichever row the database returns first is used.
            MonitorEntity monitor = this
                    ._repository
                    .Query<MonitorEntity>()
                    .Where(mon => mon.JobId == request.IntegrationId)
                    .FirstOrDefault();
            if (monitor == null)
            {
                return null;
            }

            // The result is already computed, so Task.FromResult only wraps it to fit the async
            // signature.
            return await Task.FromResult(MonitorMapper.Build(monitor));
        }
    }
}
