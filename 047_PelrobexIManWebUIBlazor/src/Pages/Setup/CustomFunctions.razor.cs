/*
 * Handles events for a grid of FunctionsDto rows whose edit dialog uses fixed percentage sizes.
 * When an edit begins, it replaces a null name or body with an empty string on the row itself, and
 * it passes any exception to the OnError callback. It can also take a function name from its code
 * text.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Pelrobex.Connectors;
using Pelrobex.Data.Model.Function;
using Pelrobex.IManWebUI.Blazor.Components.Editor;
using Pelrobex.IManWebUI.Blazor.Utils;
using Pelrobex.InternalServices.EntityCheck.Model;
using Pelrobex.Resources;
using Syncfusion.Blazor.Buttons;
using Syncfusion.Blazor.Grids;
using Syncfusion.Blazor.Inputs;

namespace Pelrobex.IManWebUI.Blazor.Pages.Setup;

public partial class CustomFunctionPage : ComponentBase
{
    // Injected services
    [Inject] protected NavigationManager NavigationManager { get; set; } = default!;
    [Parameter] public string? pageRoute { get; set; }

    [Parameter] public EventCallback<Exception> OnError { get; set; }
    private SfGrid<FunctionsDto> Grid { get; set; }
    private CustomFunctionEditForm CurrentEditForm { get; set; }

    protected DialogSettings EditDialogSettings { get; } = new()
    {
        Height = "90%",
        MinHeight = "85%",
        Width = "76%",
        MinWidth = "76%"
    };

    public void HandleActionBegin(ActionEventArgs<FunctionsDto> args)
    {
        try
        {
            // Every grid action except BeginEdit passes through untouched.
            if (args.RequestType != Syncfusion.Blazor.Grids.Action.BeginEdit) return;
            var function = args.Data;
            if (function == null) return;
            function.Name = function.Name ?? string.Empty;
            function.Body = function.Body ?? string.Empty;
        }
        catch (Exception ex)
        {
            // The error is raised through the renderer's dispatcher and not awaited, so
            // HandleActionBegin stays synchronous.
            _ = InvokeAsync(async () => await OnError.InvokeAsync(ex));
        }
    }

    /// <summary>
    /// Returns the text between the first space and the next '(' or line break. For "function
    /// add(a, b)", i is 8 and j is 12, so " add" is trimmed to "add". Code with no space gives an
    /// empty string. Null code, or code with no '(' or line break after the space, throws inside
    /// the try and gives "&lt;INVALID&gt;".
    /// </summary>
    private string GetFunctionNameFromCode(string code)
    {
        try
        {
            code = code.Trim();
            var i = code.IndexOf(' ');
            if (i > 0)
            {
                var j = code.IndexOfAny(['(', '\r', '\n'], i);
                return (code.Substring(i, j - i)).Trim();
            }
            else
                return string.Empty;
        }
        catch
        {
            return "<INVALID>";
        }
    }
}
