/*
 * Represents a transform failure that carries a job id and transform hash, and exposes a shortened
 * message. Each public constructor cuts the message at whichever of two markers comes first, and
 * Message returns that cut text. Custom serialization writes the cut message, job id and hash
 * under its own keys, and the protected constructor reads them back.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Pelrobex.DataService
{
    [Serializable]
    public class TransformProcessException : Exception, System.Runtime.Serialization.ISerializable
    {
        private const string COM_EXCEPTION_STACK_PLACEHOLDER_TIME = "\r\n  Time=";
        private const string COM_EXCEPTION_STACK_PLACEHOLDER_STACKTRACE = "Call Stack";
        private const string SERIALIZE_MESSAGE_KEY = "serializemessage";
        private const string SERIALIZE_JOBID_KEY = "serializejobid";
        private const string SERIALIZE_TFM_HASH_KEY = "serializetfmhash";

        /// <summary>
        /// Holds the cut text that Message returns, while base.Message keeps the full text.
        /// </summary>
        private string _message;

        public TransformProcessException(string message) : base(message)
        {
            ParseExceptionMessage(message);
        }

        public TransformProcessException(string message, Exception inner)
            : base(message, inner)
        {
            ParseExceptionMessage(message);
        }

        protected TransformProcessException(
            System.Runtime.Serialization.SerializationInfo info, 
            System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
            // These keys must match the ones written in GetObjectData, because a missing key makes
            // deserialization throw.
            this.JobId = info.GetString(SERIALIZE_JOBID_KEY);
            this._message = info.GetString(SERIALIZE_MESSAGE_KEY);
            this.TransformHashCode = info.GetString(SERIALIZE_TFM_HASH_KEY);
        }

        public TransformProcessException(string jobId, string transformHashCode, string message) : base(message)
        {
            this.JobId = jobId;
            this.TransformHashCode = transformHashCode;
            ParseExceptionMessage(message);
        }

        public TransformProcessException(string jobId, string transformHashCode, string message, Exception inner) : base(message, inner)
        {
            this.JobId = jobId;
            this.TransformHashCode = transformHashCode;
            ParseExceptionMessage(message);
        }

        void System.Runtime.Serialization.ISerializable.GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            // The base call writes the standard Exception fields so that base(info, context) can
            // restore them.
            base.GetObjectData(info, context);
            info.AddValue(SERIALIZE_MESSAGE_KEY, this._message);
            info.AddValue(SERIALIZE_TFM_HASH_KEY, this.TransformHashCode);
            info.AddValue(SERIALIZE_JOBID_KEY, this.JobId);
        }

        public override string Message
        {
            get
            {
                return this._message;
            }
        }

        public string JobId { get; }

        public string TransformHashCode { get; }

        /// <summary>
        /// Example: for "Bad row\r\n  Time=5 Call Stack", timeIdx is 7, so _message becomes "Bad
        /// row". If only "Call Stack" is present, its index is used instead, and with no marker the
        /// whole message is kept.
        /// </summary>
        private void ParseExceptionMessage(string message)
        {
            int timeIdx = message.IndexOf(COM_EXCEPTION_STACK_PLACEHOLDER_TIME);
            int stackIdx = message.IndexOf(COM_EXCEPTION_STACK_PLACEHOLDER_STACKTRACE);

            // The earlier marker wins. When the time marker is absent, stackIdx is taken even if
            // it is also -1.
            if (timeIdx == -1 || (stackIdx != -1 && stackIdx < timeIdx))
            {
                timeIdx = stackIdx;
            }
            if (timeIdx != -1)
            {
                this._message = message.Substring(0, timeIdx);
            }
            else
            {
                this._message = message;
            }
        }
    }
}
