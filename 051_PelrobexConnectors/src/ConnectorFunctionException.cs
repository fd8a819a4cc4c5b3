using System;
using System.Runtime.Serialization;

namespace Pelrobex.Connectors
{
    /// <summary>
    /// An Exception for when invoking a Connector method results in an error.
    /// </summary>
    [Serializable]
    public class ConnectorFunctionException : Exception
    {
        /// <summary>
        /// Raised when invoking a connector function fails. The protected constructor supports
        /// binary serialisation.
        /// </summary>
        public ConnectorFunctionException(string message) : base(message) { }

        public ConnectorFunctionException(string message, Exception inner) : base(message, inner) { }

        protected ConnectorFunctionException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
