/*
 * An exception type with message and inner-exception constructors. The protected serialization
 * constructor goes with its [Serializable] attribute.
 */
using System;
using Pelrobex.Utils;

namespace Pelrobex.InternalServices.DataService.Exceptions
{
    [Serializable]
    public class JSONTransformerException : Exception
    {
        public JSONTransformerException(string message) : base(message)
        {

        }

        public JSONTransformerException(string message, Exception inner) : base(message, inner)
        {

        }

        /// <summary>
        /// Restores the exception from serialized data by passing it to the base Exception.
        /// </summary>
        protected JSONTransformerException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {

        }
    }
}
