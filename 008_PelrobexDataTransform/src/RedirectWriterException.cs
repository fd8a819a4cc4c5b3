/*
 * Exception thrown by RedirectWriter when the redirect URL field is not configured or a configured
 * field is missing from a committed transaction.
 */
using System;
using System.Runtime.Serialization;

namespace Pelrobex.Data.Transform
{
    [Serializable]
    internal class RedirectWriterException : Exception
    {
        public RedirectWriterException(string message) : base(message)
        {
        }

        public RedirectWriterException(string message, Exception inner) : base(message, inner)
        {
        }

        protected RedirectWriterException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
