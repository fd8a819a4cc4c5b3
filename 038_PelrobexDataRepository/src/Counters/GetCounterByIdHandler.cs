/*
 * Looks up one Counter by CounterId and returns it as a CounterDto. It returns null when the id is
 * null or empty, or when no counter is found.
 */
using MediatR;
using Pelrobex.Data.Model.Counters;
using System;
using System.Threading;
using System.Threading.Tasks;
using NHibernate.Linq;
using System.Data.SqlTypes;
using System.Runtime.CompilerServices;

namespace Pelrobex.Data.Repository.Counters {
    internal class GetCounterByIdHandler : IRequestHandler<GetCounterByIdRequest, CounterDto?> {
        private readonly HibernateRepository _repository;

        public GetCounterByIdHandler(HibernateRepository repository) {
            _repository = repository;
        }

        public async Task<CounterDto?> Handle(GetCounterByIdRequest request, CancellationToken cancellationToken) {
            Counter? counter = null;

            // A null or empty id skips the repository call and falls through to the null result.
            if (!string.IsNullOrEmpty(request.CounterId)) {
                counter = await _repository.Retrieve<Counter>(request.CounterId);
            }

            if (counter == null) {
                return null;
            }
            return CounterMapper.Build(counter);
        }
    }


}
