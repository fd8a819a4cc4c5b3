/*
 * Exception raised for duplicate-key errors, with the usual message and inner-exception
 * constructors plus the serialization constructor. GetObjectData adds nothing beyond the base
 * Exception data.
 */
using System;
using System.Runtime.Serialization;

namespace Pelrobex.Data.Repository.OM
{
    [Serializable]
    public class UniquenessViolationException : Exception, ISerializable
    {
        public UniquenessViolationException(string message)
            : base(message)
        { }

        public UniquenessViolationException(string message, Exception inner)
            : base(message, inner)
        { }

        protected UniquenessViolationException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }

        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
    }
}
