using System;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;
using System.Xml.XPath;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.DTO;

namespace Pelrobex.Connectors.SageCRM
{
    class SDataRequester
    {
        #region const

        private const int READ_WRITE_TIMEOUT_MS = 30000;

        private const string HEADER_ACCEPT = "text/xml, */*";
        private const string HEADER_AUTH_NAME = "Authorization";

        private const string HEADER_AUTH_VALUE_FMT = "Basic {0}";

        private const string HEADER_USER_AGENT = "Mozilla/4.0 (compatible; MSIE 8.0; Windows NT 6.0; .NET CLR 3.5.30729;)";

        private const string ERROR_PAYLOAD_NODE_SEVERITY = "severity";

        private const string ERROR_PAYLOAD_NODE_SDATA_CODE = "sdataCode";
        private const string ERROR_PAYLOAD_NODE_APP_CODE = "appCode";
        private const string ERROR_PAYLOAD_NODE_MESSAGE = "message";

        private const string ERROR_PAYLOAD_NODE_STACK_TRACE = "stackTrace";

        private const string ERROR_PAYLOAD_SEVERITY_FATAL = "Fatal";

        #endregion

        #region public

        /// <summary>
        /// Invoke an SData request for the supplied query on the instance CRM
        /// </summary>
        /// <param name="uri">The request Uri</param>
        /// <param name="system">connection settings to the instance CRM</param>
        /// <returns>A stream of XML data to read.</returns>
        public static XmlReader RunRequest(string uri, SystemConnectorDTO system)
        {
            HttpWebRequest request = CreateRequest(uri, system);
            request.ReadWriteTimeout = READ_WRITE_TIMEOUT_MS;
            request.Accept = HEADER_ACCEPT;
            // Basic authentication: "user:password" is ASCII-encoded and Base64-encoded.
            // Characters outside ASCII are lost in that encoding.
            request.Headers.Add(HEADER_AUTH_NAME, string.Format(HEADER_AUTH_VALUE_FMT, Convert.ToBase64String(Encoding.ASCII.GetBytes(system.UserId + ":" + system.Password))));
            request.UserAgent = HEADER_USER_AGENT;
            request.KeepAlive = true;
            request.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
            request.SendChunked = false;
            try
            {
                //send Trace to Log so it can be used to log what request is sent to Sage CRM prior to a GetResponse call.
                TraceWriter.WriteTrace("SDataRequester - RunRequest - Request - " + request.Address.ToString());

                using (HttpWebResponse response = request.GetResponse() as HttpWebResponse)
                {
                    TraceWriter.WriteTrace("SDataRequester - RunRequest - Can Get Response");
                    // The whole body is read into a string before the response is disposed, so the
                    // returned reader stays usable after the using block ends.
                    return SDataRequester.GenerateReaderFromResponse(response, request);
                }
            }
            catch (WebException ex)
            {
                string excMessage = GenerateExceptionMessage(ex, request);
                // The URI reported is the one the response came back from, which can differ from
                // the request URI after a redirect.
                string requestUri = (ex.Response != null) ? ex.Response.ResponseUri.ToString() : request.RequestUri.ToString();
                throw new SageCRMImportException(excMessage, requestUri, ex);
            }
        }

        #endregion

        #region private

        private static XmlReader GenerateReaderFromResponse(HttpWebResponse response, HttpWebRequest request)
        {
            using (Stream responseStream = response.GetResponseStream())
            {
                StringReader reader;

                TraceWriter.WriteTrace("SDataRequester - GenerateReaderFromResponse - Can Get Stream");

                using (StreamReader streamReader = new StreamReader(responseStream, System.Text.Encoding.UTF8))
                {
                    //set the settings - DTDs are not allowed and external resources are never resolved
                    XmlReaderSettings settings = new XmlReaderSettings();
                    // DTDs are refused, and with a null XmlResolver no external entity or DTD is
                    // fetched.
                    settings.DtdProcessing = DtdProcessing.Prohibit;
                    settings.XmlResolver = null;

                    //get the result as a string
                    string resultString = streamReader.ReadToEnd();
                    
                    //Trace out Sage's response in the Trace Log.
                    TraceWriter.WriteTrace("SDataRequester - GenerateReaderFromResponse - Response - " + resultString);

                    reader = new StringReader(resultString);
                    return XmlReader.Create(reader, settings);
                }
            }
        }

        private static string GenerateExceptionMessage(WebException webException, HttpWebRequest request)
        {
            // When there is no response (DNS, connection or timeout failures), only the transport
            // message is available.
            if (webException.Response == null)
            {
                return webException.Message;
            }

            HttpWebResponse httpWebresponse = webException.Response as HttpWebResponse;
            try
            {
                return CreateExceptionMessageFromXmlPayload(GenerateReaderFromResponse(httpWebresponse, request));
            }
            catch (Exception)
            {
                if (httpWebresponse != null)
                {
                    return string.Format(SageCRMRsrc.SDATA_REQUEST_ERROR_FMT, Environment.NewLine, "Error", (int)httpWebresponse.StatusCode, httpWebresponse.StatusDescription);
                }
                else
                {
                    var webExceptionMessage = webException.Message + ((webException.InnerException != null) ? "\r" + webException.InnerException.Message : String.Empty);
                    return string.Format(SageCRMRsrc.SDATA_REQUEST_ERROR_FMT, Environment.NewLine, "Error", webException.Status, webExceptionMessage);
                }
            }
        }

        /// <summary>
        /// Converts a response from Sage CRM into a readable exception message
        /// </summary>
        /// <param name="exceptionReader">
        ///     XmlReader representing the response from Sage CRM
        /// </param>
        /// <returns>
        ///     The readable exception message.
        /// </returns>
        private static string CreateExceptionMessageFromXmlPayload(XmlReader exceptionReader)
        {
            string sDataSelectValue = "/sdata:diagnoses/sdata:diagnosis/*";
            string sDataSelectStackTraceValue = "/sdata:diagnosis/*";
            XPathNavigator navigator = new XPathDocument(exceptionReader).CreateNavigator();
            XPathNodeIterator messageNodes = null;
            messageNodes = navigator.Select(sDataSelectValue, SDataNamespaceManager.Create());
            exceptionReader.Read();

            //in this scenario (see CC-3933) we need to adjust the select value involving the root element i.e. the CRM diagnoses element
            if (messageNodes.Count == 0)
            {
                messageNodes = navigator.Select(sDataSelectStackTraceValue, SDataNamespaceManager.Create());
            }

            string severity = string.Empty;
            string sDataCode = string.Empty;
            string appCode = string.Empty;
            string message = string.Empty;
            string stackTrace = String.Empty;

            // Only the last value of each field is kept; with several diagnosis elements, later
            // ones overwrite earlier ones.
            while (messageNodes.MoveNext())
            {
                XPathNavigator node = messageNodes.Current;

                switch (node.LocalName)
                {
                    case (ERROR_PAYLOAD_NODE_SEVERITY):
                        severity = node.Value;
                        break;

                    case (ERROR_PAYLOAD_NODE_SDATA_CODE):
                        sDataCode = node.Value;
                        break;

                    case (ERROR_PAYLOAD_NODE_APP_CODE):
                        appCode = node.Value;
                        break;

                    case (ERROR_PAYLOAD_NODE_MESSAGE):
                        message = node.Value;
                        break;

                    case (ERROR_PAYLOAD_NODE_STACK_TRACE):
                        stackTrace = node.Value;
                        break;
                }
            }

            //if there is a fatal and a stack trace is available, send to the Trace Log.
            if (severity == ERROR_PAYLOAD_SEVERITY_FATAL)
            {
                TraceWriter.WriteTrace("SDataRequester - CreateExceptionMessageFromXmlPayload - Fatal Response Stacktrace - " + stackTrace);
            }

            return string.Format(SageCRMRsrc.SDATA_REQUEST_ERROR_FMT, Environment.NewLine, severity, sDataCode, message);
        }

        /// <summary>
        /// Generate a web request to the specified uri.
        /// Associates credentials to the request.
        /// </summary>
        ///<param name="uri">String representation of the Request Uri</param>
        ///<param name="system">Sage System attached to the CRM instance</param>
        /// <returns></returns>
        private static HttpWebRequest CreateRequest(string uri, SystemConnectorDTO system)
        {
            // Host, port, scheme and base path come from the decrypted connection string. The path
            // without its leading '/' fills {1} in the query template.
            Uri testURI = new Uri(Encryption.DecryptString(system.ConnectionString, string.Empty));
            string absolutePath = testURI.AbsolutePath;
            int port = testURI.Port;
            string scheme = testURI.Scheme;
            UriBuilder urib = new UriBuilder(new Uri(string.Format(uri, testURI.Host, absolutePath.Substring(1))));
            urib.Port = port;
            urib.Scheme = scheme;
            //actual path is used in Uri template i.e. base needs to be stripped off
            if (absolutePath.Length <= 1)
            {
                throw new SageCRMImportException(string.Format(uri, testURI.Host, absolutePath.Substring(1)), string.Format(uri, testURI.Host, absolutePath.Substring(1)));
            }
            return NetUtil.CreateRequest(urib.Uri.ToString(), String.Empty);
        }
        #endregion
    }
}
