/*
 * Handles LookupAuthorisationsDeleteCommand. It retrieves the entity by Id through
 * HibernateRepository and deletes it. The result is false when nothing is found and true once
 * Delete has completed.
 */
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using Pelrobex.Data.Repository.OM;

namespace Pelrobex.Data.Repository.LookupAuthorisations
{
    public class LookupAuthorisationsDeleteHandler : IRequestHandler<LookupAuthorisationsDeleteCommand, bool>
    {
        private readonly HibernateRepository _repository;

        public LookupAuthorisationsDeleteHandler(HibernateRepository repository)
        {
            _repository = repository;
        }

        public async Task<bool> Handle(LookupAuthorisationsDeleteCommand request, System.Threading.CancellationToken cancellationToken)
        {
            var lookupAuthorisation = await _repository.Retrieve<LookupAuthorisation>(request.Id, false);
            // A missing Id is reported as false rather than as an exception, so callers can treat
            // it as not found.
            if (lookupAuthorisation == null)
                return false;

            await _repository.Delete(lookupAuthorisation);
            return true;

        }
    }
}
