using System;

namespace Pelrobex.Log.Model
{
    /// <summary>
    /// Body the internal services' error route returns, and that ApiClient reads back from a
    /// failed call: the exception's type name and message, and the status code sent.
    /// </summary>
    public class ErrorResponse
    {
        public ErrorResponse()
        {
        }

        /// <summary>
        /// A null exception, as when the error route is called directly, leaves Type and Message
        /// empty.
        /// </summary>
        public ErrorResponse(Exception exception, int statusCode)
        {
            Type = exception?.GetType().Name ?? string.Empty;
            Message = exception?.Message ?? string.Empty;
            StatusCode = statusCode;
        }

        public string Type { get; set; }
        public string Message { get; set; }
        public int StatusCode { get; set; }
    }
}
