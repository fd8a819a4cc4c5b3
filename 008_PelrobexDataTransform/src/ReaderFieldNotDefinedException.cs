/*
 * Assembly-internal exception type with no extra state. The message and inner-exception
 * constructors forward to Exception, and the protected constructor restores it from
 * SerializationInfo.
 */
using System;
using System.Runtime.Serialization;

namespace Pelrobex.Data.Transform
{
    [Serializable]
    internal class ReaderFieldNotDefinedException : Exception
    {
        public ReaderFieldNotDefinedException(string message) : base(message)
        {
        }

        public ReaderFieldNotDefinedException(string message, Exception inner) : base(message, inner)
        {
        }

        protected ReaderFieldNotDefinedException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
