using System;
using System.Runtime.Serialization;

namespace Pelrobex.Utils.Xml
{
    [Serializable]
    public class XPathParseException : Exception, ISerializable     
    {
        #region constructors
        /// <summary>
        /// Carries a formatted parser message.
        /// </summary>
        public XPathParseException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// The config argument is not used; the message is empty and only the inner exception is
        /// kept.
        /// </summary>
        public XPathParseException(string config, Exception inner)
            : base(string.Empty, inner)
        {
        }

        protected XPathParseException(SerializationInfo info, StreamingContext context) : base(info, context) {}
        #endregion

        #region ISerializable Members
        /// <summary>
        /// Fill in context data, this is used by the Runtime to recreate the exception.
        /// </summary>
        /// <param name="info">serialized data</param>
        /// <param name="context">serialized context</param>
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, SerializationFormatter=true)]
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Only the base Exception state is serialized, because this type adds no fields of its
            // own.
            base.GetObjectData(info, context);
        }
        #endregion
    }
}
