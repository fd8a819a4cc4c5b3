/*
 * Reads one value from an XML OAuth token response by path, and OAuthHelper uses it when
 * ResponseMimeType is application/xml. The response is loaded into an XmlDocument and wrapped in
 * an XmlHelper with a namespace manager built from that helper, and then the path is looked up. A
 * load failure is written to the error trace and rethrown as OAuthResponseException. A bad path or
 * a missing node raises the same exception type without logging.
 */
using System;
using System.Linq;
using System.Xml;

using Pelrobex.Log;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.Xml;
using RealUtll = Pelrobex.Utils;
using GlobalResources = Pelrobex.Resources;

namespace Pelrobex.Data.Transform.OAuth2
{
    /// <summary>
    /// Uses the an xml path to grab a token, refresh token and expiry from an XML response.
    /// </summary>
    internal class XmlOAuthResponse : IOAuthResponse
    {
        public string GetTokenValue(string response, string path)
        {
            var helper = LoadXmlDocument(response);
            var node = GetNode(path, helper);

            // A path that is valid but matches nothing ends here, with the path in the message.
            ExceptionExtensions.Check<OAuthResponseException>(node != null, string.Format(TransformRsrc.PATH_NOT_FOUND, path));

            return XmlHelper.GetNodeValue(node);
        }
        private static XmlNode GetNode(string path, XmlHelper helper)
        {
            try
            {
                return helper.GetNode(path);
            }
            catch (Exception ex)
            {
                throw new OAuthResponseException(string.Format(OAuthRsrc.INVALID_QUERY_PATH, path, Environment.NewLine, ex.Message));
            }
        }
        private XmlHelper LoadXmlDocument(string response)
        {
            var doc = new XmlDocument();
            try
            {
                // LoadXml throws on empty or malformed text; that is caught below and rethrown
                // once the response is logged.
                doc.LoadXml(response);
            }
            catch (Exception ex)
            {
                WriteToLog(response);
                throw new OAuthResponseException(string.Format(OAuthRsrc.OAUTH_RESPONSE_COULD_NOT_BE_PARSED, ResourceEnumConverter.ConvertToString(HttpContentType.eXml), Environment.NewLine, ex.Message));
            }

            var xmlHelper = new XmlHelper() { XmlDocument = doc };
            // The namespace manager comes from the loaded document, so the prefixes used in the
            // path can resolve against it.
            var nsManager = new XmlNSManager(xmlHelper, true);
            xmlHelper.NamespaceManager = nsManager.XmlNamespaceManager;

            return xmlHelper;
        }
        private void WriteToLog(string message)
        {
            // Unlike the JSON reader, the response is logged without a prefix.
            TraceUtility.WriteToTrace(GlobalResources.GlobalResources.AUD_LOG_ERRORS_FILE_NAME, message);
        }
    }
}
