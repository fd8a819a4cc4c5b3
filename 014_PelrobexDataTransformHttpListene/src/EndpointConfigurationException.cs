/*
 * Exception for endpoint configuration errors, providing message, inner-exception and
 * serialization constructors that each pass straight to Exception.
 */
namespace Pelrobex.Data.Transform.HttpListener
{
    using System;
    using System.Runtime.Serialization;

    class EndpointConfigurationException : Exception
    {
        public EndpointConfigurationException(string message) :
            base(message)
        {
        }

        public EndpointConfigurationException(string message, Exception inner) :
            base(message, inner)
        {
        }

        protected EndpointConfigurationException(SerializationInfo info, StreamingContext context) :
            base(info, context)
        {
        }

    }
}
