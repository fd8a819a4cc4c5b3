using System.Collections.Generic;
using Pelrobex.Utils;
using Pelrobex.Utils.Entities;
using Pelrobex.Utils.Net;
using Pelrobex.Data.Transform.Webservices;

namespace Pelrobex.Data.Transform.Webservice
{
    /// <summary>
    /// A paging request whose behaviour determines EOF based upon the "next" entry of the link header.
    /// </summary>
    public class HeaderLinkPager : IPagingHandler
    {
        public const string LINK_HEADER = "link";
        #region IPagingHandler members

        /// <summary>
        /// This handler uses no paging settings.
        /// </summary>
        public void Initialise(PagingSettings pagingSettings, WebserviceBehaviour webserviceBehaviour)
        {
        }

        public IPagingHandler NextHandler { get; set; }

        public bool DeferEOFToReader
        {
            get { return false; }
        }

        public IResponse<T> PageRequest<T>(ref string requestUri, ref string body, ref bool endOfRequest, Dictionary<string, string> headers, PageRequestHandler<T> pageHandler)
        {
            var response = NextHandler.PageRequest(ref requestUri, ref body, ref endOfRequest, headers, pageHandler);
            //We know now that the response has come back fine.  Just set the next URL to what was in the header.
            endOfRequest = true; //default to true until we find a "next"

            // Paging stops at the first response whose link header has no next entry. The next
            // link is used as given, without combining it with a base URL.
            LinkHeader result = LinkHeader.LinksFromHeader(response.Headers[LINK_HEADER]);
            if (!string.IsNullOrEmpty(result.NextLink))
            {
                requestUri = result.NextLink;
                endOfRequest = false;
            }

            return response;
        }

        #endregion
    }
}
