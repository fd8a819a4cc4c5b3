/*
 * Upserts one connector settings lookup entry through MediatR. Handle first makes sure the parent
 * lookup table record exists and inserts one if it is missing. It then looks up the entry by table
 * key and entry key, inserts or updates it through ConnectorSettingsLookupEntryMapper, and returns
 * the stored entity mapped back to a DTO, so trailing spaces are already removed in the reply.
 */
namespace Pelrobex.Data.Repository.Lookups
{
    using System.Threading;
    using System.Threading.Tasks;
    using MediatR;
    using Pelrobex.Connectors;
    using Pelrobex.Utils;

    public class ConnectorSettingsLookupEntryUpdateHandler : IRequestHandler<ConnectorSettingsEntryUpdateCommand, ConnectorSettingsLookupEntry>
    {
        private readonly HibernateRepository _repository;

        public ConnectorSettingsLookupEntryUpdateHandler(HibernateRepository repository)
        {
            _repository = repository;
        }

        public async Task<ConnectorSettingsLookupEntry> Handle(ConnectorSettingsEntryUpdateCommand request, CancellationToken cancellationToken)
        {
            // A LookupEntry holding only the two key values serves as the key for Retrieve. The
            // values are passed as received, without trimming.
            var queryKey = new LookupEntry
            {
                LookupId = request.ConnectorSettingsLookupEntry.TableKey,
                LookupKey = request.ConnectorSettingsLookupEntry.EntryKey
            };

            // Runs before the entry is read or written, so the table record is inserted ahead of
            // any new entry.
            await CheckAddLookupTable(request.ConnectorSettingsLookupEntry);

            var lookupEntry = await _repository.Retrieve<LookupEntry>(queryKey);

            lookupEntry = lookupEntry == null ? await CreateLookupEntry(request.ConnectorSettingsLookupEntry) : await UpdateLookupEntry(lookupEntry, request.ConnectorSettingsLookupEntry);

            return ConnectorSettingsLookupEntryMapper.Build(lookupEntry);
        }

        private async Task<LookupEntry> UpdateLookupEntry(LookupEntry lookupEntry, ConnectorSettingsLookupEntry lookupEntryDto)
        {
            ConnectorSettingsLookupEntryMapper.Build(lookupEntry, lookupEntryDto);

            await _repository.Update(lookupEntry);

            return lookupEntry;
        }

        private async Task<LookupEntry> CreateLookupEntry(ConnectorSettingsLookupEntry lookupEntryDto)
        {
            var lookupEntry = ConnectorSettingsLookupEntryMapper.Build(lookupEntryDto);

            await _repository.Insert(lookupEntry);

            return lookupEntry;
        }

        private async Task CheckAddLookupTable(ConnectorSettingsLookupEntry lookupEntryDto)
        {
            var lookupTableEntity = await _repository.Retrieve<LookupTableEntity>(lookupEntryDto.TableKey);

            if (lookupTableEntity == null)
            {
                // A missing table gets a new record whose description is the request's
                // TableDescription limited to 60 characters, with the value label set to "Value".
                var newTable = new LookupTableEntity
                {
                    LookupId = lookupEntryDto.TableKey,
                    Description = StringUtils.Left(lookupEntryDto.TableDescription, 60),
                    LookupValueLabel = "Value"
                };

                await _repository.Insert(newTable);
            }
        }
    }
}
