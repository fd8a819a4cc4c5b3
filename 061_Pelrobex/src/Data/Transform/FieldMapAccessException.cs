using System;
using System.Runtime.Serialization;

namespace Pelrobex.Data.Transform
{
    /// <summary>
    /// Exception that can be raised when a field map access fails
    /// </summary>
    [Serializable()]
    public class FieldMapAccessException : Exception, ISerializable
    {
        public FieldMapAccessException(string message) : base(message) { }
        public FieldMapAccessException(string message, Exception inner) : base(message, inner) { }

        protected FieldMapAccessException(
            SerializationInfo info,
            StreamingContext context) : base(info, context) { }
    }
}
