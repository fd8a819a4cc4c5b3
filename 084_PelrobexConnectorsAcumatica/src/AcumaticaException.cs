/*
 * Defines the general connector exception. It is thrown for failed HTTP calls, merge errors and
 * existing records that cannot be read back. It adds no state, so the serialization constructor
 * and GetObjectData only defer to the base Exception.
 */
using System;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace Pelrobex.Connectors.Acumatica
{
    [Serializable]
    public class AcumaticaException : Exception, ISerializable
    {
        public AcumaticaException(string message) : base(message) { }

        public AcumaticaException(string message, Exception inner) : base(message, inner) { }

        protected AcumaticaException(SerializationInfo info, StreamingContext context) : base(info, context)
        { }

        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
    }
}
