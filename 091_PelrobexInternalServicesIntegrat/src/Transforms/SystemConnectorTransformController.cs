/*
 * Exposes HTTP endpoints under integration-api/systemconnector that read and change the setup of
 * one custom-connector transform in the currently loaded job definition. Each action fetches the
 * loaded definition, resolves the transform by hash through GetCheckConnectorTransform, changes
 * its options or records, auto-saves where something changed, and answers with a fresh
 * BuildSetupDto snapshot. The metadata client keeps a presenter keyed by job id and transform
 * hash, and this code loads that presenter with the chosen system before asking it for imports or
 * field descriptions. Selectable systems come from SystemConnectorFactory, filtered by the
 * connector assembly stored in the transform options.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelrobex.Connectors;
using Pelrobex.InternalServices.Client;
using Pelrobex.InternalServices.Integration.Controllers;
using Pelrobex.InternalServices.Integration.Design.Resources;
using Pelrobex.JobDefinition;
using Pelrobex.JobDefinition.Model;
using Pelrobex.InternalServices.MetaData.Client;
using Pelrobex.InternalServices.MetaData.Model;
using Pelrobex.Resources;
using Pelrobex.Utils.Xml;

namespace Pelrobex.InternalServices.Integration.Transforms;

[Route("integration-api/systemconnector")]
public class SystemConnectorTransformController : LoadedDefinitionControllerBase
{
    private const string PUSH_CONNECTOR_RECORDS_REQUIRED = "Push connectors must have records defined in the parent transform.";
    private const string IMPORT_CHANGE_BLOCKED_BY_CHILDREN = "The import type cannot be changed while child transforms exist.";
    /// <summary>
    /// A stored import type of "0" is treated by NormaliseImportId the same as a missing one, so it
    /// becomes an empty string.
    /// </summary>
    private const string EMPTY_IMPORT_TYPE = "0";

    /// <summary>
    /// Remote metadata service that holds the presenter, its imports and its field descriptions for
    /// each job and transform hash.
    /// </summary>
    private readonly IMetaDataClient _metaDataClient;
    /// <summary>
    /// Supplies the selectable systems as id/description pairs for a given connector essence.
    /// </summary>
    private readonly SystemConnectorFactory _systemConnectorFactory;

    public SystemConnectorTransformController(ILoadedJobDefinitionManager loadedJobDefinitionManager, IJobDefinitionLoader jobDefinitionLoader,
        IMetaDataClient metaDataClient, SystemConnectorFactory systemConnectorFactory)
        : base(loadedJobDefinitionManager, jobDefinitionLoader)
    {
        _metaDataClient = metaDataClient;
        _systemConnectorFactory = systemConnectorFactory;
    }

    [HttpGet]
    [Route("setup")]
    public async Task<SystemConnectorSetupDto> GetSetup(string transformHash)
    {
        var jobDef = _loadedJobDefinitionManager.GetLoadedState().JobDefinition;
        // Throws NotSupportedException when the hash names a transform that is not a custom
        // connector.
        var tfmDef = GetCheckConnectorTransform(jobDef, transformHash);
        return await BuildSetupDto(jobDef, tfmDef);
    }

    [HttpGet]
    [Route("systems")]
    public List<SystemConnectorOptionDto> GetSystems(string transformHash)
    {
        var jobDef = _loadedJobDefinitionManager.GetLoadedState().JobDefinition;
        var tfmDef = GetCheckConnectorTransform(jobDef, transformHash);
        // The missing-system flag is discarded here, but a stored system that no longer exists is
        // still listed as a placeholder entry.
        return BuildSelectableSystems(tfmDef, out _);
    }

    [HttpPost]
    [Route("setsystem")]
    public async Task<SystemConnectorSetupDto> SetSystem([FromBody] SetSystemConnectorSystemRequest request)
    {
        var jobDef = _loadedJobDefinitionManager.GetLoadedState().JobDefinition;
        var tfmDef = GetCheckConnectorTransform(jobDef, request.TransformHash);
        // The presenter is loaded with the newly requested system first, because the supported
        // imports asked for next come from it.
        await LoadPresenter(jobDef, tfmDef, request.SystemId);
        // An import already stored on the transform is kept across a system change; only a missing
        // one is defaulted below.
        var importId = NormaliseImportId(tfmDef.Options.GetProperty(GlobalResources.SYS_CONNECT_TRAN_TYPE_OPT));
        var supportedImports = (await _metaDataClient.SupportedImports(jobDef.JobId, tfmDef.HashCode)).ToList();
        // Example: a stored "0" normalises to "", so when the system offers imports the first
        // one's Id is taken as the default.
        if (importId == string.Empty && supportedImports.Count > 0)
        {
            importId = supportedImports[0].Id;
        }
        // With no stored import and no supported imports the id stays empty, SetImport is skipped
        // and the empty value is saved.
        if (importId != string.Empty)
        {
            await _metaDataClient.SetImport(jobDef.JobId, tfmDef.HashCode, importId);
        }
        SaveOptions(tfmDef, request.SystemId, importId);
        // Throws before AutoSaveDefinition runs when the parent transform yields no records to
        // build from.
        EnsureRecordsInitialised(tfmDef);
        await _jobDefinitionLoader.AutoSaveDefinition(jobDef);
        return await BuildSetupDto(jobDef, tfmDef);
    }

    [HttpPost]
    [Route("setimport")]
    public async Task<SystemConnectorSetupDto> SetImport([FromBody] SetSystemConnectorImportRequest request)
    {
        var jobDef = _loadedJobDefinitionManager.GetLoadedState().JobDefinition;
        var tfmDef = GetCheckConnectorTransform(jobDef, request.TransformHash);
        // Changing the import deletes every record of this transform, so the change is refused
        // while any transform names this one as parent.
        if (jobDef.TransformsByParent(tfmDef.TransformId).Count > 0)
        {
            throw new NotSupportedException(IMPORT_CHANGE_BLOCKED_BY_CHILDREN);
        }
        // The remote import is switched before the snapshot is taken, so the restore below covers
        // only the local definition changes.
        await _metaDataClient.SetImport(jobDef.JobId, tfmDef.HashCode, request.ImportId);
        // The serialised definition is the rollback point that RestoreLoadedDefinition reloads if
        // rebuilding the records fails.
        var jsonPreviousJobDef = jobDef.ToString();
        try
        {
            SaveOptions(tfmDef, tfmDef.Options.GetProperty(GlobalResources.SYS_CONNECT_SYSID_OPT), request.ImportId);
            // Records built for the previous import are dropped so EnsureRecordsInitialised builds
            // fresh ones from the parent.
            tfmDef.DeleteAllRecords();
            EnsureRecordsInitialised(tfmDef);
            // After an import change the dynamic system-connect option is always reset to False.
            tfmDef.Options.SetProperty(GlobalResources.SYS_CONNECT_DYN_SYS_CONNECT_OPT, bool.FalseString, false);
        }
        catch (Exception)
        {
            RestoreLoadedDefinition(jsonPreviousJobDef, jobDef);
            throw;
        }
        await _jobDefinitionLoader.AutoSaveDefinition(jobDef);
        return await BuildSetupDto(jobDef, tfmDef);
    }

    [HttpPost]
    [Route("updateoperation")]
    public async Task<SystemConnectorSetupDto> UpdateOperation([FromBody] UpdateSystemConnectorOperationRequest request)
    {
        var jobDef = _loadedJobDefinitionManager.GetLoadedState().JobDefinition;
        var tfmDef = GetCheckConnectorTransform(jobDef, request.TransformHash);
        // Stored as the enum's string form; CurrentUpdateOperation reads it back as 0 when it does
        // not parse to a defined value.
        tfmDef.Options.SetProperty(GlobalResources.SYS_CONNECT_UPDATE_OP_OPT, request.UpdateOperation.ToString(), false);
        await _jobDefinitionLoader.AutoSaveDefinition(jobDef);
        return await BuildSetupDto(jobDef, tfmDef);
    }

    [HttpPost]
    [Route("viewid")]
    public async Task<SystemConnectorSetupDto> SetView([FromBody] SetSystemConnectorViewRequest request)
    {
        var jobDef = _loadedJobDefinitionManager.GetLoadedState().JobDefinition;
        var tfmDef = GetCheckConnectorTransform(jobDef, request.TransformHash);
        var transformRecordDef = GetCheckRecordByHash(tfmDef, request.RecordHash);
        // A null ViewId is handled the same as an empty one.
        var viewId = request.ViewId ?? string.Empty;
        if (viewId == string.Empty)
        {
            // Clearing the view maps the record back to the parent record named by its incoming
            // import-id attribute.
            var importId = transformRecordDef.Attributes.AttributeByName(GlobalResources.XML_GENERIC_IMPORT_ID_ATTR);
            transformRecordDef.RecordId = tfmDef.ParentTransform.RecordDefById(importId).RecordId;
        }
        else if (transformRecordDef.RecordId != viewId)
        {
            // The record id is written only when it actually differs from the requested view.
            transformRecordDef.RecordId = viewId;
        }
        await _jobDefinitionLoader.AutoSaveDefinition(jobDef);
        return await BuildSetupDto(jobDef, tfmDef);
    }

    [HttpPost]
    [Route("refreshmetadata")]
    public async Task<SystemConnectorSetupDto> RefreshMetaData([FromBody] RefreshSystemConnectorMetaDataRequest request)
    {
        var jobDef = _loadedJobDefinitionManager.GetLoadedState().JobDefinition;
        var tfmDef = GetCheckConnectorTransform(jobDef, request.TransformHash);
        var assembly = ConnectorAssembly(tfmDef);
        // Without an assembly option there is nothing to invalidate, and only the setup is
        // rebuilt.
        if (!string.IsNullOrEmpty(assembly))
        {
            // The presenter is closed and the connector invalidated, so the LoadPresenter inside
            // BuildSetupDto starts again from the connector.
            await _metaDataClient.ClosePresenter(jobDef.JobId, tfmDef.HashCode);
            await _metaDataClient.InvalidateConnector(assembly);
        }
        return await BuildSetupDto(jobDef, tfmDef);
    }

    [HttpGet]
    [Route("fields")]
    public async Task<SystemConnectorFieldsDto> GetFields(string transformHash, string viewId)
    {
        var jobDef = _loadedJobDefinitionManager.GetLoadedState().JobDefinition;
        var tfmDef = GetCheckConnectorTransform(jobDef, transformHash);
        // Every early return still echoes the requested ViewId, with empty field and attribute
        // collections.
        var result = new SystemConnectorFieldsDto { ViewId = viewId };
        var systemId = tfmDef.Options.GetProperty(GlobalResources.SYS_CONNECT_SYSID_OPT) ?? string.Empty;
        var importId = NormaliseImportId(tfmDef.Options.GetProperty(GlobalResources.SYS_CONNECT_TRAN_TYPE_OPT));
        // Without both a system and an import there is nothing to describe, so no remote call is
        // made.
        if (systemId == string.Empty || importId == string.Empty)
        {
            return result;
        }
        RecordAttributes? recordAttributes;
        try
        {
            await LoadPresenter(jobDef, tfmDef, systemId);
            recordAttributes = await _metaDataClient.GetFieldDescriptions(jobDef.JobId, tfmDef.HashCode, importId, viewId);
        }
        catch (ApiClientException e)
        {
            result.PresenterError = e.Message;
            return result;
        }
        if (recordAttributes == null)
        {
            return result;
        }
        foreach (var f in recordAttributes.Fields)
        {
            var fieldDto = new SystemConnectorFieldDto { Id = f.Id, Description = f.Description };
            foreach (var kvp in f.Attributes)
            {
                // Assigning through the indexer means a repeated key keeps its last value instead
                // of throwing.
                fieldDto.Attributes[kvp.Key] = kvp.Value;
            }
            result.Fields.Add(fieldDto);
        }
        foreach (var kvp in recordAttributes.Attributes)
        {
            // Identity attributes (import id, hash code, id and parent) are skipped, so only the
            // descriptive record attributes are returned.
            if (kvp.Key == GlobalResources.XML_GENERIC_IMPORT_ID_ATTR || kvp.Key == GlobalResources.XML_GENERIC_HASHCODE_ID ||
                kvp.Key == GlobalResources.XML_GENERIC_ID_ATTR || kvp.Key == GlobalResources.XML_GENERIC_PARENT_ATTR)
            {
                continue;
            }
            result.RecordAttributes[kvp.Key] = kvp.Value;
        }
        return result;
    }

    /// <summary>
    /// Builds the full setup snapshot returned by every action: stored options, systems, records,
    /// tree nodes and, when a system is set, the presenter-derived import types, update operations
    /// and view options.
    /// </summary>
    private async Task<SystemConnectorSetupDto> BuildSetupDto(JobDefinition.JobDefinition jobDef, TransformDefinition tfmDef)
    {
        var dto = new SystemConnectorSetupDto
        {
            TransformHash = tfmDef.HashCode,
            SystemId = tfmDef.Options.GetProperty(GlobalResources.SYS_CONNECT_SYSID_OPT) ?? string.Empty,
            ImportId = NormaliseImportId(tfmDef.Options.GetProperty(GlobalResources.SYS_CONNECT_TRAN_TYPE_OPT)),
            UpdateOperation = CurrentUpdateOperation(tfmDef),
            HasChildTransforms = jobDef.TransformsByParent(tfmDef.TransformId).Count > 0
        };
        // BuildSelectableSystems also reports whether the stored system id is absent from the
        // factory list.
        dto.Systems.AddRange(BuildSelectableSystems(tfmDef, out var systemMissing));
        dto.SystemMissing = systemMissing;
        foreach (var transformRecordDef in tfmDef.TransformRecords())
        {
            dto.Records.Add(new SystemConnectorRecordDto
            {
                RecordHash = transformRecordDef.HashCode,
                RecordId = transformRecordDef.RecordId,
                IncomingRecordId = transformRecordDef.Attributes.AttributeByName(GlobalResources.XML_GENERIC_IMPORT_ID_ATTR),
                MappedFieldCount = transformRecordDef.FieldCount()
            });
        }
        AddVisualisationNodes(dto, tfmDef);
        // The type name lookup swallows all failures and yields an empty string, so it never
        // blocks the snapshot.
        dto.SystemTypeName = await ResolveSystemTypeNameSafe(tfmDef);
        // With a missing system the presenter is never loaded, so ImportTypes, UpdateOperations
        // and ViewOptions stay empty.
        if (dto.SystemMissing)
        {
            dto.PresenterError = string.Format(Exceptions.SYSTEM_CONNECTOR_SYSTEM_MISSING, dto.SystemId);
            return dto;
        }
        if (dto.SystemId != string.Empty)
        {
            try
            {
                await LoadPresenter(jobDef, tfmDef, dto.SystemId);
                var imports = (await _metaDataClient.SupportedImports(jobDef.JobId, tfmDef.HashCode)).ToList();
                foreach (var systemImport in imports)
                {
                    dto.ImportTypes.Add(new SystemConnectorOptionDto { Id = systemImport.Id, Description = systemImport.Name });
                }
                if (dto.ImportId != string.Empty)
                {
                    // SetImport returns the record attributes of the import, which become the
                    // per-record view choices.
                    var recordAttributes = await _metaDataClient.SetImport(jobDef.JobId, tfmDef.HashCode, dto.ImportId);
                    AddUpdateOperations(dto, imports);
                    AddViewOptions(dto, tfmDef, recordAttributes);
                }
            }
            catch (ApiClientException e)
            {
                // Presenter failures are reported in the DTO, leaving whatever collections were
                // filled before the failure.
                dto.PresenterError = e.Message;
            }
        }
        return dto;
    }

    private async Task LoadPresenter(JobDefinition.JobDefinition jobDef, TransformDefinition tfmDef, string systemId)
    {
        await _metaDataClient.LoadPresenter(new LoadMetaPresenterRequest { JobId = jobDef.JobId, HashCode = tfmDef.HashCode, SystemId = systemId });
    }

    /// <summary>
    /// Returns the connector's prettified name, or an empty string when the connector is unknown or
    /// any call throws.
    /// </summary>
    private async Task<string> ResolveSystemTypeNameSafe(TransformDefinition tfmDef)
    {
        try
        {
            var connectorFactory = await _metaDataClient.GetConnectorFactory();
            var connector = connectorFactory.GetConnector(ConnectorAssembly(tfmDef));
            return connector != null ? connector.PrettifiedName : string.Empty;
        }
        catch (Exception)
        {
            return string.Empty;
        }
    }

    private static void AddUpdateOperations(SystemConnectorSetupDto dto, List<SystemImport> imports)
    {
        // Nothing is added when the stored import is not among the supported imports.
        var import = imports.FirstOrDefault(import => import.Id == dto.ImportId);
        if (import == null)
        {
            return;
        }
        // UpdateOperations is a bit mask; a member is kept when all of its bits are set. Example:
        // mask 5 with members 1, 2 and 4 keeps 1 (1&5=1) and 4 (4&5=4) and skips 2 (2&5=0).
        var operations = (int) import.UpdateOperations;
        foreach (eERPUpdateOperation updateOperation in Enum.GetValues(typeof(eERPUpdateOperation)))
        {
            var updateOperationValue = (int) updateOperation;
            // A member with value 0 always passes this test, because 0 & mask equals 0.
            if (updateOperationValue != (operations & updateOperationValue))
            {
                continue;
            }
            dto.UpdateOperations.Add(new SystemConnectorUpdateOperationDto
            {
                Value = updateOperationValue,
                Name = ResourceEnumConverter.ConvertToString(updateOperation)
            });
        }
    }

    private static void AddViewOptions(SystemConnectorSetupDto dto, TransformDefinition tfmDef, List<RecordAttributes> recordAttributes)
    {
        foreach (var recordDto in dto.Records)
        {
            var mappedRecordDefinition = tfmDef.RecordDefByHash(recordDto.RecordHash);
            foreach (var recordAttribute in AllowedViews(mappedRecordDefinition, recordAttributes))
            {
                recordDto.ViewOptions.Add(new SystemConnectorOptionDto { Id = recordAttribute.Id, Description = recordAttribute.Description });
            }
        }
    }

    /// <summary>
    /// Picks which available views a record may be mapped to. When the record's id is an available
    /// view, or it already has mapped fields, it is offered its own view plus views whose parent is
    /// its id and that no child record uses yet. Otherwise it is offered its parent's free child
    /// views. Example: a record mapped to "Order" with a child record "Line", and views Order,
    /// Line(parent Order) and Note(parent Order), yields Order and Note.
    /// </summary>
    private static List<RecordAttributes> AllowedViews(TransformRecordDefinition mappedRecordDefinition, List<RecordAttributes> recordAttributes)
    {
        var views = new List<RecordAttributes>();
        var mapped = mappedRecordDefinition.RecordId;
        var allowCore = recordAttributes.Any(i => i.Id == mapped) || mappedRecordDefinition.FieldCount() > 0;
        var parentMatched = false;
        if (allowCore)
        {
            var exact = recordAttributes.FirstOrDefault(i => i.Id == mapped);
            if (exact != null)
            {
                views.Add(exact);
            }
            var childRecordDefinitions = mappedRecordDefinition.ChildrenRecords;
            views.AddRange(recordAttributes.Where(i => i.ParentId == mapped).Where(i => !childRecordDefinitions.Any(r => r.RecordId == i.Id)));
        }
        else if (mappedRecordDefinition.ParentRecord is { } parentRec)
        {
            // Parent matching is tested only when the record itself is neither an available view
            // nor mapped with fields.
            parentMatched = recordAttributes.Any(i => i.Id == parentRec.RecordId);
            if (parentMatched)
            {
                // Siblings count as taken when their id is an available view or they have mapped
                // fields; the record itself falls in neither case, so it is not counted.
                var alreadyMapped = parentRec.ChildrenRecords.Where(i => recordAttributes.Any(recAttrib => recAttrib.Id == i.RecordId) || i.FieldCount() > 0);
                views.AddRange(recordAttributes.Where(i => i.ParentId == parentRec.RecordId).Where(i => !alreadyMapped.Any(r => r.RecordId == i.Id)));
            }
        }
        // When the parent matched but all its child views are taken, the list stays empty; only an
        // unmatched case falls back to every view.
        if (views.Count == 0 && !parentMatched)
        {
            // The fallback returns the passed list itself rather than a filtered subset.
            views = recordAttributes;
        }
        return views;
    }

    private static void AddVisualisationNodes(SystemConnectorSetupDto dto, TransformDefinition tfmDef)
    {
        if (tfmDef.TopRecordDefinition != null)
        {
            AddVisualisationNode(dto, tfmDef.TopRecordDefinition, 0);
        }
    }

    private static void AddVisualisationNode(SystemConnectorSetupDto dto, TransformRecordDefinition recDef, int depth)
    {
        var incomingId = recDef.Attributes.AttributeByName(GlobalResources.XML_GENERIC_IMPORT_ID_ATTR);
        // A record still carrying its incoming id and no mapped fields counts as unmapped.
        // Example: incoming "Customer", RecordId "Customer" and 0 fields gives an empty MappedId.
        var mappedId = recDef.RecordId == incomingId && recDef.FieldCount() == 0 ? string.Empty : recDef.RecordId;
        dto.VisualisationNodes.Add(new SystemConnectorVisualisationNodeDto
        {
            Depth = depth,
            IncomingId = incomingId,
            MappedId = mappedId
        });
        // Nodes are added depth-first, each parent before its children, with depth one greater per
        // level.
        foreach (var childDef in recDef.ChildrenRecords)
        {
            AddVisualisationNode(dto, childDef, depth + 1);
        }
    }

    private static void SaveOptions(TransformDefinition tfmDef, string systemId, string importId)
    {
        // Both options are overwritten together, so callers pass the current system id when only
        // the import changes.
        tfmDef.Options.SetProperty(GlobalResources.SYS_CONNECT_TRAN_TYPE_OPT, importId, false);
        tfmDef.Options.SetProperty(GlobalResources.SYS_CONNECT_SYSID_OPT, systemId, false);
    }

    private static void EnsureRecordsInitialised(TransformDefinition tfmDef)
    {
        // Records are built from the parent transform only when the transform has none, so
        // existing mappings are left as they are.
        if (tfmDef.TransformRecordCount() == 0)
        {
            new CustomConnectorTransformSetup().InitialiseTransform(tfmDef, tfmDef.ParentTransform);
        }
        // A second empty count means the parent offered no records, which this connector cannot
        // work with.
        if (tfmDef.TransformRecordCount() == 0)
        {
            throw new NotSupportedException(PUSH_CONNECTOR_RECORDS_REQUIRED);
        }
    }

    private static int CurrentUpdateOperation(TransformDefinition tfmDef)
    {
        const int defaultUpdateOperation = 0;
        var raw = tfmDef.Options.GetProperty(GlobalResources.SYS_CONNECT_UPDATE_OP_OPT);
        // Examples: "abc" fails to parse and "99" parses but is not a defined enum value, so both
        // give the default 0.
        if (!int.TryParse(raw, out var parsed) || !Enum.IsDefined(typeof(eERPUpdateOperation), parsed))
        {
            return defaultUpdateOperation;
        }
        return parsed;
    }

    private static string NormaliseImportId(string? importId)
    {
        if (string.IsNullOrEmpty(importId) || importId == EMPTY_IMPORT_TYPE)
        {
            return string.Empty;
        }
        return importId;
    }

    private List<SystemConnectorOptionDto> BuildSelectableSystems(TransformDefinition tfmDef, out bool systemMissing)
    {
        var systems = BuildSystems(tfmDef);
        var systemId = tfmDef.Options.GetProperty(GlobalResources.SYS_CONNECT_SYSID_OPT) ?? string.Empty;
        // The flag is set only when a system id is stored and the factory does not list it; an
        // empty id never counts as missing.
        systemMissing = systemId != string.Empty && !systems.Any(system => system.Id == systemId);
        if (systemMissing)
        {
            // The stored id is appended as a placeholder entry so it still appears among the
            // choices.
            systems.Add(new SystemConnectorOptionDto
            {
                Id = systemId,
                Description = string.Format(Exceptions.SYSTEM_CONNECTOR_SYSTEM_DELETED_DESCRIPTION, systemId)
            });
        }
        return systems;
    }

    private List<SystemConnectorOptionDto> BuildSystems(TransformDefinition tfmDef)
    {
        var systems = new List<SystemConnectorOptionDto>();
        // The factory is queried with the custom-connector type and the stored assembly name of
        // this transform.
        foreach (var connector in _systemConnectorFactory.GetSystemConnectors(ConnectorEssenceFor(tfmDef)))
        {
            systems.Add(new SystemConnectorOptionDto { Id = connector.Key, Description = connector.Value });
        }
        return systems;
    }

    private static ConnectorEssence ConnectorEssenceFor(TransformDefinition tfmDef)
    {
        return new ConnectorEssence
        {
            SystemConnectorType = eSystemTypeEnum.eCustomConnector,
            Assembly = ConnectorAssembly(tfmDef)
        };
    }

    /// <summary>
    /// Returns the raw assembly name option, which may be null or empty when no connector assembly
    /// is set.
    /// </summary>
    private static string? ConnectorAssembly(TransformDefinition tfmDef)
    {
        return tfmDef.Options.GetProperty(GlobalResources.CUS_CONNECT_ASSEMBLY_NAME_OPT);
    }

    private TransformDefinition GetCheckConnectorTransform(JobDefinition.JobDefinition jobDef, string transformHash)
    {
        var tfmDef = GetCheckTransformByHash(jobDef, transformHash);
        if (tfmDef.TransformType != TransformTypes.eCustomConnector)
        {
            throw new NotSupportedException(string.Format(Exceptions.SYSTEM_CONNECTOR_TYPE_NOT_SUPPORTED, ResourceEnumConverter.ConvertToString(tfmDef.TransformType)));
        }
        return tfmDef;
    }

    private static TransformRecordDefinition GetCheckRecordByHash(TransformDefinition tfmDef, string? recordHash)
    {
        // A null, empty or unknown record hash raises ArgumentException instead of reaching
        // RecordDefByHash.
        if (string.IsNullOrEmpty(recordHash) || !tfmDef.HasRecordByHash(recordHash))
        {
            throw new ArgumentException($"Invalid record hash '{recordHash}'.");
        }
        return tfmDef.RecordDefByHash(recordHash);
    }
}
