/*
 * Loads one lookup key definition by Id and maps it to a DTO. The request's ThrowNoMatch flag goes
 * straight to the repository, and when that lookup yields null the handler returns null instead of
 * mapping.
 */
using MediatR;
using Pelrobex.Data.Model.Lookups;
using System.Threading;
using System.Threading.Tasks;

namespace Pelrobex.Data.Repository.Lookups
{
    internal class LookupKeyDefinitionGetByIdHandler : IRequestHandler<LookupKeyDefinitionGetByIdRequest, LookupKeyDefinitionDto>
    {
        private readonly HibernateRepository _repository;

        public LookupKeyDefinitionGetByIdHandler(HibernateRepository repository)
        {
            _repository = repository;
        }

        public async Task<LookupKeyDefinitionDto> Handle(LookupKeyDefinitionGetByIdRequest request, CancellationToken cancellationToken)
        {
            var lookup = await _repository.Retrieve<LookupKeyDefinition>
                (request.Id, request.ThrowNoMatch);

            if (lookup == null) { return null; }

            return LookupKeyDefinitionMapper.Build(lookup);
        }
    }
}
