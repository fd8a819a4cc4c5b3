/*
 * Declares an internal serializable exception with the usual message, inner-exception and
 * serialization constructors, each passing its arguments straight to Exception.
 */
using System;
using System.Runtime.Serialization;

namespace Pelrobex.Functions
{
    [Serializable]
    internal class WebserviceGetException : Exception
    {
        public WebserviceGetException(string message) : base(message) { }
        public WebserviceGetException(string message, Exception inner) : base(message, inner) { }
        protected WebserviceGetException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
