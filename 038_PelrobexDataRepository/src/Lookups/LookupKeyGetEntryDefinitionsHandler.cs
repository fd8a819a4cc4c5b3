/*
 * Returns the root lookup key definitions, those with no Parent, from every lookup, each mapped to
 * a DTO.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using Pelrobex.Data.Model.Lookups;

namespace Pelrobex.Data.Repository.Lookups
{
    [Serializable]
    public class LookupKeyGetEntryDefinitionsRequest : IRequest<IEnumerable<LookupKeyDefinitionDto>>
    {
    }

    internal class LookupKeyGetEntryDefinitionsHandler : IRequestHandler<LookupKeyGetEntryDefinitionsRequest, IEnumerable<LookupKeyDefinitionDto>>
    {
        private readonly HibernateRepository _repository;

        public LookupKeyGetEntryDefinitionsHandler(HibernateRepository repository)
        {
            _repository = repository;
        }

        public async Task<IEnumerable<LookupKeyDefinitionDto>> Handle(LookupKeyGetEntryDefinitionsRequest request, CancellationToken cancellationToken)
        {
            // The query runs synchronously through ToList and is wrapped in Task.FromResult.
            // Mapping is deferred until the caller enumerates, and roots have no parent chain to
            // recurse through.
            return await Task.FromResult(_repository.Query<LookupKeyDefinition>().Where(i => i.Parent == null).ToList().Select(x => LookupKeyDefinitionMapper.Build(x)));
        }
    }
}
