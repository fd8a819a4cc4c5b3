/*
 * Registers ASP.NET Core request rate limiting. There are three named policies for endpoints to
 * reference, covering login, forgot-password per IP and authenticator. A global limiter throttles
 * only forgot-password requests, keyed by the email they submit. A startup filter limits the token
 * endpoint per IP ahead of the rest of the pipeline. Every rejection returns 429 and, when the
 * lease supplies a retry delay, a Retry-After header in whole seconds; that value is also put in
 * HttpContext.Items for later code. Partitions default to the connection's remote IP address.
 */
using System.Globalization;
using System.Threading.RateLimiting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.RateLimiting;
using Microsoft.Net.Http.Headers;

namespace Pelrobex.InternalServices.Authorisation.CustomExtensions
{
    public static class RateLimitingExtensions
    {
        /// <summary>
        /// This is matched as a case-insensitive prefix, so any path starting with it is limited
        /// too.
        /// </summary>
        private const string TOKEN_PATH = "/connect/token";
        /// <summary>
        /// All requests with no remote address share this one partition and its permits.
        /// </summary>
        private const string UNKNOWN_IP_PARTITION = "unknown";
        /// <summary>
        /// This is the key under which WriteRetryAfter stores the retry delay in seconds, for later
        /// code in the same request.
        /// </summary>
        internal const string RETRY_AFTER_ITEM_KEY = "rate-limit-retry-after-seconds";

        /// <summary>
        /// These cover both the Identity UI page and the API route, and both are matched as
        /// case-insensitive prefixes.
        /// </summary>
        private static readonly string[] FORGOT_PASSWORD_PATHS =
        [
            "/Identity/Account/ForgotPassword",
            "/api/usermanagement/ForgotPassword"
        ];

        public static IServiceCollection AddIManRateLimiter(this IServiceCollection services)
        {
            services.AddRateLimiter(options =>
            {
                options.RejectionStatusCode = StatusCodes.Status429TooManyRequests;
                // The callback adds Retry-After before the 429 goes out.
                options.OnRejected = OnRejectedAsync;

                options.AddPolicy("iman-login", GetLoginPartition);
                options.AddPolicy("iman-forgot-password", GetForgotPasswordIpPartition);
                options.AddPolicy("iman-authenticator", GetAuthenticatorPartition);
                // The global limiter runs for every request, but its partition function exempts
                // everything except forgot-password calls.
                options.GlobalLimiter = PartitionedRateLimiter.Create<HttpContext, string>(GetGlobalForgotPasswordEmailPartition);
            });

            // The token endpoint is limited by a startup filter that runs ahead of the rest of the pipeline.
            services.AddSingleton<IStartupFilter, TokenEndpointRateLimitStartupFilter>();

            return services;
        }

        private static RateLimitPartition<string> GetLoginPartition(HttpContext httpContext)
        {
            var clientIpAddress = GetClientIpAddress(httpContext);

            // This allows 6 permits per IP per minute across six 10-second segments. A permit used
            // in one segment returns only when that segment slides out a minute later. With
            // QueueLimit 0, any excess request is rejected at once rather than waiting.
            return RateLimitPartition.GetSlidingWindowLimiter(clientIpAddress, _ => new SlidingWindowRateLimiterOptions
            {
                PermitLimit = 6,
                Window = TimeSpan.FromMinutes(1),
                SegmentsPerWindow = 6,
                QueueLimit = 0,
                QueueProcessingOrder = QueueProcessingOrder.OldestFirst,
                AutoReplenishment = true
            });
        }

        // Per-IP limit: caps request volume from a single source
        private static RateLimitPartition<string> GetForgotPasswordIpPartition(HttpContext httpContext)
        {
            var clientIpAddress = GetClientIpAddress(httpContext);

            // This allows 3 requests per IP per hour. The whole count resets together at the end
            // of each fixed hour window.
            return RateLimitPartition.GetFixedWindowLimiter(clientIpAddress, _ => new FixedWindowRateLimiterOptions
            {
                PermitLimit = 3,
                Window = TimeSpan.FromHours(1),
                QueueLimit = 0,
                QueueProcessingOrder = QueueProcessingOrder.OldestFirst,
                AutoReplenishment = true
            });
        }

        private static RateLimitPartition<string> GetAuthenticatorPartition(HttpContext httpContext)
        {
            // Signed-in users are counted per user id, so people sharing an IP do not use up each
            // other's 10 per minute. The "user:" and "ip:" prefixes keep the two kinds of key
            // apart.
            var userId = ResolveAuthenticatedUserId(httpContext);
            var partitionKey = userId is not null
                ? $"user:{userId}"
                : $"ip:{GetClientIpAddress(httpContext)}";

            return RateLimitPartition.GetFixedWindowLimiter(partitionKey, _ => new FixedWindowRateLimiterOptions
            {
                PermitLimit = 10,
                Window = TimeSpan.FromMinutes(1),
                QueueLimit = 0,
                QueueProcessingOrder = QueueProcessingOrder.OldestFirst,
                AutoReplenishment = true
            });
        }

        // Global per-email limit: caps total requests for a given email address across all IPs
        private static RateLimitPartition<string> GetGlobalForgotPasswordEmailPartition(HttpContext httpContext)
        {
            // Requests to any other path pass through without limit here.
            if (!IsForgotPasswordPath(httpContext))
                return RateLimitPartition.GetNoLimiter(string.Empty);

            var email = ExtractForgotPasswordEmail(httpContext);
            // When no email is found, the request is not limited by email, although the per-IP
            // policy may still apply.
            if (string.IsNullOrWhiteSpace(email))
                return RateLimitPartition.GetNoLimiter(string.Empty);

            return RateLimitPartition.GetFixedWindowLimiter($"email:{email.Trim().ToLowerInvariant()}", _ => new FixedWindowRateLimiterOptions
            {
                PermitLimit = 3,
                Window = TimeSpan.FromHours(1),
                QueueLimit = 0,
                QueueProcessingOrder = QueueProcessingOrder.OldestFirst,
                AutoReplenishment = true
            });
        }

        internal static string GetClientIpAddress(HttpContext httpContext)
        {
            return httpContext.Connection.RemoteIpAddress?.ToString() ?? UNKNOWN_IP_PARTITION;
        }

        private static string? ResolveAuthenticatedUserId(HttpContext httpContext)
        {
            var principal = httpContext.User;
            // An anonymous request, or one with no identity, yields null, so the caller falls back
            // to the IP key.
            if (principal?.Identity is not { IsAuthenticated: true })
                return null;

            // The "sub" claim is preferred, and NameIdentifier is used only when "sub" is absent.
            var userId = principal.FindFirst("sub")?.Value
                ?? principal.FindFirst(System.Security.Claims.ClaimTypes.NameIdentifier)?.Value;

            // An empty claim value counts as no user.
            return string.IsNullOrEmpty(userId) ? null : userId;
        }

        private static bool IsForgotPasswordPath(HttpContext httpContext)
        {
            var path = httpContext.Request.Path.Value ?? string.Empty;
            for (var i = 0; i < FORGOT_PASSWORD_PATHS.Length; i++)
            {
                if (path.StartsWith(FORGOT_PASSWORD_PATHS[i], StringComparison.OrdinalIgnoreCase))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Returns true when the request targets the OpenIddict token endpoint.
        /// </summary>
        internal static bool IsTokenPath(HttpContext httpContext)
        {
            var path = httpContext.Request.Path.Value ?? string.Empty;
            return path.StartsWith(TOKEN_PATH, StringComparison.OrdinalIgnoreCase);
        }

        private static string? ExtractForgotPasswordEmail(HttpContext httpContext)
        {
            // The lookup order is the query string, then the Identity form field Input.Email, then
            // the form field email. The first non-blank value wins.
            if (httpContext.Request.Query.TryGetValue("email", out var queryEmail))
            {
                var queryValue = queryEmail.ToString();
                if (!string.IsNullOrWhiteSpace(queryValue))
                    return queryValue;
            }

            // Request.Form is read only for form content types, because reading it for any other
            // body throws.
            if (httpContext.Request.HasFormContentType)
            {
                if (httpContext.Request.Form.TryGetValue("Input.Email", out var identityEmail))
                {
                    var identityValue = identityEmail.ToString();
                    if (!string.IsNullOrWhiteSpace(identityValue))
                        return identityValue;
                }

                if (httpContext.Request.Form.TryGetValue("email", out var apiEmail))
                {
                    var apiValue = apiEmail.ToString();
                    if (!string.IsNullOrWhiteSpace(apiValue))
                        return apiValue;
                }
            }

            // An empty result tells the caller to apply no email limit.
            return string.Empty;
        }

        private static ValueTask OnRejectedAsync(OnRejectedContext context, CancellationToken cancellationToken)
        {
            WriteRetryAfter(context.HttpContext, context.Lease);

            context.HttpContext.Response.StatusCode = StatusCodes.Status429TooManyRequests;
            return ValueTask.CompletedTask;
        }

        internal static void WriteRetryAfter(HttpContext httpContext, RateLimitLease lease)
        {
            if (lease.TryGetMetadata(MetadataName.RetryAfter, out var retryAfter))
            {
                // The cast truncates, so 59.8 seconds is sent as 59.
                var seconds = (int)retryAfter.TotalSeconds;
                httpContext.Response.Headers[HeaderNames.RetryAfter] = seconds.ToString(CultureInfo.InvariantCulture);

                httpContext.Items[RETRY_AFTER_ITEM_KEY] = seconds;
            }
        }
    }

    /// <summary>
    /// IStartupFilter that inserts rate-limit enforcement for the OpenIddict token endpoint
    /// ahead of the rest of the application pipeline.
    /// </summary>
    internal sealed class TokenEndpointRateLimitStartupFilter : IStartupFilter
    {
        // Per-IP fixed-window: 10 requests per minute
        private readonly PartitionedRateLimiter<HttpContext> _tokenLimiter =
            PartitionedRateLimiter.Create<HttpContext, string>(httpContext =>
                RateLimitPartition.GetFixedWindowLimiter(
                    RateLimitingExtensions.GetClientIpAddress(httpContext),
                    _ => new FixedWindowRateLimiterOptions
                    {
                        PermitLimit = 10,
                        Window = TimeSpan.FromMinutes(1),
                        QueueLimit = 0,
                        QueueProcessingOrder = QueueProcessingOrder.OldestFirst,
                        AutoReplenishment = true
                    }));

        /// <summary>
        /// The middleware is added before next runs, so it sits ahead of everything else the
        /// application registers. The filter is a singleton, so its one limiter keeps counts across
        /// all requests.
        /// </summary>
        public Action<IApplicationBuilder> Configure(Action<IApplicationBuilder> next)
        {
            return applicationBuilder =>
            {
                applicationBuilder.Use(async (httpContext, downstream) =>
                {
                    // Requests that do not go to the token path pass straight on.
                    if (!RateLimitingExtensions.IsTokenPath(httpContext))
                    {
                        await downstream(httpContext);
                        return;
                    }

                    // The using keeps the lease until the downstream pipeline has finished, and
                    // then releases it.
                    using var lease = await _tokenLimiter.AcquireAsync(httpContext);

                    // A rejected request never reaches the token endpoint; it gets only the 429
                    // status and, if available, Retry-After.
                    if (!lease.IsAcquired)
                    {
                        RateLimitingExtensions.WriteRetryAfter(httpContext, lease);
                        httpContext.Response.StatusCode = StatusCodes.Status429TooManyRequests;
                        return;
                    }

                    await downstream(httpContext);
                });

                next(applicationBuilder);
            };
        }
    }
}
