/*
 * Returns every stored lookup key definition mapped to a DTO through the shared mapper. The Select
 * is deferred, so mapping runs only when the caller enumerates the result, and runs again on each
 * enumeration.
 */
using MediatR;
using Pelrobex.Data.Model.Lookups;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Pelrobex.Data.Repository.Lookups
{
    internal class LookupKeyDefinitionGetAllHandler : IRequestHandler<LookupKeyDefinitionGetAllRequest, IEnumerable<LookupKeyDefinitionDto>>
    {
        private readonly HibernateRepository _repository;

        public LookupKeyDefinitionGetAllHandler(HibernateRepository repository)
        {
            _repository = repository;
        }

        public async Task<IEnumerable<LookupKeyDefinitionDto>> Handle(LookupKeyDefinitionGetAllRequest request, CancellationToken cancellationToken)
        {
            return (await _repository.RetrieveAll<LookupKeyDefinition>())
                .Select(x => LookupKeyDefinitionMapper.Build(x));
        }
    }
}
