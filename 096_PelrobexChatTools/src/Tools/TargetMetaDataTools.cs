using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using Pelrobex.Connectors;
using Pelrobex.Chat.Tools.Clients;
using Pelrobex.InternalServices.MetaData.Client;
using Pelrobex.InternalServices.MetaData.Model;
using Pelrobex.Resources;
using Pelrobex.Utils.DTO;

namespace Pelrobex.Chat.Tools.Tools;

/// <summary>
/// MetaData-backed tools: discover the target types the platform supports, and project a target's import schema.
/// </summary>
public class TargetMetaDataTools
{
    /// <summary>
    /// Every probe session shares this job id; only the random hash tells concurrent probes apart.
    /// </summary>
    private const string PROBE_JOB_ID = "CHAT_PROBE";

    private readonly IMetaDataClient _metaDataClient;
    private readonly IEntityPersistenceSystemConnectorClient _systemConnectorClient;

    /// <summary>
    /// Create the MetaData tool set.
    /// </summary>
    /// <param name="metaDataClient">Client for the MetaData server.</param>
    /// <param name="systemConnectorClient">Client for the SystemConnector entities (mapping an id/assembly/name to a system connector).</param>
    public TargetMetaDataTools( IMetaDataClient metaDataClient, IEntityPersistenceSystemConnectorClient systemConnectorClient )
    {
        _metaDataClient       = metaDataClient;
        _systemConnectorClient = systemConnectorClient;
    }

    /// <summary>
    /// List the target types the platform supports.
    /// </summary>
    /// <returns>A JSON array of target types, each with an identifier (for AddTarget), a description, and whether it is a connector.</returns>
    public async Task<string> GetTargetTypes()
    {
        // Built-in writers come first, then connectors; the same list mixes enum names and
        // connector assembly names as identifiers.
        var targetTypes = Enum.GetValues( typeof( eOutputWriterType ) ).Cast<eOutputWriterType>()
                              .Select( i => new TargetTypeInfo( i.ToString(), ResourceEnumConverter.ConvertToString( i ), false ) )
                              .ToList();

        var connectorFactory = await _metaDataClient.GetConnectorFactory();
        // A missing factory or connector list gives only the built-in writer types, not an error.
        if( connectorFactory?.Connectors != null )
        {
            foreach( var connector in connectorFactory.Connectors )
            {
                targetTypes.Add( new TargetTypeInfo( connector.ShortenedAssemblyName, connector.PrettifiedName, true ) );
            }
        }

        return JsonSerializer.Serialize( targetTypes );
    }

    /// <summary>
    /// Get the destination schema an import can write to: the records a target offers (id, description, fields). The target schema is read without a session or connection.
    /// </summary>
    /// <param name="connectorName">The connector name — the selector for connector targets; matched case-insensitively as a fragment of the connector's assembly name. Error when nothing matches.</param>
    /// <param name="importType">The target's import type name (e.g. ImportTask).</param>
    /// <param name="systemId">The system connector id; the definitive selector when supplied (takes precedence over connectorName), since the system id is the server's own key.</param>
    /// <param name="connectorType">The target type chosen when the target/job was created — 'connector' (a connector target, the default when a connector selector is given), or a built-in writer type name ('Oracle', 'MSAzureSqlServerTable', ...). Used when connectorName/systemId are not supplied.</param>
    /// <returns>A JSON array of records (or an ErrorResult if the schema could not be loaded / no target matches / the arguments are wrong).</returns>
    public async Task<string> GetDestinationSchema( string? connectorName, string importType, string? systemId = null, string? connectorType = null )
    {
        if( string.IsNullOrWhiteSpace( importType ) )
        {
            return ToolError.Json( "importType must be non-empty." );
        }

        // built-in writers are loaded directly by type; only a connector target needs a SystemConnector lookup by assembly name
        if( TryResolveBuiltInWriter( connectorType, out eOutputWriterType writerType, out string? resolveError ) )
        {
            // A built-in writer needs no SystemConnector; its enum name is used as the connector
            // id and the connection string is left empty.
            return await ProbeImportSchema( probeHash => _metaDataClient.LoadWriterPresenter(
                new LoadWriterPresenterRequest
                {
                    JobId = PROBE_JOB_ID, HashCode = probeHash, ConnectorId = writerType.ToString(), ConnectorString = string.Empty, WriterType = writerType
                } ), importType );
        }

        // An unrecognised connectorType stops here, so it never falls through to matching by
        // connector name.
        if( resolveError != null )
        {
            return ToolError.Json( resolveError );
        }

        string resolvedSystemId;
        if( !string.IsNullOrWhiteSpace( systemId ) )
        {
            // the system id is the server's own key, so it wins over the assembly-name match
            resolvedSystemId = systemId!;
        }
        else
        {
            if( string.IsNullOrWhiteSpace( connectorName ) )
            {
                return ToolError.Json( "connectorName must be non-empty when systemId is not supplied." );
            }

            var sysConnectors = await _systemConnectorClient.ListAsync();
            // The first connector whose assembly contains the fragment wins, so a short fragment
            // can match more than one connector and picks whichever is listed first.
            var match         = sysConnectors.FirstOrDefault(
                                                             sc => !string.IsNullOrEmpty( sc.Assembly )
                                                                   && sc.Assembly!.IndexOf( connectorName, StringComparison.OrdinalIgnoreCase ) >= 0 );
            if( match == null )
            {
                return ToolError.Json( $"No SystemConnector found whose Assembly matches '{connectorName}'." );
            }

            // The SystemId is taken as non-null here without being checked.
            resolvedSystemId = match.SystemId!;
        }

        return await ProbeImportSchema( probeHash => _metaDataClient.LoadPresenter(
                                            new LoadMetaPresenterRequest { JobId = PROBE_JOB_ID, HashCode = probeHash, IsReader = false, SystemId = resolvedSystemId } ), importType );
    }

    /// <summary>
    /// Load a target presenter (via the supplied load call), set the import and project its records into a JSON array. Always closes the probe presenter afterwards (best-effort; it may never have opened), never leaving one behind.
    /// </summary>
    private async Task<string> ProbeImportSchema( Func<string, Task> loadPresenter, string importType )
    {
        // An 8-character hex hash from a new Guid marks this probe's presenter, so the same hash
        // has to be used for load, set, get and close.
        string probeHash = Guid.NewGuid().ToString( "N" ).Substring( 0, 8 );

        try
        {
            await loadPresenter( probeHash );

            // SetImport must follow a successful load on the same job and hash, because it selects
            // the import the field queries then read.
            var records = await _metaDataClient.SetImport( PROBE_JOB_ID, probeHash, importType );
            var projected = new List<ImportSchemaRecord>();
            if( records != null )
            {
                // Each record costs one more round trip to fetch its fields; when that returns
                // null, the record from SetImport is used without its detailed fields.
                foreach( var record in records.ToList() )
                {
                    var withFields = await _metaDataClient.GetFieldDescriptions( PROBE_JOB_ID, probeHash, importType, record.Id );
                    projected.Add( ProjectRecord( withFields ?? record ) );
                }
            }

            return JsonSerializer.Serialize( projected );
        }
        catch( Exception ex )
        {
            return ToolError.Json( ex.Message );
        }
        finally
        {
            // Closing runs on success and on failure, and a failed close is swallowed so it cannot
            // replace the result or the error.
            try
            {
                await _metaDataClient.ClosePresenter( PROBE_JOB_ID, probeHash );
            }
            catch
            {
                // best-effort: the presenter may never have opened
            }
        }
    }

    /// <summary>
    ///         Resolve a built-in output writer target selector. Returns false (with no error) when the selector is empty or 'connector' — i.e. a connector target, resolved by assembly name instead. On an unrecognised writer name returns false with the error message set.
    /// </summary>
    private static bool TryResolveBuiltInWriter( string? connectorType, out eOutputWriterType writerType, out string? error )
    {
        writerType = default;
        error      = null;

        if( string.IsNullOrWhiteSpace( connectorType ) )
        {
            return false;
        }

        string trimmed = connectorType!.Trim();
        // 'connector' in any letter case means a connector target, so false is returned with no
        // error.
        if( string.Equals( trimmed, "connector", StringComparison.OrdinalIgnoreCase ) )
        {
            return false;
        }

        // IsDefined rejects numeric strings such as "42", which TryParse would accept for values
        // outside the enum.
        if( Enum.TryParse( trimmed, true, out eOutputWriterType writer ) && Enum.IsDefined( typeof( eOutputWriterType ), writer ) )
        {
            writerType = writer;
            return true;
        }

        // accept the designer's resource-enum spelling (eOracle) too
        if( Enum.TryParse( "e" + trimmed, true, out writer ) && Enum.IsDefined( typeof( eOutputWriterType ), writer ) )
        {
            writerType = writer;
            return true;
        }

        // The error lists the enum names exactly as declared, so they include any "e" prefix.
        error = $"Unknown connectorType '{connectorType}'. Pass 'connector' (the default) for a connector target, or a built-in writer type: {string.Join( ", ", Enum.GetNames( typeof( eOutputWriterType ) ) )}.";
        return false;
    }

    /// <summary>
    /// Project a probed record down to the fields the model needs.
    /// </summary>
    private static ImportSchemaRecord ProjectRecord( RecordAttributes record )
    {
        // A record with null fields projects to an empty field list rather than null.
        var fields = ( record.Fields ?? new List<FieldAttributes>() )
                     .Select( f => new ImportSchemaField( f.Id, f.Description, f.Group, f.FieldType.ToString(), f.IsWriteBack ) )
                     .ToList();

        return new ImportSchemaRecord( record.Id, record.ParentId, record.Description, record.Mandatory, fields );
    }

    /// <summary>
    /// Get the import types a SystemConnector supports (e.g. ImportTask), which is what GetDestinationSchema needs as importType. The connector is identified by assembly-name fragment.
    /// </summary>
    /// <param name="connectorName">Fragment of the connector's assembly filename (case-insensitive), e.g. "KeywordFileReader" or "RestApi".</param>
    /// <returns>A JSON array of import types (or an ErrorResult on failure).</returns>
    public async Task<string> GetSupportedConnectorTargets( string connectorName )
    {
        if( string.IsNullOrWhiteSpace( connectorName ) )
        {
            return ToolError.Json( "connectorName must be non-empty." );
        }

        // map the connector name to its SystemConnector, then probe through the generic (presenter-based) load path,
        // which is what populates SupportedImports
        var sysConnectors = await _systemConnectorClient.ListAsync();
        // This is the same first-match fragment rule as in GetDestinationSchema, so the same
        // fragment selects the same connector in both tools.
        var match         = sysConnectors.FirstOrDefault(
                                                         sc => !string.IsNullOrEmpty( sc.Assembly )
                                                               && sc.Assembly!.IndexOf( connectorName, StringComparison.OrdinalIgnoreCase ) >= 0 );
        if( match == null )
        {
            return ToolError.Json( $"No SystemConnector found whose Assembly matches '{connectorName}'." );
        }

        // This uses its own probe hash and a try/finally close, just like ProbeImportSchema,
        // because SupportedImports is read from an open presenter.
        string probeHash = Guid.NewGuid().ToString( "N" ).Substring( 0, 8 );
        try
        {
            await _metaDataClient.LoadPresenter( new LoadMetaPresenterRequest { JobId = PROBE_JOB_ID, HashCode = probeHash, IsReader = false, SystemId = match.SystemId! } );

            var imports = await _metaDataClient.SupportedImports( PROBE_JOB_ID, probeHash );
            // When no imports come back, the result is an empty JSON array, not an error.
            var list    = ( imports ?? Enumerable.Empty<SystemImport>() )
                          .Select( import => new SupportedConnectorTarget( import.Id, import.Name ) )
                          .ToList();
            return JsonSerializer.Serialize( list );
        }
        catch( Exception ex )
        {
            return ToolError.Json( ex.Message );
        }
        finally
        {
            try
            {
                await _metaDataClient.ClosePresenter( PROBE_JOB_ID, probeHash );
            }
            catch
            {
                // best-effort: the presenter may never have opened
            }
        }
    }
}

/// <summary>
/// One target type.
/// </summary>
public record TargetTypeInfo( string Id, string Description, bool IsConnector );

/// <summary>
/// A connector's supported target types.
/// </summary>
public record ConnectorTargetInfo( string ConnectorName, List<TargetTypeInfo> SupportedTargets );

/// <summary>
/// One of a connector's supported import types.
/// </summary>
public record SupportedConnectorTarget( string TargetName, string Description );

/// <summary>
/// One record (one import type) of a destination's schema: the records a target offers, each with its id, description and member fields.
/// </summary>
public record ImportSchemaRecord( string Id, string ParentId, string Description, bool Mandatory, List<ImportSchemaField> Fields );
