using System.Threading.Tasks;
using MediatR;
using Pelrobex.Data.Model.Lookups;

namespace Pelrobex.Data.Repository.Lookups
{
    using System.Threading;

    public class LookupMultiKeyAddUpdateHandler : IRequestHandler<LookupMultiKeyAddUpdateCommand, LookupMultiKeyDto>
    {
        private readonly HibernateRepository _repository;

        public LookupMultiKeyAddUpdateHandler(HibernateRepository repository)
        {
            _repository = repository;
        }

        /// <summary>
        /// Retrieve returns null when no row matches, which sends the request down the insert path.
        /// </summary>
        public async Task<LookupMultiKeyDto> Handle(LookupMultiKeyAddUpdateCommand request, CancellationToken cancellationToken)
        {
            //Special case, ID zero is not a valid ID, but has a special meaning when adding or updating
            //An ID of zero means the lookup has not been added yet, and therefore should yet to have an ID
            //Therefore, we need a new one, as we know there can't be a match in the database
            //Hibernate understands this when we attempt to save, so no need to set anything here
            var lookup = await _repository.Retrieve<LookupMultiKey>(request.LookupMultiKeyDto.Id);

            // Both paths return a DTO rebuilt from the persisted entity, so the caller sees the
            // stored state rather than its own input.
            return lookup == null ? await CreateLookup(request.LookupMultiKeyDto) : await UpdateLookupEntity(lookup, request.LookupMultiKeyDto);
        }

        /// <summary>
        /// Edits the loaded entity in place, so the Version it was read with is the one checked on
        /// update.
        /// </summary>
        private async Task<LookupMultiKeyDto> UpdateLookupEntity(LookupMultiKey lookupMultiKeyDb, LookupMultiKeyDto lookupMultiKeyDto)
        {
            //1.Map the key 
            var lookupKeyTemplate = LookupMultiKeyMapper.Build(lookupMultiKeyDto, lookupMultiKeyDb);
            await _repository.Update(lookupKeyTemplate);

            return LookupMultiKeyMapper.Build(lookupKeyTemplate);
        }

        /// <summary>
        /// Insert lets the identity column assign the Id, replacing whatever the DTO carried.
        /// </summary>
        private async Task<LookupMultiKeyDto> CreateLookup(LookupMultiKeyDto lookupMultiKeyDto)
        {
            var lookup = LookupMultiKeyMapper.Build(lookupMultiKeyDto);
            await _repository.Insert(lookup);

            return LookupMultiKeyMapper.Build(lookup);
        }
    }
}
