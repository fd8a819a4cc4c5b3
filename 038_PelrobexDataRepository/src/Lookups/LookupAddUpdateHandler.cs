/*
 * Handles LookupAddUpdateCommand as an upsert of a Lookup keyed by its Id. It maps through
 * LookupMapper in both directions and returns the stored state as a DTO.
 */
namespace Pelrobex.Data.Repository.Lookups
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using MediatR;
    using Pelrobex.Data.Model.Lookups;

    public class LookupAddUpdateHandler : IRequestHandler<LookupAddUpdateCommand, LookupDto>
    {
        private readonly HibernateRepository _repository;

        public LookupAddUpdateHandler(HibernateRepository repository)
            => this._repository = repository;

        public async Task<LookupDto> Handle(LookupAddUpdateCommand request, CancellationToken cancellationToken)
        {
            Lookup lookup = null;
            // A null or empty Id skips the read, and an Id with no stored record also ends in an
            // insert.
            if (!string.IsNullOrEmpty(request.LookupDto.Id))
            {
                lookup = await this._repository.Retrieve<Lookup>(request.LookupDto.Id);
            }

            return lookup == null ? await CreateLookup(request.LookupDto) : await UpdateLookupEntity(lookup, request.LookupDto);
        }

        private async Task<LookupDto> UpdateLookupEntity(Lookup lookupDb, LookupDto lookupDto)
        {
            // The DTO is mapped onto the loaded record, and the entity the mapper returns is the
            // one that gets updated.
            var lookup = LookupMapper.Build(lookupDto, lookupDb);

            await this._repository.Update(lookup);

            return LookupMapper.Build(lookup);
        }

        private async Task<LookupDto> CreateLookup(LookupDto lookupDto)
        {
            var lookup = LookupMapper.Build(lookupDto);

            await this._repository.Insert(lookup);

            return LookupMapper.Build(lookup);
        }
    }
}
