using System;
using System.Runtime.Serialization;

namespace Pelrobex.Utils
{
    /// <summary>
    /// Exception to handle when the requested data connection has not been implemented for the library
    /// </summary>
    [Serializable]
    public class ConnectionTypeNotSupportedException : Exception, ISerializable
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ConnectionTypeNotSupportedException"/> class.
        /// </summary>
        public ConnectionTypeNotSupportedException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ConnectionTypeNotSupportedException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="inner">The inner.</param>
        public ConnectionTypeNotSupportedException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ConnectionTypeNotSupportedException"/> class.
        /// </summary>
        protected ConnectionTypeNotSupportedException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Only defers to the base, so no state beyond the Exception's is serialized.
        /// </summary>
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
    }
}
