/*
 * Deletes the scheduling options row with the given Id. It answers false when none matches and
 * true after the delete call returns.
 */
using MediatR;
using System.Threading;
using System.Threading.Tasks;

namespace Pelrobex.Data.Repository.SchedulingOptions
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
            var dataDb = await _repository.Retrieve<Repository.SchedulingOptions.ScheduleOpts>(request.ScheduleOptId);
            // Returning on a missing row keeps Delete from being called with null.
            if (dataDb == null) return false;

            await _repository.Delete<Repository.SchedulingOptions.ScheduleOpts>(dataDb);

            return true;
        }
    }
}
