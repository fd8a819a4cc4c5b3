/*
 * Public exception carrying only a message and an optional inner exception, marked serializable.
 * It adds no members of its own, so callers can tell it apart only by type.
 */
using System;
using System.Runtime.Serialization;
using Pelrobex.JobDefinition;

namespace Pelrobex.Data.Transform
{
    [Serializable]
    public class OrphanedTransactionException : Exception
    {
        public OrphanedTransactionException(string message) : base(message)
        {
        }

        public OrphanedTransactionException(string message, Exception inner) : base(message, inner)
        {
        }

        protected OrphanedTransactionException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
