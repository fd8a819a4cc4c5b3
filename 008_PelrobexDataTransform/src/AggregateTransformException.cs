/*
 * Serializable exception type that carries a message and an optional inner exception; the
 * protected SerializationInfo constructor lets serialization rebuild an instance.
 */
using System;
using System.Runtime.Serialization;

namespace Pelrobex.Data.Transform
{
    [Serializable]
    internal class AggregateTransformException : Exception
    {
        public AggregateTransformException(string message) : base(message) { }

        public AggregateTransformException(string message, Exception inner)
          : base(message, inner)
        { }

        protected AggregateTransformException(SerializationInfo info, StreamingContext context)
          : base(info, context)
        { }
    }
}
