using System;
using System.Runtime.Serialization;

namespace Pelrobex.Functions
{
    /// <summary>
    /// Raised by ValueFromJPath when the text it is given is not valid JSON.
    /// </summary>
    [Serializable]
    public class InvalidJSONException : Exception
    {
        public InvalidJSONException(string message) : base(message) { }
        public InvalidJSONException(string message, Exception inner) : base(message, inner) { }
        protected InvalidJSONException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
