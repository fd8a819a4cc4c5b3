/*
 * Exception for failures while loading a system connector, marked serializable with a
 * serialization constructor.
 */
using System;
using System.Runtime.Serialization;
using Pelrobex.Utils;

namespace Pelrobex.Data.Transform
{
    [Serializable]
    public class SystemConnectorLoadException : Exception, ISerializable
    {
        #region Constructor / Destructor
        public SystemConnectorLoadException(string message) : base(message)
        {
        }

        public SystemConnectorLoadException(string config, Exception inner) : base(string.Empty, inner)
        {
        }

        protected SystemConnectorLoadException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
        #endregion Constructor / Destructor

        // This method is called when the exception is serialized. Add on any custom fields here.
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context) => base.GetObjectData(info, context);
    }
}
