/*
 * Exception raised when a call to the authorisation service fails; ConnectorAuthRequester wraps
 * web service error messages into it, and it supports serialization through the protected
 * constructor.
 */
using System;
using System.Runtime.Serialization;

namespace Pelrobex.Data.Transform.Webservices.OAuth2
{
    [Serializable]
    public class ConnectorAuthException : Exception, ISerializable
    {
        public ConnectorAuthException(string message) : base(message) { }

        public ConnectorAuthException(string message, Exception innerException)
            : base(message, innerException) { }

        // This constructor is needed for serialization.
        protected ConnectorAuthException(SerializationInfo info, StreamingContext context) : base(info, context) { }

        /// <summary>
        /// Declares no fields of its own, so it only forwards to the base Exception data.
        /// </summary>
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
    }
}
