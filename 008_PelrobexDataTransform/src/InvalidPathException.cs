using System;
using System.Runtime.Serialization;

namespace Pelrobex.Data.Transform
{
    /// <summary>
    /// Raised when an XML or JSON path of a reader or writer is empty, invalid or finds nothing.
    /// </summary>
    [Serializable]
    public class InvalidPathException : Exception
    {
        public InvalidPathException(string message) : base(message) {}
        public InvalidPathException(string message, Exception inner) : base(message, inner) { }
        protected InvalidPathException( SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
