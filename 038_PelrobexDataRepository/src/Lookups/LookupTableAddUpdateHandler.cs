using System.Threading.Tasks;
using MediatR;
using Pelrobex.Data.Model.Lookups;

namespace Pelrobex.Data.Repository.Lookups
{
    using System.Threading;

    public class LookupTableAddUpdateHandler : IRequestHandler<LookupTableAddUpdateCommand, LookupTableDto>
    {
        private readonly HibernateRepository _repository;

        public LookupTableAddUpdateHandler(HibernateRepository repository)
        {
            _repository = repository;
        }

        public async Task<LookupTableDto> Handle(LookupTableAddUpdateCommand request, CancellationToken cancellationToken)
        {
            //Special case, an empty id passed across is not a valid ID, but has a special meaning when adding or updating
            //An ID of empty means the lookup has not been added yet, and therefore should yet to have an ID
            //Therefore, we need a new one, as we know there can't be a match in the database
            //Hibernate understands this when we attempt to save, so no need to set anything here
            LookupTableEntity lookup = null;

            // Skips the lookup for a null or empty key, which therefore always inserts.
            if (!string.IsNullOrEmpty(request.LookupTableDto.LookupId))
            {
                lookup = await _repository.Retrieve<LookupTableEntity>(request.LookupTableDto.LookupId);
            }

            // Both paths return a DTO rebuilt from the persisted entity.
            return lookup == null ? await CreateLookup(request.LookupTableDto) : await UpdateLookupEntity(lookup, request.LookupTableDto);
        }

        /// <summary>
        /// Edits the loaded entity so its version is the one checked on update.
        /// </summary>
        private async Task<LookupTableDto> UpdateLookupEntity(LookupTableEntity lookupTableDb, LookupTableDto lookupTableDto)
        {
            var lookupTable = LookupTableMapper.Build(lookupTableDto, lookupTableDb);
            await _repository.Update(lookupTable);

            return LookupTableMapper.Build(lookupTable);
        }

        private async Task<LookupTableDto> CreateLookup(LookupTableDto lookupTableDto)
        {
            var lookupTable = LookupTableMapper.Build(lookupTableDto);
            await _repository.Insert(lookupTable);

            return LookupTableMapper.Build(lookupTable);
        }
    }
}
