/*
 * Exception thrown when positioning a stepped reader for a record fails. Its message carries the
 * record id and the cause's message, and the cause is kept as the inner exception.
 */
using System;
using System.Runtime.Serialization;

namespace Pelrobex.Data.Transform
{
    [Serializable]
    internal class SteppableReaderException : Exception
    {
        public SteppableReaderException(string message) : base(message)
        {
        }

        public SteppableReaderException(string message, Exception inner) : base(message, inner)
        {
        }

        protected SteppableReaderException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
