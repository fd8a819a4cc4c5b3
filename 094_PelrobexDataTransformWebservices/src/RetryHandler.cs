/*
 * Retries a failed web service call once, after a one-second pause.
 */
using System;
using System.Threading;
using Pelrobex.Utils.Net;

namespace Pelrobex.Data.Transform.Webservices
{
    internal class RetryHandler : IHttpExecuteHandler
    {
        private const Int32 RETRY_TIMEOUT_MS = 1000;

        public IHttpExecuteHandler NextHandler { get; set; }

        public IResponse<W> OnRequest<R, W>(ResettableHttpRequest<R, W> request, string transformId)
        {
            const Int32 maxRuns = 2;
            Exception lastException = null;
            var run = 0;

            do
            {
                // Only a WebserviceException triggers the retry; any other exception propagates at
                // once.
                try
                {
                    return NextHandler.OnRequest(request, transformId);
                }
                catch (WebserviceException<W> exception)
                {
                    // On the second failure, the exception rethrown is the one saved from the
                    // first attempt.
                    if (run != 0)
                        throw lastException;

                    // Reset prepares the request to be sent again before the retry.
                    request.Reset();
                    lastException = exception;

                    using var waitHandle = new ManualResetEventSlim(false);
                    // Nothing signals the handle, so this simply blocks the thread for
                    // RETRY_TIMEOUT_MS.
                    waitHandle.Wait(RETRY_TIMEOUT_MS);
                }

            } while (++run < maxRuns);

            throw lastException;
        }
    }
}
