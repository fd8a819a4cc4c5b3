/*
 * HTTP endpoints that read and edit the record hierarchy of one transform inside a loaded job
 * definition. Each editing action resolves the transform and its owning job definition from the
 * transform hash, checks the request, runs the change inside RunGuarded on that job definition,
 * auto-saves the definition, and returns a rebuilt setup DTO. Reader transforms take separate
 * paths for adding, deleting and re-parenting records, and they get a simpler DTO. The DTO lists
 * descendant transform hashes only when the action reports that child transforms need refreshing.
 */
using Microsoft.AspNetCore.Mvc;
using Pelrobex.InternalServices.Integration.Controllers;
using Pelrobex.JobDefinition;
using Pelrobex.JobDefinition.FieldMaps;
using Pelrobex.JobDefinition.Model;
using Pelrobex.Resources;

namespace Pelrobex.InternalServices.Integration.Transforms;

/// <summary>
/// Build-and-manage surface for hierarchy-setup field maps.
/// </summary>
[Route("integration-api/hierarchyfieldmap")]
public class HierarchyFieldMapController : LoadedDefinitionControllerBase
{
    /// <summary>
    /// Built in the constructor from the injected field map service and table adapter factory; it
    /// carries out the record edits and answers the setup queries.
    /// </summary>
    private readonly HierarchyFieldMapOperations _operations;
    private readonly FieldMapService _fieldMapService;

    public HierarchyFieldMapController(ILoadedJobDefinitionManager loadedJobDefinitionManager,
                                       IJobDefinitionLoader jobDefinitionLoader,
                                       FieldMapService fieldMapService,
                                       TableAdapterFactory tableAdapterFactory)
        : base(loadedJobDefinitionManager, jobDefinitionLoader)
    {
        _operations = new HierarchyFieldMapOperations(fieldMapService, tableAdapterFactory);
        _fieldMapService = fieldMapService;
    }

    [HttpGet]
    [Route("setup")]
    public async Task<HierarchySetupDto> GetSetup(string transformHash)
    {
        // The job definition is discarded because a read never saves.
        var tfmDef = ResolveTransform(transformHash, out _);
        // Task.FromResult only wraps the synchronous result so the action keeps its async
        // signature.
        return await Task.FromResult(BuildSetupDto(tfmDef));
    }

    [HttpPost]
    [Route("addrecord")]
    public async Task<HierarchySetupDto> AddRecord([FromBody] AddHierarchyRecordRequest request)
    {
        var tfmDef = ResolveTransform(request.TransformHash, out var jobDef);

        // All checks run before RunGuarded, so a rejected request changes nothing and saves
        // nothing; an empty parent id skips the parent existence check.
        if (string.IsNullOrEmpty(request.RecordId))
        {
            throw BadRequestException("Record id is required.");
        }

        if (tfmDef.HasRecord(request.RecordId))
        {
            throw BadRequestException($"Record '{request.RecordId}' already exists.");
        }

        if (!string.IsNullOrEmpty(request.ParentRecordId) && !tfmDef.HasRecord(request.ParentRecordId))
        {
            throw BadRequestException($"Parent record '{request.ParentRecordId}' does not exist.");
        }

        // Readers go through AddReaderRecord and other transforms through AddRecord; any revision
        // in the result marks child transforms for refresh, so two revisions would add descendant
        // hashes to the reply.
        var saveResult = RunGuarded(jobDef, () =>
            tfmDef.TransformType == TransformTypes.eRead
                ? _operations.AddReaderRecord(tfmDef, request.RecordId, request.ParentRecordId)
                : _operations.AddRecord(tfmDef, request.RecordId, request.ParentRecordId),
            out _);
        await _jobDefinitionLoader.AutoSaveDefinition(jobDef);

        return BuildSetupDto(tfmDef, saveResult.Revisions.Count > 0);
    }

    [HttpPost]
    [Route("deleterecord")]
    public async Task<HierarchySetupDto> DeleteRecord([FromBody] DeleteHierarchyRecordRequest request)
    {
        var tfmDef = ResolveTransform(request.TransformHash, out var jobDef);

        // JSON and XML readers remove the whole subtree under the record, others only the record;
        // the returned flag decides whether descendant hashes are sent back.
        var deleted = RunGuarded(jobDef, () =>
            IsPathReader(tfmDef)
                ? _operations.DeleteRecordSubtree(tfmDef, request.RecordId)
                : _operations.DeleteRecord(tfmDef, request.RecordId),
            out _);
        await _jobDefinitionLoader.AutoSaveDefinition(jobDef);

        return BuildSetupDto(tfmDef, deleted);
    }

    [HttpPost]
    [Route("reparent")]
    public async Task<HierarchySetupDto> Reparent([FromBody] ReparentHierarchyRecordRequest request)
    {
        var tfmDef = ResolveTransform(request.TransformHash, out var jobDef);

        // Rejected before any change, because on these readers the error states the structure
        // comes from the source document.
        if (IsPathReader(tfmDef))
        {
            throw BadRequestException(
                "Records on a JSON or XML reader cannot be re-parented; the structure comes from the source document.");
        }

        // Only reader transforms protect their top record here; the check is skipped when the
        // reader has no top record.
        if (tfmDef.TransformType == TransformTypes.eRead &&
            tfmDef.TopRecordDefinition != null && request.RecordId == tfmDef.TopRecordDefinition.RecordId)
        {
            throw BadRequestException("The top record cannot be re-parented.");
        }

        RunGuarded(jobDef, () =>
        {
            // For readers the record's ParentRecordId is set directly first, and ReparentRecord
            // then runs for every transform type.
            if (tfmDef.TransformType == TransformTypes.eRead && tfmDef.HasRecord(request.RecordId))
            {
                tfmDef[request.RecordId].ParentRecordId = request.NewParentRecordId;
            }

            _operations.ReparentRecord(tfmDef, request.RecordId, request.NewParentRecordId);
        }, out _);
        await _jobDefinitionLoader.AutoSaveDefinition(jobDef);

        // Re-parenting always reports that child transforms need refreshing.
        return BuildSetupDto(tfmDef, true);
    }

    [HttpPost]
    [Route("renamerecord")]
    public async Task<HierarchySetupDto> RenameRecord([FromBody] RenameHierarchyRecordRequest request)
    {
        var tfmDef = ResolveTransform(request.TransformHash, out var jobDef);

        // Both ids are required, the current record must exist, and the new id must be unused.
        if (string.IsNullOrEmpty(request.RecordId) || string.IsNullOrEmpty(request.NewRecordId))
        {
            throw BadRequestException("Both the current and new record ids are required.");
        }

        if (!tfmDef.HasRecord(request.RecordId))
        {
            throw BadRequestException($"Record '{request.RecordId}' does not exist.");
        }

        // Checked before the duplicate check, since an unchanged id would otherwise match its own
        // record; it returns without saving or refreshing children.
        if (request.RecordId == request.NewRecordId)
        {
            return BuildSetupDto(tfmDef, false);
        }

        if (tfmDef.HasRecord(request.NewRecordId))
        {
            throw BadRequestException($"Record '{request.NewRecordId}' already exists.");
        }

        RunGuarded(jobDef, () =>
        {
            // The rename assigns the new id to the record found through the transform's indexer.
            tfmDef[request.RecordId].RecordId = request.NewRecordId;
        }, out _);
        await _jobDefinitionLoader.AutoSaveDefinition(jobDef);

        return BuildSetupDto(tfmDef, true);
    }

    [HttpPost]
    [Route("updatesetup")]
    public async Task<HierarchySetupDto> UpdateSetup([FromBody] UpdateHierarchySetupRequest request)
    {
        var tfmDef = ResolveTransform(request.TransformHash, out var jobDef);

        // The flag returned by SetOptions becomes the child refresh flag in the reply.
        var propagated = RunGuarded(jobDef,
            () => _operations.SetOptions(tfmDef, request.HierarchyFromRecordId, request.CopyChildrenToRecordId),
            out _);
        await _jobDefinitionLoader.AutoSaveDefinition(jobDef);

        return BuildSetupDto(tfmDef, propagated);
    }

    /// <summary>
    /// True only for read transforms whose subtype is the JSON or XML reader type.
    /// </summary>
    private static bool IsPathReader(TransformDefinition tfmDef)
    {
        return tfmDef.TransformType == TransformTypes.eRead &&
               (tfmDef.TransformSubType == (int)eInputReaderType.eJSONReader || tfmDef.TransformSubType == (int)eInputReaderType.eXMLReader);
    }

    /// <summary>
    /// Non-reader DTOs take the hierarchy source and copy target from the helpers and read the
    /// remaining options from the operations object.
    /// </summary>
    private HierarchySetupDto BuildSetupDto(TransformDefinition tfmDef, bool childRefreshRequired = false)
    {
        if (tfmDef.TransformType == TransformTypes.eRead)
        {
            return BuildReaderSetupDto(tfmDef, childRefreshRequired);
        }

        var dto = new HierarchySetupDto
        {
            TransformHash = tfmDef.HashCode,
            HierarchyFromRecordId = HierarchyFieldSource.HierarchyFromRecordId(tfmDef),
            CopyChildrenToRecordId = _operations.CopyChildrenToRecordId(tfmDef),
            CanChangeHierarchyFrom = _operations.CanChangeHierarchyFrom(tfmDef),
            MakeFromHasChildren = _operations.MakeFromHasChildren(tfmDef),
            HasChildTransforms = tfmDef.ChildrenTransforms.Count > 0,
            ReparentTargets = _operations.ReparentTargets(tfmDef),
            ChildTransformHashes = childRefreshRequired ? tfmDef.DescendentTransformHashes() : new List<string>()
        };

        // A record counts as inherited when the parent transform holds a record with the same id.
        foreach (var record in tfmDef)
        {
            dto.Records.Add(new HierarchyRecordDto
            {
                RecordId = record.RecordId,
                RecordHash = record.HashCode,
                ParentRecordId = record.ParentRecordId,
                IsParentSourced = HierarchyFieldSource.IsParentSourced(tfmDef, record.RecordId),
                IsInherited = tfmDef.ParentTransform.HasRecord(record.RecordId)
            });
        }

        return dto;
    }

    private HierarchySetupDto BuildReaderSetupDto(TransformDefinition tfmDef, bool childRefreshRequired)
    {
        // Readers never allow changing the hierarchy source, which is the top record id or empty;
        // path readers offer no re-parent targets while other readers offer every record id. Only
        // this DTO carries a schema token from the field map service.
        var dto = new HierarchySetupDto
        {
            TransformHash = tfmDef.HashCode,
            HierarchyFromRecordId = tfmDef.TopRecordDefinition?.RecordId ?? string.Empty,
            CopyChildrenToRecordId = string.Empty,
            CanChangeHierarchyFrom = false,
            MakeFromHasChildren = false,
            HasChildTransforms = tfmDef.ChildrenTransforms.Count > 0,
            ReparentTargets = IsPathReader(tfmDef) ? new List<string>() : new List<string>(tfmDef.RecordIdList()),
            SchemaDefinitionToken = _fieldMapService.ComputeDefinitionToken(tfmDef),
            ChildTransformHashes = childRefreshRequired ? tfmDef.DescendentTransformHashes() : new List<string>()
        };

        // Reader records are never marked as parent-sourced or inherited.
        foreach (var record in tfmDef)
        {
            dto.Records.Add(new HierarchyRecordDto
            {
                RecordId = record.RecordId,
                RecordHash = record.HashCode,
                ParentRecordId = record.ParentRecordId,
                IsParentSourced = false,
                IsInherited = false
            });
        }

        return dto;
    }
}
