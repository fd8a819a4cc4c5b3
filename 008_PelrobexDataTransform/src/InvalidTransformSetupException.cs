/*
 * Serialisable exception type for an invalid transform setup, with constructors for a message, a
 * message with an inner exception, and serialisation.
 */
using System;
using System.Runtime.Serialization;

namespace Pelrobex.Data.Transform
{
    [Serializable]
    class InvalidTransformSetupException : Exception
    {
        public InvalidTransformSetupException(string message) : base(message) {}
        public InvalidTransformSetupException(string message, Exception inner) : base(message, inner) { }
        protected InvalidTransformSetupException( SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
