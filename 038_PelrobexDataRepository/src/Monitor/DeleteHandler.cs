/*
 * Deletes one monitor by MonitorId. The handler retrieves the entity and returns false when none
 * exists. Otherwise it deletes the entity through the repository and returns true, so the result
 * tells whether anything was removed.
 */
namespace Pelrobex.Data.Repository.Monitor
{
    using MediatR;
    using System.Threading;
    using System.Threading.Tasks;

    public class DeleteHandler : IRequestHandler<DeleteCommand, bool>
    {
        private readonly HibernateRepository _repository;

        public DeleteHandler(HibernateRepository repository)
        {
            this._repository = repository;
        }

        public async Task<bool> Handle(DeleteCommand request, CancellationToken cancellationToken)
        {
            MonitorEntity monitor = await this
                ._repository
                .Retrieve<MonitorEntity>(request.MonitorId);

            // A missing monitor is reported through the return value rather than an exception, so
            // repeated deletes give true and then false.
            if (monitor == null)
            {
                return false;
            }

            await this._repository.Delete(monitor);

            return true;
        }
    }
}
