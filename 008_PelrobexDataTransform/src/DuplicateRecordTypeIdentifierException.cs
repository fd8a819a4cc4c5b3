/*
 * Serializable exception type with message and message-plus-inner constructors; the protected
 * SerializationInfo constructor supports rebuilding an instance during serialization.
 */
using System;
using System.Runtime.Serialization;

namespace Pelrobex.Data.Transform
{
    [Serializable]
    internal class DuplicateRecordTypeIdentifierException : Exception
    {
        public DuplicateRecordTypeIdentifierException(string message) : base(message) { }

        public DuplicateRecordTypeIdentifierException(string message, Exception inner) : base(message, inner) { }

        protected DuplicateRecordTypeIdentifierException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
