using System;
using System.Runtime.Serialization;

namespace Pelrobex.Data.Repository.OM
{
    /// <summary>
    /// Thrown when an entity of another tenant than the session's is read or written.
    /// </summary>
    [Serializable]
    public class IllegalAccessException : Exception
    {
        public IllegalAccessException(string message)
            : base(message)
        { }

        public IllegalAccessException(string message, Exception inner)
            : base(message, inner)
        { }

        protected IllegalAccessException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }
    }
}
