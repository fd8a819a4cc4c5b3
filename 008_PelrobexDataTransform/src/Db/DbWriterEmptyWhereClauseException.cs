/*
 * Exception thrown when select SQL transforms to empty text. It carries a message and an optional
 * inner exception, and has a serialization constructor.
 */
using System;
using System.Runtime.Serialization;

namespace Pelrobex.Data.Transform.Db
{
    class DbWriterEmptyWhereClauseException : Exception
    {
        public DbWriterEmptyWhereClauseException(string message) : base(message)
        {
        }

        public DbWriterEmptyWhereClauseException(string message, Exception inner) : base(message, inner)
        {
        }

        protected DbWriterEmptyWhereClauseException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
