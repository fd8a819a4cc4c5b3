/*
 * Answers the headers-only request with every stored multi-key lookup, each mapped to a DTO that
 * carries just Id and Description.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using MediatR;
using Pelrobex.Data.Model.Lookups;

namespace Pelrobex.Data.Repository.Lookups
{
    using System.Threading;

    internal class LookupMultiKeyGetAllOnlyHeadersHandler : IRequestHandler<LookupMultiKeyGetAllOnlyHeadersRequest, IEnumerable<LookupMultiKeyDto>>
    {
        private readonly HibernateRepository _repository;

        public LookupMultiKeyGetAllOnlyHeadersHandler(HibernateRepository repository)
        {
            _repository = repository;
        }

        public async Task<IEnumerable<LookupMultiKeyDto>> Handle(LookupMultiKeyGetAllOnlyHeadersRequest request, CancellationToken cancellationToken)
        {
            var lookups = await _repository.RetrieveAll<LookupMultiKey>();

            // BuildOnlyHeaders leaves Values unset on each DTO, so this mapping never reads the
            // value sets. Mapping is deferred until the result is enumerated.
            return System.Linq.Enumerable.Select(lookups, LookupMultiKeyMapper.BuildOnlyHeaders);
        }
    }
}
