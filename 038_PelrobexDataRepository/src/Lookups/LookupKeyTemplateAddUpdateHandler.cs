/*
 * Inserts or updates a lookup key template. The DTO's Id is looked up first: a null result leads
 * to insert, and otherwise the loaded entity is overwritten and updated. Both paths return a DTO
 * built from the persisted entity.
 */
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using Pelrobex.Data.Model.Lookups;

namespace Pelrobex.Data.Repository.Lookups
{
    public class LookupKeyTemplateAddUpdateHandler : IRequestHandler<LookupKeyTemplateAddUpdateCommand, LookupKeyTemplateDto>
    {
        private readonly HibernateRepository _repository;

        public LookupKeyTemplateAddUpdateHandler(HibernateRepository repository)
        {
            _repository = repository;
        }

        public async Task<LookupKeyTemplateDto> Handle(LookupKeyTemplateAddUpdateCommand request, CancellationToken cancellationToken)
        {
            var lookupKeyTemplateDb = await _repository.Retrieve<LookupKeyTemplate>(request.LookupKeyTemplateDto.Id);

            if (lookupKeyTemplateDb == null)
                return await CreateLookup(request.LookupKeyTemplateDto);
            return await UpdateLookupEntity(lookupKeyTemplateDb, request.LookupKeyTemplateDto);
        }

        private async Task<LookupKeyTemplateDto> UpdateLookupEntity(LookupKeyTemplate lookupKeyTemplateDb, LookupKeyTemplateDto lookupKeyTemplateDto)
        {
            // Copies the DTO's fields onto the loaded entity, so its Version and other unmapped
            // state stay as retrieved.
            var lookupKeyTemplate = LookupKeyTemplateMapper.Build(lookupKeyTemplateDto, lookupKeyTemplateDb);
            await _repository.Update(lookupKeyTemplate);
            return LookupKeyTemplateMapper.Build(lookupKeyTemplate);
        }

        private async Task<LookupKeyTemplateDto> CreateLookup(LookupKeyTemplateDto lookupDto)
        {
            var lookup = LookupKeyTemplateMapper.Build(lookupDto);
            await _repository.Insert(lookup);
            // Built from the same instance after Insert, so it shows any Id value that Insert
            // assigned.
            return LookupKeyTemplateMapper.Build(lookup);
        }
    }
}
