/*
 * Defines a serializable exception carrying a message and an optional inner exception, with a
 * protected constructor that rebuilds it during deserialization.
 */
using System;
using System.Runtime.Serialization;

namespace Pelrobex.Utils {
    [Serializable]
    public class NullAuditControllerException : Exception, ISerializable {
        public NullAuditControllerException(string message) : base(message) {
        }

        public NullAuditControllerException(string message, Exception inner) : base(message, inner) {
        }

        protected NullAuditControllerException(SerializationInfo info, StreamingContext context) : base(info, context) {
        }

        /// <summary>
        /// Delegates to the base Exception serialization, so only the inherited fields are written.
        /// </summary>
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context) {
            base.GetObjectData(info, context);
        }
    }
}
