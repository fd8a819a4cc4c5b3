/*
 * Exposes a POST endpoint that checks the syntax of a VBScript transform function against the job
 * definition that is currently loaded. CheckSyntax validates the request and looks up the
 * transform by hash. It then normalizes line breaks and asks the evaluator from the loader to
 * parse the code. A successful parse returns an OK result, and a VBScriptParseException becomes a
 * failed result carrying the error's line and column.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using System.Web.Http;
using Pelrobex.IManWebUI.Resources;
using Pelrobex.JobDefinition;
using Pelrobex.JobDefinition.Model.ScriptEvaluator;
using Pelrobex.Resources;
using Pelrobex.Scripting.Eval.VbScript;

namespace Pelrobex.IManWebUI.VBScriptEvaluator
{
    // the Web API's result (Line and Column), not the script-evaluator service's own ScriptResult in Pelrobex.IManWebUI
    using ScriptResult = Pelrobex.JobDefinition.Model.ScriptEvaluator.ScriptResult;

    [RoutePrefix("api/scriptEvaluator")]
    public class ScriptEvaluatorController : ApiController
    {
        readonly VbScriptEvaluatorLoader _vbScriptEvaluatorLoader;
        readonly ILoadedJobDefinitionManager _loadedJobDefinitionManager;

        public ScriptEvaluatorController(VbScriptEvaluatorLoader vbScriptEvaluatorLoader, ILoadedJobDefinitionManager loadedJobDefinitionManager)
        {
            _vbScriptEvaluatorLoader = vbScriptEvaluatorLoader;
            _loadedJobDefinitionManager = loadedJobDefinitionManager;
        }

        [HttpPost]
        [Route("checkSyntax")]
        public async Task<ScriptResult> CheckSyntax([FromBody] CheckSyntaxRequest request)
        {
            // TransformHash is rejected only when null or empty, but RecordId is also rejected
            // when it is whitespace; either case returns a failed result rather than throwing.
            if (string.IsNullOrEmpty(request.TransformHash )|| string.IsNullOrWhiteSpace(request.RecordId))
            {
                return new ScriptResult() { OK = false, Message = Pelrobex.IManWebUI.Resources.Exceptions.VBSCRIPT_EVAL_INVALID_REQUEST };
            }
            TransformDefinition transform = _loadedJobDefinitionManager.GetLoadedState().JobDefinition.TransformDefinitionByHash(request.TransformHash);
            try
            {
                // Each \n becomes Environment.NewLine before parsing, so on Windows "x=1\ny=2"
                // becomes "x=1\r\ny=2".
                request.FunctionCode = request.FunctionCode.Replace("\n", Environment.NewLine);
                _vbScriptEvaluatorLoader.Get().CanParseString(transform, request.RecordId, request.ExistingField, request.RenamedField, request.FunctionCode);

                return await Task.FromResult(new ScriptResult() { OK = true, Message = GlobalResources.VBSCRIPT_EVAL_CTL_EXCEPTION_TEXT_OK });
            }
            catch (VBScriptParseException vbSyntaxException)
            {
                // Only parse errors are caught here; Line and Column are returned alongside the
                // formatted message so the caller can locate the error.
                return new ScriptResult() { OK = false, Message = String.Format(GlobalResources.VBSCRIPT_EVAL_CTL_EXCEPTION_TEXT_ERR_FORMAT, vbSyntaxException.Column.ToString(), vbSyntaxException.Message), Line = vbSyntaxException.Line, Column = vbSyntaxException.Column };
            }
        }

    }
}
