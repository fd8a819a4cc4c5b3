/*
 * Serializable exception with constructors for a message and an inner exception, plus the
 * protected constructor that deserialization uses.
 */
using System;
using System.Runtime.Serialization;

namespace Pelrobex.Utils
{
    [Serializable]
    public class InvalidXPathExpressionException : Exception, ISerializable
    {
        public InvalidXPathExpressionException(string message) : base(message)
        {
        }

        public InvalidXPathExpressionException(string message, Exception inner) : base(message, inner)
        {
        }

        protected InvalidXPathExpressionException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// Forwards to Exception.GetObjectData, so only the base state is saved; any new field
        /// would have to be written here and read back in the protected constructor.
        /// </summary>
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
    }
}
