/*
 * Writes the current page number, and optionally the page size, into an element or attribute of an
 * XML request body, then forwards the call to the next paging handler. Initialise only checks the
 * settings and sets the counter. Path parsing and node templates are built on the first
 * PageRequest, because the parser needs a namespace manager created from a body. On every call the
 * template is merged into the body so the path exists, the value is set, the whole document is
 * written back to the caller's body, and the counter moves on by PageIncrement.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Newtonsoft.Json.Linq;
using Pelrobex.Jobdata.Entities;
using Pelrobex.Utils;
using Pelrobex.Utils.Entities;
using Pelrobex.Utils.Exceptions;
using Pelrobex.Utils.Net;
using Pelrobex.Utils.Retry;
using Pelrobex.Utils.Xml;
using System.Linq;

using Pelrobex.Data.Transform.Webservices;
namespace Pelrobex.Data.Transform.Webservice
{
    internal class XmlBodyPageRequest : IPagingHandler, IPostableBodyPageRequest
    {
        private PagingSettings _pagingSettings;
        private string _webserviceBehaviourId;
        /// <summary>
        /// Next value to write, starting at PageStart; it grows by PageIncrement after each call.
        /// </summary>
        private int _pageCount;
        private List<XmlNodeDefinition> _pagingTokens;
        /// <summary>
        /// Null until the first PageRequest. It marks that the tokens and templates have been
        /// built, and they are reused for every later body.
        /// </summary>
        private XmlNode _pagingNode;
        private List<XmlNodeDefinition> _pagingIncrementTokens;
        private XmlNode _pageIncrementNode;
        
        /// <summary>
        /// An empty PagePath or a PageIncrement of zero or less throws
        /// InvalidPagingPropertyException. Paths are not parsed here.
        /// </summary>
        public void Initialise(PagingSettings pagingSettings, WebserviceBehaviour webserviceBehaviour) 
        {
            ExceptionExtensions.Check<InvalidPagingPropertyException>(string.IsNullOrEmpty(pagingSettings.PagePath) == false,
                TransformRsrc.HTTP_PAGE_REPONSE_NO_PATH_EXCEPTION, webserviceBehaviour.BehaviourId);

            ExceptionExtensions.Check<InvalidPagingPropertyException>(pagingSettings.PageIncrement > 0,
                                TransformRsrc.HTTP_PAGE_INCREMENT_IS_ZERO_EXCEPTION, webserviceBehaviour.BehaviourId);
            _pageCount = pagingSettings.PageStart;
            _pagingSettings = pagingSettings;
            _webserviceBehaviourId = webserviceBehaviour.BehaviourId;
        }

        public IPagingHandler NextHandler { get; set; }

            
        public bool DeferEOFToReader { 
            get
            {
                return true;
            }
        }

        /// <summary>
        /// A non-empty body is loaded into the helper; an empty body leaves the value to be written
        /// into the helper's own document.
        /// </summary>
        public IResponse<T> PageRequest<T>(ref string requestUri, ref string body, ref bool endOfRequest, Dictionary<string, string> headers,
            PageRequestHandler<T> pageHandler)
        {
            var xmlHelper = new XmlHelper();
            XmlNode xmlBody = null;
            if (string.IsNullOrEmpty(body) == false)
            {
                xmlHelper.XmlDocument = LoadPagingBody(ref body);
            }
            else
            {
                xmlBody = xmlHelper.XmlDocument;    
            }

            var xmlNSMngr = new XmlNSManager(xmlHelper, true);
            xmlHelper.NamespaceManager = xmlNSMngr.XmlNamespaceManager;

            // Templates are built once, using the namespace manager of the first call's body.
            if (_pagingNode == null)
            {
                _pagingTokens = ParsePathIntoTokens(xmlNSMngr, _pagingSettings.PagePath);
                _pagingNode = GenerateNodeTemplate(xmlHelper, _pagingTokens, xmlNSMngr);
                if (string.IsNullOrEmpty(_pagingSettings.PageIncrementPath) == false)
                {
                    _pagingIncrementTokens = ParsePathIntoTokens(xmlNSMngr, _pagingSettings.PageIncrementPath);
                    _pageIncrementNode = GenerateNodeTemplate(xmlHelper, _pagingIncrementTokens, xmlNSMngr);
                }
            }

            if (string.IsNullOrEmpty(body) == false)
            {
                // Checks that the body's root element has the same name as the template's first
                // node.
                xmlBody = GetDocumentEntry(xmlHelper);
            }
            SetBodyParameter(xmlBody, xmlNSMngr, _pagingNode, _pagingTokens, _pagingSettings.PagePath, _pageCount);
            
            if(string.IsNullOrEmpty(_pagingSettings.PageIncrementPath) == false)
            {
                // The increment is written through its own template and tokens only when
                // PageIncrementPath is set.
                SetBodyParameter(xmlBody, xmlNSMngr, _pageIncrementNode, _pagingIncrementTokens, _pagingSettings.PageIncrementPath, _pagingSettings.PageIncrement);
            }
            // Serializes the whole owner document even when xmlBody is its root element, so the
            // caller gets the complete body back.
            body = xmlBody is XmlDocument ? xmlBody.OuterXml : xmlBody.OwnerDocument.OuterXml;
            // Advanced after writing, so the first request carries PageStart.
            _pageCount += _pagingSettings.PageIncrement;
            return NextHandler.PageRequest(ref requestUri, ref body, ref endOfRequest, headers, pageHandler);
        }

        /// <summary>
        /// Merges the template into the body so every node on the path exists, then selects the
        /// node by the path string. If the last token names no attribute, the value goes into the
        /// node itself; otherwise it is set on the attribute named by AttributeSelectName.
        /// </summary>
        private void SetBodyParameter(XmlNode xmlBody, XmlNSManager xmlNSManager, XmlNode parameterNodeTemplate, List<XmlNodeDefinition> paramterTokens,
            string parameterName, object parameterValue)
        {
            XmlNodeHelper.MergeNestedNode(xmlBody, xmlNSManager.XmlNamespaceManager, parameterNodeTemplate, xmlNSManager.XmlNamespaceManager);
            var parameterNode = XmlHelper.GetNode(parameterName, xmlBody, xmlNSManager.XmlNamespaceManager);

            if (string.IsNullOrEmpty(paramterTokens.Last().AttributeName))
            {
                XmlHelper.SetValueToNode(parameterNode, parameterValue, false);
                return;
            }
            var attrHelper = new AttributeHelper(parameterNode, xmlNSManager.XmlNamespaceManager);
            attrHelper.SetAttribute(paramterTokens.Last().AttributeSelectName, parameterValue);
        }
        
        /// <summary>
        /// Any load failure becomes PagingBodyLoadException carrying the parser's message.
        /// </summary>
        private XmlDocument LoadPagingBody(ref string body)
        {
            try
            {
                var helper = new XmlDocument();
                helper.LoadXml(body);
                return helper;
            }
            catch (Exception ex)
            {
                throw new PagingBodyLoadException(string.Format(TransformRsrc.HTTP_PAGE_BODY_CANNOT_LOAD, ex.Message));    
            }
        }

        /// <summary>
        /// An empty document is returned as is. Otherwise the document's root element must
        /// have the same name as the root of the paging template.
        /// </summary>
        private XmlNode GetDocumentEntry(XmlHelper helper)
        {
            try
            {
                if(helper.XmlDocument.ChildNodes.Count == 0)
                {
                    return helper.XmlDocument;
                }

                XmlNode child = helper.XmlDocument.DocumentElement;
                // A root-name mismatch thrown here is caught below and rewrapped, so it reaches
                // the caller as PagingBodyLoadException with the mismatch text inside.
                ExceptionExtensions.Check<InvalidXPathExpressionException>(child.Name == _pagingNode.Name, 
                    TransformRsrc.XML_BODY_PAGE_REQUEST_DIFFERENT_OUTER_NODES, 
                    _pagingSettings.PagePath, child.Name, _pagingNode.Name);

                return child;
            }
            catch (Exception ex)
            {
                throw new PagingBodyLoadException(
                    string.Format(TransformRsrc.HTTP_PAGE_BODY_CANNOT_LOAD, ex.Message));
            }
        }

        /// <summary>
        /// Parser errors become InvalidPagingPropertyException with the behaviour id and the
        /// parser's message.
        /// </summary>
        private List<XmlNodeDefinition> ParsePathIntoTokens(XmlNSManager xmlNSManager, string path)
        {
            try
            {
                return (new XPathParser()).Parse(path, xmlNSManager);
            }
            catch (Exception ex)
            {
                throw new InvalidPagingPropertyException(
                    string.Format(TransformRsrc.HTTP_PAGE_JSON_BODY_INVALID_PATH, _pagingSettings.PagePath, _webserviceBehaviourId,
                                  ex.Message));
            }
        }

        /// <summary>
        /// Creates one node per token and passes each new node to InsertNode with the node created
        /// before it. The first node is the template's root, and an empty token list gives null.
        /// </summary>
        private XmlNode GenerateNodeTemplate(XmlHelper xmlHelper, List<XmlNodeDefinition> nodeTokens,
            XmlNSManager xmlNSManager)
        {
            XmlNode firstNode = null;
            XmlNode lastCreatedNode = null;
            foreach (var def in nodeTokens)
            {
                var node = GenerateNodeFromNodeDef(xmlHelper, def);
                if (firstNode == null)
                {
                    firstNode = node;
                }
                else
                {
                    XmlHelper.InsertNode(node, lastCreatedNode);
                }
                lastCreatedNode = node;
            }
            return firstNode;
        }

        /// <summary>
        /// The namespace URI is used when the token has a namespace, otherwise an empty string. An
        /// attribute token yields an element that carries the attribute with the token's
        /// AttributeValue.
        /// </summary>
        private XmlNode GenerateNodeFromNodeDef(XmlHelper xmlHelper, XmlNodeDefinition nodeDefinition)
        {
            var ns = string.Empty;
            if (nodeDefinition.Namespace != null)
            {
                ns = nodeDefinition.Namespace.NamespaceURI;
            }

            if (string.IsNullOrEmpty(nodeDefinition.AttributeName))
            {
                return xmlHelper.GenerateNode(nodeDefinition.SelectName, string.Empty, ns);
            }

            var attrHelper = new AttributeHelper(xmlHelper.NamespaceManager);
            attrHelper.SetAttribute(nodeDefinition.AttributeSelectName, nodeDefinition.AttributeValue);
            return xmlHelper.GenerateNode(nodeDefinition.SelectName, string.Empty, attrHelper, ns);
        }
    }
}
