/*
 * Wraps one response page as a queryable XML document. Initialise must run first: it parses the
 * text and attaches a namespace manager built from the document. GetResult then evaluates a query
 * path against it and returns the node's value or null. Both steps wrap their failures in
 * IntacctException with a resource message.
 */
using System;
using System.Xml;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.Xml;

namespace Pelrobex.Connectors.Intacct.Lookup {
    internal class XmlResult : IWebserviceResult {

        private XmlHelper _resultDocumentHelper;

        public void Initialise(string resultData) {
            XmlDocument resultDocument = new XmlDocument();
            // With no resolver, the parser will not fetch external DTDs or entities referenced by
            // the payload.
            resultDocument.XmlResolver = null;
            try {
                resultDocument.LoadXml(resultData);
            } catch (Exception e) {
                // The message names XML as the expected content type and includes the parser's own
                // error text.
                throw new IntacctException(string.Format(IntacctRsrc.WS_LOOKUP_COULD_NOT_PARSE, ResourceEnumConverter.ConvertToString(HttpContentType.eXml), Environment.NewLine, e.Message));
            }

            _resultDocumentHelper = new XmlHelper {XmlDocument = resultDocument};
            // The namespace manager is built from the loaded document, so query paths can use the
            // prefixes it registers.
            XmlNSManager resultDocNsManager = new XmlNSManager(_resultDocumentHelper, true);
            _resultDocumentHelper.NamespaceManager = resultDocNsManager.XmlNamespaceManager;
        }

        /// <summary>
        /// Apply the given query path to extract a result
        /// </summary>
        public object GetResult(string queryPath) {

            try {
                var resultNode = _resultDocumentHelper.GetNode(queryPath);
                // A missing node gives null, which GetResult in the lookup treats as a cue to try
                // the next page.
                if (resultNode != null) {
                    return XmlHelper.GetNodeValue(resultNode);
                }

                //return from here has to be considered as NODE NOT FOUND in query path
                return null;
            } catch (Exception e) {
                // Any failure is reported as an invalid query path, including a malformed path or
                // a call made before Initialise (a null helper).
                throw new IntacctException(string.Format(IntacctRsrc.WS_LOOKUP_INVALID_QUERY_PATH, queryPath, Environment.NewLine , e.Message));
            }
        }
    }
}
