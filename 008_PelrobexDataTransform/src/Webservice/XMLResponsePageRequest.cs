/*
 * A link in a chain of paging handlers. It forwards each page request to NextHandler, then reads
 * the returned body as XML to find the address of the next page. Initialise must run first: it
 * requires a PagePath and a base URL that UriUtility accepts as a base. After each page,
 * endOfRequest stays true unless the node at PagePath holds a non-empty value. In that case
 * requestUri is rewritten to that link, resolved against the base URL, so the caller's next call
 * fetches it.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.XPath;

using Pelrobex.Utils;
using Pelrobex.Utils.Xml;
using Pelrobex.Utils.Entities;
using Pelrobex.Utils.Net;

namespace Pelrobex.Data.Transform.Webservice
{
    /// <summary>
    /// Used for paging when a XML response contains a link to the next set of data.
    /// </summary>
    public class XMLResponsePageRequest : IPagingHandler
    {
        //
        // Members
        //
        PagingSettings _pagingSettings;
        /// <summary>
        /// Kept for the base URL that next-page links are resolved against and for the behaviour id
        /// in error messages.
        /// </summary>
        WebserviceBehaviour _webserviceBehaviour;
        //
        // Methods
        //
        public void Initialise(PagingSettings pagingSettings, WebserviceBehaviour webserviceBehaviour)
        {
            ExceptionExtensions.Check<InvalidPagingPropertyException>(!string.IsNullOrEmpty(pagingSettings.PagePath), TransformRsrc.HTTP_PAGE_REPONSE_NO_PATH_EXCEPTION, webserviceBehaviour.BehaviourId);
            ExceptionExtensions.Check<InvalidPagingPropertyException>(UriUtility.IsBaseURL(webserviceBehaviour.BaseUrl), TransformRsrc.HTTP_PAGE_RESPONSE_INVALID_BASE_URL_EXCEPTION, webserviceBehaviour.BaseUrl, webserviceBehaviour.BehaviourId);

            _pagingSettings = pagingSettings;
            _webserviceBehaviour = webserviceBehaviour;
        }
        public IPagingHandler NextHandler { get; set; }
        public bool DeferEOFToReader { get { return false; } }

        public IResponse<T> PageRequest<T>(ref string requestUri, ref string body, ref bool endOfRequest, Dictionary<string, string> headers, PageRequestHandler<T> pageHandler)
        {
            // The page is fetched first, and its response is handed back unchanged once the
            // next-page link has been read.
            var webResponse = NextHandler.PageRequest(ref requestUri, ref body, ref endOfRequest, headers, pageHandler);
            string url = string.Empty;
            // Paging ends by default; only a non-empty link found below clears this.
            endOfRequest = true;
            
            // The response value must be well-formed XML, or a PagingBodyLoadException is thrown.
            var document = new XmlHelper(LoadPagingBody(webResponse.Value.ToString()));
            var nsMan = new XmlNSManager(document, true);
            document.NamespaceManager = nsMan.XmlNamespaceManager;

            // IsValidXPath never returns false; a bad PagePath throws, and it does so only after
            // the first page has been fetched.
            if(IsValidXPath(this._pagingSettings.PagePath, nsMan))
            {
                var xmlNode = document.GetNode(this._pagingSettings.PagePath);
                // A missing node or an empty link value leaves endOfRequest true, which ends
                // paging.
                if(xmlNode != null)
                {
                    url = XmlHelper.GetNodeValue(xmlNode);

                    if(!string.IsNullOrEmpty(url))
                    {
                        var baseUrl = this._webserviceBehaviour.BaseUrl;
                        // The ref parameter carries the next address back to the caller for the
                        // following request.
                        requestUri = UriUtility.ConditionalURLBuild(baseUrl, url);
                        endOfRequest = false;
                    }
                }
            }
            return webResponse;
        }

        private XmlDocument LoadPagingBody(string body)
        {
            try
            {
                var document = new XmlDocument();
                document.LoadXml(body);
                return document;
            }
            catch(Exception ex)
            {
                throw new PagingBodyLoadException(string.Format(TransformRsrc.HTTP_PAGE_BODY_CANNOT_LOAD, ex.Message));
            }
        }
        private bool IsValidXPath(string pagePath, XmlNSManager xmlNSManager)
        {
            try
            {
                var parser = new XPathParser();
                parser.Parse(pagePath, xmlNSManager);
            }
            catch(Exception ex)
            {
                // The message carries the path, the behaviour id and the parser's own error text.
                throw new InvalidPagingPropertyException(string.Format(TransformRsrc.HTTP_PAGE_JSON_BODY_INVALID_PATH, this._pagingSettings.PagePath, this._webserviceBehaviour.BehaviourId, ex.Message));
            }
            return true;
        }
    }
}
