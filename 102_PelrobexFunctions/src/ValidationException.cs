using System;
using System.Runtime.Serialization;

namespace Pelrobex.Functions
{
    /// <summary>
    /// Raised by the Check function when its expression is false; Source holds the script's error code.
    /// </summary>
    [Serializable]
    public class ValidationException : Exception
    {
        public ValidationException(string message) : base(message) { }
        public ValidationException(string message, Exception inner) : base(message, inner) { }
        protected ValidationException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
