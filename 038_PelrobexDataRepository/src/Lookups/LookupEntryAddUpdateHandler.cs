/*
 * Upserts a LookupEntry found by its LookupId and LookupKey. It maps through LookupEntryMapper and
 * returns the stored state as a DTO.
 */
namespace Pelrobex.Data.Repository.Lookups
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using MediatR;
    using Pelrobex.Data.Model.Lookups;

    public class LookupEntryAddUpdateHandler : IRequestHandler<LookupEntryAddUpdateCommand, LookupEntryDto>
    {
        private readonly HibernateRepository _repository;

        public LookupEntryAddUpdateHandler(HibernateRepository repository)
            => this._repository = repository;

        public async Task<LookupEntryDto> Handle(LookupEntryAddUpdateCommand request, CancellationToken cancellationToken)
        {
            // Only the two key fields are set on the query object, and they are used as sent,
            // without trimming.
            var query = new LookupEntry { LookupId = request.LookupEntryDto.LookupId, LookupKey = request.LookupEntryDto.LookupKey };
            var lookupEntry = await this._repository.Retrieve<LookupEntry>(query);

            // If no entry is stored under that key pair, a new one is inserted; otherwise the
            // loaded entry is updated.
            return lookupEntry == null ? await CreateLookupEntry(request.LookupEntryDto) : await UpdateLookupEntry(lookupEntry, request.LookupEntryDto);
        }

        private async Task<LookupEntryDto> UpdateLookupEntry(LookupEntry lookupEntryDb, LookupEntryDto lookupEntryDto)
        {
            // The DTO is mapped onto the loaded entry, and the entity the mapper returns is the
            // one that is updated and mapped back.
            var lookupEntry = LookupEntryMapper.Build(lookupEntryDto, lookupEntryDb);

            await this._repository.Update(lookupEntry);

            return LookupEntryMapper.Build(lookupEntry);
        }

        private async Task<LookupEntryDto> CreateLookupEntry(LookupEntryDto lookupEntryDto)
        {
            var lookupEntry = LookupEntryMapper.Build(lookupEntryDto);

            await this._repository.Insert(lookupEntry);

            return LookupEntryMapper.Build(lookupEntry);
        }
    }
}
