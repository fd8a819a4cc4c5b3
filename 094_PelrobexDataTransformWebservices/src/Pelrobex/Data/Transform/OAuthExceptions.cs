/*
 * Declares two exception types that differ only in name, so handlers can catch OAuth configuration
 * errors separately from OAuth response errors. Each supports a message, an inner exception and
 * restoration from SerializationInfo.
 */
using System;
using System.Runtime.Serialization;

namespace Pelrobex.Data.Transform
{
    [Serializable]
    public class OAuthInvalidConfigException : Exception, ISerializable
    {
        public OAuthInvalidConfigException(string message) : base(message)
        {
        }

        public OAuthInvalidConfigException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected OAuthInvalidConfigException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// Explicit implementation forwarding to Exception's own serialization, so only the base
        /// state such as message and inner exception is stored. Any field added to this class would
        /// have to be written here.
        /// </summary>
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
    }
    
    [Serializable]
    public class OAuthResponseException : Exception, ISerializable
    {
        public OAuthResponseException(string message) : base(message)
        {
        }

        public OAuthResponseException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected OAuthResponseException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// Same forwarding as in OAuthInvalidConfigException; nothing beyond the base exception
        /// state is serialised.
        /// </summary>
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
    }
}
