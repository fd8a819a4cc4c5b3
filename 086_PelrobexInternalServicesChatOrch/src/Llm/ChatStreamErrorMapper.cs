/*
 * Maps an exception from an LLM call to one of five fixed categories, each with a canned message
 * and a retryable flag. Checks run from the most specific case to the least: SDK rate-limit
 * exceptions, authentication exceptions, HTTP status codes, cancellation or timeouts, then a text
 * search of the message. Anything left over becomes Internal.
 */
using System;
using System.Net.Http;
using System.Security.Authentication;
using Anthropic.SDK;

namespace Pelrobex.InternalServices.ChatOrchestrator.Llm
{
    /// <summary>
    /// Translate LLM exceptions into the structured categorisation a chat client
    /// needs for per-row Retry buttons and the auto-retry-once-on-transient policy. Separate
    /// from <see cref="ChatTurnErrorMapper"/> which preserves raw exception fields for the
    /// audit JSON; this mapper is the user-facing taxonomy.
    /// </summary>
    public static class ChatStreamErrorMapper
    {
        public const string CATEGORY_RATE_LIMIT = "RateLimit";
        public const string CATEGORY_API_OVERLOADED = "ApiOverloaded";
        public const string CATEGORY_AUTH = "Auth";
        public const string CATEGORY_NETWORK = "Network";
        public const string CATEGORY_INTERNAL = "Internal";

        // HTTP status codes mapped explicitly. Anthropic's 529 "overloaded" is a
        // non-standard code; raw magic number is clearer than a constant
        // in System.Net.HttpStatusCode (which doesn't define it).
        private const int HTTP_TOO_MANY_REQUESTS = 429;
        private const int HTTP_OVERLOADED = 529;
        private const int HTTP_UNAUTHORIZED = 401;
        private const int HTTP_PAYMENT_REQUIRED = 402;
        private const int HTTP_FORBIDDEN = 403;

        private const string MSG_RATE_LIMIT = "Rate limit exceeded. Please retry shortly.";
        private const string MSG_OVERLOADED = "The model is temporarily overloaded. Please retry.";
        private const string MSG_AUTH = "Authentication or billing issue with the API. Please check the dashboard.";
        private const string MSG_NETWORK = "Network issue contacting the API. Please retry.";
        private const string MSG_INTERNAL = "An unexpected error occurred. See logs for details.";

        /// <summary>
        /// The order of the checks decides the result. For example, an HttpRequestException whose
        /// message contains "overload" but carries status 500 is returned as Internal, because the
        /// status branch returns before the message is searched.
        /// </summary>
        public static ChatStreamError Map(Exception exception)
        {
            if (exception is null) throw new ArgumentNullException(nameof(exception));

            if (exception is RateLimitsExceeded)
            {
                int? retryAfter = null;
                // RetryAfter comes from the SDK's rate-limit data and may be absent, giving null
                // here.
                var raw = ((RateLimitsExceeded)exception).RateLimits?.RetryAfter;
                // Zero or negative durations leave RetryAfterSeconds null rather than sending 0.
                if (raw.HasValue && raw.Value > TimeSpan.Zero)
                {
                    // Rounding up means a client never waits less than the server asked. For
                    // example, 1.2 s becomes 2 and 0.1 s becomes 1.
                    retryAfter = (int)Math.Ceiling(raw.Value.TotalSeconds);
                }
                return new ChatStreamError(CATEGORY_RATE_LIMIT, MSG_RATE_LIMIT, true, retryAfter);
            }

            if (exception is AuthenticationException)
            {
                return new ChatStreamError(CATEGORY_AUTH, MSG_AUTH, false, null);
            }

            if (exception is HttpRequestException httpEx)
            {
                // StatusCode is null when the request failed before any response arrived, for
                // example because the connection was refused.
                var status = httpEx.StatusCode.HasValue ? (int?)httpEx.StatusCode.Value : null;
                if (status == HTTP_TOO_MANY_REQUESTS)
                {
                    return new ChatStreamError(CATEGORY_RATE_LIMIT, MSG_RATE_LIMIT, true, null);
                }
                if (status == HTTP_OVERLOADED)
                {
                    return new ChatStreamError(CATEGORY_API_OVERLOADED, MSG_OVERLOADED, true, null);
                }
                // 402 (payment) is grouped with 401 and 403 as a non-retryable account problem.
                if (status == HTTP_UNAUTHORIZED || status == HTTP_PAYMENT_REQUIRED || status == HTTP_FORBIDDEN)
                {
                    return new ChatStreamError(CATEGORY_AUTH, MSG_AUTH, false, null);
                }
                // Any other status, such as 500 or 404, is Internal and not retryable. No status
                // means a transport failure, which is Network and retryable.
                return status.HasValue
                    ? new ChatStreamError(CATEGORY_INTERNAL, MSG_INTERNAL, false, null)
                    : new ChatStreamError(CATEGORY_NETWORK, MSG_NETWORK, true, null);
            }

            // OperationCanceledException also covers TaskCanceledException, so HttpClient timeouts
            // and caller cancellations both land here as retryable.
            if (exception is OperationCanceledException || exception is TimeoutException)
            {
                return new ChatStreamError(CATEGORY_NETWORK, MSG_NETWORK, true, null);
            }

            // Only the outer exception's message is searched, not inner exceptions. The match
            // ignores case, so "Overloaded" matches.
            var msg = exception.Message ?? string.Empty;
            if (msg.IndexOf("overload", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                return new ChatStreamError(CATEGORY_API_OVERLOADED, MSG_OVERLOADED, true, null);
            }

            return new ChatStreamError(CATEGORY_INTERNAL, MSG_INTERNAL, false, null);
        }
    }
}
