/*
 * Stops the HTTP logging middleware from recording request and response bodies for paths under
 * /connect and /Identity/Account. Other logged fields and other paths are left as configured.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.HttpLogging;

namespace Pelrobex.InternalServices.Authorisation.Logging
{
    public sealed class SensitiveDataHttpLoggingInterceptor : IHttpLoggingInterceptor
    {
        private const HttpLoggingFields BODY_FIELDS =
            HttpLoggingFields.RequestBody |
            HttpLoggingFields.ResponseBody;

        /// <summary>
        /// These are matched as plain case-insensitive prefixes: '/CONNECT/token' matches, and so
        /// does '/connectivity', because no segment boundary is checked.
        /// </summary>
        private static readonly string[] SENSITIVE_PATH_PREFIXES =
        [
            "/connect",
            "/Identity/Account"
        ];

        /// <summary>
        /// Both hooks disable both body fields, so bodies stay out of the log at either stage.
        /// </summary>
        public ValueTask OnRequestAsync(HttpLoggingInterceptorContext logContext)
        {
            if (IsSensitivePath(logContext.HttpContext))
            {
                logContext.Disable(BODY_FIELDS);
            }

            return ValueTask.CompletedTask;
        }

        public ValueTask OnResponseAsync(HttpLoggingInterceptorContext logContext)
        {
            if (IsSensitivePath(logContext.HttpContext))
            {
                logContext.Disable(BODY_FIELDS);
            }

            return ValueTask.CompletedTask;
        }

        private static bool IsSensitivePath(HttpContext httpContext)
        {
            // A null path value becomes empty, which matches no prefix.
            string path = httpContext.Request.Path.Value ?? string.Empty;
            foreach (string prefix in SENSITIVE_PATH_PREFIXES)
            {
                if (path.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
