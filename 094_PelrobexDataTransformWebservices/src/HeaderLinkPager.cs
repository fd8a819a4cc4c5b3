/*
 * Pages through results by following the next link in each response's Link header. After the inner
 * handler fetches a page, the request URI is replaced with the next link and the end flag is
 * cleared, so the caller's loop requests that URI next. A response without a next link ends the
 * request.
 */
using System.Collections.Generic;
using Microsoft.Net.Http.Headers;
using Pelrobex.Data.Model.WebBehaviours;
using Pelrobex.Utils;
using Pelrobex.Utils.Net;

namespace Pelrobex.Data.Transform.Webservices
{
    // Upper handlers that might want to PageRequest must use this reference never the inner
    // NextHandler to guarantee the handler pattern is exected.
    public class HeaderLinkPager : IPagingHandler
    {
        public const string LINK_HEADER = "link";

        public void Initialise(PagingSettings pagingSettings, WebBehaviourDto webserviceBehaviour)
        {
        }

        public IPagingHandler NextHandler { get; set; }

        public bool DeferEOFToReader => false;

        /// <summary>
        /// Whatever the inner pager reported is overwritten. The end is decided only by whether a
        /// next link is present.
        /// </summary>
        public IResponse<T> PageRequest<T>(ref string requestUri, ref string body, ref bool endOfRequest,
            Dictionary<string, string> headers, PageRequestHandler<T> pageHandler)
        {
            var response = NextHandler.PageRequest(ref requestUri, ref body, ref endOfRequest, headers, pageHandler);
            endOfRequest = true;

            var link = LinkHeader.LinksFromHeader(response.Headers[LINK_HEADER]);
            if (!string.IsNullOrEmpty(link.NextLink))
            {
                requestUri = link.NextLink;
                endOfRequest = false;
            }

            return response;
        }
    }
}
