using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

using Pelrobex.Utils;
using Pelrobex.Utils.Entities;
using Pelrobex.Utils.Net;

namespace Pelrobex.Data.Transform.Webservice
{
    /// <summary>
    /// Web requests handler for 'Query Parameter' based requests.
    /// </summary>
    /// <remarks>
    /// OK, Query Parameter based requests is a more technical term for saying GET web requests.  
    /// They work by by updating URL addresses to include incremental sets of data 
    /// (ie, increment a start date by a week on each request), so instead 
    /// of building a complex and large request, we'll get several requests instead..
    /// </remarks>
    internal class UrlPageRequest : IPagingHandler
    {
        //
        // Members
        //
        PagingSettings _pagingSettings;
        int _pageCount;
        string _webserviceBaseUrl;
        //
        // Methods
        //
        public void Initialise(PagingSettings pagingSettings, WebserviceBehaviour webserviceBehaviour)
        {
            ExceptionExtensions.Check<InvalidPagingPropertyException>(!string.IsNullOrEmpty(pagingSettings.PagePath), TransformRsrc.HTTP_PAGE_REPONSE_NO_PATH_EXCEPTION, webserviceBehaviour.BehaviourId);
            ExceptionExtensions.Check<InvalidPagingPropertyException>(pagingSettings.PageIncrement > 0, TransformRsrc.HTTP_PAGE_INCREMENT_IS_ZERO_EXCEPTION, webserviceBehaviour.BehaviourId);

            // The first request uses PageStart as is; the counter only moves on after each request
            // is built.
            _pageCount = pagingSettings.PageStart;
            _pagingSettings = pagingSettings;
            _webserviceBaseUrl = string.IsNullOrEmpty(webserviceBehaviour.BaseUrl) ? string.Empty : webserviceBehaviour.BaseUrl;
        }
        public IPagingHandler NextHandler { get; set; }
        /// <summary>
        /// This handler never detects the end itself and leaves end-of-data to the reader.
        /// </summary>
        public bool DeferEOFToReader { get { return true; } }
        public IResponse<T> PageRequest<T>(ref string requestUri, ref string body, ref bool endOfRequest, Dictionary<string, string> headers, PageRequestHandler<T> pageHandler)
        {
            // The base URL is joined here and cut off again below, so requestUri keeps whatever
            // relative or absolute form the caller passed in.
            var url = new ParsedUri(UriUtility.ConditionalURLBuild(_webserviceBaseUrl, requestUri));
            var query = HttpUtility.ParseQueryString(url.Builder.Query);

            // An existing page parameter is overwritten rather than added a second time, so
            // re-sending the same URI does not stack page values.
            SetParameter(query, _pagingSettings.PagePath, _pageCount.ToString());

            if (!string.IsNullOrEmpty(_pagingSettings.PageIncrementPath))
            {
                SetParameter(query, _pagingSettings.PageIncrementPath, _pagingSettings.PageIncrement.ToString());
            }

            url.Builder.Query = query.ToString();
            // With no base URL the whole rebuilt address is passed on.
            requestUri = _webserviceBaseUrl.Length == 0
                            ? url.Builder.Uri.AbsoluteUri
                            : url.Builder.ToString().Substring(_webserviceBaseUrl.Length + url.UriOffset);
            // The increment is added after the URI is built. With PageStart 0 and PageIncrement
            // 50, the pages sent are 0, 50, 100 and so on.
            _pageCount += _pagingSettings.PageIncrement;
            
            return NextHandler.PageRequest(ref requestUri, ref body, ref endOfRequest, headers, pageHandler);
        }
        //
        // Private Methods
        //
        void SetParameter(System.Collections.Specialized.NameValueCollection query, string parameterName, string parameterValue)
        {
            if(query[parameterName] != null)
            {
                query[parameterName] = parameterValue;
            }
            else
            {
                query.Add(parameterName, parameterValue);
            }
        }
        class ParsedUri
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
            int CalculateOffset()
            {
                var defaultHttpPort = string.Format(":{0}/", 80);
                var defaultHttpsPort = string.Format(":{0}/", 443);

                // This returns the length of ":80" (3) only when the builder added a default port
                // that was not in the original text.
                if (Builder.Scheme == Uri.UriSchemeHttp && Builder.Port == 80 && !OriginalUrl.Contains(defaultHttpPort))
                    return defaultHttpPort.Length - 1;
                if (Builder.Scheme == Uri.UriSchemeHttps && Builder.Port == 443 && !OriginalUrl.Contains(defaultHttpsPort))
                    return defaultHttpsPort.Length - 1;

                return 0;
            }
        }
    }
}
