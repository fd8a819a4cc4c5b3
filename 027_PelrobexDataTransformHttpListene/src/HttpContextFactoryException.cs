/*
 * Exception type for HTTP context factories, with message and inner-exception constructors, plus
 * the protected constructor binary serialization uses to rebuild it.
 */
namespace Pelrobex.Data.Transform.HttpListener.Interchange
{
    using System;
    using System.Runtime.Serialization;

    [Serializable()]
    public class HttpContextFactoryException : System.Exception
    {
        public HttpContextFactoryException(string message) : base(message) { }

        public HttpContextFactoryException(string message, System.Exception inner) : base(message, inner) { }

        protected HttpContextFactoryException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
