/*
 * Raised when a token-related template or value cannot be processed, such as an unparseable expiry
 * or a failed header substitution. The serialization constructor and GetObjectData forward to
 * Exception.
 */
using System;
using System.Runtime.Serialization;

namespace Pelrobex.Data.Transform.Webservices.OAuth2
{
    [Serializable]
    public class OAuth2TokenException : Exception, ISerializable
    {
        public OAuth2TokenException(string message) : base(message)
        {
        }

        public OAuth2TokenException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected OAuth2TokenException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
    }
}
