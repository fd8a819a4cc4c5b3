/*
 * Internal exception marked serializable and identified only by its type. Its three constructors
 * take a message, a message with a cause, or serialized state.
 */
using System;
using System.Runtime.Serialization;

namespace Pelrobex.Data.Transform
{
    [Serializable]
    internal class ReaderReadException : Exception
    {
        public ReaderReadException(string message) : base(message)
        {
        }

        public ReaderReadException(string message, Exception inner) : base(message, inner)
        {
        }

        protected ReaderReadException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
