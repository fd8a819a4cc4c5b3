/*
 * Keeps HTTP calls inside the test process: the factory hands every caller a client over one
 * shared handler, so each request any client makes lands in that handler's Requests list and gets
 * its answer from the test's function.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace InternalServicesClient.Tests
{
    /// <summary>
    /// Answers every request with the given function and keeps the requests, so no call leaves the
    /// process.
    /// </summary>
    public class LocalHandler : HttpMessageHandler
    {
        /// <summary>
        /// Builds the reply from the request and its cancellation token, so a test can answer by
        /// path or fail on purpose.
        /// </summary>
        private readonly Func<HttpRequestMessage, CancellationToken, Task<HttpResponseMessage>> _answer;

        public List<HttpRequestMessage> Requests { get; } = new List<HttpRequestMessage>();

        public LocalHandler(Func<HttpRequestMessage, CancellationToken, Task<HttpResponseMessage>> answer)
        {
            _answer = answer;
        }

        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            // The request is recorded before the answer function runs, so it is in Requests even
            // when that function faults.
            Requests.Add(request);
            return _answer(request, cancellationToken);
        }
    }

    public class LocalHttpClientFactory : IHttpClientFactory
    {
        private readonly HttpMessageHandler _handler;

        public LocalHttpClientFactory(HttpMessageHandler handler)
        {
            _handler = handler;
        }

        /// <summary>
        /// The client name is ignored, so every named client reaches the same handler;
        /// disposeHandler false keeps the shared handler alive when a client is disposed.
        /// </summary>
        public HttpClient CreateClient(string name) => new HttpClient(_handler, disposeHandler: false);
    }
}
