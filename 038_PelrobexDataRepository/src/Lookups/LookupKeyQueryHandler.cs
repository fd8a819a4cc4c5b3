/*
 * Answers a LookupKeyQueryRequest by building the criteria for its lookup id and parameters,
 * listing the matching LookupKey entities asynchronously and mapping each one to a DTO.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using Pelrobex.Data.Model.Lookups;

namespace Pelrobex.Data.Repository.Lookups
{
    public class LookupKeyQueryHandler : IRequestHandler<LookupKeyQueryRequest, IEnumerable<LookupKeyDto>>
    {
        private readonly HibernateRepository _repository;

        public LookupKeyQueryHandler(HibernateRepository repository)
        {
            _repository = repository;
        }

        public async Task<IEnumerable<LookupKeyDto>> Handle(LookupKeyQueryRequest request, CancellationToken cancellationToken)
        {
            var criteria = LookupKeyQueryCriteriaBuilder.Build(_repository, request.LookupId, request.Parameters);
            var results = await criteria.ListAsync<LookupKey>();
            // Select is deferred, so the DTOs are built when the caller enumerates the result, and
            // again on each further enumeration.
            return results.Select(LookupKeyMapper.Build);
        }
    }
}
