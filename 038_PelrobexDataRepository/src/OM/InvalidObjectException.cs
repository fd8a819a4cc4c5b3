/*
 * Exception type that carries a message and optionally an inner exception. Its protected
 * constructor lets serialization rebuild it from SerializationInfo, matching its Serializable
 * attribute.
 */
using System;
using System.Runtime.Serialization;

namespace Pelrobex.Data.Repository.OM
{
    [Serializable]
    public class InvalidObjectException : Exception
    {
        public InvalidObjectException(string message) : base(message) 
        {    
        }

        public InvalidObjectException(string message, Exception inner)
            : base(message, inner)
        {
        }
        protected InvalidObjectException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
