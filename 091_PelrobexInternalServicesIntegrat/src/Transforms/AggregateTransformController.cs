/*
 * Exposes HTTP endpoints that read and edit an aggregate transform's calc records, which are extra
 * records attached under each of the transform's records, each with a description, a condition and
 * its own field map. Every request resolves the transform from the loaded job definition and
 * checks the record hash. Updates also check the calc record id. The endpoint then changes the
 * in-memory definition through AggregateCalcRecords or FieldMapService. Each changing endpoint
 * auto-saves the whole job definition and then answers with a freshly built snapshot of the
 * aggregate, so the client replaces its view instead of patching it.
 */
using Microsoft.AspNetCore.Mvc;
using Pelrobex.InternalServices.Integration.Controllers;
using Pelrobex.JobDefinition;
using Pelrobex.JobDefinition.FieldMaps;
using Pelrobex.JobDefinition.Model;

namespace Pelrobex.InternalServices.Integration.Transforms;

[Route("integration-api/aggregatetransform")]
public class AggregateTransformController : LoadedDefinitionControllerBase
{
    /// <summary>
    /// Shared service that supplies the schema and loads and saves the field map of each calc
    /// record.
    /// </summary>
    private readonly FieldMapService _fieldMapService;

    public AggregateTransformController(
        ILoadedJobDefinitionManager loadedJobDefinitionManager,
        IJobDefinitionLoader jobDefinitionLoader,
        FieldMapService fieldMapService)
        : base(loadedJobDefinitionManager, jobDefinitionLoader)
    {
        _fieldMapService = fieldMapService;
    }

    #region get operations

    [HttpGet, Route("get")]
    public async Task<AggregateDefinitionDto> Get(string transformHash)
    {
        // The job definition is discarded because a read needs no save; the work is synchronous
        // and only wrapped in a completed task.
        TransformDefinition tfmDef = ResolveTransform(transformHash, out _);
        return await Task.FromResult(BuildAggregateDto(tfmDef));
    }

    #endregion

    #region calc record operations

    [HttpPost, Route("createcalcrecord")]
    public async Task<AggregateUpdateResponse> CreateCalcRecord([FromBody] CreateAggregateCalcRecordRequest request)
    {
        // The job definition comes back alongside the transform so it can be auto-saved after the
        // change.
        TransformDefinition tfmDef = ResolveTransform(request.TransformHash, out JobDefinition.JobDefinition jobDef);
        TransformRecordDefinition recDef = GetCheckRecordByHash(tfmDef, request.RecordHash);

        // The new calc record is placed under the record found by hash; its id is read back for
        // the response so the client can address it in later update and delete calls.
        TransformRecordDefinition calcRecDef = AggregateCalcRecords.Create(
            tfmDef, recDef, request.Description, request.Condition);

        // The save happens before the response is built, so if it throws, no snapshot is returned.
        await _jobDefinitionLoader.AutoSaveDefinition(jobDef);

        return new AggregateUpdateResponse
        {
            CalcRecordId = AggregateCalcRecords.CalcRecordId(calcRecDef),
            Aggregate = BuildAggregateDto(tfmDef)
        };
    }

    [HttpPost, Route("updatecalcrecord")]
    public async Task<AggregateUpdateResponse> UpdateCalcRecord([FromBody] UpdateAggregateCalcRecordRequest request)
    {
        TransformDefinition tfmDef = ResolveTransform(request.TransformHash, out JobDefinition.JobDefinition jobDef);
        TransformRecordDefinition recDef = GetCheckRecordByHash(tfmDef, request.RecordHash);
        // Throws ArgumentException when the id is not found under this record, before anything is
        // changed.
        TransformRecordDefinition calcRecDef = GetCheckCalcRecord(tfmDef, recDef, request.CalcRecordId);

        // Merging with the stored map lets the client send only the fields it edited.
        FieldMapDocument document = BuildCalcRecordDocument(tfmDef, recDef, calcRecDef, request.Fields);
        // A null description or condition is stored as an empty string, clearing the text instead
        // of leaving it unchanged.
        document.RecordAttributes[Resources.GlobalResources.XML_ATTR_TFM_AGG_REC_DESC] = request.Description ?? string.Empty;
        document.RecordAttributes[Resources.GlobalResources.XML_ATTR_TFM_AGG_CONDITION] = request.Condition ?? string.Empty;

        // Saved against the calc record with the owning record's hash, the same pairing Load uses
        // when BuildAggregateDto reads it back.
        _fieldMapService.Save(tfmDef, calcRecDef, recDef.HashCode, document,
            new FieldMapSaveOptions { Force = true });

        await _jobDefinitionLoader.AutoSaveDefinition(jobDef);

        return new AggregateUpdateResponse
        {
            CalcRecordId = request.CalcRecordId,
            Aggregate = BuildAggregateDto(tfmDef)
        };
    }

    [HttpPost, Route("deletecalcrecord")]
    public async Task<AggregateUpdateResponse> DeleteCalcRecord([FromBody] DeleteAggregateCalcRecordRequest request)
    {
        TransformDefinition tfmDef = ResolveTransform(request.TransformHash, out JobDefinition.JobDefinition jobDef);
        TransformRecordDefinition recDef = GetCheckRecordByHash(tfmDef, request.RecordHash);

        // No GetCheckCalcRecord lookup comes first here, so handling an unknown id is left to
        // AggregateCalcRecords.Delete; the response leaves CalcRecordId unset.
        AggregateCalcRecords.Delete(recDef, request.CalcRecordId);

        await _jobDefinitionLoader.AutoSaveDefinition(jobDef);

        return new AggregateUpdateResponse { Aggregate = BuildAggregateDto(tfmDef) };
    }

    [HttpPost, Route("setdeletedetails")]
    public async Task<AggregateUpdateResponse> SetDeleteDetails([FromBody] SetAggregateDeleteDetailsRequest request)
    {
        TransformDefinition tfmDef = ResolveTransform(request.TransformHash, out JobDefinition.JobDefinition jobDef);
        TransformRecordDefinition recDef = GetCheckRecordByHash(tfmDef, request.RecordHash);

        // The delete-child flag is keyed by the record's RecordId, not its hash, matching how
        // BuildAggregateDto reads it back.
        AggregateCalcRecords.SetDeleteChildRecords(tfmDef, recDef.RecordId, request.DeleteChildRecords);

        await _jobDefinitionLoader.AutoSaveDefinition(jobDef);

        return new AggregateUpdateResponse { Aggregate = BuildAggregateDto(tfmDef) };
    }

    #endregion

    #region helpers

    /// <summary>
    /// Walks every record of the transform, then every calc record under it, then every field-map
    /// entry of that calc record, producing one nested DTO; the schema's columns and capabilities
    /// are shared by all records.
    /// </summary>
    private AggregateDefinitionDto BuildAggregateDto(TransformDefinition tfmDef)
    {
        FieldMapSchema schema = _fieldMapService.SchemaFor(tfmDef);
        AggregateDefinitionDto definitionDto = new()
        {
            TransformHash = tfmDef.HashCode,
            Capabilities = (int)schema.Capabilities
        };
        definitionDto.Columns.AddRange(FieldMapDtoMapper.ToColumnDtos(schema));

        foreach (TransformRecordDefinition recDef in tfmDef)
        {
            AggregateRecordDto recordDto = new()
            {
                RecordHash = recDef.HashCode,
                RecordId = recDef.RecordId,
                DeleteChildRecords = AggregateCalcRecords.GetDeleteChildRecords(tfmDef, recDef.RecordId)
            };

            // A record with no calc records still appears, with an empty CalcRecords list.
            foreach (TransformRecordDefinition calcRecDef in AggregateCalcRecords.List(tfmDef, recDef))
            {
                AggregateCalcRecordDto calcRecordDto = new()
                {
                    CalcRecordId = AggregateCalcRecords.CalcRecordId(calcRecDef),
                    Description = AggregateCalcRecords.Description(calcRecDef),
                    Condition = AggregateCalcRecords.Condition(calcRecDef)
                };

                // Loaded with the owning record's hash, matching the Save in UpdateCalcRecord.
                FieldMapDocument document = _fieldMapService.Load(tfmDef, calcRecDef, recDef.HashCode);
                foreach (FieldMapEntry entry in document.Entries)
                {
                    calcRecordDto.Fields.Add(FieldMapDtoMapper.ToFieldDto(entry));
                }

                recordDto.CalcRecords.Add(calcRecordDto);
            }

            definitionDto.Records.Add(recordDto);
        }

        return definitionDto;
    }

    // Builds the document for a calc record: listed fields replace their stored entries, unlisted
    // fields keep the entries already stored for the calc record.
    private FieldMapDocument BuildCalcRecordDocument(TransformDefinition tfmDef, TransformRecordDefinition checkRecDef,
        TransformRecordDefinition calcRecDef, List<FieldMapFieldDto> fields)
    {
        // The stored map supplies the record hash and id, plus the entries of any field the
        // request does not list.
        FieldMapDocument existing = _fieldMapService.Load(tfmDef, calcRecDef, checkRecDef.HashCode);
        FieldMapDocument document = new()
        {
            RecordHash = existing.RecordHash,
            RecordId = existing.RecordId
        };

        // Example: stored entries are A, B, C, and the request lists B, D and B again, where D is
        // not a field of the calc record. D is dropped and the first B is added as selected. The
        // second B is skipped. A and C are then copied from the store, giving B, A, C.
        HashSet<string> listedHashes = new();
        foreach (FieldMapFieldDto dto in fields ?? new List<FieldMapFieldDto>())
        {
            // Entries with empty hashes, or for fields the calc record lacks, are dropped silently
            // instead of being rejected.
            if (string.IsNullOrEmpty(dto.FieldHash) || calcRecDef.FieldByHash(dto.FieldHash) == null)
            {
                continue;
            }

            // HashSet.Add returns false for a repeated hash, so only the first listing of a field
            // is kept.
            if (listedHashes.Add(dto.FieldHash))
            {
                // Every listed field is marked selected, whatever Selected value the DTO carries.
                document.Entries.Add(FieldMapDtoMapper.ToEntry(dto, selected: true));
            }
        }

        // Unlisted entries keep their stored order and come after the listed ones.
        foreach (FieldMapEntry entry in existing.Entries)
        {
            if (!listedHashes.Contains(entry.FieldHash))
            {
                document.Entries.Add(entry);
            }
        }

        return document;
    }

    private static TransformRecordDefinition GetCheckRecordByHash(TransformDefinition tfmDef, string recordHash)
    {
        // Checking existence first means an empty or unknown hash fails with an ArgumentException
        // that names it.
        if (string.IsNullOrEmpty(recordHash) || !tfmDef.HasRecordByHash(recordHash))
        {
            throw new ArgumentException($"Invalid record hash '{recordHash}'.");
        }

        return tfmDef.RecordDefByHash(recordHash);
    }

    private static TransformRecordDefinition GetCheckCalcRecord(TransformDefinition tfmDef, TransformRecordDefinition recDef, string calcRecordId)
    {
        // A null from GetById means the id is unknown under this record, and it is turned into an
        // ArgumentException naming the id.
        TransformRecordDefinition calcRecDef = AggregateCalcRecords.GetById(tfmDef, recDef, calcRecordId);
        if (calcRecDef == null)
        {
            throw new ArgumentException($"Invalid calc record id '{calcRecordId}'.");
        }

        return calcRecDef;
    }

    #endregion
}
