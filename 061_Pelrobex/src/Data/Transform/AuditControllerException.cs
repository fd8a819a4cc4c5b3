/*
 * Exception type for audit controller failures, carrying a message and optionally the inner
 * exception that caused it, and able to round-trip through serialization.
 */
using System;
using System.Runtime.Serialization;

namespace Pelrobex.Data.Transform
{
    [Serializable]
    public class AuditControllerException : Exception, ISerializable
    {
        public AuditControllerException(string message) : base(message) { }
        public AuditControllerException(string message, Exception inner) : base(message, inner) { }

        /// <summary>
        /// Serialization constructor: the base Exception rebuilds its message and inner exception
        /// from the stored data.
        /// </summary>
        protected AuditControllerException(
            SerializationInfo info,
            StreamingContext context) : base(info, context) { }
    }
}
