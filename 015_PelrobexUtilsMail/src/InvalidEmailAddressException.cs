/*
 * Serializable exception for email address errors, with message, inner-exception and serialization
 * constructors; GetObjectData defers to Exception.
 */
using Pelrobex.Resources;
using System;
using System.Runtime.Serialization;

namespace Pelrobex.Utils.Mail
{
    [Serializable]
    public class InvalidEmailAddressException: Exception, ISerializable
    {
        public InvalidEmailAddressException(string message) : base(message) { }

        public InvalidEmailAddressException(string message, Exception inner) : base(message, inner) { }

        /// <summary>
        /// Used by the runtime serializer to rebuild the exception from SerializationInfo.
        /// </summary>
        protected InvalidEmailAddressException(SerializationInfo info, StreamingContext context) : base(info, context) { }

        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
    }
}
