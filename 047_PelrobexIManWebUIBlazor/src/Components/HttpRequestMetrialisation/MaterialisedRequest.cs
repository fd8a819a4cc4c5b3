using Pelrobex.IManWebUI.Blazor.Components.HttpHeader;

namespace Pelrobex.IManWebUI.Blazor.Components.HttpRequestMetrialisation;

// Data for the URL Request materialisation panel — mirrors the
// HttpWriterIOController DTO shape (Method / Url / HttpRequestHeaders).
public class MaterialisedRequest
{
    // Placeholder URL shown when no request has been materialised yet.
    public const string URL_PLACEHOLDER = "https://www.server.com/api/resource?query=value";

    /// <summary>
    /// Rendered upper-cased from its enum name, for example Post becomes "POST".
    /// </summary>
    public Pelrobex.Resources.HttpMethod Method  { get; set; }

    /// <summary>
    /// When this is null, empty or whitespace, the panel shows URL_PLACEHOLDER instead.
    /// </summary>
    public string     Url     { get; set; }

    /// <summary>
    /// May be null, in which case the header block is omitted.
    /// </summary>
    public HttpHeaderList Headers { get; set; }
}
