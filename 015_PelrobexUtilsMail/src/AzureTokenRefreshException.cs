/*
 * Raised when a new Azure access token cannot be obtained. Besides the message and inner-exception
 * constructors, it supports serialization by deferring entirely to the base Exception and adds no
 * fields.
 */
using System;
using System.Runtime.Serialization;

namespace Pelrobex.Utils.Mail
{
    [Serializable]
    public class AzureTokenRefreshException : System.Exception, ISerializable
    {
        public AzureTokenRefreshException(string message) : base(message) { }

        public AzureTokenRefreshException(string message, System.Exception inner) : base(message, inner) { }

        protected AzureTokenRefreshException(
            SerializationInfo info,
            StreamingContext context)
            : base(info, context)
        {
        }

        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
    }
}
