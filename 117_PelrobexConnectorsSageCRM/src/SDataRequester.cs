using System;
using System.Net;
using System.Xml;
using Pelrobex.Utils;
using Pelrobex.Utils.DTO;
using System.Text;
using System.Xml.XPath;
using System.IO;

namespace Pelrobex.Connectors.SageCRM
{
    /// <summary>
    /// Utility for running an HTTP web request against the SalesLogix or Sage CRM web solution.
    /// </summary>
    internal class SDataRequester
    {
        #region Constants

        private const int READ_WRITE_TIMEOUT_MS = 30000;
        private const string HEADER_ACCEPT = "text/xml, */*";
        private const string HEADER_AUTH_NAME = "Authorization";
        private const string HEADER_AUTH_VALUE_FMT = "Basic {0}";
        private const string HEADER_USER_AGENT = "Mozilla/4.0 (compatible; MSIE 8.0; Windows NT 6.0; .NET CLR 3.5.30729;)";

        // Constants
        private const string ERROR_PAYLOAD_NODE_SEVERITY = "severity";
        private const string ERROR_PAYLOAD_NODE_SDATA_CODE = "sdataCode";
        private const string ERROR_PAYLOAD_NODE_APP_CODE = "appCode";
        private const string ERROR_PAYLOAD_NODE_MESSAGE = "message";
        private const string ERROR_PAYLOAD_NODE_STACK_TRACE = "stackTrace";
        private const string ERROR_PAYLOAD_SEVERITY_FATAL = "Fatal";

        #endregion Constants

        #region Public Methods

        /// <summary>
        /// Runs a request against the SalesLogix or Sage CRM web solution.
        /// </summary>
        /// <remarks>
        /// The request is created, setting all required properties. The authentication header
        /// is added. The web response is used to create and return a <see cref="XmlReader"/>.
        /// </remarks>
        /// <param name="uri">the URI to target</param>
        /// <param name="system">connector info: instance details</param>
        /// <exception cref="SageCRMImportException">thrown when the request
        /// cannot be established or there is a communication failure with the CRM url</exception>
        /// <returns>an <see cref="XmlReader"/> object with which to navigate the response</returns>
        public static XmlReader RunRequest(String uri, SystemConnectorDTO system)
        {
            HttpWebRequest request = CreateRequest(uri, system);
            request.ReadWriteTimeout = READ_WRITE_TIMEOUT_MS;
            request.Accept = HEADER_ACCEPT;
            // Basic authentication: "UserId:Password" is ASCII-encoded, then Base64-encoded.
            // Characters outside ASCII in either value become '?' before encoding.
            request.Headers.Add(HEADER_AUTH_NAME, String.Format(HEADER_AUTH_VALUE_FMT,
                Convert.ToBase64String(Encoding.ASCII.GetBytes(system.UserId + ":" +
                system.Password))));
            request.UserAgent = HEADER_USER_AGENT;
            request.KeepAlive = true;
            request.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
            // The request is not chunked. KeepAlive lets later calls reuse the connection.
            request.SendChunked = false;

            try
            {
                TraceWriter.WriteTrace("SDataRequester - RunRequest - Request - " + uri);
                using (var response = (HttpWebResponse)request.GetResponse())
                {
                    TraceWriter.WriteTrace("SDataRequester - RunRequest - Can Get Response");

                    // The whole body is read into memory before the response is disposed, so the
                    // returned reader does not depend on the closed response stream.
                    return GenerateReaderFromResponse(response, request);
                }
            }
            catch (WebException webException)
            {
                string message = GenerateExceptionMessage(webException, request);
                // Reports the URI the server answered from when there is a response, which can
                // differ from the requested URI after a redirect. Otherwise it reports the URI
                // that was requested.
                string uriString = webException.Response != null ? webException.Response.ResponseUri.ToString() : request.RequestUri.ToString();
                throw new SageCRMImportException(message, uriString, webException);
            }
        }

        #endregion Public Methods

        #region Private Methods

        private static XmlReader GenerateReaderFromResponse(HttpWebResponse response, HttpWebRequest request)
        {
            Stream stream = response.GetResponseStream();
            TraceWriter.WriteTrace("SDataRequester - GenerateReaderFromResponse - Can Get Stream");

            using (StreamReader reader = new StreamReader(stream, Encoding.UTF8))
            {
                XmlReaderSettings settings = new XmlReaderSettings();
                // DTDs are not allowed, and with no resolver nothing outside the payload is fetched
                // while parsing.
                settings.ProhibitDtd = true;
                settings.XmlResolver = null;
                // The body is read as UTF-8 whatever charset the response declares. The full text
                // is traced before parsing, so an unparseable body still shows up in the trace.
                string respString = reader.ReadToEnd();
                TraceWriter.WriteTrace("SDataRequester - GenerateReaderFromResponse - Response - " + respString);

                StringReader stringReader = new StringReader(respString);

                return XmlReader.Create(stringReader, settings);
            }
        }

        private static string GenerateExceptionMessage(WebException webException, HttpWebRequest request)
        {
            // With no response (for example a timeout or DNS failure), the exception's own message
            // is the only detail available.
            if (webException.Response == null)
            {
                return webException.Message;
            }

            var httpResponse = webException.Response as HttpWebResponse;
            try
            {
                // Tries to read an SData diagnosis payload first. Any failure while parsing it
                // falls back to a message built from the HTTP status. If the response is not HTTP,
                // it uses the WebException status and inner message instead.
                XmlReader exceptionReader = GenerateReaderFromResponse(httpResponse, request);
                return CreateExceptionMessageFromXmlPayload(exceptionReader);
            }
            catch (Exception)
            {
                if (httpResponse != null)
                    return String.Format(SageCRMRsrc.SDATA_REQUEST_ERROR_FMT, Environment.NewLine, "Error", (int)httpResponse.StatusCode, httpResponse.StatusDescription);

                // The inner exception's message is appended after a carriage return so both causes
                // show up.
                var message = webException.Message + (webException.InnerException != null ? "\r" + webException.InnerException.Message : String.Empty);
                return String.Format(SageCRMRsrc.SDATA_REQUEST_ERROR_FMT, Environment.NewLine, "Error", webException.Status, message);
            }
        }

        private static string CreateExceptionMessageFromXmlPayload(XmlReader exceptionReader)
        {
            // Select all subnodes of the diagnosis nodes
            string query = "/sdata:diagnoses/sdata:diagnosis/" + '*';

            // Select all subnodes of a root diagnosis node.
            string expandedQuery = "/sdata:diagnosis/" + '*';

            XPathNavigator navigator = new XPathDocument(exceptionReader).CreateNavigator();
            XPathNodeIterator iterator = null;

            // The error payload may be a diagnoses collection or a single diagnosis as the root.
            // The collection form is tried first, and the single root form only when it matches
            // nothing.
            iterator = navigator.Select(query, SDataNamespaceManager.Create());
            exceptionReader.Read();

            if (iterator.Count == 0)
                iterator = navigator.Select(expandedQuery, SDataNamespaceManager.Create());

            string errorTitle = String.Empty;
            String errorLine = String.Empty;
            String errorMessage = String.Empty;
            string stackTraceMessage = String.Empty;
            string stackTrace = String.Empty;
            // If a child name repeats across several diagnoses, the last one wins. When nothing
            // matches, all fields stay empty and the message is formatted with blanks.
            while (iterator.MoveNext())
            {
                XPathNavigator node = iterator.Current;
                switch (node.LocalName)
                {
                    case ERROR_PAYLOAD_NODE_SEVERITY :
                        errorTitle = node.Value;
                        break;
                    case ERROR_PAYLOAD_NODE_SDATA_CODE :
                        errorLine = node.Value;
                        break;
                    case ERROR_PAYLOAD_NODE_APP_CODE :
                        errorMessage = node.Value;
                        break;
                    case ERROR_PAYLOAD_NODE_MESSAGE :
                        stackTraceMessage = node.Value;
                        break;
                    case ERROR_PAYLOAD_NODE_STACK_TRACE :
                        stackTrace = node.Value;
                        break;
                    default :
                        break;
                }
            }

            // The stack trace goes only to the trace log, and only for fatal diagnoses. It is
            // never put in the returned message.
            if (errorTitle == ERROR_PAYLOAD_SEVERITY_FATAL)
                TraceWriter.WriteTrace("SDataRequester - CreateExceptionMessageFromXmlPayload - Fatal Response Stacktrace - " + stackTrace);

            return String.Format(SageCRMRsrc.SDATA_REQUEST_ERROR_FMT, Environment.NewLine, errorTitle, errorLine, stackTraceMessage);
        }

        private static HttpWebRequest CreateRequest(String uri, SystemConnectorDTO system)
        {
            // The connection string arrives decrypted and holds the CRM base URL. Its host and
            // path become format arguments {0} and {1} of the uri template; its scheme and port
            // are kept, so an https address is read over TLS.
            Uri crmUri = new Uri(system.ConnectionString);
            // the connection string must contain a path beyond the host.
            String absolutePath = crmUri.AbsolutePath;
            // AbsolutePath is at least "/". A length above 1 means there is a path segment to
            // substitute as {1}, with its leading slash removed. For example, "/sdata" becomes
            // "sdata".
            if (absolutePath.Length > 1)
            {
                UriBuilder builder = new UriBuilder(String.Format(uri, crmUri.Host, absolutePath.Substring(1))) { Scheme = crmUri.Scheme, Port = crmUri.Port };
                return NetUtil.CreateRequest(builder.Uri.ToString(), String.Empty);
            }
            else
                throw new SageCRMImportException(String.Format(uri, crmUri.Host, absolutePath.Substring(1)),
                    String.Format(uri, crmUri.Host, absolutePath.Substring(1)));
        }

        #endregion Private Methods
    }
}
