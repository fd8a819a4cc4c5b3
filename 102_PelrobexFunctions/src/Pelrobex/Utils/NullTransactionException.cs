using System;
using System.Runtime.Serialization;

namespace Pelrobex.Utils {
    /// <summary>
    /// Raised when an inline function needs the current record and no transaction has been set.
    /// </summary>
    [Serializable]
    public class NullTransactionException : Exception {
        public NullTransactionException(string message) : base(message) {
        }

        public NullTransactionException(string message, Exception inner) : base(message, inner) {
        }

        protected NullTransactionException(SerializationInfo info, StreamingContext context) : base(info, context) {
        }
    }
}
