using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace Pelrobex.Data.Transform.HttpListener.Models
{
    /// <summary>
    /// Resolves the configured maximum request body size, falling back to the default
    /// when the setting is missing or not positive.
    /// </summary>
    public static class RequestBodyLimit
    {
        public const string MAX_REQUEST_BODY_SIZE_KEY = "MaxRequestBodySizeBytes";
        private const long DEFAULT_MAX_REQUEST_BODY_SIZE_BYTES = 4194304; // 4 MiB

        public static long EffectiveBytes(IConfiguration configuration)
        {
            var configured = configuration.GetValue(MAX_REQUEST_BODY_SIZE_KEY, DEFAULT_MAX_REQUEST_BODY_SIZE_BYTES);
            // A configured value of zero or less would block every body, so it is treated as
            // unset.
            return configured <= 0 ? DEFAULT_MAX_REQUEST_BODY_SIZE_BYTES : configured;
        }
    }
}
