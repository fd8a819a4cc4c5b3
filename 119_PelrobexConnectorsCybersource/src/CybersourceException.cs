using System;
using System.Text;
using System.Runtime.Serialization;

namespace Pelrobex.Connectors.Cybersource
{
    /// <summary>
    /// Exception subclass indicating a Cybersource base error.
    /// </summary>
    [Serializable()]
    public class CybersourceException : Exception, ISerializable
    {
        /// <summary>
        /// GetObjectData and the serialization constructor share these keys. Changing one breaks
        /// reading data written with the old key.
        /// </summary>
        private const string SERIALIZE_RSN_CODE_KEY = "reasonCode";
        private const string SERIALIZE_DECISION_KEY = "decision";
        private const string SERIALIZE_REQ_ID_KEY = "requestId";
        private const string SERIALIZE_REQ_TKN_KEY = "requestTkn";

		/// <summary>
		/// Construction with message, reason code, decision, request id, and request token.
		/// </summary>
		/// <param name="message">Exception message.</param>
		/// <param name="reasonCode">Cybersource reason code.</param>
		/// <param name="decision">Cybersource decision.</param>
		/// <param name="requestID">Cybersource request id.</param>
		/// <param name="requestToken">Cybersource request token.</param>
		public CybersourceException(string reasonCode, string decision, string message, string requestID, string requestToken) : base(message)
		{
			// Arguments run reason code, decision, message, request id, token, with message third.
			// GenerateException passes them in this order.
			ReasonCode = reasonCode;
			Decision = decision;
			RequestId = requestID;
			RequestToken = requestToken;
		}

		/// <summary>
		/// Construct from serialization info.
		/// </summary>
		/// <param name="info">Info to construct from.</param>
		/// <param name="context">Context in which this is being done.</param>
		protected CybersourceException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			// GetString throws SerializationException if a key is absent, so all four must be
			// written. A stored null comes back as null.
			ReasonCode = info.GetString(SERIALIZE_RSN_CODE_KEY);
			Decision = info.GetString(SERIALIZE_DECISION_KEY);
			RequestId = info.GetString(SERIALIZE_REQ_ID_KEY);
			RequestToken = info.GetString(SERIALIZE_REQ_TKN_KEY);
		}


        #region ISerializable Members
        /// <summary>
        /// Serialize this exception to the given info object.
        /// </summary>
        /// <param name="info">Info object to serialize into.</param>
        /// <param name="context">Context in which this is being done.</param>
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Base data goes first so the message and stack survive. The explicit interface method
            // is what a formatter calls through ISerializable.
            base.GetObjectData(info, context);
            info.AddValue(SERIALIZE_RSN_CODE_KEY, ReasonCode);
            info.AddValue(SERIALIZE_DECISION_KEY, Decision);
            info.AddValue(SERIALIZE_REQ_ID_KEY, RequestId);
            info.AddValue(SERIALIZE_REQ_TKN_KEY, RequestToken);
        }


        #endregion

        #region Public Properties
        /// <summary>
        /// Cybersource issued decision code.
        /// </summary>
        public string Decision
        {
            get;
            // Private setters: values are fixed at construction or deserialization.
            private set;
        }

        /// <summary>
        /// Cybersource issued reason code.
        /// </summary>
        public string ReasonCode
        {
            get;
            private set;
        }

        /// <summary>
        /// Cybersource issued request id for this transaction-related event.
        /// </summary>
        public string RequestId
        {
            get;
            private set;
        }

        /// <summary>
        /// Cybersource issued request token for this transaction-related event.
        /// </summary>
        public string RequestToken
        {
            get;
            private set;
        }
        #endregion
    }
}
