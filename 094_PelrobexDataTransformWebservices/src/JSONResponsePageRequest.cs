/*
 * Pages a request by following a next-page link found in each JSON response. Initialise requires a
 * non-empty PagePath and a base URL that UriUtility.IsBaseURL accepts. PageRequest lets
 * NextHandler perform the request first, then reads the link at PagePath. When a link is present,
 * it rewrites requestUri against the base URL and clears endOfRequest; otherwise endOfRequest
 * stays true.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Pelrobex.Data.Model.WebBehaviours;
using Pelrobex.Utils;
using Pelrobex.Utils.Net;
using Pelrobex.Utils.Xml;

namespace Pelrobex.Data.Transform.Webservices
{
    public class JSONResponsePageRequest : IPagingHandler
    {
        private PagingSettings _pagingSettings;
        private WebBehaviourDto _webserviceBehaviour;

        public void Initialise(PagingSettings pagingSettings, WebBehaviourDto webserviceBehaviour)
        {
            ExceptionExtensions.Check<InvalidPagingPropertyException>(!String.IsNullOrEmpty(pagingSettings.PagePath)
                , WebservicesRsrc.HTTP_PAGE_REPONSE_NO_PATH_EXCEPTION, webserviceBehaviour.BehaviourId);
            ExceptionExtensions.Check<InvalidPagingPropertyException>(UriUtility.IsBaseURL(webserviceBehaviour.BaseUrl),
                WebservicesRsrc.HTTP_PAGE_RESPONSE_INVALID_BASE_URL_EXCEPTION, webserviceBehaviour.BaseUrl,
                webserviceBehaviour.BehaviourId);

            _pagingSettings = pagingSettings;
            _webserviceBehaviour = webserviceBehaviour;
        }

        public IPagingHandler NextHandler { get; set; }

        /// <summary>
        /// Handles paging on a URI
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="requestUri"></param>
        /// <param name="body"></param>
        /// <param name="endOfRequest"></param>
        /// <param name="headers"></param>
        /// <param name="pageHandler"></param>
        /// <returns></returns>
        public IResponse<T> PageRequest<T>(ref string requestUri, ref string body, ref bool endOfRequest,
            Dictionary<string, string> headers, PageRequestHandler<T> pageHandler)
        {
            IResponse<T> response = NextHandler.PageRequest(ref requestUri, ref body, ref endOfRequest, headers, pageHandler);

            // IsValidJPath either returns true or throws, so this block runs whenever the path
            // parses, and the path is reparsed on every page.
            if (IsValidJPath())
            {
                string nextUrl = String.Empty;
                // End is assumed until a usable link is found: a missing property, a token that is
                // not a property, or an empty value all stop paging.
                endOfRequest = true;
                JProperty token = JSONParser.GetToken(response.Value.ToString(), _pagingSettings.PagePath) as JProperty;
                if (token != null)
                {
                    nextUrl = JSONHelper.ValueFromProperty(token)?.ToString();
                    if (!String.IsNullOrEmpty(nextUrl))
                    {
                        string baseUrl = _webserviceBehaviour.BaseUrl;
                        // Example: a response {'next': '/items?page=2'} with PagePath next sets
                        // requestUri to the base URL combined with /items?page=2 by
                        // ConditionalURLBuild.
                        requestUri = UriUtility.ConditionalURLBuild(baseUrl, nextUrl);
                        endOfRequest = false;
                    }
                }
            }

            return response;
        }

        private bool IsValidJPath()
        {
            try
            {
                new JSONParser().Parse(_pagingSettings.PagePath);
                return true;
            }
            catch
                (JSONPathParseException)
            {
                // Only JSONPathParseException is translated; the message names the behaviour id
                // but not the path.
                throw new InvalidPagingPropertyException(String.Format(WebservicesRsrc.HTTP_PAGE_RESPONSE_INVALID_PATH_EXCEPTION, _webserviceBehaviour.BehaviourId));
            }
        }

        /// <summary>
        /// False, unlike the body-paging handler, which reports true.
        /// </summary>
        public bool DeferEOFToReader => false;
    }
}
