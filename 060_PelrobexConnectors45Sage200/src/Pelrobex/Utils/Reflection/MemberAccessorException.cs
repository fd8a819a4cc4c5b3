/*
 * An exception type for member-access failures. It carries a message and an optional inner
 * exception. It also provides the serialization constructor and an explicit
 * ISerializable.GetObjectData that defers to the base Exception data.
 */
using System;
using System.Runtime.Serialization;

namespace Pelrobex.Utils.Reflection
{
    public class MemberAccessorException : Exception, ISerializable
    {
        public MemberAccessorException(string message) : base(message)
        {
        }

        public MemberAccessorException(string message, Exception inner) : base(message, inner)
        {
        }

        /// <summary>
        /// Called by the runtime when deserializing; restores the base Exception state.
        /// </summary>
        protected MemberAccessorException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
    }
}
