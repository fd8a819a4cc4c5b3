using System;
using System.Runtime.Serialization;

namespace Pelrobex.Connectors.SageX3
{
    /// <summary>
    /// Exception thrown when an error occurs parsing a x3 fieldname.
    /// </summary>
    [Serializable]
    public class FieldParseException : Exception, ISerializable
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FieldParseException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public FieldParseException(string message) : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FieldParseException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="inner">The inner.</param>
        public FieldParseException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FieldParseException"/> class.
        /// </summary>
        /// <param name="info">The <see cref="T:System.Runtime.Serialization.SerializationInfo"></see> that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The <see cref="T:System.Runtime.Serialization.StreamingContext"></see> that contains contextual information about the source or destination.</param>
        /// <exception cref="T:System.ArgumentNullException">The <paramref name="info"></paramref> parameter is null.</exception>
        /// <exception cref="T:System.Runtime.Serialization.SerializationException">The class name is null or <see cref="P:System.Exception.HResult"></see> is zero (0).</exception>
        /// <PermissionSet><IPermission class="System.Security.Permissions.FileIOPermission, mscorlib, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089" version="1" Read="*AllFiles*" PathDiscovery="*AllFiles*"/><IPermission class="System.Security.Permissions.SecurityPermission, mscorlib, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089" version="1" Flags="SerializationFormatter"/></PermissionSet>
        protected FieldParseException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Explicit interface implementation so the exception still reports itself as
        /// ISerializable; it adds no fields of its own, so only the base exception data is written.
        /// </summary>
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Delegating to the base is required, because the message, inner exception and stack
            // trace are stored there and would be lost on deserialization without it.
            base.GetObjectData(info, context);
        }
    }
}
