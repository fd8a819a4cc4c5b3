/*
 * Reads a connector settings lookup entry by lookup id and key, creating it on first request. The
 * handler queries LookupEntry rows through the repository's LINQ provider and takes the first row
 * that matches both values. When no row matches, it builds a blank entry, inserts it, and maps
 * that new entity instead. The caller therefore never receives null: a missing pair becomes a
 * stored, empty row. The command class only carries the two lookup values to the handler.
 */
using Pelrobex.Connectors;

namespace Pelrobex.Data.Repository.Lookups
{
    using MediatR;
    using NHibernate.Linq;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// Both values are compared for exact equality in the query, so a key that differs only in
    /// spacing or case, as the database compares them, selects a different row.
    /// </summary>
    public class ConnectorSettingsLookupEntryGetCommand : IRequest<ConnectorSettingsLookupEntry>
    {
        public ConnectorSettingsLookupEntryGetCommand(string connectorSettingsLookupId, string lookupKey)
        {
            this.ConnectorSettingsLookupId = connectorSettingsLookupId;
            LookupKey = lookupKey;
        }

        public string ConnectorSettingsLookupId { get; }

        public string LookupKey { get; }
    }


    /// <summary>
    /// Depends on HibernateRepository for both the query and the insert, so the read and the
    /// create-on-miss go through the same repository instance.
    /// </summary>
    public class ConnectorSettingsLookupEntryGetHandler : IRequestHandler<ConnectorSettingsLookupEntryGetCommand, ConnectorSettingsLookupEntry>
    {
        private readonly HibernateRepository _repository;

        public ConnectorSettingsLookupEntryGetHandler(HibernateRepository repository)
        {
            this._repository = repository;
        }

        public async Task<ConnectorSettingsLookupEntry> Handle(ConnectorSettingsLookupEntryGetCommand request, CancellationToken cancellationToken)
        {
            // Takes the first match by whatever order the database returns, so duplicate LookupId
            // and LookupKey pairs would yield one of them.
            var entry = _repository.Query<LookupEntry>()
                .Where(x => x.LookupId == request.ConnectorSettingsLookupId && x.LookupKey == request.LookupKey)
                .FirstOrDefault();

            if (entry == null)
            {
                // Description, LookupResult and the twenty Fld columns are set to empty strings
                // rather than left null, so the mapper and later readers see "" for a freshly
                // created entry.
                entry = new LookupEntry
                {
                    LookupId = request.ConnectorSettingsLookupId,
                    LookupKey = request.LookupKey,
                    Description = string.Empty,
                    LookupResult = string.Empty,
                    Fld01 = string.Empty,
                    Fld02 = string.Empty,
                    Fld03 = string.Empty,
                    Fld04 = string.Empty,
                    Fld05 = string.Empty,
                    Fld06 = string.Empty,
                    Fld07 = string.Empty,
                    Fld08 = string.Empty,
                    Fld09 = string.Empty,
                    Fld10 = string.Empty,
                    Fld11 = string.Empty,
                    Fld12 = string.Empty,
                    Fld13 = string.Empty,
                    Fld14 = string.Empty,
                    Fld15 = string.Empty,
                    Fld16 = string.Empty,
                    Fld17 = string.Empty,
                    Fld18 = string.Empty,
                    Fld19 = string.Empty,
                    Fld20 = string.Empty
                };
                // Only this miss path writes, so the first request for a pair also creates its
                // row.
                await _repository.Insert(entry);
            }
            
            // The same mapper handles both the loaded and the newly inserted entity.
            return ConnectorSettingsLookupEntryMapper.Build(entry);
        }       
    }
}
