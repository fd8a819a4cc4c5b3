/*
 * Renders a read-only panel showing a materialised HTTP request: a heading, then the upper-cased
 * method, the URL or a placeholder URL, and one line per header. The whole panel is built in code
 * through the render tree builder, and it takes its data only from the MaterialisedRequest
 * parameter.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Pelrobex.IManWebUI.Blazor.Components.HttpHeader;

namespace Pelrobex.IManWebUI.Blazor.Components.HttpRequestMetrialisation;

/// <summary>
/// Read-only "Http Request Materialisation" panel. Renders the supplied
/// <see cref="MaterialisedRequest"/> — an HTTP method, a URL (the
/// placeholder URL when none is set), and each header's materialised
/// rendering (one header per line).
/// </summary>
public partial class RequestMaterialisation : ComponentBase
{
    [Parameter]
    public MaterialisedRequest MaterialisedRequest { get; set; } = default!;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The outer div applies the theme text colour and stays open until the final CloseElement,
        // so every later element nests inside it.
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "style", "color:var(--th-text)");

        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "style", "padding-top:15px");
        builder.AddMarkupContent(4, "<h6>Http Request Materialisation</h6>");
        builder.CloseElement();

        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "style", "padding-top:15px");

        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", "materialised-request-method");
        // The method's string form is upper-cased invariantly, so a value that prints as "Post" is
        // shown as "POST".
        builder.AddContent(9, MaterialisedRequest.Method.ToString().ToUpperInvariant());
        builder.CloseElement();

        builder.OpenElement(10, "div");
        builder.AddAttribute(11, "class", "materialised-request-url");
        // A null, empty or whitespace-only URL falls back to the placeholder URL.
        builder.AddContent(12, string.IsNullOrWhiteSpace(MaterialisedRequest.Url)
            ? MaterialisedRequest.URL_PLACEHOLDER
            : MaterialisedRequest.Url);
        builder.CloseElement();

        // Null headers skip the whole header block, while an empty list still renders an empty
        // padded div.
        if (MaterialisedRequest.Headers != null)
        {
            builder.OpenElement(13, "div");
            builder.AddAttribute(14, "style", "padding-top:15px");

            // Sequence numbers 15 to 17 sit inside the loop, so they repeat for each header.
            // Blazor sequence numbers identify a position in the code, not a particular rendered
            // item.
            foreach (HttpHeaderItem header in MaterialisedRequest.Headers)
            {
                builder.OpenElement(15, "div");
                builder.AddAttribute(16, "class", "materialised-request-header");
                builder.AddContent(17, header.DisplayMaterialisation);
                builder.CloseElement();
            }

            builder.CloseElement();
        }

        // This closes the body div opened at sequence 5, and the next line closes the outer themed
        // div.
        builder.CloseElement();
        builder.CloseElement();
    }
}
