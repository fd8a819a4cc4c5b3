/*
 * Internal serializable exception with no members beyond three constructors, all of which forward
 * to Exception: message, message with cause, and deserialization.
 */
using System;
using System.Runtime.Serialization;

namespace Pelrobex.Data.Transform
{
    [Serializable]
    internal class ReaderInsertException : Exception
    {
        public ReaderInsertException(string message) : base(message)
        {
        }

        public ReaderInsertException(string message, Exception inner) : base(message, inner)
        {
        }

        protected ReaderInsertException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
