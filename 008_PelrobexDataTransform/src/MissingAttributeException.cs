/*
 * Public serializable exception type. Both message constructors pass straight to Exception, and
 * the protected constructor rebuilds it from SerializationInfo during deserialization.
 */
using System;
using System.Runtime.Serialization;

namespace Pelrobex.Data.Transform
{
    [Serializable]
    public class MissingAttributeException : Exception, ISerializable
    {
        public MissingAttributeException(string message) : base(message)
        {
        }

        public MissingAttributeException(string message, Exception inner) : base(message, inner)
        {
        }

        protected MissingAttributeException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
