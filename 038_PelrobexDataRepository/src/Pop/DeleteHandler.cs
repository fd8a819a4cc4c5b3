/*
 * Deletes one EmailServer row by Id. It answers false without calling Delete when no row matches,
 * and true once the delete call returns.
 */
using MediatR;
using System.Threading;
using System.Threading.Tasks;

namespace Pelrobex.Data.Repository.Pop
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
            var dataDb = await _repository.Retrieve<EmailServer>(request.PopServerId);
            // The lookup guards the delete, so a missing Id reports false instead of reaching
            // Delete.
            if (dataDb == null) return false;

            await _repository.Delete<EmailServer>(dataDb);

            return true;
        }
    }
}
