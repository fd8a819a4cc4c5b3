/*
 * Serializable exception for attachment errors, with message, inner-exception and serialization
 * constructors; GetObjectData defers to Exception.
 */
using Pelrobex.Resources;
using System;
using System.Runtime.Serialization;

namespace Pelrobex.Utils.Mail
{
    [Serializable]
    public class InvalidAttachmentException: Exception, ISerializable
    {
        public InvalidAttachmentException(string message) : base(message) { }

        public InvalidAttachmentException(string config, Exception inner) : base(string.Empty, inner) { }

        /// <summary>
        /// Used by the runtime serializer to rebuild the exception from SerializationInfo.
        /// </summary>
        protected InvalidAttachmentException(SerializationInfo info, StreamingContext context) : base(info, context) { }

        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
    }
}
