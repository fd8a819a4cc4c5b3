/*
 * Carries a SagePay status and status reason alongside the exception message, and preserves both
 * when the exception is serialised.
 */
using System;
using System.Runtime.Serialization;

namespace Pelrobex.Connectors.SagePay
{
    [Serializable]
    public class SagePayException : Exception, ISerializable
    {
        private const string SERIALIZE_STATUS_KEY = "status";
        private const string SERIALIZE_STATUS_RSN_KEY = "statusReason";

        public SagePayException(string status, string statusReason, string message)
            : base(message)
        {
            Status = status;
            StatusReason = statusReason;
        }

        protected SagePayException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // These keys must match the ones written in GetObjectData, or deserialisation fails to
            // find the values.
            Status = info.GetString(SERIALIZE_STATUS_KEY);
            StatusReason = info.GetString(SERIALIZE_STATUS_RSN_KEY);
        }
        
        #region ISerializable Members

        /// <summary>
        /// Because the class lists ISerializable again, this explicit implementation is the one
        /// formatters call; it stores the base data first, then the two extra values.
        /// </summary>
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue(SERIALIZE_STATUS_KEY, Status);
            info.AddValue(SERIALIZE_STATUS_RSN_KEY, StatusReason);
        }

        #endregion

        public string Status { get; private set; }
        public string StatusReason { get; private set; }
    }
}
