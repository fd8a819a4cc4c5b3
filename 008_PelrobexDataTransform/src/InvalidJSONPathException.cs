using System;
using System.Runtime.Serialization;

namespace Pelrobex.Data.Transform
{
    /// <summary>
    /// Raised when a JSON writer path cannot be built.
    /// </summary>
    [Serializable]
    public class InvalidJSONPathException : Exception
    {
        public InvalidJSONPathException(string message) : base(message) {}
        public InvalidJSONPathException(string message, Exception inner) : base(message, inner) { }
        protected InvalidJSONPathException( SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
