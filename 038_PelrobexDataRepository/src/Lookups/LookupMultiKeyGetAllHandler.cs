/*
 * Answers the get-all request with every stored multi-key lookup, each mapped to a DTO that
 * includes its values.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using MediatR;
using Pelrobex.Data.Model.Lookups;

namespace Pelrobex.Data.Repository.Lookups
{
    using System.Threading;

    internal class LookupMultiKeyGetAllHandler : IRequestHandler<LookupMultiKeyGetAllRequest, IEnumerable<LookupMultiKeyDto>>
    {
        private readonly HibernateRepository _repository;

        public LookupMultiKeyGetAllHandler(HibernateRepository repository)
        {
            _repository = repository;
        }

        public async Task<IEnumerable<LookupMultiKeyDto>> Handle(LookupMultiKeyGetAllRequest request, CancellationToken cancellationToken)
        {
            var lookups = await _repository.RetrieveAll<LookupMultiKey>();

            // The method group resolves to the full entity-to-DTO Build, so each DTO carries its
            // value set. Select is lazy, so the mapping runs only when the caller enumerates the
            // result.
            return System.Linq.Enumerable.Select(lookups, LookupMultiKeyMapper.Build);
        }
    }
}
