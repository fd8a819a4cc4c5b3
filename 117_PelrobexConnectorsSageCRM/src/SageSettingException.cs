/*
 * Exception for Sage setting errors that holds a message and an optional inner exception, plus the
 * protected constructor the runtime uses to rebuild it during deserialization.
 */
using System;
using System.Runtime.Serialization;

namespace Pelrobex.Connectors.SageCRM
{
    [Serializable, System.Runtime.InteropServices.ComVisible(false)]
    public class SageSettingException : Exception, ISerializable
    {
        public SageSettingException(string message) : base(message) {}

        public SageSettingException(string message, Exception inner) : base(message, inner) {}

		protected SageSettingException(SerializationInfo info, StreamingContext context) : base(info, context) {}

        #region ISerializable Members

        /// <summary>
        /// Writes only the base exception's data, since this type adds no fields.
        /// </summary>
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }

        #endregion
    }
}
