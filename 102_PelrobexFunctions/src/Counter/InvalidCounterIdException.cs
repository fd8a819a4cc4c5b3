/*
 * Exception raised when a requested counter id has no stored counter definition. It is
 * serializable through the protected constructor.
 */
using System;
using System.Runtime.Serialization;

namespace Pelrobex.Functions.Counter
{
    [Serializable]
    public class InvalidCounterIdException : Exception
    {
        public InvalidCounterIdException(string message) : base(message)
        {
        }

        public InvalidCounterIdException(string config, Exception inner) : base(string.Empty, inner)
        {
        }

        protected InvalidCounterIdException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
