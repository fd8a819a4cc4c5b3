/*
 * Deletes the first Counter whose CounterId matches, answering false when none is found and true
 * after the delete.
 */
using MediatR;
using NHibernate.Linq;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Pelrobex.Data.Repository.Counters
{
    public class DeleteHandler : IRequestHandler<DeleteCommand, bool>
    {
        private readonly HibernateRepository _repository;

        public DeleteHandler(HibernateRepository repository) {
            _repository = repository;
        }
        public async Task<bool> Handle(DeleteCommand request, CancellationToken cancellationToken)
        {
            var counter = await _repository.Query<Counter>().FirstOrDefaultAsync(ctrKey => ctrKey.CounterId == request.CounterId);
            if (counter == null)
            {
                return false;
            }
            // The Counter mapping cascades all-delete-orphan to its keys, so deleting the counter
            // also removes its CTRKEYS rows.
            await _repository.Delete(counter);
            return true;
        }
    }
}
