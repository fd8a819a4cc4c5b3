/*
 * Raised by OAuthHelper.ParseResponse when the token endpoint answers with a status other than 200
 * or 201, carrying the error text read from ErrorPath. Serialization is delegated entirely to the
 * Exception base.
 */
using System;
using System.Runtime.Serialization;

namespace Pelrobex.Data.Transform.Webservices.OAuth2
{
    [Serializable]
    public class OAuthAuthenticationException : Exception, ISerializable
    {
        public OAuthAuthenticationException(string message) : base(message)
        {
        }

        public OAuthAuthenticationException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected OAuthAuthenticationException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
    }
}
