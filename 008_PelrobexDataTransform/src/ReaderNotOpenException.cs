/*
 * Serializable exception visible only inside this assembly. Its constructors pass a message, an
 * optional inner exception, or serialization data straight to Exception.
 */
using System;
using System.Runtime.Serialization;

namespace Pelrobex.Data.Transform
{
    [Serializable]
    internal class ReaderNotOpenException : Exception
    {
        public ReaderNotOpenException(string message) : base(message)
        {
        }

        public ReaderNotOpenException(string message, Exception inner) : base(message, inner)
        {
        }

        protected ReaderNotOpenException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
