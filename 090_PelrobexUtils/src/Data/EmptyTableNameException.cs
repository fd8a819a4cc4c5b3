/*
 * Serializable exception for a missing table name. The protected constructor rebuilds it during
 * deserialization, and the explicit GetObjectData only forwards to the base without adding fields.
 */
using System;
using System.Runtime.Serialization;

namespace Pelrobex.Utils.Data
{
    [Serializable]
    public class EmptyTableNameException : Exception, ISerializable
    {
        public EmptyTableNameException(string message)
            : base(message)
        {
        }

        public EmptyTableNameException(string message, Exception inner)
            : base(message, inner)
        {
        }

        #region ISerializable Members

        protected EmptyTableNameException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }

        #endregion
    }
}
