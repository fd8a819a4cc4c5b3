/*
 * An exception that carries a reason code, a decision, a request id and a request token alongside
 * its message, and keeps those four values across .NET serialization. GetObjectData writes them
 * into SerializationInfo under fixed keys, and the protected constructor reads them back under the
 * same keys.
 */
using System;
using System.Text;

namespace Pelrobex.Connectors.Cybersource
{
    [Serializable]
    public class CybersourceException : Exception, System.Runtime.Serialization.ISerializable
    {
        /// <summary>
        /// These keys are shared by GetObjectData and the deserialization constructor, so changing
        /// one stops earlier serialized data from reading back.
        /// </summary>
        private const String SERIALIZE_RSN_CODE_KEY = "reasonCode";
        private const String SERIALIZE_DECISION_KEY = "decision";
        private const String SERIALIZE_REQ_ID_KEY = "requestId";
        private const String SERIALIZE_REQ_TKN_KEY = "requestTkn";

        public CybersourceException(String reasonCode, String decision, string message, String requestID, String requestToken) : base(message)
        {
            this.ReasonCode = reasonCode;
            this.Decision = decision;
            this.RequestId = requestID;
            this.RequestToken = requestToken;
        }

        protected CybersourceException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
            this.ReasonCode = info.GetString(SERIALIZE_RSN_CODE_KEY);
            this.Decision = info.GetString(SERIALIZE_DECISION_KEY);
            this.RequestId = info.GetString(SERIALIZE_REQ_ID_KEY);
            this.RequestToken = info.GetString(SERIALIZE_REQ_TKN_KEY);
        }

        /// <summary>
        /// Calling base.GetObjectData first stores the message and the other Exception state that
        /// base(info, context) expects when rebuilding the exception.
        /// </summary>
        void System.Runtime.Serialization.ISerializable.GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue(SERIALIZE_RSN_CODE_KEY, ReasonCode);
            info.AddValue(SERIALIZE_DECISION_KEY, Decision);
            info.AddValue(SERIALIZE_REQ_ID_KEY, RequestId);
            info.AddValue(SERIALIZE_REQ_TKN_KEY, RequestToken);
        }

        /// <summary>
        /// The setters are private, so the values stay as set by a constructor.
        /// </summary>
        public String ReasonCode { get; private set; }
        public String Decision { get; private set; }
        public String RequestId { get; private set; }
        public String RequestToken { get; private set; }
    }
}
