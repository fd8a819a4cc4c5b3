/*
 * Wraps an XML web-service response so values can be read by XPath. Initialise loads the text into
 * an XmlDocument and sets up an XmlHelper with a namespace manager built from that document.
 * GetResult, which depends on that setup, returns the matched node's value or null.
 */
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.Xml;
using System;
using System.Xml;

namespace Pelrobex.Connectors.Acumatica.Lookup
{
    internal class XmlResult : IWebserviceResult
    {
        private XmlHelper _resultDocumentHelper;

        public void Initialise(string resultData)
        {
            XmlDocument doc = new XmlDocument();
            // With no resolver, LoadXml does not fetch external DTDs or entities that the response
            // refers to.
            doc.XmlResolver = null;
            try
            {
                doc.LoadXml(resultData);
            }
            catch (Exception e)
            {
                throw new AcumaticaException(string.Format(AcumaticaRsrc.WS_LOOKUP_COULD_NOT_PARSE, ResourceEnumConverter.ConvertToString(HttpContentType.eXml), Environment.NewLine, e.Message));
            }

            _resultDocumentHelper = new XmlHelper()
            {
                XmlDocument = doc
            };

            // The namespace manager is built from the loaded document and attached to the helper,
            // so queries in GetResult can use the response's namespace prefixes.
            var namespaceManager = new XmlNSManager(_resultDocumentHelper, true);
            _resultDocumentHelper.NamespaceManager = namespaceManager.XmlNamespaceManager;
        }

        public object GetResult(string queryPath)
        {
            try
            {
                var node = _resultDocumentHelper.GetNode(queryPath);
                if (node != null)
                {
                    return XmlHelper.GetNodeValue(node);
                }
                return null;
            }
            catch (Exception e)
            {
                // Failures while evaluating the path, such as a malformed XPath, come out as an
                // AcumaticaException that names the path.
                throw new AcumaticaException(string.Format(AcumaticaRsrc.WS_LOOKUP_INVALID_QUERY_PATH, queryPath, Environment.NewLine, e.Message));
            }
        }
    }
}
