/*
 * Loads one multi-key lookup by Id and maps it, values included, to a DTO.
 */
using System.Threading.Tasks;
using MediatR;
using Pelrobex.Data.Model.Lookups;

namespace Pelrobex.Data.Repository.Lookups
{
    using System.Threading;

    internal class LookupMultiKeyGetByIdHandler : IRequestHandler<LookupMultiKeyGetByIdRequest, LookupMultiKeyDto>
    {
        private readonly HibernateRepository _repository;

        public LookupMultiKeyGetByIdHandler(HibernateRepository repository)
        {
            _repository = repository;
        }

        public async Task<LookupMultiKeyDto> Handle(LookupMultiKeyGetByIdRequest request, CancellationToken cancellationToken)
        {
            // ThrowNoMatch is handed to Retrieve unchanged, alongside the Id.
            var lookup = await _repository.Retrieve<LookupMultiKey>(request.Id, request.ThrowNoMatch);

            // A null result becomes a null DTO rather than an exception from this handler.
            return lookup == null ? null : LookupMultiKeyMapper.Build(lookup);
        }
    }
}
