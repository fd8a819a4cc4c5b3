/*
 * Exception raised when transposing a transform from connector metadata fails, with the standard
 * message, inner-exception and serialization constructors.
 */
using System;
using System.Runtime.Serialization;

namespace Pelrobex.Connectors
{
    [Serializable]
    public class ConnectorTransposeException : Exception
    {
        public ConnectorTransposeException(string message) : base (message)
        {}

        public ConnectorTransposeException(string message, Exception inner) : base (message, inner)
        { }

        protected ConnectorTransposeException(SerializationInfo info, StreamingContext context) : base(info, context)
        {}
    }
}
