/*
 * Serializable exception type carrying a message and an optional inner exception; the protected
 * SerializationInfo constructor lets serialization rebuild an instance.
 */
using System;
using System.Runtime.Serialization;

namespace Pelrobex.Data.Transform
{
    [Serializable]
    public class ConnectionFailureException : Exception
    {
        public ConnectionFailureException(string message) : base(message) { }

        public ConnectionFailureException(string message, Exception inner)
          : base(message, inner)
        { }

        protected ConnectionFailureException(SerializationInfo info, StreamingContext context)
          : base(info, context)
        { }
    }
}
