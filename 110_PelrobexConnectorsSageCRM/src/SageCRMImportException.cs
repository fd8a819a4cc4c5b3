/*
 * Defines the exception that carries a Uri string alongside its message and optional inner
 * exception. The Uri is kept across serialization: GetObjectData writes it under a fixed key and
 * the protected constructor reads it back, so both must use that same key.
 */
using System;
using System.Text;

namespace Pelrobex.Connectors.SageCRM
{
    /// <summary>
    /// This attribute, the protected (info, context) constructor and GetObjectData together let the
    /// exception be serialized with its Uri.
    /// </summary>
    [Serializable()]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class SageCRMImportException : Exception , System.Runtime.Serialization.ISerializable
    {
        /// <summary>
        /// Shared key for writing and reading Uri; changing it on one side alone breaks the round
        /// trip.
        /// </summary>
        private const string SERIALIZE_URI_KEY = "serializeuri";


        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="message"></param>
        public SageCRMImportException(string message, string uri) : base(message)
        {
            // Uri may be empty; SOAPTransactionHelper passes String.Empty.
            Uri = uri;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="message"></param>
        public SageCRMImportException(string message, string uri, Exception inner) : base(message, inner)
        {
            Uri = uri;
        }


        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected SageCRMImportException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base (info, context)
        {
            // Restores the value that GetObjectData stored under the same key.
            Uri = info.GetString(SERIALIZE_URI_KEY);
        }



        /// <summary>
        ///		Gets the URI
        /// </summary>
        public string Uri { get; private set; }



        /// <summary>
        ///		SerializeObjectData
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        void System.Runtime.Serialization.ISerializable.GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            // Stores the base state (message, inner exception) before the Uri is added.
            base.GetObjectData(info, context);
            info.AddValue(SERIALIZE_URI_KEY, Uri);
        }
    }
}
