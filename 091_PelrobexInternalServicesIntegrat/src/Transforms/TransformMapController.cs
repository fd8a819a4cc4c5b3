/*
 * Serves two POST endpoints that edit fields of a Map transform inside the currently loaded job
 * definition. Both follow the same path: validate the body, fetch the loaded definition, find the
 * transform by hash, require it to be a Map, pick the target record (the top record when RecordId
 * is blank), check the field name, and, when scripting is enabled, test-parse the VBScript
 * expression. The writes and the awaited auto-save come only after all of these checks. Every
 * outcome, including exceptions thrown inside the actions, is returned as a TransformEditResult
 * rather than an HTTP error status.
 */
using Microsoft.AspNetCore.Mvc;
using Pelrobex.InternalServices.Integration.Controllers;
using Pelrobex.JobDefinition;
using Pelrobex.JobDefinition.Model;
using Pelrobex.JobDefinition.Model.TransformMap;
using Pelrobex.Resources;

namespace Pelrobex.InternalServices.Integration.Transforms
{
    /// <summary>
    /// Routes under integration-api/transformmap. ServiceFilter resolves LoadedDefinitionGateFilter
    /// from the DI container, so that filter must be registered as a service for requests to reach
    /// these actions.
    /// </summary>
    [Route("integration-api/transformmap")]
    [ServiceFilter(typeof(LoadedDefinitionGateFilter))]
    public class TransformMapController : ControllerBase
    {
        /// <summary>
        /// Supplies the in-memory job definition that both actions read and edit; a null
        /// JobDefinition is reported as no integration being loaded.
        /// </summary>
        private readonly ILoadedJobDefinitionManager _loadedJobDefinitionManager;
        /// <summary>
        /// Persists the edited definition through AutoSaveDefinition after each accepted change.
        /// </summary>
        private readonly IJobDefinitionLoader _jobDefinitionLoader;
        /// <summary>
        /// Get() returns the VBScript evaluator, used here only to test-parse expressions before
        /// they are stored.
        /// </summary>
        private readonly VbScriptEvaluatorLoader _vbScriptEvaluatorLoader;
        /// <summary>
        /// This instance writes the edited field table back into the transform; building the table
        /// uses the static TableTransformAdapter.GenerateTable instead.
        /// </summary>
        private readonly TableTransformAdapter _tableTransformAdapter;
        /// <summary>
        /// Produces the per-transform adapter that AddField passes to both GenerateTable and
        /// SaveFieldMapTableToTransform.
        /// </summary>
        private readonly ITableAdapterFactory _tableAdapterFactory;

        public TransformMapController(
            ILoadedJobDefinitionManager loadedJobDefinitionManager,
            IJobDefinitionLoader         jobDefinitionLoader,
            VbScriptEvaluatorLoader      vbScriptEvaluatorLoader,
            TableTransformAdapter        tableTransformAdapter,
            ITableAdapterFactory         tableAdapterFactory)
        {
            _loadedJobDefinitionManager = loadedJobDefinitionManager;
            _jobDefinitionLoader        = jobDefinitionLoader;
            _vbScriptEvaluatorLoader    = vbScriptEvaluatorLoader;
            _tableTransformAdapter      = tableTransformAdapter;
            _tableAdapterFactory        = tableAdapterFactory;
        }

        /// <summary>
        /// Sets the script flag and expression on an existing field. FieldId names the field;
        /// RecordId optionally names the record and falls back to the top record when blank.
        /// </summary>
        [HttpPost]
        [Route("saveFieldExpression")]
        public async Task<TransformEditResult> SaveFieldExpression([FromBody] SaveFieldExpressionRequest request)
        {
            try
            {
                // A null body and a blank hash give the same message, and the result carries a
                // null hash because no usable one was supplied.
                if (request == null || string.IsNullOrWhiteSpace(request.TransformHash))
                    return Fail(null, "TransformHash is required.");
                if (string.IsNullOrWhiteSpace(request.FieldId))
                    return Fail(request.TransformHash, "FieldId is required.");

                var jobDef = _loadedJobDefinitionManager.GetLoadedState().JobDefinition;
                if (jobDef == null)
                    return Fail(request.TransformHash, "No integration is currently loaded.");

                if (!jobDef.HasTransformByHash(request.TransformHash))
                    return Fail(request.TransformHash, "Transform not found.");

                var tfmDef = jobDef.TransformDefinitionByHash(request.TransformHash);
                // Only Map transforms are edited here; any other transform type is rejected before
                // records are looked up.
                if (tfmDef.TransformType != TransformTypes.eMap)
                    return Fail(request.TransformHash, "Tool only applies to Map transforms.");

                TransformRecordDefinition targetRecord;
                if (string.IsNullOrWhiteSpace(request.RecordId))
                {
                    targetRecord = tfmDef.TopRecordDefinition;
                    if (targetRecord == null)
                        return Fail(request.TransformHash, "Transform has no records.");
                }
                else
                {
                    // An unknown RecordId is answered with the list of valid record ids, so the
                    // caller can correct the request.
                    targetRecord = tfmDef.RecordDefById(request.RecordId);
                    if (targetRecord == null)
                        return Fail(request.TransformHash,
                            $"Record not found. Available record IDs: [{string.Join(", ", tfmDef.RecordIdList())}].");
                }

                // The field must already exist; the error lists the record's field names.
                if (!targetRecord.HasField(request.FieldId))
                    return Fail(request.TransformHash,
                        $"Field not found in record '{targetRecord.RecordId}'. Available field names: [{string.Join(", ", targetRecord.FieldIds())}].");

                var targetField = targetRecord.FieldByName(request.FieldId);

                // With scripting off, the expression is stored without parsing, so plain text or
                // an empty value is accepted.
                if (request.EnableScript)
                {
                    try
                    {
                        // Bare \n breaks from the client become Environment.NewLine before
                        // parsing, so on Windows "a\nb" is parsed as "a\r\nb". A null expression
                        // is parsed as the empty string.
                        var normalised = (request.FieldExpression ?? string.Empty).Replace("\n", Environment.NewLine);
                        // The field id is passed as both name arguments. A parse failure surfaces
                        // as VBScriptParseException, and the call's return value is not consulted.
                        _vbScriptEvaluatorLoader.Get().CanParseString(
                            tfmDef, targetRecord.RecordId, request.FieldId, request.FieldId, normalised);
                    }
                    catch (Pelrobex.Scripting.Eval.VbScript.VBScriptParseException ex)
                    {
                        // Only parse errors get a line-and-column message; other evaluator
                        // exceptions fall through to the outer catch and report just their
                        // message.
                        return Fail(request.TransformHash,
                            $"VBScript parse error at line {ex.Line}, column {ex.Column}: {ex.Message}");
                    }
                }

                // The flag and the text are written as a pair from the request, and a null
                // expression is stored as an empty string.
                targetField.SetAttribute(GlobalResources.XML_ATTR_FLD_IS_EVAL, request.EnableScript);
                targetField.SetAttribute(GlobalResources.XML_ATTR_FLD_EVAL_VALUE, request.FieldExpression ?? string.Empty);

                // The save is awaited before replying. A save failure is caught below and returned
                // as a failed result, although the field attributes in memory have already
                // changed.
                await _jobDefinitionLoader.AutoSaveDefinition(jobDef);

                return new TransformEditResult
                {
                    IsOK          = true,
                    TransformHash = tfmDef.HashCode,
                    Error         = null,
                };
            }
            catch (Exception ex)
            {
                // Any other exception becomes a failed result carrying its message; the ?. keeps
                // this path from throwing again.
                return Fail(request?.TransformHash, ex.Message);
            }
        }

        /// <summary>
        /// Appends a new field to a Map transform's record, optionally as a VBScript expression. It
        /// round-trips the record's field map through a DataTable.
        /// </summary>
        [HttpPost]
        [Route("addField")]
        public async Task<TransformEditResult> AddField([FromBody] AddFieldRequest request)
        {
            try
            {
                if (request == null || string.IsNullOrWhiteSpace(request.TransformHash))
                    return Fail(null, "TransformHash is required.");
                if (string.IsNullOrWhiteSpace(request.NewFieldId))
                    return Fail(request.TransformHash, "NewFieldId is required.");

                var jobDef = _loadedJobDefinitionManager.GetLoadedState().JobDefinition;
                if (jobDef == null)
                    return Fail(request.TransformHash, "No integration is currently loaded.");

                if (!jobDef.HasTransformByHash(request.TransformHash))
                    return Fail(request.TransformHash, "Transform not found.");

                var tfmDef = jobDef.TransformDefinitionByHash(request.TransformHash);
                if (tfmDef.TransformType != TransformTypes.eMap)
                    return Fail(request.TransformHash, "Tool only applies to Map transforms.");

                TransformRecordDefinition targetRecord;
                if (string.IsNullOrWhiteSpace(request.RecordId))
                {
                    targetRecord = tfmDef.TopRecordDefinition;
                    if (targetRecord == null)
                        return Fail(request.TransformHash, "Transform has no records.");
                }
                else
                {
                    targetRecord = tfmDef.RecordDefById(request.RecordId);
                    if (targetRecord == null)
                        return Fail(request.TransformHash,
                            $"Record not found. Available record IDs: [{string.Join(", ", tfmDef.RecordIdList())}].");
                }

                // Field names must be unique within a record; a duplicate is rejected and the
                // existing names are listed.
                if (targetRecord.HasField(request.NewFieldId))
                    return Fail(request.TransformHash,
                        $"Field '{request.NewFieldId}' already exists in record '{targetRecord.RecordId}'. Existing field names: [{string.Join(", ", targetRecord.FieldIds())}].");

                if (request.EnableScript)
                {
                    try
                    {
                        var normalised = (request.FieldExpression ?? string.Empty).Replace("\n", Environment.NewLine);
                        _vbScriptEvaluatorLoader.Get().CanParseString(
                            tfmDef, targetRecord.RecordId, request.NewFieldId, request.NewFieldId, normalised);
                    }
                    catch (Pelrobex.Scripting.Eval.VbScript.VBScriptParseException ex)
                    {
                        return Fail(request.TransformHash,
                            $"VBScript parse error at line {ex.Line}, column {ex.Column}: {ex.Message}");
                    }
                }

                // The record's fields are rendered into a table, the new row is appended, and the
                // whole table is saved back. The same adapter instance is passed to both
                // generation and save.
                var adapter       = _tableAdapterFactory.Get(tfmDef);
                var table         = TableTransformAdapter.GenerateTable(tfmDef, adapter, targetRecord, targetRecord.HashCode);
                var newRow        = table.NewRow();
                    // The new field's hash is generated by the target record. Each column name
                    // must exist in the generated table; otherwise the DataRow indexer throws an
                    // ArgumentException, which the outer catch reports.
                    newRow["hashcode"]                                = targetRecord.CreateFieldHashCode();
                    newRow[GlobalResources.XML_ATTR_FLD_NAME]         = request.NewFieldId;
                    newRow[GlobalResources.XML_ATTR_IMPORT_FLD_NAME]  = string.Empty;
                    // FieldType is cast straight to IntManFieldTypeEnum and stored as its
                    // converted string. C# does not range-check this cast, so an unknown number
                    // reaches ConvertToString unchanged.
                    newRow[GlobalResources.XML_GENERIC_TYPE_ATTR]     = ResourceEnumConverter.ConvertToString((IntManFieldTypeEnum)request.FieldType);
                    newRow[GlobalResources.XML_ATTR_FLD_IS_EVAL]      = request.EnableScript;
                    newRow[GlobalResources.XML_ATTR_FLD_EVAL_VALUE]   = request.FieldExpression ?? string.Empty;
                    // A new field starts with log key 0 and an empty import field name.
                    newRow[GlobalResources.XML_ATTR_LOG_DEF_FLD_LOGKEY] = 0;
                    table.Rows.Add(newRow);

                // Writes the table, now including the new row, into the transform before the
                // definition is auto-saved.
                _tableTransformAdapter.SaveFieldMapTableToTransform(tfmDef, adapter, table, true);

                await _jobDefinitionLoader.AutoSaveDefinition(jobDef);

                // Unlike SaveFieldExpression, the success result also returns the new field id.
                return new TransformEditResult
                {
                    IsOK          = true,
                    TransformHash = tfmDef.HashCode,
                    FieldId       = request.NewFieldId,
                    Error         = null,
                };
            }
            catch (Exception ex)
            {
                return Fail(request?.TransformHash, ex.Message);
            }
        }

        /// <summary>
        /// Builds the failure shape shared by both actions: IsOK false, with the message in Error.
        /// </summary>
        private static TransformEditResult Fail(string transformHash, string error)
            => new TransformEditResult { IsOK = false, TransformHash = transformHash, Error = error };
    }
}
