/*
 * Declares a serializable exception whose three constructors each forward their arguments to the
 * matching Exception constructor.
 */
using System;
using System.Runtime.Serialization;

namespace Pelrobex.Functions
{
    /// <summary>
    /// Base 64 encoding exceptions
    /// </summary>
    [Serializable]
    class Base64EncodeException : Exception
    {
        public Base64EncodeException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Keeps the causing exception as InnerException.
        /// </summary>
        public Base64EncodeException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Used during deserialization to restore the base exception state.
        /// </summary>
        protected Base64EncodeException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
