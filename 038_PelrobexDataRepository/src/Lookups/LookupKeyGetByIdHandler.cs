/*
 * Fetches one lookup key by id and returns its DTO. ThrowNoMatch defaults to true and is passed
 * straight to Retrieve. If Retrieve returns null, the handler returns null instead of mapping.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using Pelrobex.Data.Model.Lookups;

namespace Pelrobex.Data.Repository.Lookups
{
    [Serializable]
    public class LookupKeyGetByIdRequest : IRequest<LookupKeyDto>
    {
        public LookupKeyGetByIdRequest(int id, bool throwNoMatch = true)
        {
            Id = id;
            ThrowNoMatch = throwNoMatch;
        }

        public int Id { get; }
        public bool ThrowNoMatch { get; }
    }

    internal class LookupKeyGetByIdHandler : IRequestHandler<LookupKeyGetByIdRequest, LookupKeyDto>
    {
        private readonly HibernateRepository _repository;

        public LookupKeyGetByIdHandler(HibernateRepository repository)
        {
            _repository = repository;
        }

        public async Task<LookupKeyDto> Handle(LookupKeyGetByIdRequest request, CancellationToken cancellationToken)
        {
            var item = await _repository.Retrieve<LookupKey>(request.Id, request.ThrowNoMatch);
            // Reached when Retrieve returns no key, for example with ThrowNoMatch false.
            if (item == null)
            {
                return null;
            }
            return LookupKeyMapper.Build(item);
        }
    }
}
