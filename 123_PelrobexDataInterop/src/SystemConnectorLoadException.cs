/*
 * Exception thrown when a system connector can't be loaded; it is serializable and hidden from
 * COM.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;

namespace Pelrobex.Data.Interop
{
    [Serializable]
    [ComVisible(false)]
    public class SystemConnectorLoadException : Exception, ISerializable
    {

        #region « Constructors / Destructors »

        public SystemConnectorLoadException(string message)
            : base(message)
        { }

        public SystemConnectorLoadException(string config, Exception inner)
            : base(string.Empty, inner)
        { }

        /// <summary>
        /// Deserialization constructor, used to rebuild the exception from SerializationInfo.
        /// </summary>
        protected SystemConnectorLoadException(
            SerializationInfo info,
            StreamingContext context) : base(info, context) { }


        /// <summary>
        /// Adds no data of its own and only forwards to Exception.GetObjectData.
        /// </summary>
        void ISerializable.GetObjectData(
            SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }

        #endregion
    }
}
