using Pelrobex.Data.Transform.HttpListener.Helpers;
using Pelrobex.Data.Transform.HttpListener.Interfaces;
using System.Net.Http;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Web;

namespace Pelrobex.Data.Transform.HttpListener.Handlers
{
    /// <summary>
    /// Sets the execution timeout of the current request from the configuration of the
    /// endpoint being called, aborting the request thread when the timeout is reached.
    /// </summary>
    public class SetRequestTimeoutHandler : DelegatingHandler
    {
        private readonly IHttpListenerEndpointService _listenerService;

        public SetRequestTimeoutHandler(IHttpListenerEndpointService listenerService)
        {
            _listenerService = listenerService;
        }

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request,
            CancellationToken cancellationToken
        )
        {
            // This writes a non-public field of HttpContext through reflection; if the field is
            // absent the null-conditional skips the write silently.
            HttpContext
                .Current
                .GetType()
                .GetField("_timeoutState", BindingFlags.Instance | BindingFlags.NonPublic)?
                .SetValue(HttpContext.Current, 1);


            // Setting timeout for execution time.
            // After the request times out, the Thread.Abort method is invoked.
            // See: https://docs.microsoft.com/en-us/dotnet/api/system.web.hostingenvironment.timeoutabort?view=netframework-4.8
            var timeout = GetTimeoutForCurrentEndpoint(request);
            // ThreadAbortOnTimeout makes the request thread be aborted once ScriptTimeout seconds
            // pass, so code in the pipeline may be stopped midway.
            HttpContext.Current.ThreadAbortOnTimeout = true;

            // ScriptTimeout is in seconds and must be set before the inner handlers run for the
            // limit to cover them.
            HttpContext.Current.Server.ScriptTimeout = timeout;

            return await base.SendAsync(request, cancellationToken);
        }

        /// <summary>
        /// Returns the endpoint's RequestTimeout for dynamic routes found in the endpoint cache,
        /// otherwise 110 seconds.
        /// </summary>
        private int GetTimeoutForCurrentEndpoint(HttpRequestMessage request)
        {
            var route = request.GetRouteData().Route;

            if (!route.IsDynamicRoute())
            {
                // Default ScriptTimeout of the Server.
                return 110;
            }

            var endpointId = route.GetEndpointId();

            if (!_listenerService.Endpoints.TryGetValue(endpointId, out var endpoint))
            {
                // Default ScriptTimeout of the Server.
                return 110;
            }

            return endpoint.RequestTimeout;
        }
    }
}
