/*
 * Carries an import failure message together with a URI string, and keeps that URI across
 * serialization by storing it under a fixed key and reading it back in the protected constructor.
 */
using System;
using System.Runtime.Serialization;
using System.Runtime.InteropServices;

namespace Pelrobex.Connectors.SageCRM
{
    /// <summary>
    /// Exception thrown when an import into Sage CRM is not successful.
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public class SageCRMImportException : Exception, ISerializable
    {
        private const string SERIALIZE_URI_KEY = "serializeuri";
        private string _uri;

        public SageCRMImportException(string message, string uri)
            : base(message)
        {
            Uri = uri;
        }

        public SageCRMImportException(string message, string uri, Exception inner)
            : base(message, inner)
        {
            Uri = uri;
        }

        protected SageCRMImportException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Reads the value that GetObjectData stored under the same key, so the two must stay
            // in step or the URI is lost on deserialization.
            Uri = info.GetString(SERIALIZE_URI_KEY);
        }

        public string Uri
        {
            get => _uri;
            private set => _uri = value;
        }

        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            // Added after the base data, which holds the message and any inner exception.
            info.AddValue(SERIALIZE_URI_KEY, Uri);
        }
    }
}
