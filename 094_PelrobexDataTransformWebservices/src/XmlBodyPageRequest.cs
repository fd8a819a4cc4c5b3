/*
 * Implements request-body paging for XML services. Before each request it writes the current page
 * number, and optionally the page increment, into the XML body at configured paths, then passes
 * the rewritten body to the next handler. The paths are parsed into node definitions and turned
 * into node templates once, on the first call, and reused after that. SetBodyParameter merges a
 * template into the body so the target node exists before its value or attribute is set.
 * Initialise must run before PageRequest to set the settings and starting count, and each call
 * advances the count by PageIncrement.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Pelrobex.Data.Model.WebBehaviours;
using Pelrobex.JobDefinition;
using Pelrobex.Utils;
using Pelrobex.Utils.Collections;
using Pelrobex.Utils.Net;
using Pelrobex.Utils.Xml;

namespace Pelrobex.Data.Transform.Webservices
{
    internal class XmlBodyPageRequest : IPagingHandler, IPostableBodyPageRequest
    {
        #region Fields

        private PagingSettings _pagingSettings;

        private string _webserviceBehaviourId;

        /// <summary>
        /// Page number written into the next body; it starts at PageStart and grows by
        /// PageIncrement after every request.
        /// </summary>
        private int _pageCount;

        /// <summary>
        /// Parsed page path and the node chain built from it; both are filled on the first
        /// PageRequest and kept for the handler's lifetime.
        /// </summary>
        private List<XmlNodeDefinition> _pagingTokens;

        private XmlNode _pagingNode;

        /// <summary>
        /// Same as above for the optional increment path; these stay null when no increment path is
        /// configured.
        /// </summary>
        private List<XmlNodeDefinition> _pagingIncrementTokens;

        private XmlNode _pageIncrementNode;

        #endregion

        #region IPagingHandler Members

        /// <summary>
        /// Initialises this instance.
        /// </summary>
        /// <param name="pagingSettings"></param>
        /// <param name="webserviceBehaviour"></param>
        public void Initialise(PagingSettings pagingSettings, WebBehaviourDto webserviceBehaviour)
        {
            Pelrobex.Utils.ExceptionExtensions.Check<InvalidPagingPropertyException>(string.IsNullOrEmpty(pagingSettings.PagePath) == false, WebservicesRsrc.HTTP_PAGE_REPONSE_NO_PATH_EXCEPTION, webserviceBehaviour.BehaviourId);
            // A zero or negative increment is rejected, so the count always rises between
            // requests.
            Pelrobex.Utils.ExceptionExtensions.Check<InvalidPagingPropertyException>(pagingSettings.PageIncrement > 0, WebservicesRsrc.HTTP_PAGE_INCREMENT_IS_ZERO_EXCEPTION, webserviceBehaviour.BehaviourId);

            _pageCount = pagingSettings.PageStart;
            _pagingSettings = pagingSettings;
            _webserviceBehaviourId = webserviceBehaviour.BehaviourId;
        }

        /// <summary>
        /// Gets/sets the next paging handler
        /// </summary>
        public IPagingHandler NextHandler { get; set; }

        /// <summary>
        /// Gets whether the XML paging handler will allow the EOF to be sent from the response reader
        /// </summary>
        public bool DeferEOFToReader { get { return true; } }

        /// <summary>
        /// PageRequests the specified body.
        /// </summary>
        /// <param name="requestUri"></param>
        /// <param name="body"></param>
        /// <param name="endOfRequest"> </param>
        /// <param name="headers"> </param>
        /// <param name="pageHandler"></param>
        public IResponse<T> PageRequest<T>(ref string requestUri, ref string body, ref bool endOfRequest, Dictionary<string, string> headers, PageRequestHandler<T> pageHandler)
        {
            var xmlHelper = new XmlHelper();
            XmlNode documentEntry = null;

            if (string.IsNullOrEmpty(body) == false)
            {
                xmlHelper.XmlDocument = LoadPagingBody(ref body);
            }
            else
            {
                // With no body, the helper's own document is used as the entry, and the paging
                // nodes are merged into it.
                documentEntry = xmlHelper.XmlDocument;
            }

            var xmlNSManager = new XmlNSManager(xmlHelper, true);
            // The namespace manager must be attached before the templates are generated, because
            // attribute tokens use xmlHelper.NamespaceManager.
            xmlHelper.NamespaceManager = xmlNSManager.XmlNamespaceManager;

            // Templates are built only on the first call, using this call's helper; later calls
            // reuse them.
            if (_pagingNode == null)
            {
                _pagingTokens = ParsePathIntoTokens(xmlNSManager, _pagingSettings.PagePath);
                _pagingNode = GenerateNodeTemplate(xmlHelper, _pagingTokens, xmlNSManager);

                if (!string.IsNullOrEmpty(_pagingSettings.PageIncrementPath))
                {
                    _pagingIncrementTokens = ParsePathIntoTokens(xmlNSManager, _pagingSettings.PageIncrementPath);
                    _pageIncrementNode = GenerateNodeTemplate(xmlHelper, _pagingIncrementTokens, xmlNSManager);
                }
            }

            // With a body, the entry is its document element, which must share its name with the
            // template root.
            if (!string.IsNullOrEmpty(body))
            {
                // get the document entry.
                documentEntry = GetDocumentEntry(xmlHelper);
            }
            
            // Example: with PageStart 0 and PageIncrement 50, successive calls write 0, then 50,
            // then 100 at the page path, while the increment path always receives 50.
            SetBodyParameter(documentEntry, xmlNSManager, _pagingNode, _pagingTokens, _pagingSettings.PagePath, _pageCount);

            if (string.IsNullOrEmpty(_pagingSettings.PageIncrementPath) == false)
            {
                SetBodyParameter(documentEntry, xmlNSManager, _pageIncrementNode, _pagingIncrementTokens, _pagingSettings.PageIncrementPath, _pagingSettings.PageIncrement);                
            }

			// An empty-body entry is the document itself; otherwise the element's owner document
			// is serialised. Either way, the whole rewritten XML replaces the caller's body.
			body = documentEntry is XmlDocument ? documentEntry.OuterXml : documentEntry.OwnerDocument.OuterXml;
			// The count advances before the request is sent, so it moves on even if the next
			// handler throws.
			_pageCount += _pagingSettings.PageIncrement;

            // endOfRequest is passed through untouched; DeferEOFToReader returns true, which
            // leaves that decision to the reader.
            return NextHandler.PageRequest(ref requestUri, ref body, ref endOfRequest, headers, pageHandler);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Ensures the parameter path exists in the body by merging the template in, then finds the
        /// node at that path. It writes the value as the node's text, or, when the last path token
        /// names an attribute, as that attribute.
        /// </summary>
        private void SetBodyParameter(XmlNode xmlBody, XmlNSManager xmlNSManager, XmlNode parameterNodeTemplate, List<XmlNodeDefinition> paramterTokens,
                                                       string parameterName, object parameterValue)
        {
            XmlNodeHelper.MergeNestedNode(xmlBody, xmlNSManager.XmlNamespaceManager, parameterNodeTemplate, xmlNSManager.XmlNamespaceManager);

            var xmlNode = XmlHelper.GetNode(parameterName, xmlBody, xmlNSManager.XmlNamespaceManager);

            if (string.IsNullOrEmpty(paramterTokens.Last().AttributeName))
            {
                XmlHelper.SetValueToNode(xmlNode, parameterValue, false);
            }
            else
            {
                var attributeHelper = new AttributeHelper(xmlNode, xmlNSManager.XmlNamespaceManager);
                attributeHelper.SetAttribute(paramterTokens.Last().AttributeSelectName, parameterValue);
            }
        }

        /// <summary>
        /// Loads the paging body.
        /// </summary>
        /// <param name="body"></param>
        /// <returns></returns>
        private XmlDocument LoadPagingBody(ref string body)
        {
            try
            {
                var xmlDocument = new XmlDocument();
                // A null resolver stops external resources such as DTDs from being resolved while
                // the body loads.
                xmlDocument.XmlResolver = null;
                xmlDocument.LoadXml(body);

                return xmlDocument;
            }
            catch (Exception ex)
            {
                throw new PagingBodyLoadException(string.Format(WebservicesRsrc.HTTP_PAGE_BODY_CANNOT_LOAD, ex.Message));
            }
        }

        /// <summary>
        /// Any failure here, including the root-name check, is rethrown as PagingBodyLoadException
        /// with the original message. Example: a body root "Request" fails against a page path
        /// whose first step is "Query".
        /// </summary>
        private XmlNode GetDocumentEntry(XmlHelper helper)
        {
            try
            {
                // A document without child nodes is returned whole so that the templates can be
                // merged at its top level.
                if (helper.XmlDocument.ChildNodes.Count == 0)
                {
                    return helper.XmlDocument;
                }
                else
                {
                    var body = helper.XmlDocument.DocumentElement;

                    Utils.ExceptionExtensions.Check<Utils.InvalidXPathExpressionException>(body.Name == _pagingNode.Name, WebservicesRsrc.XML_BODY_PAGE_REQUEST_DIFFERENT_OUTER_NODES, _pagingSettings.PagePath, body.Name, _pagingNode.Name);
                    
                    return body;
                }
            }
            catch (Exception ex)
            {
                throw new PagingBodyLoadException(string.Format(WebservicesRsrc.HTTP_PAGE_BODY_CANNOT_LOAD, ex.Message));
            }
        }

        /// <summary>
        /// Parses the page path into body parameter tokens.
        /// </summary>
        /// <param name="xmlNSManager">The XML NS manager.</param>
        /// <param name="path">The page path.</param>
        /// <returns></returns>
        private List<XmlNodeDefinition> ParsePathIntoTokens(XmlNSManager xmlNSManager, string path)
        {
            // Parse errors become InvalidPagingPropertyException, and the message names the page
            // path and behaviour id.
            try
            {
                return new XPathParser().Parse(path, xmlNSManager);
            }
            catch (Exception ex)
            {
                throw new InvalidPagingPropertyException(string.Format(WebservicesRsrc.HTTP_PAGE_JSON_BODY_INVALID_PATH, _pagingSettings.PagePath, _webserviceBehaviourId, ex.Message));
            }
        }

        /// <summary>
        /// Generates the node template.
        /// </summary>
        /// <param name="xmlHelper">The XML helper.</param>
        /// <param name="nodeTokens">The node tokens</param>
        /// <param name="xmlNSManager"></param>
        /// <returns></returns>
        private XmlNode GenerateNodeTemplate(XmlHelper xmlHelper, List<XmlNodeDefinition> nodeTokens, XmlNSManager xmlNSManager)
        {
            XmlNode xmlNode = null;
            XmlNode template = null;

            foreach (var nodeDefinition in nodeTokens)
            {
                var newNode = GenerateNodeFromNodeDef(xmlHelper, nodeDefinition);

                if (xmlNode == null)
                {
                    xmlNode = newNode;
                }
                else
                {
                    XmlHelper.InsertNode(newNode, template);
                }

                template = newNode;
            }

            return xmlNode;
        }

        /// <summary>
        /// Element tokens become empty nodes, and tokens with an attribute also carry that
        /// attribute set to the token's AttributeValue. A token without a namespace gets an empty
        /// namespace URI.
        /// </summary>
        private XmlNode GenerateNodeFromNodeDef(XmlHelper xmlHelper, XmlNodeDefinition nodeDefinition)
        {
            var namespaceURI = string.Empty;

            if (nodeDefinition.Namespace != null)
            {
                namespaceURI = nodeDefinition.Namespace.NamespaceURI;
            }

            if (string.IsNullOrEmpty(nodeDefinition.AttributeName))
            {
                return xmlHelper.GenerateNode(nodeDefinition.SelectName, string.Empty, namespaceURI);
            }
            else
            {
                var attribHelper = new AttributeHelper(xmlHelper.NamespaceManager);
                attribHelper.SetAttribute(nodeDefinition.AttributeSelectName, nodeDefinition.AttributeValue);

                return xmlHelper.GenerateNode(nodeDefinition.SelectName, string.Empty, attribHelper, namespaceURI);
            }
        }

        #endregion
    }
}
