/*
 * Serializable exception that ProxiedSmtpServer throws when the mail-send service returns an HTTP
 * error.
 */
using Pelrobex.Resources;
using System;
using System.Runtime.Serialization;

namespace Pelrobex.Utils.Mail
{
    [Serializable]
    public class ProxiedEmailException: Exception, ISerializable
    {
        public ProxiedEmailException(string message) : base(message) { }

        public ProxiedEmailException(string message, Exception inner) : base(message, inner) { }

        /// <summary>
        /// Used by the runtime serializer to rebuild the exception from SerializationInfo.
        /// </summary>
        protected ProxiedEmailException(SerializationInfo info, StreamingContext context) : base(info, context) { }

        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
    }
}
