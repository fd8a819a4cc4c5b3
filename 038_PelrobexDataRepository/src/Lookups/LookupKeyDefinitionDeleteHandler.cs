/*
 * Deletes one lookup key definition by id. It returns false when no definition is retrieved and
 * true once Delete completes.
 */
using MediatR;
using System.Threading;
using System.Threading.Tasks;
using Pelrobex.Data.Model.Lookups;

namespace Pelrobex.Data.Repository.Lookups
{
    public class LookupKeyDefinitionDeleteHandler : IRequestHandler<LookupKeyDefinitionDeleteCommand, bool>
    {
        private readonly HibernateRepository _repository;
        public LookupKeyDefinitionDeleteHandler(HibernateRepository repository)
        {
            _repository = repository;
        }

        public async Task<bool> Handle(LookupKeyDefinitionDeleteCommand request, CancellationToken cancellationToken)
        {
            var definition = await _repository.Retrieve<LookupKeyDefinition>(request.Id);
            if (definition == null)
            {
                return false;
            }

            // This handler does not itself walk child definitions or clear lookup keys, unlike the
            // delete-from-parent handler.
            await _repository.Delete(definition);
            return true;
        }
    }
}
