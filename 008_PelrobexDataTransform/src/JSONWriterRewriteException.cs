/*
 * Exception thrown by the JSON writeback replays when the response cannot be loaded, a record's
 * values cannot be read, or a keyed transaction is missing; it is serializable.
 */
using System;
using System.Runtime.Serialization;

namespace Pelrobex.Data.Transform
{
    [Serializable]
    public class JSONWriterRewriteException : Exception, ISerializable
    {
        public JSONWriterRewriteException(string message) : base(message)
        {
        }

        public JSONWriterRewriteException(string message, Exception inner) : base(message, inner)
        {
        }

        protected JSONWriterRewriteException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
