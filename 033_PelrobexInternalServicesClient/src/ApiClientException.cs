using System;
using System.Net;
using System.Runtime.Serialization;

namespace Pelrobex.InternalServices.Client
{
    /// <summary>
    /// Raised by ApiClient when a call fails: a non-success reply, which carries its status code,
    /// or a network failure, which carries the inner exception.
    /// </summary>
    [Serializable]
    public class ApiClientException : Exception
    {
        public HttpStatusCode? StatusCode { get; }

        public ApiClientException(string message, Exception inner) : base(message, inner)
        {
        }

        public ApiClientException(string message, HttpStatusCode statusCode) : base(message)
        {
            StatusCode = statusCode;
        }

        protected ApiClientException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
