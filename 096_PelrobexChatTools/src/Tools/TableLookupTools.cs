using System;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using Pelrobex.Chat.Tools.Clients;
using Pelrobex.Data.Model.Lookups;

namespace Pelrobex.Chat.Tools.Tools;

/// <summary>
/// Tools for the Lookup Tables and the metadata-driven lookups an import reads from.
/// </summary>
public class TableLookupTools
{
    private readonly IEntityPersistenceLookupClient _lookupClient;
    private readonly IEntityPersistenceLookupTableClient _tableClient;

    /// <summary>
    /// Create the Table Lookup tool set.
    /// </summary>
    /// <param name="lookupClient">Client for the lookup definitions.</param>
    /// <param name="tableClient">Client for the Lookup Tables.</param>
    public TableLookupTools( IEntityPersistenceLookupClient lookupClient, IEntityPersistenceLookupTableClient tableClient )
    {
        _lookupClient = lookupClient ?? throw new ArgumentNullException( nameof( lookupClient ) );
        _tableClient  = tableClient ?? throw new ArgumentNullException( nameof( tableClient ) );
    }

    /// <summary>
    /// Create a table lookup an import job can read at runtime.
    /// </summary>
    /// <param name="lookupId">The new lookup's id; non-empty. Other lookups refer to it by this id.</param>
    /// <param name="description">An optional human-readable description.</param>
    /// <param name="lookupTableId">The Lookup Table the lookup reads; non-empty (a table from ListLookupTables or CreateLookupTable).</param>
    /// <param name="cacheLookup">Cache the lookup's values once loaded (default); set false to always query the table.</param>
    /// <returns>A JSON object with the created lookup's id, description, lookup table, caching flag and isInternal.</returns>
    public async Task<string> CreateTableLookup( string lookupId, string? description, string lookupTableId, bool cacheLookup = true )
    {
        if( string.IsNullOrWhiteSpace( lookupId ) )
        {
            return ToolError.Json( "lookupId must be non-empty." );
        }

        // The id is trimmed before the policy check and the duplicate check, so " abc " and "abc"
        // are treated as the same lookup id.
        string id               = lookupId.Trim();
        // The description is only checked when the id passes; the first error found is returned as
        // is, since it is already a JSON error.
        string? idError         = SetupIdPolicy.Check( id, "lookupId" ) ?? SetupIdPolicy.CheckDescription( description );
        if( idError != null )
        {
            return idError;
        }

        if( string.IsNullOrWhiteSpace( lookupTableId ) )
        {
            return ToolError.Json( "lookupTableId must be non-empty: the Lookup Table the lookup reads, from ListLookupTables or CreateLookupTable." );
        }

        string tableId = lookupTableId.Trim();

        try
        {
            var tables = await _tableClient.ListAsync();
            // Table ids are compared ignoring case, and the error lists every existing table so
            // the caller can pick a valid one.
            if( !tables.Any( t => string.Equals( t.LookupId, tableId, StringComparison.OrdinalIgnoreCase ) ) )
            {
                return ToolError.Json( $"Lookup Table '{tableId}' does not exist. Tables: {string.Join( ", ", tables.Select( t => t.LookupId ) )}. Create it with CreateLookupTable first." );
            }

            var existing = await _lookupClient.ListAsync();
            // This check runs before AddOrUpdateAsync because that call would otherwise overwrite
            // a lookup with the same id, differing only in case.
            if( existing.Any( l => string.Equals( l.Id, id, StringComparison.OrdinalIgnoreCase ) ) )
            {
                return ToolError.Json( $"A lookup '{id}' already exists. Reuse it, or pick a new id." );
            }

            // The lookup is always internal and reads the named table; a null description is
            // stored as an empty string.
            var lookup = await _lookupClient.AddOrUpdateAsync(
                new LookupDto
                {
                    Id                  = id,
                    Description         = description ?? string.Empty,
                    IsInternal          = true,
                    InternalLookupTable = tableId,
                    CacheLookup         = cacheLookup,
                    UseSafeLookup       = false
                } );

            // When the server returns null, the echoed values fall back to the arguments that were
            // sent.
            return JsonSerializer.Serialize(
                new
                {
                    id          = lookup?.Id ?? id,
                    description = lookup?.Description ?? description,
                    table       = tableId,
                    cached      = cacheLookup,
                    isInternal  = true
                } );
        }
        catch( Exception ex )
        {
            // Any client failure comes back as a JSON error string and is never thrown to the
            // caller.
            return ToolError.Json( ex.Message );
        }
    }
}
