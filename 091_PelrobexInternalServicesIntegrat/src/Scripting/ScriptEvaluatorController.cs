/*
 * Serves the script editor's HTTP calls: syntax checks of VBScript code, a catalogue of callable
 * functions, and the field list of a transform record. The two syntax endpoints report empty code
 * as valid and turn a VBScriptParseException into a ScriptResult carrying its Line and Column
 * rather than failing the request. Only CheckSyntax and GetFields resolve a transform from the
 * currently loaded job definition, read from the manager on each request. CheckSyntaxStandalone
 * and GetFunctions need only the evaluator obtained through the loader.
 */
using Microsoft.AspNetCore.Mvc;
using Pelrobex.InternalServices.Integration.Controllers;
using Pelrobex.JobDefinition;
using Pelrobex.JobDefinition.Model.ScriptEvaluator;
using Pelrobex.Resources;
using Pelrobex.Scripting.Eval.VbScript;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelrobex.InternalServices.Integration.Scripting
{
    /// <summary>
    /// Script evaluator API
    /// </summary>
    [Route("integration-api/scriptEvaluator")]
    [ServiceFilter(typeof(LoadedDefinitionGateFilter))]
    public class ScriptEvaluatorController : ControllerBase
    {
        /// <summary>
        /// Its Get() is called on every request to obtain the evaluator used for parsing and for
        /// the function catalogue.
        /// </summary>
        private readonly VbScriptEvaluatorLoader _vbScriptEvaluatorLoader;
        private readonly ILoadedJobDefinitionManager _loadedJobDefinitionManager;

        public ScriptEvaluatorController(VbScriptEvaluatorLoader vbScriptEvaluatorLoader, ILoadedJobDefinitionManager loadedJobDefinitionManager)
        {
            _vbScriptEvaluatorLoader = vbScriptEvaluatorLoader;
            _loadedJobDefinitionManager = loadedJobDefinitionManager;
        }

        /// <summary>
        /// Checks script syntax.
        /// </summary>
        [HttpPost]
        [Route("checkSyntax")]
        public async Task<ScriptResult> CheckSyntax([FromBody] CheckSyntaxRequest request)
        {
            // Nothing to parse counts as success, so an empty editor shows no error.
            if (request == null || string.IsNullOrWhiteSpace(request.FunctionCode))
                return new ScriptResult() { OK = true, Message = GlobalResources.VBSCRIPT_EVAL_CTL_EXCEPTION_TEXT_OK };

            // The contextual parse needs both the transform and the record, so a request missing
            // either is rejected before the definition is touched.
            bool idsFound = !string.IsNullOrEmpty(request.TransformHash) && !string.IsNullOrWhiteSpace(request.RecordId);
            if (!idsFound)
                return new ScriptResult() { OK = false, Message = Design.Resources.Exceptions.VBSCRIPT_EVAL_INVALID_REQUEST };

            Pelrobex.JobDefinition.JobDefinition jobDef = _loadedJobDefinitionManager.GetLoadedState().JobDefinition;
            TransformDefinition tfmDef = jobDef.TransformDefinitionByHash(request.TransformHash);
            try
            {
                // Bare line feeds from the client become the platform line break before parsing,
                // e.g. "a\nb" becomes "a\r\nb" on Windows. This also rewrites the request object
                // itself.
                request.FunctionCode = request.FunctionCode.Replace("\n", Environment.NewLine);
                // Success is judged only by the absence of a VBScriptParseException; any other
                // exception type propagates out of the action.
                _vbScriptEvaluatorLoader.Get().CanParseString(tfmDef, request.RecordId, request.ExistingField, request.RenamedField, request.FunctionCode);
                return await Task.FromResult(new ScriptResult() { OK = true, Message = GlobalResources.VBSCRIPT_EVAL_CTL_EXCEPTION_TEXT_OK });
            }
            catch (VBScriptParseException ex)
            {
                // The control code expects Line and Column in the model, will display underlined in the editor
                return new ScriptResult() { OK = false, Message = string.Format(GlobalResources.VBSCRIPT_EVAL_CTL_EXCEPTION_TEXT_ERR_FORMAT, ex.Column.ToString(), ex.Message), Line = ex.Line, Column = ex.Column };
            }
        }

        /// <summary>
        /// Checks syntax for standalone script code.
        /// </summary>
        [HttpPost]
        [Route("checkSyntaxStandalone")]
        public async Task<ScriptResult> CheckSyntaxStandalone([FromBody] CheckSyntaxRequest request)
        {
            if (request == null || string.IsNullOrWhiteSpace(request.FunctionCode))
                return new ScriptResult() { OK = true, Message = GlobalResources.VBSCRIPT_EVAL_CTL_EXCEPTION_TEXT_OK };
            try
            {
                string code = request.FunctionCode.Replace("\n", Environment.NewLine);
                // WholeFunction chooses between parsing the code as a complete function and
                // parsing it as a bare statement string.
                if (request.WholeFunction) _vbScriptEvaluatorLoader.Get().CanParseWholeFunction(code);
                else _vbScriptEvaluatorLoader.Get().CanParseString(code);
                return await Task.FromResult(new ScriptResult() { OK = true, Message = GlobalResources.VBSCRIPT_EVAL_CTL_EXCEPTION_TEXT_OK });
            }
            catch (VBScriptParseException ex)
            {
                // The column goes into the formatted message as text, and Line and Column are also
                // returned as numbers.
                return new ScriptResult() { OK = false, Message = string.Format(GlobalResources.VBSCRIPT_EVAL_CTL_EXCEPTION_TEXT_ERR_FORMAT, ex.Column.ToString(), ex.Message), Line = ex.Line, Column = ex.Column };
            }
        }

        /// <summary>
        /// Returns the result of calling the GetFunctionCatalogue method on the VbScriptEvaluator component.
        /// </summary>
        [HttpGet]
        [Route("functions")]
        public async Task<IEnumerable<FunctionCatalogueEntry>> GetFunctions()
        {
            // Each catalogue entry is copied into a transport object, with arguments kept in their
            // original order.
            IReadOnlyList<Pelrobex.Scripting.Eval.VbScript.VbScriptFunctionInfo> functions = _vbScriptEvaluatorLoader.Get().GetFunctionCatalogue();
            var result = functions.Select(f => new FunctionCatalogueEntry()
            {
                Name = f.Name,
                Arguments = f.Arguments.Select(a => new FunctionCatalogueArgument() { Name = a.Name, IsOptional = a.IsOptional, IsParamArray = a.IsParamArray }).ToArray(),
                IsParenless = f.IsParenless,
                Source = f.Source,
                Description = f.Description
            }).OrderBy(f => f.Name, StringComparer.OrdinalIgnoreCase).ToList();
            return await Task.FromResult(result);
        }

        /// <summary>
        /// Returns the field names for the given transform definition record, for use in the script editor's "Fields" dropdown.
        /// </summary>
        [HttpPost]
        [Route("fields")]
        public async Task<IEnumerable<FieldCatalogueEntry>> GetFields([FromBody] FieldCatalogueRequest request)
        {
            // One shared empty list is the answer for every case that finds no fields.
            var result = new List<FieldCatalogueEntry>();
            // Missing input yields an empty list instead of an error, so the editor's dropdown is
            // simply empty.
            if (request == null || string.IsNullOrWhiteSpace(request.TransformHash) || string.IsNullOrWhiteSpace(request.RecordId))
                return await Task.FromResult(result);
            try
            {
                Pelrobex.JobDefinition.JobDefinition jobDef = _loadedJobDefinitionManager.GetLoadedState().JobDefinition;
                TransformDefinition tfmDef = jobDef.TransformDefinitionByHash(request.TransformHash);
                // An unknown transform hash or record id also returns the empty list.
                if (tfmDef == null) return await Task.FromResult(result);
                TransformRecordDefinition recordDef = tfmDef.RecordDefById(request.RecordId);
                if (recordDef == null) return await Task.FromResult(result);
                // Entries follow the order FieldIds() yields, each field's type sent as its
                // ToString() text.
                foreach (string fieldId in recordDef.FieldIds())
                {
                    TransformRecordField field = recordDef.FieldByName(fieldId);
                    result.Add(new FieldCatalogueEntry() { Name = fieldId, Type = field.Type.ToString() });
                }
            }
            catch (Exception) { return await Task.FromResult(new List<FieldCatalogueEntry>()); }
            return await Task.FromResult(result);
        }
    }
}
