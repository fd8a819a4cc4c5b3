/*
 * Serves HTTP endpoints that read and edit the setup of one read transform of the custom-reader
 * subtype inside a loaded job definition. Every action first resolves the transform by its hash
 * and rejects any other transform kind. It then either builds a setup DTO or changes options or
 * records, auto-saves the job definition, and returns a DTO rebuilt from the saved state. Import
 * and record changes run inside RunGuarded, where the schema is detected, revisions are applied
 * through the change applier, and the snapshot is acknowledged. Systems come from the connector
 * factory; imports, records and reader options come through the metadata client, directly or
 * through the presenter.
 */
using Microsoft.AspNetCore.Mvc;
using Pelrobex.Connectors;
using Pelrobex.InternalServices.Client;
using Pelrobex.InternalServices.Integration.Design.Resources;
using Pelrobex.InternalServices.MetaData.Client;
using Pelrobex.InternalServices.MetaData.Model;
using Pelrobex.JobDefinition;
using Pelrobex.JobDefinition.Model.CustomReader;
using Pelrobex.JobDefinition.Schema;
using Pelrobex.Resources;

namespace Pelrobex.InternalServices.Integration.Readers;

[Route("integration-api/customreader")]
public class CustomReaderController : Controllers.LoadedDefinitionControllerBase
{
    private readonly IMetaDataClient _metaDataClient;
    private readonly CustomReaderPresenter _presenter;
    private readonly SystemConnectorFactory _systemConnectorFactory;
    private readonly ISchemaReaderFactory _schemaReaderFactory;
    private readonly SchemaChangeApplier _schemaChangeApplier;

    public CustomReaderController(ILoadedJobDefinitionManager loadedJobDefinitionManager,
        IJobDefinitionLoader jobDefinitionLoader,
        IMetaDataClient metaDataClient,
        SystemConnectorFactory systemConnectorFactory,
        ISchemaReaderFactory schemaReaderFactory,
        SchemaChangeApplier schemaChangeApplier) : base(loadedJobDefinitionManager, jobDefinitionLoader)
    {
        _metaDataClient = metaDataClient;
        // The presenter is built here around the same metadata client instead of being injected,
        // so its import and record lookups go through that client.
        _presenter = new CustomReaderPresenter(metaDataClient);
        _systemConnectorFactory = systemConnectorFactory;
        _schemaReaderFactory = schemaReaderFactory;
        _schemaChangeApplier = schemaChangeApplier;
    }

    [HttpGet]
    [Route("getsetup")]
    public async Task<CustomReaderSetupDto> GetSetup(string transformHash)
    {
        // The job definition is discarded because a read-only call saves nothing.
        var tfmDef = ResolveCustomReader(transformHash, out _);
        // BuildDto reports a missing driving system or a client failure in PresenterError instead
        // of throwing.
        return await BuildDto(tfmDef);
    }

    [HttpGet]
    [Route("systems")]
    public List<CustomReaderSystemDto> GetSystems(string transformHash)
    {
        var tfmDef = ResolveCustomReader(transformHash, out _);
        // The missing-driving-system result is dropped here, but selected systems the connector no
        // longer offers still appear, flagged IsMissing.
        return BuildSelectableSystems(tfmDef, out _);
    }

    [HttpPost]
    [Route("setsystems")]
    public async Task<CustomReaderSetupDto> SetSystems([FromBody] SetCustomReaderSystemsRequest request)
    {
        var tfmDef = ResolveCustomReader(request.TransformHash, out var jobDef);

        // A null SystemIds clears the selection by storing an empty list.
        tfmDef.Options.SetPropertyList(GlobalResources.SYS_CONNECT_SYSID_OPT, request.SystemIds ?? new List<string>(),
            true);

        // The definition is saved before the response is built, so the DTO reflects the stored
        // selection.
        await _jobDefinitionLoader.AutoSaveDefinition(jobDef);

        // Unlike GetSetup, this response leaves Systems, ReaderOptions and ConnectorName unset and
        // fills only imports and records.
        var dto = BuildCoreDto(tfmDef);
        await AddImportsAndRecords(dto, tfmDef);
        return dto;
    }

    [HttpPost]
    [Route("setimport")]
    public async Task<CustomReaderSetupDto> SetImport([FromBody] SetCustomReaderImportRequest request)
    {
        var tfmDef = ResolveCustomReader(request.TransformHash, out var jobDef);

        // Same rule that BuildCoreDto exposes as CanChangeImport, so the client can disable the
        // control before calling.
        if (tfmDef.ChildrenTransforms.Count > 0)
        {
            throw BadRequestException("The top entity cannot change while child transforms exist.");
        }

        if (string.IsNullOrEmpty(request.ImportId))
        {
            throw BadRequestException("ImportId is required.");
        }

        // The lambda returns true only because RunGuarded expects a result; the real work is the
        // side effects on tfmDef.
        RunGuarded(jobDef, () =>
        {
            tfmDef.Options.SetProperty(GlobalResources.SYS_CONNECT_TRAN_TYPE_OPT, request.ImportId, false);
            // Records are cleared before detection, so no records from the previous import remain
            // when the new structure is applied.
            tfmDef.DeleteAllRecords();

            var snapshot = SchemaDetectionPipeline.DetectProjected(_schemaReaderFactory, tfmDef);
            _schemaChangeApplier.Apply(tfmDef, snapshot,
                new List<SchemaRevision> { new(SchemaRevisionType.StructureChange) });
            // Acknowledgement runs after the apply step, against the same snapshot that was
            // applied.
            SchemaAcknowledgementStore.AcknowledgeAll(tfmDef, snapshot);

            return true;
        });

        await _jobDefinitionLoader.AutoSaveDefinition(jobDef);

        var dto = BuildCoreDto(tfmDef);
        // Only Records is refilled; Imports stays null in this response.
        await AddRecords(dto, tfmDef);
        return dto;
    }

    [HttpPost]
    [Route("refreshmetadata")]
    public async Task<CustomReaderSetupDto> RefreshMetadata([FromBody] RefreshCustomReaderMetadataRequest request)
    {
        var tfmDef = ResolveCustomReader(request.TransformHash, out _);
        // The assembly comes from the transform options and may be empty when none is configured.
        await _metaDataClient.InvalidateConnector(ConnectorAssembly(tfmDef));
        return await BuildDto(tfmDef);
    }

    [HttpPost]
    [Route("updateoptions")]
    public async Task<CustomReaderSetupDto> UpdateOptions([FromBody] UpdateCustomReaderOptionsRequest request)
    {
        var tfmDef = ResolveCustomReader(request.TransformHash, out var jobDef);
        // With no assembly configured this list is empty, so any submitted key is rejected below.
        var readerOptions = await ConnectorReaderOptions(tfmDef);
        var values = request.Values ?? new Dictionary<string, string>();

        // Only apply options that come from the connector - never arbitrary keys.
        foreach (var key in values.Keys)
        {
            // Every key is checked before anything is stored. For example, with connector options
            // A and B, a request of {A:"1"} passes, while {C:"1"} fails on C.
            if (!readerOptions.Any(option => option.Id == key))
            {
                throw BadRequestException($"Unknown connector option '{key}'.");
            }
        }

        // Validation sees the full option set in connector order: a submitted value where given,
        // otherwise the stored one. For example, options A and B with B stored as "x" and a
        // request of {A:"1"} send ["1","x"].
        var response = await _metaDataClient.ValidateReaderOptions(new ValidateReaderOptionsRequest
        {
            JobId = jobDef.JobId,
            TransformDefinitionString = tfmDef.GetXml(),
            Options = readerOptions,
            OptionValues = readerOptions.Select(option =>
                    values.TryGetValue(option.Id, out var value) ? value : tfmDef.Options.GetProperty(option.Id))
                .ToArray()
        });

        // On a failed validation the message becomes the error, and no option is written.
        if (!response.OK)
        {
            throw BadRequestException(response.Message);
        }

        foreach (var (key, value) in values)
        {
            // A null value is stored as an empty string.
            tfmDef.Options.SetProperty(key, value ?? string.Empty, false);
        }

        await _jobDefinitionLoader.AutoSaveDefinition(jobDef);

        var dto = BuildCoreDto(tfmDef);
        // This response carries reader options only; imports, records and systems stay null.
        AddReaderOptions(dto, tfmDef, readerOptions);
        return dto;
    }

    [HttpPost]
    [Route("checkchanged")]
    public async Task<CustomReaderCheckChangedResponse> CheckChanged([FromBody] CustomReaderCheckChangedRequest request)
    {
        var tfmDef = ResolveCustomReader(request.TransformHash, out var jobDef);
        // The catalogue is fetched once and reused for validation, building revisions and the
        // returned record list.
        var metadata = await RecordCatalog(tfmDef);
        var recordAttribute = metadata.FirstOrDefault(record => record.Id == request.RecordId);
        if (recordAttribute == null)
        {
            throw BadRequestException($"Record '{request.RecordId}' is not part of the connector's metadata.");
        }

        // Only unchecking the top record is refused; checking it again falls through to
        // BuildAddRevisions, which finds it already linked.
        if (!request.Checked && (tfmDef.TopRecordDefinition != null) &&
            (request.RecordId == tfmDef.TopRecordDefinition.RecordId))
        {
            throw BadRequestException("The top record cannot be removed.");
        }

        var applyResult = RunGuarded(jobDef, () =>
        {
            var snapshot = SchemaDetectionPipeline.DetectProjected(_schemaReaderFactory, tfmDef);

            // Checking adds the record plus any unlinked ancestors; unchecking removes the record
            // with its whole subtree.
            var revisions = request.Checked
                ? BuildAddRevisions(tfmDef, metadata, recordAttribute)
                : BuildDeleteRevisions(tfmDef, request.RecordId);

            var result = _schemaChangeApplier.Apply(tfmDef, snapshot, revisions);
            SchemaAcknowledgementStore.AcknowledgeAll(tfmDef, snapshot);
            return result;
        });

        await _jobDefinitionLoader.AutoSaveDefinition(jobDef);

        var dto = BuildCoreDto(tfmDef);
        // This overload uses the metadata already fetched, so it skips the system and import
        // checks made by the async AddRecords.
        AddRecords(dto, tfmDef, metadata);

        return new CustomReaderCheckChangedResponse
        {
            Setup = dto,
            ChildTransformHashes = applyResult.Propagated ? tfmDef.DescendentTransformHashes() : new List<string>()
        };
    }

    /// Link a record and its un-linked ancestor chain, parent first, roots beneath the top entity.
    private static List<SchemaRevision> BuildAddRevisions(TransformDefinition tfmDef,
        List<RecordAttributes> metadata, RecordAttributes target)
    {
        var revisions = new List<SchemaRevision>();
        var chain = new List<RecordAttributes>();
        var current = target;
        // The walk goes up from the target until it reaches a record already in the transform or a
        // parent missing from the catalogue. Inserting at index 0 puts the highest ancestor first.
        // For example, with catalogue A←B←C and A linked, checking C gives the chain [B, C]. If
        // the target is already linked, the chain is empty and no revisions result.
        while ((current != null) && (!tfmDef.HasRecord(current.Id)))
        {
            chain.Insert(0, current);
            current = metadata.FirstOrDefault(record => record.Id == current.ParentId);
        }

        foreach (var record in chain)
        {
            // A parent counts as linked if it is already in the transform or appears earlier in
            // this chain. In the example, B's parent A and C's parent B both qualify. A chain root
            // with no parent, or with a parent missing from the catalogue, is placed under the top
            // record instead, or gets an empty parent id when there is no top record.
            var parentLinked = (record.ParentId != null) &&
                               (tfmDef.HasRecord(record.ParentId) ||
                                chain.Exists(ancestor => ancestor.Id == record.ParentId));
            var parentId = parentLinked ? record.ParentId : tfmDef.TopRecordDefinition?.RecordId;

            revisions.Add(new SchemaRevision(SchemaRevisionType.NewRecord)
            {
                RecordId = record.Id,
                ParentId = parentId ?? string.Empty,
                MatchKey = record.Id
            });
        }

        return revisions;
    }

    private static List<SchemaRevision> BuildDeleteRevisions(TransformDefinition tfmDef, string recordId)
    {
        var revisions = new List<SchemaRevision>();
        AddDeleteRevisions(tfmDef.RecordDefById(recordId), revisions);
        return revisions;
    }

    /// Children first, then the record itself.
    private static void AddDeleteRevisions(TransformRecordDefinition recordDefinition,
        List<SchemaRevision> revisions)
    {
        // Post-order recursion puts each child's deletion before its parent's. For example, A→B→C
        // yields C, B, A.
        foreach (var child in recordDefinition.ChildrenRecords)
        {
            AddDeleteRevisions(child, revisions);
        }

        revisions.Add(new SchemaRevision(SchemaRevisionType.DeleteRecord)
        {
            RecordId = recordDefinition.RecordId,
            MatchKey = recordDefinition.RecordId
        });
    }

    /// Resolve the connector, import table and record catalogue. A missing system or connector is
    /// reported in <see cref="CustomReaderSetupDto.PresenterError"/> rather than thrown.
    private async Task<CustomReaderSetupDto> BuildDto(TransformDefinition tfmDef)
    {
        var dto = BuildCoreDto(tfmDef);
        // Empty defaults mean an early return still yields empty lists instead of nulls.
        dto.ConnectorName = string.Empty;
        dto.ReaderOptions = new List<CustomReaderOptionDto>();
        dto.Imports = new List<CustomReaderImportDto>();
        dto.Records = new List<CustomReaderRecordDto>();
        dto.Systems = BuildSelectableSystems(tfmDef, out var missingDrivingSystemId);

        // A missing driving system stops the build before any connector call, but the systems list
        // is already filled for the client.
        if (missingDrivingSystemId != null)
        {
            dto.PresenterError = string.Format(Exceptions.SYSTEM_CONNECTOR_SYSTEM_MISSING, missingDrivingSystemId);
            return dto;
        }

        try
        {
            var connector = (await ResolveConnector(tfmDef));
            // A null connector (no assembly configured) leaves the name empty and the reader
            // options empty.
            dto.ConnectorName = connector != null ? connector.PrettifiedName : string.Empty;
            AddReaderOptions(dto, tfmDef, connector?.ReaderOptions ?? new List<ReaderOption>());

            await AddImportsAndRecords(dto, tfmDef);
        }
        catch (ApiClientException ex)
        {
            dto.PresenterError = ex.Message;
        }

        return dto;
    }

    private static CustomReaderSetupDto BuildCoreDto(TransformDefinition tfmDef)
    {
        // Collections are left null; each caller fills only the parts its response carries.
        return new CustomReaderSetupDto
        {
            TransformHash = tfmDef.HashCode,
            Assembly = ConnectorAssembly(tfmDef),
            SelectedSystemIds = tfmDef.Options.GetPropertyList(GlobalResources.SYS_CONNECT_SYSID_OPT)
                .Where(id => !string.IsNullOrEmpty(id)).ToList(),
            SelectedImportId = tfmDef.Options.GetProperty(GlobalResources.SYS_CONNECT_TRAN_TYPE_OPT),
            CanChangeImport = tfmDef.ChildrenTransforms.Count == 0,
            Systems = null,
            Imports = null,
            ReaderOptions = null,
            Records = null
        };
    }

    /// Compatible systems, plus any selected id no longer advertised; reports the driving system
    /// when it is one of the missing ones.
    private List<CustomReaderSystemDto> BuildSelectableSystems(TransformDefinition tfmDef,
        out string? missingDrivingSystemId)
    {
        // BuildSystems returns a fresh list, so appending missing entries does not affect the
        // factory's data.
        var systems = BuildSystems(ConnectorAssembly(tfmDef));
        var selectedIds = tfmDef.Options.GetPropertyList(GlobalResources.SYS_CONNECT_SYSID_OPT)
            .Where(id => !string.IsNullOrEmpty(id)).ToList();

        foreach (var selectedId in selectedIds)
        {
            // For example, if S1 and S2 are offered and S2 and S9 are selected, the result is S1,
            // S2, then S9 flagged as missing.
            if (systems.Any(system => system.Id == selectedId))
            {
                continue;
            }

            systems.Add(new CustomReaderSystemDto
            {
                Id = selectedId,
                Description = string.Format(Exceptions.SYSTEM_CONNECTOR_SYSTEM_DELETED_DESCRIPTION, selectedId),
                IsMissing = true
            });
        }

        var drivingSystemId = CustomReaderPresenter.SystemId(tfmDef);
        // A driving system is reported only when it is set and among the missing entries; an empty
        // or still-offered one gives null.
        var drivingMissing = !string.IsNullOrEmpty(drivingSystemId) &&
                             systems.Any(system => system.Id == drivingSystemId && system.IsMissing);
        missingDrivingSystemId = drivingMissing ? drivingSystemId : null;

        return systems;
    }

    private List<CustomReaderSystemDto> BuildSystems(string assembly)
    {
        var systems = new List<CustomReaderSystemDto>();

        // SystemType 99 = USER_DEFINED, the driving system type of custom readers.
        foreach (var system in _systemConnectorFactory.GetSystemConnectors(new ConnectorEssence
                     {
                         SystemConnectorType = eSystemTypeEnum.eCustomConnector,
                         Assembly = assembly
                     }))
        {
            // Each connector entry's key becomes the id and its value becomes the description.
            systems.Add(new CustomReaderSystemDto { Id = system.Key, Description = system.Value });
        }

        return systems;
    }

    private static void AddReaderOptions(CustomReaderSetupDto dto, TransformDefinition tfmDef,
        List<ReaderOption> readerOptions)
    {
        // Values are read from the transform's stored options, in connector option order.
        dto.ReaderOptions = readerOptions.Select(option => new CustomReaderOptionDto
        {
            Id = option.Id,
            Label = option.Label,
            Value = tfmDef.Options.GetProperty(option.Id)
        }).ToList();
    }

    private async Task AddImportsAndRecords(CustomReaderSetupDto dto, TransformDefinition tfmDef)
    {
        dto.Imports = new List<CustomReaderImportDto>();
        dto.Records = new List<CustomReaderRecordDto>();

        // No systems selected means no driving system, so there is no connector to report on.
        if (dto.SelectedSystemIds.Count == 0)
        {
            return;
        }

        // Imports are listed only when at least one system is selected.
        foreach (var import in await _presenter.SupportedImports(tfmDef))
        {
            dto.Imports.Add(new CustomReaderImportDto { Id = import.Id, Name = import.Name });
        }

        await AddRecords(dto, tfmDef);
    }

    private async Task AddRecords(CustomReaderSetupDto dto, TransformDefinition tfmDef)
    {
        dto.Records = new List<CustomReaderRecordDto>();

        // The catalogue is fetched only when both systems and an import are selected; otherwise
        // the list stays empty.
        if ((dto.SelectedSystemIds.Count == 0) || string.IsNullOrEmpty(dto.SelectedImportId))
        {
            return;
        }

        AddRecords(dto, tfmDef, await RecordCatalog(tfmDef));
    }

    private static void AddRecords(CustomReaderSetupDto dto, TransformDefinition tfmDef,
        List<RecordAttributes> metadata)
    {
        dto.Records = new List<CustomReaderRecordDto>();
        var topRecordId = tfmDef.TopRecordDefinition?.RecordId;

        foreach (var record in metadata)
        {
            dto.Records.Add(new CustomReaderRecordDto
            {
                Id = record.Id,
                Description = record.Description,
                ParentId = record.ParentId ?? string.Empty,
                Selected = tfmDef.HasRecord(record.Id),
                IsTop = record.Id == topRecordId
            });
        }
    }

    /// The connector's record catalogue: every record and its parent link.
    private async Task<List<RecordAttributes>> RecordCatalog(TransformDefinition tfmDef)
    {
        return await _presenter.Records(tfmDef);
    }

    private async Task<List<ReaderOption>> ConnectorReaderOptions(TransformDefinition tfmDef)
    {
        var connector = await ResolveConnector(tfmDef);
        // Callers get an empty list instead of null when no connector resolves.
        return connector?.ReaderOptions ?? new List<ReaderOption>();
    }

    /// Resolve the connector from the assembly's factory; null when no assembly is configured.
    private async Task<Connector?> ResolveConnector(TransformDefinition tfmDef)
    {
        var assembly = ConnectorAssembly(tfmDef);
        // An empty assembly returns before the metadata client is contacted.
        if (string.IsNullOrEmpty(assembly))
        {
            return null;
        }

        // The factory is fetched on every resolution and is not cached in this controller.
        var connectorFactory = await _metaDataClient.GetConnectorFactory();
        return connectorFactory.GetConnector(assembly);
    }

    private static string ConnectorAssembly(TransformDefinition tfmDef)
    {
        return tfmDef.Options.GetProperty(GlobalResources.CUS_CONNECT_ASSEMBLY_NAME_OPT);
    }

    private TransformDefinition ResolveCustomReader(string transformHash, out JobDefinition.JobDefinition jobDef)
    {
        // The base class resolves the hash and also hands back the owning job definition, which
        // the callers need for saving.
        var tfmDef = ResolveTransform(transformHash, out jobDef);

        // Both the read type and the custom-reader subtype must match; anything else is rejected
        // as a bad request.
        if ((tfmDef.TransformType != TransformTypes.eRead) ||
            (tfmDef.TransformSubType != (int)eInputReaderType.eCustomReader))
        {
            throw BadRequestException($"Transform '{transformHash}' is not a custom connector reader.");
        }

        return tfmDef;
    }
}
