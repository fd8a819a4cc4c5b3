/*
 * Option types for an HTTP header editor. HttpHeaderOptions adds a style, a list of known header
 * names and the current headers, and each header is serialized as name and value.
 */
using System.Web;

namespace Pelrobex.IManWebUI.Controls
{
    public class HttpHeaderOptions : ControlOptions
    {
        public string CssClass { get; set; }

        public string[] KnownHeaders { get; set; }

        public HttpHeaderItem[] Headers { get; set; }
    }

    public class HttpHeaderItem
    {
        [Newtonsoft.Json.JsonProperty(PropertyName = "name")]
        public string HeaderName { get; set; }
        [Newtonsoft.Json.JsonProperty(PropertyName = "value")]
        public string Value { get; set; }
    }
}
