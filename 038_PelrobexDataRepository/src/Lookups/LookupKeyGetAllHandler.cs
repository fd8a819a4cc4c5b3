/*
 * Loads every stored lookup key and maps each one to a DTO. The empty request type only selects
 * this handler.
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
    public class LookupKeyGetAllRequest : IRequest<IEnumerable<LookupKeyDto>>
    {
    }

    internal class LookupKeyGetAllHandler : IRequestHandler<LookupKeyGetAllRequest, IEnumerable<LookupKeyDto>>
    {
        private readonly HibernateRepository _repository;

        public LookupKeyGetAllHandler(HibernateRepository repository)
        {
            _repository = repository;
        }

        public async Task<IEnumerable<LookupKeyDto>> Handle(LookupKeyGetAllRequest request, CancellationToken cancellationToken)
        {
            // Select is deferred, so LookupKeyMapper.Build runs when the caller enumerates the
            // result, not inside Handle.
            return (await _repository.RetrieveAll<LookupKey>())
                .Select(LookupKeyMapper.Build);
        }
    }
}
