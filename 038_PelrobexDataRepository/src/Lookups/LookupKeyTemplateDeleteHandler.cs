/*
 * Deletes a lookup key template by Id and reports whether one was found.
 */
using System.Threading;
using System.Threading.Tasks;
using MediatR;

namespace Pelrobex.Data.Repository.Lookups
{
    public class LookupKeyTemplateDeleteHandler : IRequestHandler<LookupKeyTemplateDeleteCommand, bool>
    {
        private readonly HibernateRepository _repository;

        public LookupKeyTemplateDeleteHandler(HibernateRepository repository)
        {
            _repository = repository;
        }

        public async Task<bool> Handle(LookupKeyTemplateDeleteCommand request, CancellationToken cancellationToken)
        {
            var lookupKeyTemplateDb = await _repository.Retrieve<LookupKeyTemplate>(request.Id);
            // A null retrieval returns false and nothing is deleted; true is returned only after
            // Delete completes.
            if (lookupKeyTemplateDb == null)
                return false;

            await _repository.Delete(lookupKeyTemplateDb);
            return true;
        }
    }
}
