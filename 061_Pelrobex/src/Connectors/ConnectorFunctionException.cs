/*
 * Serializable exception with a message, an optional inner exception and the protected constructor
 * that deserialization uses to rebuild it.
 */
using System;
using System.Runtime.Serialization;

namespace Pelrobex.Connectors
{
    [Serializable]
    public class ConnectorFunctionException : Exception, ISerializable
    {
        public ConnectorFunctionException(string message) : base(message)
        {
        }

        public ConnectorFunctionException(string message, Exception inner) : base(message, inner)
        {
        }

        protected ConnectorFunctionException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }

}
