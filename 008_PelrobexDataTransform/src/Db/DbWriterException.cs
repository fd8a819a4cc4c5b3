/*
 * Serializable exception for database writer errors, carrying a message and an optional inner
 * exception; the protected constructor rebuilds it during deserialization.
 */
using System;
using System.Runtime.Serialization;

namespace Pelrobex.Data.Transform.Db
{
    [Serializable]
    class DbWriterException : Exception
    {
        public DbWriterException(string message) : base(message)
        {
        }

        public DbWriterException(string message, Exception inner) : base(message, inner)
        {
        }

        protected DbWriterException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
