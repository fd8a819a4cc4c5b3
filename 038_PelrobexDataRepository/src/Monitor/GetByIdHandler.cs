/*
 * Returns one monitor DTO by MonitorId. The request's ThrowNoMatch flag is passed straight to the
 * repository's Retrieve. When Retrieve returns null, the handler returns null instead of mapping.
 */
namespace Pelrobex.Data.Repository.Monitor
{
    using MediatR;
    using Model.Monitor;
    using System.Threading;
    using System.Threading.Tasks;

    internal class GetByIdHandler : IRequestHandler<GetByIdRequest, MonitorDto>
    {
        private readonly HibernateRepository _repository;

        public GetByIdHandler(HibernateRepository repository)
        {
            this._repository = repository;
        }

        public async Task<MonitorDto> Handle(GetByIdRequest request, CancellationToken cancellationToken)
        {
            var monitor = await this._repository.Retrieve<MonitorEntity>(request.MonitorId, request.ThrowNoMatch);

            // Reached with null only when Retrieve did not throw for a missing row.
            return monitor == null ? null : MonitorMapper.Build(monitor);
        }
    }
}
