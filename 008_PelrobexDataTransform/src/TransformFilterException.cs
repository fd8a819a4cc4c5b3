/*
 * Exception raised when a filter condition's result cannot be converted to a boolean; the
 * protected constructor lets the exception be deserialized.
 */
using System;
using System.Runtime.Serialization;

namespace Pelrobex.Data.Transform
{
    [Serializable]
    public class TransformFilterException : Exception
    {
        public TransformFilterException(string message) : base(message)
        {
        }

        public TransformFilterException(string message, Exception inner) : base(message, inner)
        {
        }

        protected TransformFilterException(
            SerializationInfo info,
            StreamingContext context) : base(info, context)
        {
        }
    }
}
