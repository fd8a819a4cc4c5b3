/*
 * Exception type for audit message failures, holding a message and optional inner exception, with
 * serialization support.
 */
using System;
using System.Runtime.Serialization;

namespace Pelrobex.Data.Transform
{
    [Serializable]
    public class AuditMessageException : Exception, ISerializable
    {
        public AuditMessageException(string message) : base(message) { }
        public AuditMessageException(string message, Exception inner) : base(message, inner) { }

        /// <summary>
        /// Used during deserialization to rebuild the base exception state.
        /// </summary>
        protected AuditMessageException(
            SerializationInfo info,
            StreamingContext context) : base(info, context) { }
    }
}
