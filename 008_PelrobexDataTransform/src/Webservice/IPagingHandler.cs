/*
 * Chained paging contract. PageRequest changes the uri, body and end flag by reference between
 * pages and fetches each page through the supplied handler delegate.
 */
using Pelrobex.Utils.Entities;
using Pelrobex.Utils.Net;
using System.Collections.Generic;

namespace Pelrobex.Data.Transform.Webservice
{
    public interface IPagingHandler
    {
        void Initialise(PagingSettings pagingSettings, WebserviceBehaviour webserviceBehaviour);

        IPagingHandler NextHandler { get; set; }

        bool DeferEOFToReader { get; }

        IResponse<T> PageRequest<T>(ref string requestUri, ref string body, ref bool endOfRequest, Dictionary<string, string> headers, PageRequestHandler<T> pageHandler);
    }

    public delegate IResponse<T> PageRequestHandler<T>(string url, string body, Dictionary<string, string> headers);
}
