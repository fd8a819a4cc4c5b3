/*
 * Adds an X-Correlation-Id header carrying the request's correlation id to each response, after
 * the inner handlers have produced that response.
 */
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Pelrobex.Data.Transform.HttpListener.Handlers
{
    public class AddCorrelationIdToResponseHandler : DelegatingHandler
    {
        private const string CorrelationIdHeaderName = "X-Correlation-Id";

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request,
            CancellationToken cancellationToken)
        {
            var response = await base.SendAsync(request, cancellationToken);

            response.Headers.Add(CorrelationIdHeaderName, request.GetCorrelationId().ToString());

            return response;
        }
    }
}
