/*
 * Checks the syntax of script code within a validation context; wholeFunction defaults to false.
 */
using System.Threading.Tasks;
using Pelrobex.IManWebUI.Blazor.Components.Editor;
using Pelrobex.JobDefinition.Model.ScriptEvaluator;

namespace Pelrobex.IManWebUI.Blazor.Services;

public interface IScriptDiagnosticsService
{
    Task<ScriptResult> CheckSyntaxAsync(string code, ScriptValidationContext context, bool wholeFunction = false);
}
