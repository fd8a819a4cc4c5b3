/*
 * Exception type for import errors, offering message and message-plus-inner constructors and the
 * protected serialization constructor so instances survive serialization.
 */
using System;
using System.Runtime.Serialization;

namespace Pelrobex.Connectors.Sage200 {
    [Serializable]
    public class Sage200ImportException : Exception, System.Runtime.Serialization.ISerializable {
        public Sage200ImportException(string message) : base(message) {}
        public Sage200ImportException(string message, System.Exception inner) : base(message, inner) {}

        // This deserialization constructor is required by interface ISerializable
        protected Sage200ImportException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
