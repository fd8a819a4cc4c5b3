/*
 * Exception raised by the meta presenter factory when a connector cannot supply a presenter or a
 * requested extender has not been loaded. It is serializable and has the standard constructor set.
 */
using System;
using System.Runtime.Serialization;

namespace Pelrobex.Connectors.Runtime
{
    [Serializable]
    public class MetaExtenderFactoryException : Exception
    {
        public MetaExtenderFactoryException(string message) : base(message)
        {
        }

        public MetaExtenderFactoryException(string message, Exception inner) : base(message, inner)
        {
        }

        protected MetaExtenderFactoryException(SerializationInfo info, StreamingContext context) : base(info, context)
        { }
    }
}
