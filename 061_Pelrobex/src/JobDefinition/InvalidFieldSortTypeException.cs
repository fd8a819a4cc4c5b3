/*
 * Serializable exception type that carries a message and an optional inner exception; the
 * protected constructor restores it during deserialization.
 */
using System;
using System.Runtime.Serialization;

namespace Pelrobex.JobDefinition
{
    [Serializable]
    public class InvalidFieldSortTypeException : Exception, ISerializable
    {
        public InvalidFieldSortTypeException(string message) : base(message)
        {
        }

        public InvalidFieldSortTypeException(string message, Exception inner) : base(message, inner)
        {
        }

        protected InvalidFieldSortTypeException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
