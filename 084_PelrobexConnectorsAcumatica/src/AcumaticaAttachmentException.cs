/*
 * Defines the exception raised when an attachment cannot be read or uploaded for a record. It
 * carries only a message and an optional inner exception, and serialization goes straight to the
 * base Exception because it adds no fields.
 */
using System;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace Pelrobex.Connectors.Acumatica
{
    [Serializable]
    public class AcumaticaAttachmentException : Exception, ISerializable
    {
        public AcumaticaAttachmentException(string message) : base(message) { }

        public AcumaticaAttachmentException(string message, Exception inner) : base(message, inner) { }

        protected AcumaticaAttachmentException(SerializationInfo info, StreamingContext context) : base(info, context)
        { }

        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
    }
}
