using System.Collections.Generic;
using Pelrobex.Data.Model.WebBehaviours;
using Pelrobex.Utils.Net;

namespace Pelrobex.Data.Transform.Webservices
{
    /// <summary>
    /// Delegate that handles a HttpRequest using a multiple page request.
    /// </summary>
    /// <typeparam name="T">Type to use as the request type.</typeparam>
    /// <param name="url">Complete request URL.</param>
    /// <param name="body">The contents for the request.</param>
    /// <param name="headers">Addtional headers for the request.</param>
    /// <returns>A IResponse object containing the relevent information.</returns>
    public delegate IResponse<T> PageRequestHandler<T>(string url, string body, Dictionary<string, string> headers);

    /// <summary>
    /// Builds the handler chain for a given web behaviour.
    /// </summary>
    public interface IRequestHandlerFactory
    {
        IHttpExecuteHandler GetHandler(WebBehaviourDto wsBehaviour);
    }

    /// <summary>
    /// Chained paging step; PageRequest updates the URI, body and end flag by reference so the
    /// caller's loop follows the next page.
    /// </summary>
    public interface IPagingHandler
    {
        void Initialise(PagingSettings pagingSettings, WebBehaviourDto webserviceBehaviour);
        IPagingHandler NextHandler { get; set; }

        /// <summary>
        /// When true, end of data is decided by the reader rather than by this handler.
        /// </summary>
        bool DeferEOFToReader { get; }

        IResponse<T> PageRequest<T>(ref string requestUri, ref string body, ref bool endOfRequest, Dictionary<string, string> headers, PageRequestHandler<T> pageHandler);
    }

    /// <summary>
    /// Throttling step in the request chain, configured from serialised settings.
    /// </summary>
    internal interface IThrottleHandler : IHttpExecuteHandler
    {
        void Initialise(string serializedSettings);
    }
}
