/*
 * Deletes one lookup table by its string LookupId and reports whether a table was found to delete.
 */
using System.Threading.Tasks;
using MediatR;

namespace Pelrobex.Data.Repository.Lookups
{
    using System.Threading;

    public class LookupTableDeleteHandler : IRequestHandler<LookupTableDeleteCommand, bool>
    {
        private readonly HibernateRepository _repository;

        public LookupTableDeleteHandler(HibernateRepository repository)
        {
            _repository = repository;
        }

        public async Task<bool> Handle(LookupTableDeleteCommand request, CancellationToken cancellationToken)
        {
            // The LookupId goes to Retrieve exactly as given.
            var lookup = await _repository.Retrieve<LookupTableEntity>(request.LookupId);

            // When no table is found, nothing is deleted and the caller gets false rather than an
            // error from this handler.
            if (lookup==null)
            {
                return false;
            }

            // Deletion runs through the same repository that loaded the entity.
            await _repository.Delete(lookup);

            return true;
        }
    }
}
