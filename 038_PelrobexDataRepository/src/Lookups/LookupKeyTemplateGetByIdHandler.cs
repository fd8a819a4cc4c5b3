/*
 * Loads one lookup key template by Id and returns it as a DTO, or null when none is found.
 */
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using Pelrobex.Data.Model.Lookups;

namespace Pelrobex.Data.Repository.Lookups
{
    internal class LookupKeyTemplateGetByIdHandler : IRequestHandler<LookupKeyTemplateGetByIdRequest, LookupKeyTemplateDto>
    {
        private readonly HibernateRepository _repository;

        public LookupKeyTemplateGetByIdHandler(HibernateRepository repository)
        {
            _repository = repository;
        }

        public async Task<LookupKeyTemplateDto> Handle(LookupKeyTemplateGetByIdRequest request, CancellationToken cancellationToken)
        {
            // ThrowNoMatch is passed to Retrieve, which decides whether a missing row throws.
            var lookupKeysTemplates =
                await _repository.Retrieve<LookupKeyTemplate>(request.Id, request.ThrowNoMatch);
            // Reached when nothing was found and Retrieve did not throw.
            if (lookupKeysTemplates == null)
                return null;

            return LookupKeyTemplateMapper.Build(lookupKeysTemplates);
        }
    }
}
