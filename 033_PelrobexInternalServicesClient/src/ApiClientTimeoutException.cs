/*
 * A timeout-specific ApiClientException that ApiClient throws when a request is cancelled without
 * the caller asking for it.
 */
using System;
using System.Runtime.Serialization;

namespace Pelrobex.InternalServices.Client
{
    [Serializable]
    public class ApiClientTimeoutException : ApiClientException
    { 
        public ApiClientTimeoutException(string message, Exception inner) : base(message, inner)
        {
        }

        protected ApiClientTimeoutException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
