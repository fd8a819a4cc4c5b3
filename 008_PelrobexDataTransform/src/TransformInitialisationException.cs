/*
 * Exception thrown for transform initialisation failures. It offers message and inner-exception
 * constructors plus the serialization constructor that goes with the Serializable attribute.
 */
using System;
using System.Runtime.Serialization;
using Pelrobex.Resources;
using Pelrobex.Utils;

namespace Pelrobex.Data.Transform
{
    [Serializable]
    public class TransformInitialisationException : Exception
    {
        public TransformInitialisationException(string message) : base(message)
        {
        }

        public TransformInitialisationException(string message, Exception inner) : base(message, inner)
        {
        }

        protected TransformInitialisationException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
