using System;
using System.Runtime.Serialization;

using Pelrobex.Resources;

namespace Pelrobex.Connectors.SagePay {
    /// <summary>
    /// Special exception class, handling SagePayments exceptions ...
    /// </summary>
    [Serializable]
    public class SagePayException : System.Exception, ISerializable {
        /// <summary>
        /// Keys for the extra state written to and read from serialisation; both sides must use the
        /// same names.
        /// </summary>
        private const string SERIALIZE_STATUS_KEY = "status";
        private const string SERIALIZE_STATUS_RSN_KEY = "statusReason";

        public SagePayException(string status, string statusReason, string message)
            : base(message) {
            Status = status ;
            StatusReason = statusReason ;
        }

        // Used by serializer ...
        protected SagePayException(SerializationInfo info, StreamingContext context) : base(info, context) {
            Status = info.GetString(SERIALIZE_STATUS_KEY);
            StatusReason = info.GetString(SERIALIZE_STATUS_RSN_KEY);
        }

        // Derived classes base -> serialize ...
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context) {
            base.GetObjectData(info, context) ;
            info.AddValue(SERIALIZE_STATUS_KEY, Status);
            info.AddValue(SERIALIZE_STATUS_RSN_KEY, StatusReason);
        }

        /// <summary>
        /// Transaction status returned from SagePayment.
        /// </summary>
        public string Status { get; private set; }
        
        /// <summary>
        /// Detailed error information, interpretable by authorisor.
        /// </summary>
        public string StatusReason { get; private set; }
    }
}
