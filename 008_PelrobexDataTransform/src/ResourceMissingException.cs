using System;
using System.Runtime.Serialization;

namespace Pelrobex.Utils
{
    /// <summary>
    /// Raised when an embedded resource (such as an XML template) cannot be found.
    /// </summary>
    [Serializable]
    public class ResourceMissingException : Exception
    {
        public ResourceMissingException(string message) : base(message) {}
        public ResourceMissingException(string message, Exception inner) : base(message, inner) { }
        protected ResourceMissingException( SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
