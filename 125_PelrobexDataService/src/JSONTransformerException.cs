/*
 * Exception raised by JSONTransformer for transform failures. The protected SerializationInfo
 * constructor lets runtime serialization rebuild it, as a serializable exception needs.
 */
using System;
using System.Runtime.Serialization;

namespace Pelrobex.DataService
{
    [Serializable]
    public class JSONTransformerException : Exception, ISerializable
    {
        public JSONTransformerException(string message) : base(message)
        { }

        public JSONTransformerException(string message, Exception inner) : base(message, inner)
        { }

        protected JSONTransformerException(SerializationInfo info, StreamingContext context) : base(info, context)
        { }
    }
}
