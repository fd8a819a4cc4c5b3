/*
 * Web service that checks the syntax of a VBScript function typed in the browser and reports the
 * outcome as JSON. The transform is found by hash in the session's job definition. The session's
 * designer evaluator then parses the code in the context of that transform, record and field
 * names.
 */
using System;
using System.Web;
using System.Web.Services;
using System.ServiceModel;
using System.Data.SqlClient;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Pelrobex.Utils.Xml;
using Pelrobex.Scripting.Eval.VbScript;
using Pelrobex.IManWebUI;
using System.ServiceModel.Activation;
using Pelrobex.Resources;

namespace Pelrobex.IManWebUI
{
    public class ScriptResult
    {
        public bool OK { get; set; }

        public string Message { get; set; }
    }
    
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Required)]
    [ServiceBehavior(IncludeExceptionDetailInFaults = true)]
    public class ScriptEvaluatorService : IScriptEvaluatorService
    {
        public string CheckSyntax(string transformHash, string recordId, string existingField, string renamedField, string functionCode)
        {
            var transform = HttpSessionHelper.JobDefinition.TransformDefinitionByHash(transformHash);

            try
            {
                // Bare line feeds from the client become Environment.NewLine before parsing, so
                // "a\nb" becomes "a\r\nb" on Windows.
                functionCode = functionCode.Replace("\n", Environment.NewLine);
                HttpSessionHelper.DesignerManager.VBScriptExpressionEvaluator.CanParseString(transform, recordId, existingField, renamedField, functionCode);
                return JSONConverter.SerializeObject(new ScriptResult() { OK = true, Message = GlobalResources.VBSCRIPT_EVAL_CTL_EXCEPTION_TEXT_OK });
            }
            catch (VBScriptParseException pe)
            {
                // Only parse errors turn into an OK=false result, with the line, column and
                // message placed into the resource format. Any other exception leaves the method.
                return JSONConverter.SerializeObject(new ScriptResult() { OK = false,
                    Message = string.Format(GlobalResources.VBSCRIPT_EVAL_CTL_EXCEPTION_TEXT_ERR_FORMAT, pe.Line.ToString(), pe.Column.ToString(), pe.Message) });
            }
        }
    }
}
