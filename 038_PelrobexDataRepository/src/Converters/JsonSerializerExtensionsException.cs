/*
 * Exception type for the open-generic check in AddDerivedTypes; the protected constructor lets
 * runtime serialization rebuild it, matching its Serializable attribute.
 */
using System;
using System.Runtime.Serialization;

namespace Pelrobex.Data.Repository.Converters
{
    [Serializable]
    public class JsonSerializerExtensionsException : Exception
    {
        public JsonSerializerExtensionsException(string message)
            : base(message) { }
        public JsonSerializerExtensionsException(string message, Exception inner)
            : base(message, inner) { }
        protected JsonSerializerExtensionsException(SerializationInfo info, StreamingContext context)
            : base(info, context) { }
    }
}
