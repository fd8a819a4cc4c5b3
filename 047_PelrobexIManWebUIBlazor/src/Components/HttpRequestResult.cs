/*
 * Renders a materialised request and, once a result exists, either its return value or its error
 * message, followed by its request trace. RequestMaterialisation is always rendered first, and
 * every result section is skipped while WebserviceRequestResult is null. Each trace's data is
 * split into one paragraph per non-blank line.
 */
using System.Linq;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Pelrobex.IManWebUI.Blazor.Components.HttpRequestMetrialisation;
using Pelrobex.InternalServices.EntityCheck.Model;

namespace Pelrobex.IManWebUI.Blazor.Components;

public class HttpRequestResult : ComponentBase
{
    [Parameter]
    public MaterialisedRequest MaterialisedRequest { get; set; }

    [Parameter]
    public WebserviceRequestResult WebserviceRequestResult { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The request is shown even before any result arrives.
        builder.OpenComponent<RequestMaterialisation>(0);
        builder.AddComponentParameter(1, "MaterialisedRequest", MaterialisedRequest);
        builder.CloseComponent();

        if (WebserviceRequestResult != null)
        {
            // Output result
            if (WebserviceRequestResult.Ok)
            {
                // The success branch uses sequence numbers 9 to 14 and the error branch uses 2 to
                // 8, so each source position keeps its own fixed number, which Blazor's
                // render-tree diffing depends on.
                builder.OpenElement(9, "div");
                builder.AddAttribute(10, "class", "p15");
                builder.AddMarkupContent(11, "<div><h6>Return Value</h6></div>");
                builder.OpenElement(12, "div");
                builder.OpenElement(13, "p");
                // AddContent inserts the value as text rather than markup, so HTML in the result
                // shows literally.
                builder.AddContent(14, WebserviceRequestResult?.Result);
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }
            else
            {
                // The error branch is styled with its own CSS class so failures stand apart from
                // return values.
                builder.OpenElement(2, "div");
                builder.AddAttribute(3, "class", "p15");
                builder.AddMarkupContent(4, "<div><h6>Error</h6></div>");
                builder.OpenElement(5, "div");
                builder.OpenElement(6, "p");
                builder.AddAttribute(7, "class", "webservice-request-result-error");
                builder.AddContent(8, WebserviceRequestResult?.ExceptionMessage);
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }

            // Output trace
            builder.OpenElement(15, "div");
            builder.AddAttribute(16, "class", "p15");
            builder.AddMarkupContent(17, "<div><h6>Request Trace</h6></div>");
            builder.OpenElement(18, "div");
            // The trace heading and its container are still emitted when there are no traces,
            // which leaves the section empty.
            if (WebserviceRequestResult?.Traces != null && WebserviceRequestResult.Traces.Any())
            {
                foreach (var trace in WebserviceRequestResult.Traces)
                {
                    builder.OpenElement(19, "div");
                    builder.AddAttribute(20, "class", "webservice-request-result-trace");
                    // Only CRLF separates lines, and blank lines are dropped; for example, "GET
                    // /a\r\n\r\nHost: x\r\n" yields two paragraphs, "GET /a" and "Host: x".
                    foreach (var traceline in trace.Data.Split("\r\n").Where(o => !string.IsNullOrWhiteSpace(o)))
                    {
                        builder.OpenElement(21, "p");
                        builder.AddAttribute(22, "class", "webservice-request-result-line");
                        builder.AddContent(23, traceline);
                        builder.CloseElement();
                    }
                    builder.CloseElement();
                }
            }
            // Closes the trace container first, then the outer trace section.
            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
