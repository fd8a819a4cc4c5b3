/*
 * Reads and writes the filter condition stored as an attribute on each record of a filter
 * transform. GetFilter lists every record with its condition. UpdateFilter writes conditions back
 * by record hash and then auto-saves the whole job definition.
 */
using Microsoft.AspNetCore.Mvc;
using Pelrobex.InternalServices.Integration.Controllers;
using Pelrobex.JobDefinition;
using Pelrobex.JobDefinition.Model;
using Pelrobex.Resources;

namespace Pelrobex.InternalServices.Integration.Transforms;

[Route("integration-api/filtertransform")]
public class FilterTransformController : LoadedDefinitionControllerBase
{
    public FilterTransformController(
        ILoadedJobDefinitionManager loadedJobDefinitionManager,
        IJobDefinitionLoader jobDefinitionLoader)
        : base(loadedJobDefinitionManager, jobDefinitionLoader)
    {
    }

    #region get operations

    [HttpGet, Route("getfilter")]
    public async Task<FilterDefinitionDto> GetFilter(string transformHash)
    {
        // The transform is looked up by hash in the currently loaded job definition.
        JobDefinition.JobDefinition jobDef = _loadedJobDefinitionManager.GetLoadedState().JobDefinition;
        TransformDefinition tfmDef = GetCheckTransformByHash(jobDef, transformHash);

        FilterDefinitionDto definitionDto = new()
        {
            Records = new List<FilterRecordCondition>()
        };

        // One entry per record, in the transform's own order; a record without the attribute
        // reports an empty condition instead of null.
        foreach (TransformRecordDefinition recDef in tfmDef)
        {
            definitionDto.Records.Add(new FilterRecordCondition
            {
                RecordHash = recDef.HashCode,
                RecordId = recDef.RecordId,
                Condition = recDef.RecordAttributeByName(GlobalResources.XML_ATTR_TFM_FLTR_CONDITION) ?? string.Empty
            });
        }

        return await Task.FromResult(definitionDto);
    }

    #endregion

    #region update

    [HttpPost, Route("updatefilter")]
    public async Task<UpdateTransformResult> UpdateFilter([FromBody] UpdateFilterRequest request)
    {
        JobDefinition.JobDefinition jobDef = _loadedJobDefinitionManager.GetLoadedState().JobDefinition;
        TransformDefinition tfmDef = GetCheckTransformByHash(jobDef, request.TransformHash);

        FilterDefinitionDto definitionDto = request.Filter;
        // A null Records list changes nothing but still leads to the auto-save and the OK result.
        if (definitionDto.Records != null)
        {
            foreach (FilterRecordCondition condition in definitionDto.Records)
            {
                // Records with empty or unknown hashes are skipped silently, and records the
                // request omits keep their condition.
                if (string.IsNullOrEmpty(condition.RecordHash) || !tfmDef.HasRecordByHash(condition.RecordHash))
                {
                    continue;
                }

                // A null condition is stored as an empty string, clearing it.
                tfmDef.RecordDefByHash(condition.RecordHash)
                    .SetAttribute(GlobalResources.XML_ATTR_TFM_FLTR_CONDITION, condition.Condition ?? string.Empty);
            }
        }

        await _jobDefinitionLoader.AutoSaveDefinition(jobDef);

        // OK is set to true on the only return path, so failures show up only as exceptions.
        return new UpdateTransformResult { OK = true };
    }

    #endregion
}
