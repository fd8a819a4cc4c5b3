using Microsoft.AspNetCore.Mvc;
using Pelrobex.InternalServices.Integration.Controllers;
using Pelrobex.JobDefinition;
using Pelrobex.JobDefinition.Model;

namespace Pelrobex.InternalServices.Integration.Readers;

/// <summary>
/// Drives the client record field panel: reports the fields
/// defined on each record of a transform so the panel can present the
/// record/field hierarchy.
/// </summary>
[Route("integration-api/transformfields")]
public class TransformFieldsController : LoadedDefinitionControllerBase
{
    public TransformFieldsController(
        ILoadedJobDefinitionManager loadedJobDefinitionManager,
        IJobDefinitionLoader jobDefinitionLoader)
        : base(loadedJobDefinitionManager, jobDefinitionLoader)
    {
    }

    /// <summary>
    /// Lists the record definitions of the identified transform and the
    /// fields defined upon each, in declaration order.
    /// </summary>
    [HttpGet]
    [Route("get")]
    public async Task<TransformFieldsDto> Get(string transformHash)
    {
        // This uses the currently loaded job definition rather than resolving it through the
        // transform hash.
        var jobDef = _loadedJobDefinitionManager.GetLoadedState().JobDefinition;
        var tfmDef = GetCheckTransformByHash(jobDef, transformHash);

        var dto = new TransformFieldsDto { TransformHash = tfmDef.HashCode };

        // Records are listed in the transform's own enumeration order, and fields in each record's
        // enumeration order.
        foreach (TransformRecordDefinition recDef in tfmDef)
        {
            var recordDto = new TransformFieldsRecordDto { RecordId = recDef.RecordId };

            foreach (TransformRecordField field in recDef)
            {
                recordDto.Fields.Add(new TransformFieldDto
                {
                    Name = field.Name,
                    DataType = (int)field.Type,
                });
            }

            dto.Records.Add(recordDto);
        }

        return await Task.FromResult(dto);
    }

}
