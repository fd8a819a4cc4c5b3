/*
 * Deletes one JobSchedule by the command's DataServerId. It answers false when no row has that Id
 * and true once the delete call returns.
 */
using MediatR;
using Pelrobex.Data.Repository.Integration;
using System.Threading;
using System.Threading.Tasks;

namespace Pelrobex.Data.Repository.Schedules
{
    public class DeleteHandler : IRequestHandler<DeleteCommand, bool>
    {
        private readonly HibernateRepository _repository;

        public DeleteHandler(HibernateRepository repository)
        {
            _repository = repository;
        }

        public async Task<bool> Handle(DeleteCommand request, CancellationToken cancellationToken)
        {
            JobSchedule jobSchedule = await _repository.Retrieve<JobSchedule>(request.DataServerId);
            // The null check keeps a missing Id from reaching Delete and turns it into a false
            // result.
            if (jobSchedule == null)
            {
                return false;
            }

            await _repository.Delete<JobSchedule>(jobSchedule);
            return true;
        }
    }
}
