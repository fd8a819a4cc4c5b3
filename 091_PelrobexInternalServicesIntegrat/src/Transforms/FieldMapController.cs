/*
 * Serves a transform's field map to an editor and saves the edited map back. A read builds one DTO
 * per record from entries loaded through FieldMapService, plus a definition token computed from
 * the transform. An update must return that token and is rejected if the token no longer matches.
 * Otherwise it saves each submitted record's document and auto-saves the job definition. The
 * response carries a rebuilt map with a fresh token and, when any save reported revisions or a
 * renamed record, the hashes of all descendant transforms.
 */
using Microsoft.AspNetCore.Mvc;
using Pelrobex.InternalServices.Integration.Controllers;
using Pelrobex.JobDefinition;
using Pelrobex.JobDefinition.FieldMaps;
using Pelrobex.JobDefinition.Model;

namespace Pelrobex.InternalServices.Integration.Transforms;

[Route("integration-api/fieldmap")]
public class FieldMapController : LoadedDefinitionControllerBase
{
    /// <summary>
    /// Message for the bad-request error raised when no token is sent; the stale message below goes
    /// with a conflict error.
    /// </summary>
    private const string TOKEN_REQUIRED_MESSAGE = "The update did not carry the field map's definition token; reload the field map and retry.";
    private const string STALE_TOKEN_MESSAGE = "The transform's fields were changed by another editor or an upstream save since this field map was loaded; it must be reloaded before saving.";

    private readonly FieldMapService _fieldMapService;

    public FieldMapController(
        ILoadedJobDefinitionManager loadedJobDefinitionManager,
        IJobDefinitionLoader jobDefinitionLoader,
        FieldMapService fieldMapService)
        : base(loadedJobDefinitionManager, jobDefinitionLoader)
    {
        _fieldMapService = fieldMapService;
    }

    #region get operations

    [HttpGet, Route("get")]
    public async Task<FieldMapDto> Get(string transformHash)
    {
        TransformDefinition tfmDef = ResolveTransform(transformHash, out _);
        return await Task.FromResult(BuildFieldMapDto(tfmDef));
    }

    #endregion

    #region update

    [HttpPost, Route("update")]
    public async Task<UpdateFieldMapResponse> Update([FromBody] UpdateFieldMapRequest request)
    {
        TransformDefinition tfmDef = ResolveTransform(request.TransformHash, out JobDefinition.JobDefinition jobDef);
        // Runs before any document is built, so a missing or stale token leaves the definition
        // untouched.
        CheckDefinitionToken(tfmDef, request.DefinitionToken);

        // Records whose hash the transform does not know are dropped here, so the loops below only
        // see known records.
        List<FieldMapDocument> documents = ToDocuments(tfmDef, request.Records);

        // First pass: every document is saved with revision propagation switched off, before the
        // guarded pass below saves the same documents again without that switch.
        foreach (FieldMapDocument document in documents)
        {
            _fieldMapService.Save(tfmDef, document.RecordHash, document,
                new FieldMapSaveOptions { Force = true, PropagateRevisions = false });
        }

        // The flag that comes out of RunGuarded decides whether child transforms are listed in the
        // response.
        bool childRefreshRequired = RunGuarded(jobDef, delegate
        {
            bool refresh = false;
            foreach (FieldMapDocument document in documents)
            {
                FieldMapSaveResult result = _fieldMapService.Save(tfmDef, document.RecordHash, document,
                    new FieldMapSaveOptions { Force = true });
                // The flag becomes true once any save reports a revision or a renamed record, and
                // then stays true.
                refresh = refresh || result.Revisions.Count > 0 || result.RecordRenamed;
            }

            return refresh;
        });

        await _jobDefinitionLoader.AutoSaveDefinition(jobDef);

        // The rebuilt map carries a new token, so the client can save again without reloading;
        // ChildTransformHashes is an empty list, not null, when nothing needs a refresh.
        return new UpdateFieldMapResponse
        {
            FieldMap = BuildFieldMapDto(tfmDef),
            ChildTransformHashes = childRefreshRequired
                ? tfmDef.DescendentTransformHashes()
                : new List<string>()
        };
    }

    // The field map editor sends back the token it loaded with; a mismatch means the transform's
    // fields changed since the load, and saving the stale set would revert those changes.
    private void CheckDefinitionToken(TransformDefinition tfmDef, string suppliedToken)
    {
        // Null and empty tokens are both treated as missing.
        if (string.IsNullOrEmpty(suppliedToken))
        {
            throw BadRequestException(TOKEN_REQUIRED_MESSAGE);
        }

        // Compared as an exact, case-sensitive string against a token freshly computed from the
        // current transform.
        if (suppliedToken != _fieldMapService.ComputeDefinitionToken(tfmDef))
        {
            throw ConflictException(STALE_TOKEN_MESSAGE);
        }
    }

    #endregion

    #region helpers

    private FieldMapDto BuildFieldMapDto(TransformDefinition tfmDef)
    {
        FieldMapSchema schema = _fieldMapService.SchemaFor(tfmDef);
        // The token set here is the value CheckDefinitionToken expects back on update.
        FieldMapDto definitionDto = new()
        {
            TransformHash = tfmDef.HashCode,
            Capabilities = (int)schema.Capabilities,
            DefinitionToken = _fieldMapService.ComputeDefinitionToken(tfmDef)
        };
        definitionDto.Columns.AddRange(FieldMapDtoMapper.ToColumnDtos(schema));

        foreach (TransformRecordDefinition recDef in tfmDef)
        {
            FieldMapDocument document = _fieldMapService.Load(tfmDef, recDef.HashCode);
            // Record hash and id come from the loaded document rather than recDef; capabilities
            // are computed per record by RecordId.
            FieldMapRecordDto recordDto = new()
            {
                RecordHash = document.RecordHash,
                RecordId = document.RecordId,
                Capabilities = (int)schema.CapabilitiesForRecord(tfmDef, recDef.RecordId)
            };

            foreach (FieldMapEntry entry in document.Entries)
            {
                recordDto.Fields.Add(FieldMapDtoMapper.ToFieldDto(entry));
            }

            definitionDto.Records.Add(recordDto);
        }

        return definitionDto;
    }

    private static List<FieldMapDocument> ToDocuments(TransformDefinition tfmDef, List<FieldMapRecordDto> records)
    {
        List<FieldMapDocument> documents = new();
        foreach (FieldMapRecordDto recordDto in records ?? new List<FieldMapRecordDto>())
        {
            // Empty or unknown record hashes are skipped without error.
            if (string.IsNullOrEmpty(recordDto.RecordHash) || !tfmDef.HasRecordByHash(recordDto.RecordHash))
            {
                continue;
            }

            documents.Add(ToDocument(recordDto));
        }

        return documents;
    }

    private static FieldMapDocument ToDocument(FieldMapRecordDto record)
    {
        FieldMapDocument document = new()
        {
            RecordHash = record.RecordHash,
            RecordId = record.RecordId
        };

        // Unlike aggregate calc records, each field keeps the Selected flag the client sent; a
        // null Fields list gives a document with no entries.
        foreach (FieldMapFieldDto fieldDto in record.Fields ?? new List<FieldMapFieldDto>())
        {
            document.Entries.Add(FieldMapDtoMapper.ToEntry(fieldDto, selected: fieldDto.Selected));
        }

        // Attributes are copied by key, and a null dictionary adds none.
        foreach (KeyValuePair<string, string> attribute in record.RecordAttributes ?? new Dictionary<string, string>())
        {
            document.RecordAttributes[attribute.Key] = attribute.Value;
        }

        return document;
    }

    #endregion
}
