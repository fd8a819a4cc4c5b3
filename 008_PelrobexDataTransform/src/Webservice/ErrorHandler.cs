/*
 * Sits in the HTTP execution chain and turns webservice failures into readable messages. When the
 * next handler throws, string responses are rebuilt into a new exception whose message holds the
 * method, URL, status and error text. The body is inferred as JSON or XML, the part found at the
 * configured error path is selected, and it is flattened into indented "name - value" lines.
 * Anything that cannot be parsed is appended raw.
 */
using System;
using System.Linq;
using System.Text;
using System.Xml;

using Newtonsoft.Json.Linq;

using Pelrobex.Utils;
using Pelrobex.Utils.Entities;
using Pelrobex.Utils.Net;
using Pelrobex.Utils.Xml;

namespace Pelrobex.Data.Transform.Webservice
{
	/// <summary>
	/// Exececution handler that shall be used by the the Webservice Connector.
	/// </summary>
	internal class ErrorHandler : IHttpExecuteHandler
	{
		private enum ContentType
		{
			JSON,
			Xml,
			Unkown
		}

		private const int INDENT_SPACES = 2;

		private readonly string _errorPath;

		public ErrorHandler(WebserviceBehaviour webserviceBehaviour)
		{
			// "/" is the default path; for XML it selects the document node, so the whole body is
			// printed.
			this._errorPath = string.IsNullOrEmpty(webserviceBehaviour.ErrorMessagePath) ? "/" : webserviceBehaviour.ErrorMessagePath;
		}

		public IHttpExecuteHandler NextHandler
		{
			get;
			set;
		}

		public IResponse<W> OnRequest<R, W>(ResettableHttpRequest<R, W> request)
		{
			string url = request.RequestUri.ToString();
			string method = request.Method;

			try
			{
				return this.NextHandler.OnRequest(request);
			}
			catch (WebserviceException<W> ex)
			{
				// Binary responses are rethrown unchanged, since they cannot be formatted as text.
				if (typeof(W) == typeof(byte[]))
				{
					throw;
				}

				// The rethrown exception is a new one, and it carries the original WebStatus and
				// Response.
				throw HandleStringResponse(url, method, ex);
			}
		}

		private WebserviceException<W> HandleStringResponse<W>(string url, string method, WebserviceException<W> ex)
		{
			StringBuilder errorBuilder = new StringBuilder();
			// With no response, as on a connection failure, the line uses the web status instead
			// of an HTTP status code.
			if (ex.Response == null)
			{
				errorBuilder.Append(string.Format("{0} - {1} - {2} - {3}", method, url, ex.WebStatus, ex.Message));
				return new WebserviceException<W>(errorBuilder.ToString(), ex.WebStatus, ex.Response);
			}

			errorBuilder.Append(string.Format("{0} - {1} - {2} - {3}", method, url, (int)ex.Response.StatusCode, ex.Message));

			// A null body infers as Unkown, and appending null adds nothing after the newline.
			string response = ex.Response.Value?.ToString();
			switch (InferType(response))
			{
				case ContentType.Unkown:
					errorBuilder.Append(Environment.NewLine);
					errorBuilder.Append(response);
					break;

				case ContentType.JSON:
					FormatJSONResponse(errorBuilder, response);
					break;

				case ContentType.Xml:
					FormatXmlResponse(errorBuilder, response);
					break;
			}

			return new WebserviceException<W>(errorBuilder.ToString(), ex.WebStatus, ex.Response);
		}

		private void FormatJSONResponse(StringBuilder sb, string response)
		{
			try
			{
				var jObject = JToken.Parse(response) as JContainer;
				// When the path matches nothing, the whole parsed body is formatted instead.
				JToken token = JSONParser.GetToken(jObject, this._errorPath);
				if (token == null)
				{
					token = jObject;
				}
				else
				{
					// A property match is unwrapped to its value so that the property's own name
					// is not repeated.
					token = token is JProperty ? (token as JProperty).Value : token;
				}

				GenerateResultFromJSON(sb, 0, token);
			}
			catch (Exception)
			{
				// Any parse or formatting failure appends the raw body, after whatever lines were
				// already written.
				sb.Append(Environment.NewLine + response);
			}
		}

		/// <summary>
		/// Prints properties as indented lines, recursing into nested containers two spaces deeper.
		/// For example, after the header line, {"error":{"code":"X","msg":"bad"}} becomes "error",
		/// then "  code - X", then "  msg - bad". Array items are separated by ", ".
		/// </summary>
		private void GenerateResultFromJSON(StringBuilder sb, int indent, JToken jToken)
		{
			switch (jToken.Type)
			{
				case JTokenType.Array:
					int i = 0;
					foreach (JToken token in (jToken as JArray))
					{
						if (i++ > 0)
						{
							sb.Append(", ");
						}

						GenerateResultFromJSON(sb, indent, token);
					}

					return;

				case JTokenType.Object:
					foreach (var prop in (jToken as JObject).Properties())
					{
						GenerateResultFromJSON(sb, indent, prop);
					}

					return;

				case JTokenType.Property:
					var jProp = jToken as JProperty;
					if (sb.Length > 0)
					{
						sb.Append(Environment.NewLine);
					}

					sb.Append(' ', indent);
					sb.Append(jProp.Name);
					if (jProp.Value.Type == JTokenType.Array || jProp.Value.Type == JTokenType.Object)
					{
						GenerateResultFromJSON(sb, indent + INDENT_SPACES, jProp.Value as JContainer);
					}
					else
					{
						// A scalar whose value is null throws here, and the catch in
						// FormatJSONResponse then appends the raw body.
						string value = ((jProp.Value as JValue).Value).ToString();
						if (!string.IsNullOrEmpty(value))
						{
							sb.Append(" - " + value);
						}
					}

					return;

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

		private void FormatXmlResponse(StringBuilder sb, string response)
		{
			try
			{
				XmlDocument document = new XmlDocument();
				document.LoadXml(response);
				// The error path is read as XPath. An invalid expression throws and falls to the
				// raw-body catch, and a path that matches nothing falls back to the whole
				// document.
				var errorNode = document.SelectSingleNode(this._errorPath);
				if (errorNode == null)
				{
					errorNode = document;
				}

				GenerateResultFromXml(sb, 0, errorNode.ChildNodes);
			}
			catch (Exception)
			{
				sb.Append(Environment.NewLine + response);
			}
		}

		private void GenerateResultFromXml(StringBuilder sb, int indent, XmlNodeList errorNodes)
		{
			foreach (XmlNode node in errorNodes)
			{
				// Text nodes are not given lines of their own, because an element's value is
				// printed on its own line through GetNodeValue.
				if (node.NodeType == XmlNodeType.Text || node.NodeType == XmlNodeType.XmlDeclaration)
				{
					continue;
				}

				if (sb.Length > 0)
				{
					sb.Append(Environment.NewLine);
				}

				sb.Append(' ', indent);
				sb.Append(node.Name);

				string value = XmlHelper.GetNodeValue(node).Trim();
				if (!string.IsNullOrEmpty(value))
				{
					sb.Append(" - " + value);
				}

				// An element that has only a text child recurses, but prints nothing more, because
				// the text node is skipped.
				if (node.ChildNodes.Count > 0)
				{
					GenerateResultFromXml(sb, indent + INDENT_SPACES, node.ChildNodes);
				}
			}
		}

		private ContentType InferType(string response)
		{

			if (string.IsNullOrEmpty(response))
			{
				return ContentType.Unkown;
			}

			// Only a leading '{' counts as JSON, so a top-level array or leading whitespace is
			// treated as Unkown and printed raw.
			if (response[0] == '{')
			{
				return ContentType.JSON;
			}

			// XML is recognised only when the body starts with an XML declaration; otherwise it is
			// printed raw.
			if (response.StartsWith("<?xml"))
			{
				return ContentType.Xml;
			}

			return ContentType.Unkown;
		}
	}
}
