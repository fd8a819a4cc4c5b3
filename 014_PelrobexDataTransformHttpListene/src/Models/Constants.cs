/*
 * Shared constants. The listener controller uses the two default content types when a job leaves
 * ResponseContentType empty: binary for bytes, JSON for text.
 */
using System.Net.Http;

namespace Pelrobex.Data.Transform.HttpListener.Models
{
    public static class Constants
    {
        public const string ENDPOINT_ID = "endpoint-id";
        public const string X_USER_TOKEN = "X-User-Token";
        public const string ANONYMOUS = "ANONYMOUS";
        public const int DEFAULT_REQUEST_TIMEOUT = 110;
        public const string DEFAULT_RESPONSE_TYPE = "application/json";
        public const string DEFAULT_BINARY_RESPONSE_TYPE = "application/octet-stream";
    }
}
