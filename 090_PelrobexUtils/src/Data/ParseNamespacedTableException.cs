/*
 * Serializable exception for entity strings that cannot be split into a namespace and a table. The
 * protected constructor restores it when deserialized, and the explicit GetObjectData forwards to
 * the base without adding data.
 */
using System;
using System.Runtime.Serialization;

namespace Pelrobex.Utils.Data
{
    [Serializable]
    public class ParseNamespacedTableException : Exception, ISerializable
    {
        public ParseNamespacedTableException(string message)
            : base(message)
        {
        }

        public ParseNamespacedTableException(string message, Exception inner)
            : base(message, inner)
        {
        }

        #region ISerializable Members

        protected ParseNamespacedTableException(SerializationInfo info, StreamingContext context)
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
