/*
 * Caps how many requests pass through the message pipeline. A static counter, shared by every
 * instance in the process, counts each request. Once the limit is passed, the handler answers 422
 * with a JSON title and message instead of calling the inner handler.
 */
using System.Net;
using System.Net.Http;
using System.Net.Http.Formatting;
using System.Threading;
using System.Threading.Tasks;

namespace Pelrobex.Data.Transform.HttpListener.Handlers
{
    public class LicenseHandler : DelegatingHandler
    {
        private const string TOO_MANY_REQUESTS_TITLE = "Exceeded Trial Request Limit";
        private const string TOO_MANY_REQUESTS_MSG =
            "The current IMan instance is unlicensed. You can only invoke 15 requests. Please reset the IIS Application Pool to get another 15 requests.";

        private const int UNPROCESSABLE_ENTITY = 422;
        private const int MAX_REQUESTS = 15;

        private static int _requests = 0;
        
        protected async override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            // The count is compared before it is incremented, so requests one to sixteen pass
            // (counts 0 to 15) and the seventeenth (count 16) is the first refused. The counter is
            // never reset here.
            if (_requests++ > MAX_REQUESTS)
            {
                var tooManyResp = request.CreateResponse((HttpStatusCode)UNPROCESSABLE_ENTITY);
                tooManyResp.Content = new ObjectContent(typeof(TooManyRequests), new TooManyRequests(), new JsonMediaTypeFormatter());
                return tooManyResp;
            }

            return await base.SendAsync(request, cancellationToken);
        }

        private class TooManyRequests
        {
            public string Title { get; } = TOO_MANY_REQUESTS_TITLE;
            public string Message { get; } = TOO_MANY_REQUESTS_MSG;
        }
    }
}
