/*
 * Reads and edits a flatten transform's setup: the record it flattens to, a join type and a
 * v3-logic flag, all held as properties in the transform's Options. GetSetup also lists the record
 * ids of the parent transform and reports whether child transforms exist. ChangeFlattenTo and
 * ChangeJoinType each set one property and then auto-save the job definition.
 */
using Microsoft.AspNetCore.Mvc;
using Pelrobex.InternalServices.Integration.Controllers;
using Pelrobex.JobDefinition;
using Pelrobex.JobDefinition.Model;
using Pelrobex.Resources;

namespace Pelrobex.InternalServices.Integration.Transforms;

[Route("integration-api/flattentransform")]
public class FlattenTransformController : LoadedDefinitionControllerBase
{
    public FlattenTransformController(
        ILoadedJobDefinitionManager loadedJobDefinitionManager,
        IJobDefinitionLoader jobDefinitionLoader)
        : base(loadedJobDefinitionManager, jobDefinitionLoader)
    {
    }

    #region get operations

    [HttpGet, Route("getsetup")]
    public async Task<FlattenSetupDto> GetSetup(string transformHash)
    {
        JobDefinition.JobDefinition jobDef = _loadedJobDefinitionManager.GetLoadedState().JobDefinition;
        TransformDefinition tfmDef = GetCheckTransformByHash(jobDef, transformHash);

        // FlattenToRecordId is returned as the raw stored property, while JoinType and UseV3Logic
        // go through GetBooleanOption, so an unset option reads as false.
        FlattenSetupDto setupDto = new()
        {
            FlattenToRecordId = tfmDef.Options.GetProperty(GlobalResources.XML_ATTR_TFM_FLAT_FLATTEN_TO_OPT),
            HasChildTransforms = tfmDef.ChildrenTransforms.Count > 0,
            JoinType = GetBooleanOption(tfmDef, GlobalResources.XML_ATTR_TFM_FLAT_JOIN_TYPE_OPT),
            UseV3Logic = GetBooleanOption(tfmDef, GlobalResources.XML_ATTR_TFM_FLAT_USE_V3_OPT)
        };

        // Record ids come from the parent transform, not from this one.
        foreach (TransformRecordDefinition recDef in tfmDef.ParentTransform)
        {
            setupDto.ParentRecordIds.Add(recDef.RecordId);
        }

        return await Task.FromResult(setupDto);
    }

    #endregion

    #region flatten to

    [HttpPost, Route("changeflattento")]
    public async Task<UpdateTransformResult> ChangeFlattenTo([FromBody] ChangeFlattenToRequest request)
    {
        JobDefinition.JobDefinition jobDef = _loadedJobDefinitionManager.GetLoadedState().JobDefinition;
        TransformDefinition tfmDef = GetCheckTransformByHash(jobDef, request.TransformHash);

        // The record id is stored as sent, and nothing here ties it to a parent record.
        tfmDef.Options.SetProperty(GlobalResources.XML_ATTR_TFM_FLAT_FLATTEN_TO_OPT, request.FlattenToRecordId);

        await _jobDefinitionLoader.AutoSaveDefinition(jobDef);

        return new UpdateTransformResult { OK = true };
    }

    #endregion

    #region join type

    [HttpPost, Route("changejointype")]
    public async Task<UpdateTransformResult> ChangeJoinType([FromBody] ChangeFlattenJoinTypeRequest request)
    {
        JobDefinition.JobDefinition jobDef = _loadedJobDefinitionManager.GetLoadedState().JobDefinition;
        TransformDefinition tfmDef = GetCheckTransformByHash(jobDef, request.TransformHash);

        // The join type is written as its ToString() text, which GetSetup later reads back through
        // GetProperty<bool>.
        tfmDef.Options.SetProperty(GlobalResources.XML_ATTR_TFM_FLAT_JOIN_TYPE_OPT,
            request.JoinType.ToString());

        await _jobDefinitionLoader.AutoSaveDefinition(jobDef);

        return new UpdateTransformResult { OK = true };
    }

    #endregion

    #region helpers

    /// <summary>
    /// An absent property yields false without GetProperty&lt;bool&gt; being called, because
    /// &amp;&amp; short-circuits; a present one returns its typed value.
    /// </summary>
    private static bool GetBooleanOption(TransformDefinition tfmDef, string optionName)
    {
        return tfmDef.Options.HasProperty(optionName) && tfmDef.Options.GetProperty<bool>(optionName);
    }

    #endregion
}
