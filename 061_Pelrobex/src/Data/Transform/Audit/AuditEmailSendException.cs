/*
 * Serializable exception that EmailAuditPersister raises when an audit email cannot be built or
 * sent, wrapping the failure that caused it.
 */
using System;
using System.IO.Compression;
using System.Runtime.Serialization;

namespace Pelrobex.Data.Transform.Audit
{
    [Serializable]
    public class AuditEmailSendException : Exception, ISerializable
    {
        public AuditEmailSendException(string message) : base(message) { }
        public AuditEmailSendException(string message, Exception inner) : base(message, inner) { }
        protected AuditEmailSendException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
