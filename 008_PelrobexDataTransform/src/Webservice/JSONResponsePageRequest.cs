/*
 * Pager that finds the next page from the JSON response body. After the next handler returns a
 * page, it reads the property at the configured page path. A non-empty value is combined with the
 * behaviour's base URL to give the next request URI; otherwise paging ends.
 */
using System.Collections.Generic;
#region Namespaces
using Newtonsoft.Json.Linq;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.Data;
using Pelrobex.Utils.Entities;
using Pelrobex.Utils.Net;
using Pelrobex.Utils.Xml;
#endregion

namespace Pelrobex.Data.Transform.Webservice
{
    /// <summary>
    /// A paging request whose behaviour determines EOF based upon JSON Query Pattern.
    /// </summary>
    public class JSONResponsePageRequest : IPagingHandler
    {
        #region "Member Data"
        /// <summary>
        /// Both are set only by Initialise, which must run before PageRequest.
        /// </summary>
        PagingSettings _pagingSettings;
        WebserviceBehaviour _webserviceBehaviour;
        #endregion

        #region IPagingHandler members

        public void Initialise(PagingSettings pagingSettings, WebserviceBehaviour webserviceBehaviour)
        {
            // Both checks fail fast when paging is set up: a page path must be present, and the
            // base URL must pass UriUtility.IsBaseURL.
            ExceptionExtensions.Check<InvalidPagingPropertyException>(!string.IsNullOrEmpty(pagingSettings.PagePath), TransformRsrc.HTTP_PAGE_REPONSE_NO_PATH_EXCEPTION, webserviceBehaviour.BehaviourId);
            ExceptionExtensions.Check<InvalidPagingPropertyException>(UriUtility.IsBaseURL(webserviceBehaviour.BaseUrl), TransformRsrc.HTTP_PAGE_RESPONSE_INVALID_BASE_URL_EXCEPTION, webserviceBehaviour.BaseUrl, webserviceBehaviour.BehaviourId);

            _pagingSettings = pagingSettings;
            _webserviceBehaviour = webserviceBehaviour;
        }

        public IPagingHandler NextHandler { get; set; }

        public bool DeferEOFToReader
        {
            get { return false; }
        }

        public IResponse<T> PageRequest<T>(ref string requestUri, ref string body, ref bool endOfRequest, Dictionary<string, string> headers, PageRequestHandler<T> pageHandler)
        {
            var response = NextHandler.PageRequest(ref requestUri, ref body, ref endOfRequest, headers, pageHandler);
            // The path is re-parsed for every page. An invalid path throws
            // InvalidPagingPropertyException rather than returning false, so this test is true
            // whenever it returns.
            if(IsValidJPath())
            {
                string nextPath = string.Empty;
                // Defaults to the end; only a non-empty next value found below keeps paging going.
                endOfRequest = true;
                // The body is rendered back to a string and searched. A match that is not a
                // JProperty, or no match at all, ends paging.
                JProperty jProp = JSONParser.GetToken(response.Value.ToString(), _pagingSettings.PagePath) as JProperty;
                if (jProp != null)
                {
                    nextPath = JSONHelper.ValueFromProperty(jProp)?.ToString();
                    if (!string.IsNullOrEmpty(nextPath))
                    {
                        string baseUrl = _webserviceBehaviour.BaseUrl;
                        requestUri = UriUtility.ConditionalURLBuild(baseUrl, nextPath);
                        endOfRequest = false;
                    }
                }
            }

            return response;
        }

        #endregion

        #region Private Methods

        private bool IsValidJPath()
        {
            try
            {
                JSONParser parser = new JSONParser();
                parser.Parse(_pagingSettings.PagePath);
            }
            catch (JSONPathParseException)
            {
                throw new InvalidPagingPropertyException(string.Format(TransformRsrc.HTTP_PAGE_RESPONSE_INVALID_PATH_EXCEPTION, _webserviceBehaviour.BehaviourId));
            }

            return true;
        }
        #endregion
    }
}
