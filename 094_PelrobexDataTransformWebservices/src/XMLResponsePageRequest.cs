/*
 * Implements response-driven paging for XML services. After the next handler in the chain performs
 * a request, the response body is read as XML, and the node at the configured page path supplies
 * the URL of the following page. Initialise must run first to validate the settings and store them
 * with the behaviour, and NextHandler must be set before PageRequest. The request URI is rewritten
 * through the ref parameter. endOfRequest stays true unless a next URL is found, so this handler
 * decides when paging stops.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Pelrobex.Data.Model.WebBehaviours;
using Pelrobex.JobDefinition;
using Pelrobex.Utils;
using Pelrobex.Utils.Collections;
using Pelrobex.Utils.Net;
using Pelrobex.Utils.Xml;

namespace Pelrobex.Data.Transform.Webservices
{
    public class XMLResponsePageRequest : IPagingHandler
    {
        #region Fields

        private PagingSettings _pagingSettings;

        private WebBehaviourDto _webserviceBehaviour;

        #endregion
        #region IPagingHandler Members

        /// <summary>
        /// Initialises this instance.
        /// </summary>
        /// <param name="pagingSettings"></param>
        /// <param name="webserviceBehaviour"></param>
        public void Initialise(PagingSettings pagingSettings, WebBehaviourDto webserviceBehaviour)
        {
            // Rejects an empty page path, and a base URL that UriUtility does not accept as a base
            // URL, before any state is stored; both checks throw InvalidPagingPropertyException.
            Pelrobex.Utils.ExceptionExtensions.Check<InvalidPagingPropertyException>(string.IsNullOrEmpty(pagingSettings.PagePath) == false, WebservicesRsrc.HTTP_PAGE_REPONSE_NO_PATH_EXCEPTION, webserviceBehaviour.BehaviourId);
            Pelrobex.Utils.ExceptionExtensions.Check<InvalidPagingPropertyException>(UriUtility.IsBaseURL(webserviceBehaviour.BaseUrl), WebservicesRsrc.HTTP_PAGE_RESPONSE_INVALID_BASE_URL_EXCEPTION, webserviceBehaviour.BaseUrl, webserviceBehaviour.BehaviourId);

            _pagingSettings = pagingSettings;
            _webserviceBehaviour = webserviceBehaviour;
        }

        /// <summary>
        /// Gets/sets the next paging handler
        /// </summary>
        public IPagingHandler NextHandler { get; set; }

        /// <summary>
        /// Returns false because this handler sets endOfRequest itself from the response rather
        /// than leaving that to the response reader.
        /// </summary>
        public bool DeferEOFToReader { get { return false; } }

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
            // The request is sent first, because the next page URL can only be read from this
            // page's response.
            var response = NextHandler.PageRequest(ref requestUri, ref body, ref endOfRequest, headers, pageHandler);
            var nextUrl = string.Empty;
            // Treats this as the last page; only a non-empty next URL below reverses this.
            endOfRequest = true;

            var xmlHelper = new XmlHelper(LoadPagingBody(response.Value.ToString()));
            // The namespace manager is built from the loaded document so that prefixed page paths
            // can be evaluated.
            var xmlNSManager = new XmlNSManager(xmlHelper, true);
            xmlHelper.NamespaceManager = xmlNSManager.XmlNamespaceManager;

            if (IsValidXPath(_pagingSettings.PagePath, xmlNSManager))
            {
                var node = xmlHelper.GetNode(_pagingSettings.PagePath);

                if (node != null)
                {
                    nextUrl = XmlHelper.GetNodeValue(node);

                    if (string.IsNullOrEmpty(nextUrl) == false)
                    {
                        var baseUri = _webserviceBehaviour.BaseUrl;
                        // Example: a node value of "items?page=2" is combined with the behaviour's
                        // BaseUrl by ConditionalURLBuild, and the result replaces the caller's
                        // request URI for the next call.
                        requestUri = UriUtility.ConditionalURLBuild(baseUri, nextUrl);

                        endOfRequest = false;
                    }
                }
            }

            return response;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Loads the paging body.
        /// </summary>
        /// <param name="body"></param>
        /// <returns></returns>
        private XmlDocument LoadPagingBody(string body)
        {
            try
            {
                var xmlDocument = new XmlDocument();
                // A null resolver stops the document from resolving external resources such as
                // DTDs while it loads.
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
        /// Never returns false. A path the XPath parser rejects raises
        /// InvalidPagingPropertyException naming the path and behaviour, so the if statement around
        /// the call only lets parse errors through as exceptions.
        /// </summary>
        private bool IsValidXPath(string pagePath, XmlNSManager xmlNSManager)
        {
            try
            {
                new XPathParser().Parse(pagePath, xmlNSManager);
            }
            catch (Exception ex)
            {
                throw new InvalidPagingPropertyException(string.Format(WebservicesRsrc.HTTP_PAGE_JSON_BODY_INVALID_PATH, _pagingSettings.PagePath, _webserviceBehaviour.BehaviourId, ex.Message));
            }

            return true;
        }

        #endregion
    }
}
