/*
 * Maps every Counter returned by RetrieveAll to a CounterDto; the mapping is deferred, so it runs
 * when the caller enumerates the result.
 */
using MediatR;
using NHibernate.Linq;
using Pelrobex.Data.Model.Counters;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Pelrobex.Data.Repository.Counters
{
    internal class GetAllHandler : IRequestHandler<GetAllRequest, IEnumerable<CounterDto>> {
        private readonly HibernateRepository _repository;

        public GetAllHandler(HibernateRepository repository) {
            _repository = repository;
        }
        public async Task<IEnumerable<CounterDto>> Handle(GetAllRequest request, CancellationToken cancellationToken)
        {
            return (await _repository.RetrieveAll<Counter>()).Select(CounterMapper.Build);
        }
    }
}
