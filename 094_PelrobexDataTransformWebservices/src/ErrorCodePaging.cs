using System.Collections.Generic;
using Pelrobex.Data.Model.WebBehaviours;
using Pelrobex.Utils;
using Pelrobex.Utils.Net;

namespace Pelrobex.Data.Transform.Webservices
{
    // Upper handlers that might want to PageRequest must use this reference never the inner
    // NextHandler to guarantee the handler pattern is exected.
    internal class ErrorCodePaging : IPagingHandler
    {
        /// <summary>
        /// Status code that means no more data, e.g. 404 makes a 404 response end paging instead of
        /// failing.
        /// </summary>
        private int _errorCode;

        public void Initialise(PagingSettings pagingSettings, WebBehaviourDto webserviceBehaviour)
        {
            _errorCode = pagingSettings.EndOfRequestStatusCode;
        }

        public IPagingHandler NextHandler { get; set; }

        public bool DeferEOFToReader => false;

        /// <summary>
        /// Fetches the page, then probes the next one; a probe returning the end code marks end of
        /// request now rather than on a later empty call.
        /// </summary>
        public IResponse<T> PageRequest<T>(ref string requestUri, ref string body, ref bool endOfRequest,
            Dictionary<string, string> headers, PageRequestHandler<T> pageHandler)
        {
            var initialPageUri = string.Empty;
            var initialBody = string.Empty;
            var response = ExecuteRequest(ref requestUri, ref body, ref endOfRequest, headers, pageHandler);
            if (endOfRequest)
                return response;

            // The probe can advance the uri and body through the ref parameters, so they are
            // restored and the caller re-requests that page next time.
            initialPageUri = requestUri;
            initialBody = body;
            try
            {
                // Only the probe's status counts: a pager's own end on the probed page makes that
                // page the last, not this one. The probe response is discarded; only the first page
                // is returned.
                endOfRequest = IsExpectedException(ExecuteRequest(ref requestUri, ref body, ref endOfRequest, headers, pageHandler));
                return response;
            }
            finally
            {
                requestUri = initialPageUri;
                body = initialBody;
            }
        }

        private IResponse<T> ExecuteRequest<T>(ref string requestUri, ref string body, ref bool endOfRequest,
            Dictionary<string, string> headers, PageRequestHandler<T> pageHandler)
        {
            try
            {
                var response = NextHandler.PageRequest(ref requestUri, ref body, ref endOfRequest,
                    headers, pageHandler);
                // An inner end counts only from a pager that decides it; one that leaves the end to the
                // reader passes on the innermost handler's end after every page.
                endOfRequest = IsExpectedException(response) || endOfRequest && !NextHandler.DeferEOFToReader;
                return response;
            }
            catch (WebserviceException<T> ex)
            {
                // A failure with the end-of-data status is treated as a normal final response
                // instead of an error.
                if (ex.Response != null && IsExpectedException(ex.Response))
                {
                    endOfRequest = true;
                    return ex.Response;
                }
                throw;
            }
        }

        private bool IsExpectedException<T>(IResponse<T> response)
        {
            return (int) response.StatusCode == _errorCode;
        }
    }
}
