/*
 * Raised by HttpBasicAuthentication when a request arrives with neither an authentication id nor
 * inline credentials; the protected constructor restores it from SerializationInfo.
 */
using System;
using System.Runtime.Serialization;

namespace Pelrobex.Data.Transform.Webservices
{
    [Serializable]
    internal class HttpBasicAuthenticationException : Exception
    {
        public HttpBasicAuthenticationException(string message) : base(message)
        {
        }

        public HttpBasicAuthenticationException(string message, Exception inner) : base(message, inner)
        {
        }

        protected HttpBasicAuthenticationException(SerializationInfo info, StreamingContext context) : base(info,
            context)
        {
        }
    }
}
