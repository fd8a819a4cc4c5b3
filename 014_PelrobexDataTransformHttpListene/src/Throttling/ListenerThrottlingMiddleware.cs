using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Extensions;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.Primitives;
using Newtonsoft.Json;
using Pelrobex.Data.Transform.HttpListener.Interfaces;
using Pelrobex.Data.Transform.HttpListener.Loggers;
using Pelrobex.Data.Transform.HttpListener.Routing;
using System.Text;

namespace Pelrobex.Data.Transform.HttpListener.Throttling
{
    /// <summary>
    /// Rate limits listener requests per endpoint and/or per client, each configurable on listener
    /// endpoints and web users.
    /// Counts use a one second fixed window read from the shared <see cref="TimeProvider" />.
    /// </summary>
    public class ListenerThrottlingMiddleware
    {
        private const string QUOTA_EXCEEDED_MESSAGE_FORMAT = "API calls quota exceeded! maximum admitted {0} per {1}.";
        private const string PERIOD_SECOND = "Second";
        private const string RETRY_AFTER_SECONDS = "1";

        private const string RATE_LIMIT_LIMIT_HEADER = "RateLimit-Limit";
        private const string RATE_LIMIT_REMAINING_HEADER = "RateLimit-Remaining";
        private const string RATE_LIMIT_RESET_HEADER = "RateLimit-Reset";

        private static readonly TimeSpan _window = TimeSpan.FromSeconds(1);

        private readonly RequestDelegate _next;
        private readonly IThrottlePolicyProvider _policyProvider;
        private readonly ThrottleCounterStore _counterStore;
        private readonly IThrottleLogger _throttleLogger;
        private readonly IHttpRequestService _httpRequestService;
        private readonly TimeProvider _timeProvider;

        public ListenerThrottlingMiddleware(RequestDelegate next,
            IThrottlePolicyProvider policyProvider,
            ThrottleCounterStore counterStore,
            IThrottleLogger throttleLogger,
            IHttpRequestService httpRequestService,
            TimeProvider timeProvider)
        {
            _next = next;
            _policyProvider = policyProvider;
            _counterStore = counterStore;
            _throttleLogger = throttleLogger;
            _httpRequestService = httpRequestService;
            _timeProvider = timeProvider;
        }

        public async Task InvokeAsync(HttpContext context)
        {
            var endpoint = context.GetEndpoint();
            /* Always evaluate the latest policy: an endpoint added at runtime is generated without a
               restart, and its throttling flag only matters once the policy is rebuilt. */
            var policy = _policyProvider.Current;

            // Endpoints that are missing or exempt are never counted and get no rate headers.
            if (endpoint == null || endpoint.Metadata.GetMetadata<ListenerPipelineExemptMetadata>() != null || !policy.Enabled)
            {
                await _next(context);
                return;
            }

            // The token is used as returned here, while the client rules are keyed by the
            // uppercased token.
            var clientKey = _httpRequestService.GetUserToken(context) ?? "ANONYMOUS";
            var endpointTemplate = GetListenerEndpointTemplate(endpoint);
            var limit = policy.ResolveLimit(clientKey, endpointTemplate);

            /* No enabled rule resolved for this request (e.g. the client opted out and the endpoint is unthrottled,
               therefore falling back to the absent global rate), so there is nothing to count against. */
            if (limit <= 0)
            {
                await _next(context);
                return;
            }

            var counterKey = policy.ComposeCounterKey(clientKey, endpointTemplate);

            // Counts the request before deciding, so rejected requests also use up the window.
            var counter = _counterStore.Increment(counterKey, _window);

            // The headers are set before the response starts; both admitted and rejected responses
            // carry them.
            SetRateLimitHeaders(context.Response, limit, counter);

            // With a limit of 2, the third request in one window gets a count of 3 and is
            // rejected.
            if (counter.TotalRequests > limit)
            {
                _throttleLogger.LogBlockedRequest(UriHelper.GetEncodedUrl(context.Request), counterKey, context.Connection.RemoteIpAddress?.ToString(), limit, PERIOD_SECOND, counter.TotalRequests);

                await WriteQuotaExceededAsync(context.Response, limit);
                return;
            }

            await _next(context);
        }

        private static string GetListenerEndpointTemplate(Endpoint endpoint)
        {
            /* Only dynamic listener endpoints carry the listener metadata; any other endpoint yields an empty template. */
            if (endpoint.Metadata.GetMetadata<HttpListenerEndpointMetadata>() is not null && endpoint is RouteEndpoint routeEndpoint)
            {
                return routeEndpoint.RoutePattern.RawText;
            }

            return string.Empty;
        }

        private void SetRateLimitHeaders(HttpResponse response, int limit, ThrottleCounter counter)
        {
            /* Seconds remaining until the current one second fixed window rolls over. */
            var utcNow = _timeProvider.GetUtcNow().UtcDateTime;
            // For example, a window that opened 0.3 s ago has 0.7 s left, which rounds up to 1.
            // Once the window has passed, the value is clamped to 0.
            var resetSeconds = (long)Math.Max(0, Math.Ceiling((counter.WindowStart + _window - utcNow).TotalSeconds));

            response.Headers[RATE_LIMIT_LIMIT_HEADER] = limit.ToString();
            response.Headers[RATE_LIMIT_REMAINING_HEADER] = Math.Max(0, limit - counter.TotalRequests).ToString();
            response.Headers[RATE_LIMIT_RESET_HEADER] = resetSeconds.ToString();
        }

        private static async Task WriteQuotaExceededAsync(HttpResponse response, int limit)
        {
            response.StatusCode = StatusCodes.Status429TooManyRequests;
            response.Headers.RetryAfter = RETRY_AFTER_SECONDS;

            // The message is serialised as a JSON string literal, not as an object.
            var payload = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(string.Format(QUOTA_EXCEEDED_MESSAGE_FORMAT, limit, PERIOD_SECOND)));

            response.ContentType = "application/json; charset=utf-8";
            // The byte length is set explicitly because the UTF-8 byte count is what gets written.
            response.ContentLength = payload.Length;

            await response.Body.WriteAsync(payload);
        }
    }
}
