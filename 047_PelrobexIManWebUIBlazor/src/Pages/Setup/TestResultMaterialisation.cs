/*
 * Hand-built render tree that shows one test result. A pass or fail icon sits beside a column that
 * holds the exception message on failure and each trace's data. Inside the scrolling outer div,
 * nothing renders when TestResult is null.
 */
using Microsoft.AspNetCore.Components;
using Pelrobex.InternalServices.EntityCheck.Model;

namespace Pelrobex.IManWebUI.Blazor.Pages.Setup;

public class TestResultMaterialisation : ComponentBase
{
    #region Inputs

    /// <summary>
    /// The Test Runner result object
    /// </summary>
    [Parameter]
    public TestResult TestResult { get; set; } = null!;
    #endregion

    /// <summary>
    /// Read only inside BuildRenderTree after the null check.
    /// </summary>
    private string ButtonImage => TestResult.Ok ? "i_checkgreen.png" : "i_fail_64.png";

    /// <summary>
    /// Each sequence number is fixed to its code position, so every loop pass reuses 16–20, as
    /// Blazor's diffing expects.
    /// </summary>
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "style", "overflow-y: auto; overflow-x: hidden; height: 100%;");
        if (TestResult != null)
        {
            __builder.OpenElement(2, "div");
            __builder.AddAttribute(3, "style", "display: flex;");
            __builder.OpenElement(4, "div");
            __builder.AddAttribute(5, "style", "flex: 70px; vertical-align: top; margin: 20px 20px 20px 0; flex-grow: 0;");
            __builder.OpenElement(6, "img");
            __builder.AddAttribute(7, "id", "test-btn-img");
            // Relative path two levels up into the images folder.
            __builder.AddAttribute(8, "src", "../../images/" + ButtonImage);
            __builder.AddAttribute(9, "style", "width: 35px;");
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(10, "\r\n            ");
            __builder.OpenElement(11, "div");
            __builder.AddAttribute(12, "style", "flex: auto; min-width: 0;");
            // The message block appears only on failure, while traces render either way.
            if (!TestResult.Ok)
            {
                __builder.OpenElement(13, "div");
                __builder.AddAttribute(14, "class", "p15");
                __builder.AddContent(15, TestResult.ExceptionMessage);
                __builder.CloseElement();
            }
            // One div and pre block per trace, in list order; the pre keeps line breaks and wraps
            // long text.
            foreach (TraceEvent trace in TestResult.Traces)
            {
                __builder.OpenElement(16, "div");
                __builder.AddAttribute(17, "class", "p15");
                __builder.OpenElement(18, "pre");
                __builder.AddAttribute(19, "style", "white-space: pre-wrap; word-break: break-word; margin: 0;");
                __builder.AddContent(20, trace.Data);
                __builder.CloseElement();
                __builder.CloseElement();
            }
            __builder.CloseElement();
            __builder.CloseElement();
        }
        __builder.CloseElement();
    }
}
