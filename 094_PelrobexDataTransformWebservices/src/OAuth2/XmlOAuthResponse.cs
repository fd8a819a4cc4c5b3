/*
 * Reads a token value from an XML OAuth response. GetTokenValue loads the text into an XmlDocument
 * with external resolution disabled, registers the document's namespaces and then queries the path
 * through XmlHelper. Unparsable XML and failing queries both raise OAuthResponseException. A path
 * that matches nothing logs the raw response to the error trace and returns null.
 */
using System;
using System.Xml;
using Pelrobex.Log;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.Services;
using Pelrobex.Utils.Xml;

namespace Pelrobex.Data.Transform.Webservices.OAuth2
{
    internal class XmlOAuthResponse : IOAuthResponse
    {
        private ConfigurationServices _configurationServices;
        public XmlOAuthResponse(ConfigurationServices configurationServices)
        {
            _configurationServices = configurationServices;
        }
        public string GetTokenValue(string response, string path)
        {
            var helper = LoadXmlDocument(response);

            XmlNode node = GetNode(path, helper);
            // A missing node is not treated as an error here; the caller receives null and the
            // response is logged for diagnosis.
            if (node == null)
            {
                WriteToLog(response);
                return null;
            }
            else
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
                // Any query failure, such as invalid path syntax, is wrapped together with the
                // offending path.
                throw new OAuthResponseException(string.Format(OAuthRsrc.INVALID_QUERY_PATH, path, Environment.NewLine, ex.Message));
            }
        }

        private XmlHelper LoadXmlDocument(string response)
        {
            // Setting XmlResolver to null stops the load from fetching external DTDs or entities.
            XmlDocument document = new XmlDocument() { XmlResolver = null };
            try
            {
                document.LoadXml(response);
            }
            catch (Exception ex)
            {
                // The raw response is logged before throwing, so the unparsable text stays
                // available for diagnosis.
                WriteToLog(response);
                throw new OAuthResponseException(string.Format(OAuthRsrc.OAUTH_RESPONSE_COULD_NOT_BE_PARSED, Resources.ResourceEnumConverter.ConvertToString(HttpContentType.eXml), Environment.NewLine, ex.Message));
            }

            XmlHelper helper = new XmlHelper() { XmlDocument = document };
            XmlNSManager manager = new XmlNSManager(helper, true);
            // The namespace manager must be attached before GetNode runs so that prefixed query
            // paths resolve against the document's namespaces.
            helper.NamespaceManager = manager.XmlNamespaceManager;
            return helper;
        }

        private void WriteToLog(string message)
        {
            TraceUtility.WriteToTrace(GlobalResources.AUD_LOG_ERRORS_FILE_NAME, message, _configurationServices);
        }
    }
}
