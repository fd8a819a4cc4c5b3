/*
 * Backs an edit form for a custom function. Each body edit stores the new text, re-derives the
 * parameter names from the parentheses on the first line, and keeps any values already entered for
 * names that are still present. ExecTest sends the body and the current name/value pairs to the
 * entity-check processor under "CustomScriptCheck", keeps the result for display, and throws the
 * result's message when either the check or the syntax flag is false.
 */
using System.ComponentModel.Design;
using System.Linq.Expressions;
using System.Web;
using Fluxor;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Web;
using Pelrobex.Connectors;
using Pelrobex.Data.Model.Function;
using Pelrobex.IManWebUI.Blazor.Components.Editor;
using Pelrobex.IManWebUI.Blazor.Data;
using Pelrobex.IManWebUI.Blazor.States;
using Pelrobex.IManWebUI.Blazor.Utils;
using Pelrobex.InternalServices.EntityCheck.Model;
using Pelrobex.Log.Model;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Syncfusion.Blazor.Buttons;
using Syncfusion.Blazor.Grids;
using Syncfusion.Blazor.Inputs;

namespace Pelrobex.IManWebUI.Blazor.Pages.Setup;

public partial class CustomFunctionEditForm : ComponentBase
{
    [Inject] protected IEntityCheckRequestProcessor EntityCheckRequestProcessor { get; set; } = default!;

    [Parameter] public FunctionsDto CustomFunction { get; set; }
    /// <summary>
    /// Cleared at the start of each test and set before any failure is thrown, so a failed check
    /// still leaves its result available to render.
    /// </summary>
    protected CustomScriptCheckResult CustomScriptCheckResult { get; set; }

    /// <summary>
    /// Rebuilt on every body change; ExecTest turns it into the string name/value pairs it sends.
    /// </summary>
    private List<ExpandoParameter> _expandoParameters;

    private async Task OnBodyChanged(string body)
    {
        CustomFunction.Body = body;

        var newParameters = Arguments(body);

        foreach (var parameter in newParameters)
        {
            // Names are matched exactly and case-sensitively, so renaming "a" to "A" drops the
            // value entered for "a".
            var current = _expandoParameters
                .FirstOrDefault(p => p.Name == parameter.Name);

            if (current != null)
            {
                parameter.Value = current.Value;
            }
        }

        // The old list is replaced wholesale, so parameters no longer named on the first line
        // disappear along with their values.
        _expandoParameters = newParameters;

        await Task.CompletedTask;
    }

    /// <summary>
    /// Reads the text between the first '(' and the last ')' of the first line, e.g. "f(a, b) {\n..."
    /// gives parameters "a" and "b". Any parsing exception yields no parameters.
    /// </summary>
    private List<ExpandoParameter> Arguments(string code)
    {
        try
        {
            if (string.IsNullOrEmpty(code))
                return [];

            code = code.Trim();
            // A missing '(' makes argsStart 0, and a missing ')' makes argsEnd -2, which the guard
            // below tests for.
            var argsStart = code.IndexOf('(') + 1;
            var argsEnd = code.IndexOf(')') - 1;
            var firstLineEnd = code.IndexOfAny(['\r', '\n']);

            if ((argsStart == 0 && argsEnd == -2) || argsStart == 0 && argsEnd < firstLineEnd || argsEnd == 0 && argsStart < firstLineEnd)
                return [];

            // For "f(a, b) {\n", argsStart is 2 and the last ')' before the line break is at 6, so
            // the substring is "a, b".
            var txt = code.Substring(argsStart, code.LastIndexOf(')', firstLineEnd) - argsStart);
            if (txt == "()")
                return [];

            return txt
                .Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
                .Select(p => new ExpandoParameter { Name = p })
                .ToList();
        }
        catch
        {
            return [];
        }
    }

    protected async Task ExecTest(FunctionsDto customFunctionDto)
    {
        try
        {
            // Prevents an earlier result from staying on screen if the call below throws.
            CustomScriptCheckResult = null;

            var checkRequest = new CustomScriptCheckRequest()
            {
                Function = customFunctionDto.Body,
                Parameters = _expandoParameters.Select(p => new ExpandoStringParameter { Name = p.Name, Value = p.Value }).ToList()
            };

            CustomScriptCheckResult = await EntityCheckRequestProcessor.Process<CustomScriptCheckRequest, CustomScriptCheckResult>(checkRequest, "CustomScriptCheck");

            if (!CustomScriptCheckResult.CheckOk || !CustomScriptCheckResult.SyntaxOk)
            {
                StateHasChanged();  // forces re-render includes materialisation output
                // Callers see the failure as an exception, while the stored result still carries
                // the details.
                throw new Exception(CustomScriptCheckResult.ExceptionMessage);
            }
        }
        catch (Exception ex)
        {
            throw;
        }
    }
}
