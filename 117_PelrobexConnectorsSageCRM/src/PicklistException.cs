/*
 * An exception type that carries a message and an optional inner exception; its serialization
 * constructor and GetObjectData both defer to Exception, so it adds no state of its own.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;

namespace Pelrobex.Connectors.SageCRM
{
    /// <summary>
    /// Picklist exception
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public class PickListException : Exception, ISerializable
    {
        public PickListException(String message) : base(message)
        {
        }

        public PickListException(String message, Exception inner) : base(message, inner)
        {
        }

        /// <summary>
        /// Called by the runtime when deserializing an instance.
        /// </summary>
        protected PickListException(SerializationInfo info, StreamingContext context)
            : base(info, context) {}

        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
    }
}
