/*
 * Exception for security objects judged invalid, carrying a message or an inner exception and
 * serializable through the standard SerializationInfo constructor and GetObjectData.
 */
using System;
using System.Runtime.Serialization;

namespace Pelrobex.Utils.Security
{
    [Serializable]
    public class InvalidSecurityObjectException : Exception, ISerializable
    {
        public InvalidSecurityObjectException(string message)
            : base(message)
        { }

        public InvalidSecurityObjectException(string config, Exception inner)
            : base(string.Empty, inner)
        { }

        /// <summary>
        /// Used when deserializing; restores the base exception's state.
        /// </summary>
        protected InvalidSecurityObjectException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }

        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
    }
}
