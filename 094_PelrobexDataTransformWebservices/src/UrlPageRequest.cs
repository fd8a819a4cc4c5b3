/*
 * Paging handler that moves through pages by rewriting a query parameter in the request URL.
 * Initialise stores the paging settings and the behaviour's base URL. Each PageRequest builds the
 * full URL and sets the page parameter to the start page, or to the current value plus the
 * increment. It optionally writes the increment to a second parameter, then returns the address to
 * the form the caller used before passing it down the chain. requestUri is passed by ref, so the
 * next call starts from the page just requested.
 */
using System;
using System.Web;
using System.Collections.Specialized;
using System.Collections.Generic;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.Net;
using Pelrobex.Data.Model.WebBehaviours;

namespace Pelrobex.Data.Transform.Webservices
{
    internal class UrlPageRequest : IPagingHandler
    {
        private class ParsedUri
        {
            public ParsedUri(string url)
            {
                OriginalUrl = url;
                Builder = new UriBuilder(url);
                UriOffset = CalculateOffset();
            }

            public string OriginalUrl { get; private set; }

            public UriBuilder Builder { get; private set; }

            public int UriOffset { get; private set; }

            /// <summary>
            /// Counts the characters of a default port (":80" or ":443") that the original text did
            /// not contain. This count is added to the base URL length when the rebuilt string is
            /// cut back to a relative address. For example, an http URL on port 80 with no ":80/"
            /// in its text gives 3.
            /// </summary>
            private int CalculateOffset()
            {
                var httpPort = ":80/";
                var httpsPort = ":443/";

                if (Builder.Scheme == Uri.UriSchemeHttp && Builder.Port == 80 && !OriginalUrl.Contains(httpPort))
                    return httpPort.Length - 1;
                else if (Builder.Scheme == Uri.UriSchemeHttps && Builder.Port == 443 && !OriginalUrl.Contains(httpsPort))
                    return httpsPort.Length - 1;

                return 0;                        
            }
        }

        private PagingSettings _pagingSettings;
        private string _webserviceBaseUrl;

        public void Initialise(PagingSettings pagingSettings, WebBehaviourDto webserviceBehaviour )
        {
            // A page parameter name is required and the increment must be positive.
            ExceptionExtensions.Check<InvalidPagingPropertyException>(!string.IsNullOrEmpty(pagingSettings.PagePath),  WebservicesRsrc.HTTP_PAGE_REPONSE_NO_PATH_EXCEPTION, webserviceBehaviour.BehaviourId );
            ExceptionExtensions.Check<InvalidPagingPropertyException>(pagingSettings.PageIncrement > 0,  WebservicesRsrc.HTTP_PAGE_INCREMENT_IS_ZERO_EXCEPTION, webserviceBehaviour.BehaviourId);
                
            _pagingSettings = pagingSettings;
            // A missing base URL becomes empty, so the whole rebuilt address is passed on.
            _webserviceBaseUrl = string.IsNullOrEmpty(webserviceBehaviour.BaseUrl) ? string.Empty : webserviceBehaviour.BaseUrl;
        }

        public IPagingHandler NextHandler { get; set; }

        public bool DeferEOFToReader => true;

        public IResponse<T> PageRequest<T>(ref string requestUri, ref string body, ref bool endOfRequest, Dictionary<string, string> headers, PageRequestHandler<T> pageHandler)
        {
            var url = new ParsedUri(UriUtility.ConditionalURLBuild(_webserviceBaseUrl, requestUri));
            var query = HttpUtility.ParseQueryString(url.Builder.Query);

            // With PagePath "page", PageStart 1 and PageIncrement 1, a URL with no page parameter
            // gets page=1, and page=1 becomes page=2. A non-numeric current value makes int.Parse
            // throw.
            var value = query[_pagingSettings.PagePath] == null
                            ? _pagingSettings.PageStart 
                            : int.Parse(query[_pagingSettings.PagePath]) + _pagingSettings.PageIncrement;

            SetParameter(query, _pagingSettings.PagePath, value.ToString());

            // With PageIncrementPath "size" and an increment of 50, size=50 is written as well.
            if (!string.IsNullOrEmpty(_pagingSettings.PageIncrementPath))
                SetParameter(query, _pagingSettings.PageIncrementPath, _pagingSettings.PageIncrement.ToString());

            url.Builder.Query = query.ToString();

            // With no base URL the absolute address is used. Otherwise the base URL and any
            // default-port characters are cut from the front, leaving the part relative to the
            // base.
            requestUri = _webserviceBaseUrl.Length == 0
                            ? url.Builder.Uri.AbsoluteUri
                            : url.Builder.ToString().Substring(_webserviceBaseUrl.Length + url.UriOffset);
            return NextHandler.PageRequest(ref requestUri, ref body, ref endOfRequest, headers, pageHandler);
        }

        /// <summary>
        /// Replaces an existing value so the parameter is not repeated; otherwise appends it.
        /// </summary>
        private void SetParameter(NameValueCollection query, string parameterName, string parameterValue )
        {
            if( query[parameterName] != null )
            {
                query[parameterName] = parameterValue;
            }
            else
            {
                query.Add( parameterName, parameterValue ) ;
            }
        }
    }
}
