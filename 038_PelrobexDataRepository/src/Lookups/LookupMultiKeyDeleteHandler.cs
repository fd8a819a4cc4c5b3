/*
 * Deletes one multi-key lookup by Id through the repository and reports whether a lookup was found
 * to delete.
 */
using System.Threading.Tasks;
using MediatR;

namespace Pelrobex.Data.Repository.Lookups
{
    using System.Threading;

    public class LookupMultiKeyDeleteHandler : IRequestHandler<LookupMultiKeyDeleteCommand, bool>
    {
        private readonly HibernateRepository _repository;

        public LookupMultiKeyDeleteHandler(HibernateRepository repository)
        {
            _repository = repository;
        }

        public async Task<bool> Handle(LookupMultiKeyDeleteCommand request, CancellationToken cancellationToken)
        {
            var lookup = await _repository.Retrieve<LookupMultiKey>(request.Id);

            // When no lookup is found, nothing is deleted and the caller gets false instead of an
            // error from this handler.
            if (lookup==null)
            {
                return false;
            }

            // The map's all-delete-orphan cascade on the value set means the lookup's value rows
            // are deleted along with it.
            await _repository.Delete(lookup);

            return true;
        }
    }
}
