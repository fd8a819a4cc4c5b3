/*
 * Exception type for failures when sending an audit email, with message, inner-exception and
 * serialization constructors.
 */
using System;
using System.Runtime.Serialization;

namespace Pelrobex.Data.Transform.Audit
{
    [Serializable]
    public class AuditEmailSendException : Exception
    {
        public AuditEmailSendException(string message) : base(message){ }
        public AuditEmailSendException(string message, Exception inner) : base(message, inner) { }
        protected AuditEmailSendException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
