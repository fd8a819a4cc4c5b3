using System;
using System.Runtime.Serialization;
using Pelrobex.Resources;
using Pelrobex.Utils;

namespace Pelrobex.Utils.Mail
{
    /// <summary>
    /// This exception occurs when an attachment has not been specified correctly. 
    /// </summary>
    [Serializable]
    public class InvalidAttachmentException : Exception, ISerializable
    {

        /// <summary>
        /// Creates an instance of this class.
        /// </summary>
        /// <param name="message">The exception message.</param>
        public InvalidAttachmentException(string message) : base(message) { }

        /// <summary>
        /// Creates an instance of this class.
        /// </summary>
        /// <param name="config">Not used.</param>
        /// <param name="inner">The inner exception.</param>
        public InvalidAttachmentException(string config, Exception inner) : base(string.Empty, inner) { }

        /// <summary>
        /// Creates an instance of this class. This construction is used when deserialising.
        /// </summary>
        /// <param name="info">Serialisation information.</param>
        /// <param name="context">The serialisation context.</param>
        protected InvalidAttachmentException(SerializationInfo info, StreamingContext context) : base(info, context) { }


        #region ISerializable Implementation

        /// <summary>
        /// See .NET documentation.
        /// </summary>
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // call base class
            base.GetObjectData(info, context);
        }
        #endregion
    }
}
