/*
 * Rewrites failed webservice calls into readable exceptions. The handler passes each request down
 * the chain. When a WebserviceException comes back for a non-byte result, it builds a new
 * exception whose message gives the method, URL, status and original message, followed by the
 * response body. A body that starts like JSON or XML is parsed, narrowed to the node at the
 * configured error path, and flattened into indented "name - value" lines. Anything else, or
 * anything that fails to parse, is appended as raw text. The original response and web status are
 * carried onto the new exception.
 */
using System;
using System.Text;
using System.Xml;
using Newtonsoft.Json.Linq;
using Pelrobex.Data.Model.WebBehaviours;
using Pelrobex.Utils;
using Pelrobex.Utils.Net;
using Pelrobex.Utils.Xml;

namespace Pelrobex.Data.Transform.Webservices
{
    internal class ErrorHandler : IHttpExecuteHandler
    {
        private const int INDENT_SPACES = 2;

        /// <summary>
        /// Used as an XPath for XML bodies and passed to JSONParser.GetToken for JSON bodies; it
        /// defaults to "/" when the behaviour sets none.
        /// </summary>
        private readonly string _errorPath;

        public ErrorHandler(WebBehaviourDto webserviceBehaviour)
        {
            _errorPath = string.IsNullOrEmpty(webserviceBehaviour.ErrorMessagePath)
                ? "/"
                : webserviceBehaviour.ErrorMessagePath;
        }

        public IHttpExecuteHandler NextHandler { get; set; }

        /// <summary>
        /// Only WebserviceException is rewritten; other exceptions, and any failure with a
        /// byte-array result, pass through unchanged.
        /// </summary>
        public IResponse<W> OnRequest<R, W>(ResettableHttpRequest<R, W> request, string transformId)
        {
            // Read before delegating so the message can name the request even though the call
            // below failed.
            var url = request.RequestUri.ToString();
            var method = request.Method;
            try
            {
                return NextHandler.OnRequest(request, transformId);
            }
            catch (WebserviceException<W> ex)
            {
                // Don't attempt to proccess byte results they must be handled by next handler.
                if (typeof(W) == typeof(byte[]))
                    throw;

                throw HandleStringResponse(url, method, ex);
            }
        }

        private WebserviceException<W> HandleStringResponse<W>(string url, string method, WebserviceException<W> ex)
        {
            StringBuilder sb = new StringBuilder();

            // Without a response there is no status code or body, so the web status stands in for
            // the status and no body is appended.
            if (ex.Response == null)
            {
                sb.Append(string.Format("{0} - {1} - {2} - {3}", method, url, ex.WebStatus, ex.Message));
                return new WebserviceException<W>(sb.ToString(), ex.WebStatus, ex.Response);
            }
            
            sb.Append(string.Format("{0} - {1} - {2} - {3}", method, url, (int) ex.Response.StatusCode, ex.Message));

            var response = ex.Response.Value?.ToString();

            // Picks the formatter from the first characters of the body. A null body counts as
            // Unkown and adds only an empty line.
            switch (InferType(response))
            {
                case ContentType.Unkown:
                    sb.Append(Environment.NewLine);
                    sb.Append(response);
                    break;

                case ContentType.JSON:
                    FormatJSONResponse(sb, response);
                    break;

                case ContentType.Xml:
                    FormatXmlResponse(sb, response);
                    break;
            }

            return new WebserviceException<W>(sb.ToString(), ex.WebStatus, ex.Response);
        }

        private void FormatJSONResponse(StringBuilder sb, string response)
        {
            try
            {
                // A parse error, or a body whose structure breaks the walk below, lands in the
                // catch, which appends the raw body instead.
                JContainer jobj = (JContainer)JToken.Parse(response);
                JToken tok = JSONParser.GetToken(jobj, _errorPath);
                // When the path finds nothing, the whole document is printed. A matched property
                // is unwrapped to its value, so the output starts with its contents.
                if (tok == null)
                {
                    tok = jobj;
                }
                else
                {
                    tok = tok is JProperty ? (tok as JProperty).Value : tok;
                }

                GenerateResultFromJSON(sb, 0, tok);
            }
            catch (Exception)
            {
                sb.Append(Environment.NewLine + response);
            }
        }

        /// <summary>
        /// Flattens a token into lines after the header already in the buffer. For
        /// {"error":{"code":"E1","msg":"bad"}} it appends a line "error", then two-space indented
        /// lines "code - E1" and "msg - bad". Array elements get ", " between them. Because the
        /// buffer always holds the header here, each element still starts its own line.
        /// </summary>
        private void GenerateResultFromJSON(StringBuilder sb, int indent, JToken jToken)
        {
            int i;
            switch (jToken.Type)
            {
                case JTokenType.Array:
                    i = 0;
                    foreach (JToken tok in jToken as JArray)
                    {
                        if (i++ > 0)
                        {
                            sb.Append(", ");
                        }

                        GenerateResultFromJSON(sb, indent, tok);
                    }

                    break;

                case JTokenType.Object:
                    foreach (var prop in (jToken as JObject).Properties())
                    {
                        GenerateResultFromJSON(sb, indent, prop);
                    }

                    break;

                case JTokenType.Property:
                    var jProp = jToken as JProperty;
                    if (sb.Length > 0)
                    {
                        sb.Append(Environment.NewLine);
                    }

                    sb.Append(' ', indent);
                    sb.Append(jProp.Name);
                    // Nested containers recurse one indent step deeper. A scalar whose text is
                    // empty shows just the property name.
                    if (jProp.Value.Type == JTokenType.Array || jProp.Value.Type == JTokenType.Object)
                    {
                        GenerateResultFromJSON(sb, indent + INDENT_SPACES, jProp.Value);
                    }
                    else
                    {
                        var val = ((jProp.Value as JValue).Value).ToString();
                        if (!string.IsNullOrEmpty(val))
                        {
                            sb.Append(" - " + val);
                        }
                    }

                    break;

                default:
                    if (sb.Length > 0)
                    {
                        sb.Append(Environment.NewLine);
                    }

                    sb.Append(' ', indent);
                    sb.Append((jToken as JValue)?.Value);
                    break;
            }
        }

        /// <summary>
        /// Setting XmlResolver to null stops the document from resolving external entities or DTDs
        /// while loading. The default path "/" selects the document node itself, and a path
        /// matching nothing also falls back to the whole document.
        /// </summary>
        private void FormatXmlResponse(StringBuilder sb, string response)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.LoadXml(response);
                var root = doc.SelectSingleNode(_errorPath);
                if (root == null)
                {
                    root = doc;
                }

                GenerateResultFromXml(sb, 0, root.ChildNodes);
            }
            catch (Exception)
            {
                sb.Append(Environment.NewLine + response);
            }
        }

        /// <summary>
        /// Writes one line per non-text child, indented two spaces per level, with its trimmed
        /// value when that value is non-empty. Text nodes and the XML declaration get no line of
        /// their own.
        /// </summary>
        private void GenerateResultFromXml(StringBuilder sb, int indent, XmlNodeList errorNodes)
        {
            foreach (XmlNode eNode in errorNodes)
            {
                if (eNode.NodeType == XmlNodeType.Text || eNode.NodeType == XmlNodeType.XmlDeclaration)
                    continue;


                if (sb.Length > 0)
                {
                    sb.Append(Environment.NewLine);
                }

                sb.Append(' ', indent);
                sb.Append(eNode.Name);
                var val = XmlHelper.GetNodeValue(eNode).Trim();
                if (!string.IsNullOrEmpty(val))
                {
                    sb.Append(" - " + val);
                }

                if (eNode.ChildNodes.Count > 0)
                {
                    GenerateResultFromXml(sb, indent + INDENT_SPACES, eNode.ChildNodes);
                }
            }
        }

        enum ContentType
        {
            JSON,
            Xml,
            Unkown
        }

        /// <summary>
        /// Only the first character is checked for JSON, so leading whitespace makes a JSON body
        /// Unkown. XML is recognised only when it begins with a declaration, so "&lt;error&gt;..."
        /// without one is printed raw.
        /// </summary>
        private ContentType InferType(string response)
        {
            if (string.IsNullOrEmpty(response))
                return ContentType.Unkown;

            if (response[0] == '{' || response[0] == '[')
                return ContentType.JSON;

            if (response.StartsWith("<?xml"))
                return ContentType.Xml;

            return ContentType.Unkown;
        }
    }
}
