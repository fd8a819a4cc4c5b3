/*
 * Exception for a custom property set that endpoints still use. Besides the usual message
 * constructors, it keeps the protected serialization constructor so it can be rebuilt from
 * serialized data.
 */
using System;
using System.Runtime.Serialization;

namespace Pelrobex.Data.Repository.CustomPropertySets
{
    [System.Serializable]
    public class CustomPropertySetHasEndpointException : Exception
    {
        public CustomPropertySetHasEndpointException(string message) : base(message) { }
        public CustomPropertySetHasEndpointException(string message, Exception inner) : base(message, inner) { }
        protected CustomPropertySetHasEndpointException(
            SerializationInfo info,
            StreamingContext context) : base(info, context) { }
    }
}
